namespace MELREVIO.Server.DataAccess
{
    /// <summary>Options of a model search: the sort columns ("col [asc|desc], …"; empty keeps the table order).</summary>
    public class ModelFieldCollection
    {
        public string SortColumns { get; private set; }

        public ModelFieldCollection SetSortColumns(string sortColumns)
        {
            SortColumns = sortColumns;
            return this;
        }
    }
}
