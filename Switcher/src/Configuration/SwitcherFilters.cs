using System.Collections.Generic;
using Switcher.Windowing;
using System.ComponentModel;

namespace Switcher.Configuration
{
    /// <summary>
    /// Represents sets of filters.
    /// </summary>
    public class SwitcherFilters
    {
        /// <summary>
        /// Gets a collection of filter sets.
        /// </summary>
        public Dictionary<string, WindowFilterCollection> FilterSets
        {
            get { return _filterSets; }
        }

        /// <summary>
        /// The globally applied filters.
        /// </summary>
        [ReadOnly(true)]
        public WindowFilterCollection Global
        {
            get
            {
                // Reading Global or Session creates an empty set under its key when it is missing.
                // After that the entry always shows in FilterSets and is saved with it.
                string key = "<Global>";

                if (!_filterSets.ContainsKey(key))
                {
                    _filterSets.Add(key, new WindowFilterCollection());
                }

                return _filterSets[key];
            }
        }

        /// <summary>
        /// The filters applied only to the current session.
        /// </summary>
        [ReadOnly(true)]
        public WindowFilterCollection Session
        {
            get
            {
                string key = "<Session>";

                if (!_filterSets.ContainsKey(key))
                {
                    _filterSets.Add(key, new WindowFilterCollection());
                }

                return _filterSets[key];
            }
        }

        private Dictionary<string, WindowFilterCollection> _filterSets = new Dictionary<string, WindowFilterCollection>();
    }
}
