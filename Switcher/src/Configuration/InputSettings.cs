using System.Collections.Generic;
using System.Xml;
using Switcher.Input;
using System.Collections;

namespace Switcher.Configuration
{
    /// <summary>
    /// Represents the settings for input bindings.
    /// </summary>
    public class InputSettings<TKey, TCommandLoader> : XmlSettingObject<TKey, InputBindingCollection>
        where TCommandLoader : ICommandLoader, new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputSettings&lt;TKey, TCommandLoader&gt;"/> class.
        /// </summary>
        /// <param name="settings">
        /// The settings container this setting object belongs to.
        /// </param>
        /// <param name="objectKey">The key under which this setting object is saved.</param>
        public InputSettings(KeyedSettings<TKey> settings, TKey objectKey)
            : base(settings, objectKey)
        {
        }

        /// <summary>
        /// Gets the collection of bindings available to the user.
        /// </summary>
        public InputBindingCollection Bindings
        {
            // Data is replaced on reload or reset, so read Bindings again instead of keeping the
            // collection.
            get { return Data; }
        }

        /// <summary>
        /// Creates an <see cref="XmlLoader"/> that can save and load the input setting XML.
        /// </summary>
        /// <param name="document">The document associated with the loader to be created.</param>
        /// <returns>
        /// An <see cref="XmlLoader"/> that can save and load the input setting XML.
        /// </returns>
        protected override XmlLoader CreateLoader(XmlDocument document)
        {
            InputBindingCollectionLoader loader = new InputBindingCollectionLoader(document, Namespace);
            loader.AddNamespace(typeof(KeyTrigger).Namespace);

            return loader;
        }

        /// <summary>
        /// Gets the namepace of the XML this setting object contains.
        /// </summary>
        protected override string Namespace
        {
            get { return "http://schemas.insentient.net/Switcher/InputSettings/2.0"; }
        }

        /// <summary>
        /// Gets a friendly description of this XML setting
        /// object.
        /// </summary>
        protected override string Description
        {
            // Inserted into the error dialogs, for example "Switcher was unable to save input
            // settings."
            get { return "input settings"; }
        }

        private class InputBindingCollectionLoader : XmlLoader
        {
            public InputBindingCollectionLoader(XmlDocument document, string ns)
                : base(document, ns)
            {
                // A new command loader is made for each loader instance, which is why
                // TCommandLoader needs a parameterless constructor.
                _commandLoader = new TCommandLoader();
            }

            /// <summary>
            /// Custom save code for <see cref="InputBindingCollection"/>. Used to save the command name
            /// along with each trigger.
            /// </summary>
            /// <param name="element">The element the list items are appended to.</param>
            /// <param name="list">The list to save.</param>
            protected override void SaveList(XmlElement element, IList list)
            {
                // Only an InputBindingCollection gets the custom layout. Any other list uses the
                // base behavior.
                InputBindingCollection collection = list as InputBindingCollection;
                if (collection == null)
                {
                    // Default behavior
                    base.SaveList(element, list);
                    return;
                }

                for (int i = 0; i < collection.Count; i++)
                {
                    // Each binding is written as its trigger's own element with the command name
                    // as an attribute, so there is no separate binding element.
                    InputBinding binding = collection[i];

                    // Save the trigger normally
                    XmlElement triggerElement = Save(binding.Trigger);

                    // Add an attribute for the command
                    triggerElement.SetAttribute("Command", binding.Command.Name);

                    element.AppendChild(triggerElement);
                }
            }

            /// <summary>
            /// Custom load code for <see cref="InputBindingCollection"/>, the counterpart of
            /// <see cref="SaveList"/>: each trigger element gives a binding to the command named by
            /// its Command attribute.
            /// </summary>
            /// <param name="element">The element holding the list items.</param>
            /// <param name="list">The list to populate.</param>
            protected override void LoadList(XmlElement element, IList list)
            {
                InputBindingCollection collection = list as InputBindingCollection;
                if (collection == null)
                {
                    // Default behavior
                    base.LoadList(element, list);
                    return;
                }

                collection.Clear();
                foreach (XmlElement triggerElement in element.SelectNodes("ns:*", NamespaceManager))
                {
                    collection.Add(_commandLoader.GetCommand(triggerElement.GetAttribute("Command")), (InputTrigger)Load(triggerElement));
                }
            }

            TCommandLoader _commandLoader;
        }
    }
}
