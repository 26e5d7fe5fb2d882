namespace DestineManagement.ViewModel
{
    internal static class CollectionExtensions
    {
        public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(this System.Collections.Generic.IEnumerable<T> items)
        {
            return new System.Collections.ObjectModel.ObservableCollection<T>(items);
        }
    }
}
