namespace Reports
{
    /// <summary>
    /// An entry of a report's filter list: the shown text and the value it stands for.
    /// </summary>
    public class ComboBoxItem
    {
        public string Text { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
