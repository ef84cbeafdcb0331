using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Globalization;

namespace Switcher.Configuration
{
    /// <summary>
    /// Represents a setting object that saves and loads to and from XML.
    /// </summary>
    public abstract class XmlSettingObject<TKey, TData> : KeyedSettingObject<TKey, string>
        where TData: new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSettingObject&lt;TKey, TData&gt;"/> class.
        /// </summary>
        /// <param name="settings">The settings container this setting object belongs to.</param>
        /// <param name="objectKey">The key under which this setting object is saved.</param>
        protected XmlSettingObject(KeyedSettings<TKey> settings, TKey objectKey)
            : base(settings, objectKey)
        {
        }

        /// <summary>
        /// When overriden in a derived class, gets the <see cref="XmlLoader"/> needed to load and save
        /// the XML format this setting object uses.
        /// </summary>
        /// <param name="document">The document associated with the loader to be created.</param>
        /// <returns>An XML loader that can save and load the XML format this setting object uses.</returns>
        protected abstract XmlLoader CreateLoader(XmlDocument document);

        /// <summary>
        /// Loads the data associated with the specified XML string.
        /// </summary>
        /// <param name="xml">An XML string.</param>
        private void LoadXml(string xml)
        {
            try
            {
                // Load XML document
                XmlDocument document = new XmlDocument();
                // An empty or malformed string throws here and is wrapped below.
                document.LoadXml(xml);

                // Translate XML document
                XmlLoader loader = CreateLoader(document);
                Data = (TData)loader.Load(document.DocumentElement);
            }
            catch (Exception e)
            {
                // On any failure Data becomes a fresh TData, disposing the previous one, so no
                // partial result survives. The original XML travels with the exception.
                Data = new TData();
                throw new XmlSettingException("Exception while loading XML settings", e, xml);
            }
        }

        /// <summary>
        /// Saves the data associated with this setting object as an XML string.
        /// </summary>
        /// <returns>The data associated with this setting object as an XML string.</returns>
        private string SaveXml()
        {
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                // StringWriter reports UTF-16, so the written declaration names utf-16.
                // XmlDocument.LoadXml accepts that when the string is read back.
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.Indent = true;
                xmlSettings.IndentChars = "    ";
                xmlSettings.NewLineOnAttributes = true;

                using (XmlWriter xmlWriter = XmlWriter.Create(writer, xmlSettings))
                {
                    try
                    {
                        XmlDocument document = new XmlDocument();
                        XmlLoader loader = CreateLoader(document);
                        XmlElement documentElement = loader.Save(Data);
                        document.AppendChild(documentElement);
                        document.Save(xmlWriter);
                    }
                    catch (Exception e)
                    {
                        throw new XmlSettingException("Exception while saving XML settings", e);
                    }
                }

                // Read after the XmlWriter is disposed, which flushes all output into the
                // StringWriter.
                return writer.ToString();
            }
        }

        protected sealed override void LoadValue(string value)
        {
            // The value must not be null. Only the empty string means nothing is stored, and that
            // loads the defaults.
            Debug.Assert(value != null);
            bool loadDefault = false;

            if (value.Length == 0)
            {
                loadDefault = true;
            }
            else
            {
                try
                {
                    LoadXml(value);
                }
                catch (XmlSettingException e)
                {
                    // The dialog is owned by ParentWindow, which is still null during the load run
                    // from the constructor. The title reads, for example, "Switcher was unable to
                    // load filter settings."
                    Utility.ShowExceptionDialog(_parentWindow, "Switcher was unable to load " +
                        Description + ".", "An error has occurred while loading " +
                        Description + ". The defaults have been loaded.", e);
                    loadDefault = true;
                }
            }

            if (loadDefault)
            {
                // Reset also saves, so missing or broken XML is overwritten with the serialized
                // defaults.
                Reset();
            }
        }

        protected override void ResetValue()
        {
            // For a class TData this is null, and the Data getter then builds a new TData. The
            // defaults are therefore whatever its parameterless constructor gives.
            Data = default(TData);
        }

        protected sealed override string SaveValue()
        {
            try
            {
                return SaveXml();
            }
            catch (XmlSettingException e)
            {
                Utility.ShowExceptionDialog(_parentWindow, "Switcher was unable to save " +
                    Description + ".", "An error has occurred while saving " +
                    Description + ".", e);

                // An empty string stored here reads back as nothing stored, so the next load falls
                // back to defaults.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the window that exceptions that the XML setting object may
        /// display are parented against.
        /// </summary>
        public IWin32Window ParentWindow
        {
            get { return _parentWindow; }
            set { _parentWindow = value; }
        }

        /// <summary>
        /// Gets or sets the data held as the value of this setting.
        /// </summary>
        protected TData Data
        {
            get
            {
                if (_data == null)
                {
                    _data = new TData();
                }

                return _data;
            }

            set
            {
                // Replacing Data disposes the old value when it is IDisposable. References taken
                // earlier, such as Bindings or FilterSets, then point at replaced and possibly
                // disposed data.
                IDisposable disp = _data as IDisposable;
                if (disp != null)
                {
                    disp.Dispose();
                }

                _data = value;
            }
        }

        /// <summary>
        /// When overriden in a derived class, gets the namepace of the XML this setting object
        /// contains.
        /// </summary>
        protected abstract string Namespace
        {
            get;
        }

        /// <summary>
        /// When overriden in a derived class, gets a friendly description of this XML setting
        /// object.
        /// </summary>
        protected abstract string Description
        {
            get;
        }

        private IWin32Window _parentWindow;

        private TData _data;
    }
}
