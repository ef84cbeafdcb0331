/*
 * Registers itself with TypeDescriptor for one settings type and wraps the provider that was
 * registered before it. Every descriptor it hands out wraps the base descriptor and replaces each
 * property with a SettingsPropertyDescriptor. That wrapper turns DefaultSettingValueAttribute into
 * DefaultValueAttribute and parses SettingsDescriptionAttribute text into Description, Category
 * and Editor attributes, so designers and property grids can read them. Reset and serialization
 * decisions use that default. Dispose, or the finalizer, removes the registration, and after that
 * GetTypeDescriptor throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing.Design;
using System.Reflection;

namespace Switcher.Configuration
{
    /// <summary>
    /// Set DefaultValue and Description.
    /// </summary>
    public class SettingsTypeDescriptionProvider : TypeDescriptionProvider, IDisposable
    {
        #region SettingsTypeDescriptor class

        /// <summary>
        /// A custom type descriptor for settings types.
        /// </summary>
        private class SettingsTypeDescriptor : CustomTypeDescriptor
        {
            #region constructors

            /// <summary>
            /// Initializes a new instance of the SettingsTypeDescriptionProvider.SettingsTypeDescriptor class.
            /// </summary>
            /// <param name="baseDescriptor"></param>
            public SettingsTypeDescriptor(ICustomTypeDescriptor baseDescriptor)
                : base(baseDescriptor)
            {
            }

            #endregion constructors

            #region private methods

            private static PropertyDescriptor CreateProperty(PropertyDescriptor baseDescriptor)
            {
                // Each call builds a new wrapper, so the attribute translation runs again every
                // time properties are requested.
                return new SettingsPropertyDescriptor(baseDescriptor);
            }

            private PropertyDescriptorCollection GetPropertiesCore(Attribute[] attributes)
            {
                // Passing null gives an empty, writable collection that the loop can fill.
                var properties = new PropertyDescriptorCollection(null);

                // Filtering is done by the wrapped descriptor against each property's original
                // attributes, before any of them are translated.
                foreach (PropertyDescriptor property in base.GetProperties(attributes))
                {
                    properties.Add(CreateProperty(property));
                }

                return properties;
            }

            #endregion private methods

            #region public methods

            public override PropertyDescriptor GetDefaultProperty()
            {
                var baseProp = base.GetDefaultProperty();
                // A type with no default property yields null, which is passed on unwrapped.
                if (baseProp != null)
                    baseProp = CreateProperty(baseProp);
                return baseProp;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return GetPropertiesCore(attributes);
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                // A null attribute array means no filtering, so every property is wrapped.
                return GetPropertiesCore(null);
            }

            #endregion public methods
        }

        #endregion SettingsTypeDescriptor class

        #region SettingsPropertyDescriptor class

        /// <summary>
        /// A custom property descriptor.
        /// </summary>
        private class SettingsPropertyDescriptor : PropertyDescriptor
        {
            /// <summary>
            /// Wrapped descriptor; value access, types and read-only state are delegated to it.
            /// </summary>
            private readonly PropertyDescriptor _base;

            /// <summary>
            /// Initializes a new instance of the SettingsTypeDescriptionProvider.SettingsPropertyDescriptor class.
            /// </summary>
            /// <param name="baseDescriptor"></param>
            public SettingsPropertyDescriptor(PropertyDescriptor baseDescriptor)
                : base(baseDescriptor.Name, null)
            {
                if (baseDescriptor == null)
                {
                    throw new ArgumentNullException("baseDescriptor");
                }

                // The base constructor was given no attributes; the translated set built below
                // replaces them through AttributeArray.
                _base = baseDescriptor;

                var attributes = new List<Attribute>(baseDescriptor.Attributes.Count);

                for (int i = 0; i < baseDescriptor.Attributes.Count; i++)
                {
                    // Each original attribute is either copied unchanged or replaced by the
                    // attributes it translates into.
                    ProcessSettingAttribute(baseDescriptor, baseDescriptor.Attributes[i], attributes);
                }

                base.AttributeArray = attributes.ToArray();
            }

            private void ProcessSettingAttribute(PropertyDescriptor baseDescriptor, Attribute attribute, List<Attribute> attributes)
            {
                var defaultValueAttribute = attribute as DefaultSettingValueAttribute;
                if (defaultValueAttribute != null)
                {
                    // The string default is handed to DefaultValueAttribute together with the
                    // property type, which converts it to that type; the original attribute is not
                    // kept.
                    attributes.Add(new DefaultValueAttribute(baseDescriptor.PropertyType, defaultValueAttribute.Value));
                    return;
                }

                var settingDescriptionAttribute = attribute as SettingsDescriptionAttribute;
                if (settingDescriptionAttribute != null)
                {
                    Dictionary<string, string> paramTable;
                    // For example, "Category=Keys; UITypeEditor=My.Editor, MyAsm: Hotkey to
                    // switch" gives Description "Hotkey to switch", Category "Keys" and
                    // UITypeEditor "My.Editor, MyAsm". The SettingsDescriptionAttribute itself is
                    // dropped.
                    ParseSettingsDescriptionString(settingDescriptionAttribute.Description, out paramTable);

                    string attributeText;
                    // Keys are matched case-sensitively, and a key that is absent adds no
                    // attribute.
                    if (paramTable.TryGetValue("Description", out attributeText))
                    {
                        attributes.Add(new DescriptionAttribute(attributeText));
                    }
                    if (paramTable.TryGetValue("Category", out attributeText))
                    {
                        attributes.Add(new CategoryAttribute(attributeText));
                    }
                    if (paramTable.TryGetValue("UITypeEditor", out attributeText))
                    {
                        // This records the editor type name together with UITypeEditor as its base
                        // type; GetEditor reads both back.
                        attributes.Add(new EditorAttribute(attributeText, typeof(UITypeEditor)));
                    }
                }
                else
                {
                    // Attributes that need no translation are passed through unchanged.
                    attributes.Add(attribute);
                }
            }

            private static void ParseSettingsDescriptionString(string text, out Dictionary<string, string> paramTable)
            {
                paramTable = new Dictionary<string, string>();

                // Only the first colon counts, so the description after it may contain more
                // colons.
                var colonIndex = text.IndexOf(':');

                if (colonIndex < 0)
                {
                    // With no colon, the whole text is the description, untrimmed.
                    paramTable["Description"] = text;
                    return;
                }

                paramTable["Description"] = text.Substring(colonIndex + 1).Trim();

                // Empty segments such as the gap in "a=1;;b=2" are dropped, but a whitespace-only
                // segment like " " is kept and then throws below.
                var parameters = text.Substring(0, colonIndex).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var parameter in parameters)
                {
                    var equalIndex = parameter.IndexOf('=');
                    // A parameter without '=' makes the constructor, and so the GetProperties call
                    // that created it, throw.
                    if (equalIndex < 0)
                        throw new InvalidOperationException();

                    var key = parameter.Substring(0, equalIndex).Trim();
                    var value = parameter.Substring(equalIndex + 1).Trim();

                    // A later duplicate key overwrites an earlier one, and a "Description="
                    // parameter replaces the text taken from after the colon.
                    paramTable[key] = value;
                }
            }

            public override bool CanResetValue(object component)
            {
                // A DefaultValueAttribute is present only when the setting carried a
                // DefaultSettingValueAttribute.
                var defaultValueAttribute = (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
                if (defaultValueAttribute == null)
                    return _base.CanResetValue(component);
                else
                    return !object.Equals(defaultValueAttribute.Value, GetValue(component));
            }

            public override Type ComponentType
            {
                get { return _base.ComponentType; }
            }

            public override object GetValue(object component)
            {
                return _base.GetValue(component);
            }

            public override bool IsReadOnly
            {
                get { return _base.IsReadOnly; }
            }

            public override Type PropertyType
            {
                get { return _base.PropertyType; }
            }

            public override void ResetValue(object component)
            {
                // The wrapped descriptor knows no DefaultValueAttribute, so the default is set here.
                var defaultValueAttribute = (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
                if (defaultValueAttribute == null)
                    _base.ResetValue(component);
                else
                    SetValue(component, defaultValueAttribute.Value);
            }

            public override void SetValue(object component, object value)
            {
                _base.SetValue(component, value);
            }

            public override bool ShouldSerializeValue(object component)
            {
                // A value equal to its default is reported as not needing serialization.
                return CanResetValue(component);
            }

            public override object GetEditor(Type editorBaseType)
            {
                var editorAttribute = (EditorAttribute)Attributes[typeof(EditorAttribute)];

                // The editor is used only when the caller asks for the UITypeEditor base type.
                // Type.GetType with throwOnError set raises an exception for a name that cannot be
                // resolved instead of returning null.
                if (editorAttribute != null && Type.GetType(editorAttribute.EditorBaseTypeName, true) == editorBaseType)
                {
                    var editorType = Type.GetType(editorAttribute.EditorTypeName, true);
                    // A new editor is created on every call, and its type needs a public
                    // parameterless constructor.
                    return Activator.CreateInstance(editorType);
                }
                else
                {
                    // Other editor kinds, or properties without a parsed editor, fall back to the
                    // standard lookup.
                    return base.GetEditor(editorBaseType);
                }
            }
        }

        #endregion SettingsPropertyDescriptor class

        #region Instance Fields

        /// <summary>
        /// Also works as the disposed flag: it is null once Dispose has run.
        /// </summary>
        private Type _type;
        /// <summary>
        /// The provider registered for the type before this one; all descriptors are built from it.
        /// </summary>
        private TypeDescriptionProvider _baseProvider;

        #endregion Instance Fields

        #region Instance Constructors

        /// <summary>
        /// Initializes a new instance of the SettingsTypeDescriptionProvider class.
        /// </summary>
        /// <param name="type">The type of object for which to provide type information.</param>
        public SettingsTypeDescriptionProvider(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            _type = type;
            // This is captured before AddProvider so that delegating to it does not reach this
            // provider again.
            _baseProvider = TypeDescriptor.GetProvider(type);

            // From here on, TypeDescriptor queries for the type are answered by GetTypeDescriptor.
            TypeDescriptor.AddProvider(this, type);
        }

        #endregion Instance Constructors

        #region Instance Finalizer

        /// <summary>
        /// Finalizes an instance of the SettingsTypeDescriptionProvider class.
        /// </summary>
        ~SettingsTypeDescriptionProvider()
        {
            // Runs the same unregistering as Dispose for an instance that was never disposed.
            Dispose(false);
        }

        #endregion Instance Finalizer

        #region Instance Methods

        /// <summary>
        /// Disposes of the resources used by the SettingsTypeDescriptionProvider class.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Calling Dispose again does nothing, because _type is already null.
            if (_type != null)
            {
                TypeDescriptor.RemoveProvider(this, _type);
                _type = null;
                _baseProvider = null;
            }

            // The finalizer is suppressed because the registration has already been removed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Throws ObjectDisposedException if the current instance is disposed.
        /// </summary>
        private void VerifyNotDisposed()
        {
            if (_type == null)
            {
                throw new ObjectDisposedException("SettingsTypeDescriptionProvider");
            }
        }

        /// <summary>
        /// Gets a custom type descriptor for the given type and object.
        /// </summary>
        /// <param name="objectType">The type of object for which to retrieve the type descriptor.</param>
        /// <param name="instance">An instance of the type.</param>
        /// <returns>A custom type descriptor for the specified type.</returns>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            VerifyNotDisposed();
            // Each call wraps a fresh descriptor from the earlier provider.
            return new SettingsTypeDescriptor(_baseProvider.GetTypeDescriptor(objectType, instance));
        }

        /// <summary>
        /// Disposes of the resources (other than memory) used by the
        /// SettingsTypeDescriptionProvider class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion Instance Methods
    }
}
