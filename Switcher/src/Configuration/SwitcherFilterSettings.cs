using System;
using System.Collections.Generic;
using System.Xml;
using Switcher.Windowing;

namespace Switcher.Configuration
{
    /// <summary>
    /// Represents the settings for <see cref="WindowFilter"/>s.
    /// </summary>
    public class SwitcherFilterSettings : XmlSettingObject<SwitcherSettingKey, SwitcherFilters>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwitcherFilterSettings"/> class.
        /// </summary>
        /// <param name="settings">
        /// The settings container this setting object belongs to.
        /// </param>
        public SwitcherFilterSettings(KeyedSettings<SwitcherSettingKey> settings)
            : base(settings, SwitcherSettingKey.FilterSettings)
        {
        }

        /// <summary>
        /// Gets a collection of filter sets.
        /// </summary>
        public Dictionary<string, WindowFilterCollection> FilterSets
        {
            // Each access goes through Data, so after a reload these return the new instance.
            // Global and Session also create their entry on first read.
            get { return Data.FilterSets; }
        }

        /// <summary>
        /// The globally applied filters.
        /// </summary>
        public WindowFilterCollection Global
        {
            get { return Data.Global; }
        }

        /// <summary>
        /// The filters applied only to the current session.
        /// </summary>
        public WindowFilterCollection Session
        {
            get { return Data.Session; }
        }

        /// <summary>
        /// Creates an <see cref="XmlLoader"/> that can save and load the filter setting XML.
        /// </summary>
        /// <param name="document">The document associated with the loader to be created.</param>
        /// <returns>
        /// An <see cref="XmlLoader"/> that can save and load the filter setting XML.
        /// </returns>
        protected override XmlLoader CreateLoader(XmlDocument document)
        {
            // The loader gets this setting's XML namespace and the CLR namespaces of the filter
            // and settings types.
            XmlLoader loader = new XmlLoader(document, Namespace);
            loader.AddNamespace(typeof(WindowFilter).Namespace);
            loader.AddNamespace(typeof(SwitcherFilters).Namespace);
            loader.AddTypeBehavior(typeof(HideFilter), XmlLoaderTypeBehavior.Exception);

            return loader;
        }

        /// <summary>
        /// Gets the namepace of the XML this setting object contains.
        /// </summary>
        protected override string Namespace
        {
            // The XML namespace of saved filter settings. It is passed to the loader together with
            // the document.
            get { return "http://schemas.insentient.net/Switcher/FilterSettings/2.0"; }
        }

        /// <summary>
        /// Gets a friendly description of this XML setting
        /// object.
        /// </summary>
        protected override string Description
        {
            // Inserted into the load and save error dialogs, for example "Switcher was unable to
            // load filter settings."
            get { return "filter settings"; }
        }
    }
}
