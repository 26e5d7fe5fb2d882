// Stand-in for Prism 4 (Microsoft.Practices.Prism.Regions): region manager, view registry and navigation callbacks.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>Keeps, per region name, the delegates that make the views of that region.</summary>
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);

        /// <summary>The views made by the delegates registered under the name, in order of registration.</summary>
        IEnumerable<object> GetViews(string regionName);
    }

    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, List<Func<object>>> _registry = new Dictionary<string, List<Func<object>>>();

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (getContentDelegate == null)
                throw new ArgumentNullException(nameof(getContentDelegate));
            List<Func<object>> list;
            if (!_registry.TryGetValue(regionName, out list))
            {
                list = new List<Func<object>>();
                _registry.Add(regionName, list);
            }
            list.Add(getContentDelegate);
            return this;
        }

        public IEnumerable<object> GetViews(string regionName)
        {
            List<Func<object>> list;
            if (!_registry.TryGetValue(regionName, out list))
                yield break;
            foreach (var getContent in list)
                yield return getContent();
        }
    }

    /// <summary>What a navigation request carries to the view or view model navigated to or from.</summary>
    public class NavigationContext
    {
        public NavigationContext(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }

    /// <summary>A view or view model told about navigation to and from it.</summary>
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }
}
