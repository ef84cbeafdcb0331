/*
 * Plugs into the component model for one type so that property grids and other TypeDescriptor
 * users see its settings properties with standard attributes. The constructor saves the provider
 * already in place for the type and then registers itself on top of it. GetTypeDescriptor asks
 * that saved provider for a descriptor and wraps it in a SettingsTypeDescriptor, which in turn
 * wraps every property in a SettingsPropertyDescriptor. That descriptor turns a
 * DefaultSettingValueAttribute into a DefaultValueAttribute and splits a "Category: text"
 * SettingsDescriptionAttribute into a category and a description. Dispose or the finalizer removes
 * the registration, after which GetTypeDescriptor throws ObjectDisposedException.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Contracts;

namespace Switcher
{
    public class SettingsTypeDescriptionProvider : TypeDescriptionProvider, IDisposable
    {
        /// <summary>
        /// Forwards every query to the wrapped descriptor, except property queries, whose results
        /// are wrapped before they are returned.
        /// </summary>
        private class SettingsTypeDescriptor : CustomTypeDescriptor
        {
            public SettingsTypeDescriptor(ICustomTypeDescriptor baseDescriptor) : base(baseDescriptor)
            {
            }

            private static PropertyDescriptor CreateProperty(PropertyDescriptor baseDescriptor)
            {
                return new SettingsPropertyDescriptor(baseDescriptor);
            }

            /// <summary>
            /// Builds a new collection, because the base collection holds the unwrapped
            /// descriptors; the order follows the base collection. Passing null creates an empty,
            /// writable collection.
            /// </summary>
            private PropertyDescriptorCollection GetPropertiesCore(Attribute[] attributes)
            {
                PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor property in base.GetProperties(attributes))
                    properties.Add(CreateProperty(property));

                return properties;
            }

            /// <summary>
            /// The default property is wrapped too, so it carries the same translated attributes as
            /// the entry in GetProperties. A null result, meaning the type has no default property,
            /// is passed through.
            /// </summary>
            public override PropertyDescriptor GetDefaultProperty()
            {
                PropertyDescriptor result = base.GetDefaultProperty();
                if (result != null)
                    result = CreateProperty(result);

                return result;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return GetPropertiesCore(attributes);
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetPropertiesCore(null);
            }
        }

        /// <summary>
        /// Reads and writes go straight to the wrapped descriptor; only the attributes, reset and
        /// serialization behave differently.
        /// </summary>
        private class SettingsPropertyDescriptor : PropertyDescriptor
        {
            private PropertyDescriptor _base;

            public SettingsPropertyDescriptor(PropertyDescriptor baseDescriptor)
                : base(baseDescriptor.Name, null)
            {
                if (baseDescriptor == null)
                    throw new ArgumentNullException("baseDescriptor");

                _base = baseDescriptor;

                // Attributes other than the two settings attributes are copied unchanged and keep
                // their order.
                List<Attribute> attributes = new List<Attribute>(baseDescriptor.Attributes.Count);
                string category = null;
                for (int i = 0; i < baseDescriptor.Attributes.Count; i++)
                {
                    Attribute baseAttribute = baseDescriptor.Attributes[i];
                    if (baseAttribute is DefaultSettingValueAttribute)
                    {
                        DefaultSettingValueAttribute baseDefaultValue = (DefaultSettingValueAttribute)baseAttribute;
                        // This DefaultValueAttribute constructor converts the string with the
                        // property type's converter, so the stored default is typed. For example,
                        // a default of "True" on a bool property becomes true, which CanResetValue
                        // can then compare with the current value.
                        baseAttribute = new DefaultValueAttribute(baseDescriptor.PropertyType, baseDefaultValue.Value);
                    }
                    else if (baseAttribute is SettingsDescriptionAttribute)
                    {
                        SettingsDescriptionAttribute baseDescription = (SettingsDescriptionAttribute)baseAttribute;
                        string description = baseDescription.Description;
                        // Only the first colon splits, so later colons stay in the text. For
                        // example, "Layout: Width: in pixels" gives category "Layout" and
                        // description "Width: in pixels". Text without a colon becomes the whole
                        // description and adds no category.
                        int colon = description.IndexOf(':');
                        if (colon >= 0)
                        {
                            category = description.Substring(0, colon).Trim();
                            description = description.Substring(colon + 1).Trim();
                        }

                        baseAttribute = new DescriptionAttribute(description);
                    }

                    attributes.Add(baseAttribute);
                }

                // A CategoryAttribute is added only when a description was split at a colon.
                if (category != null)
                    attributes.Add(new CategoryAttribute(category));

                this.AttributeArray = attributes.ToArray();
            }

            /// <summary>
            /// When a default is known, reset is offered only while the current value differs from
            /// it. object.Equals treats two nulls as equal.
            /// </summary>
            public override bool CanResetValue(object component)
            {
                DefaultValueAttribute defaultValue = (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
                if (defaultValue == null)
                    return _base.CanResetValue(component);

                return !object.Equals(defaultValue.Value, GetValue(component));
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
                DefaultValueAttribute defaultValue = (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
                if (defaultValue == null)
                    _base.ResetValue(component);
                else
                    SetValue(component, defaultValue.Value);
            }

            public override void SetValue(object component, object value)
            {
                _base.SetValue(component, value);
            }

            /// <summary>
            /// Reuses the reset test, so a value equal to its default is reported as not needing to
            /// be serialized.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return CanResetValue(component);
            }
        }

        /// <summary>
        /// Also serves as the disposed flag: it is null once the registration has been removed.
        /// </summary>
        private Type _type;
        /// <summary>
        /// Captured before AddProvider, so it refers to the earlier provider and not to this one.
        /// </summary>
        private TypeDescriptionProvider _baseProvider;
        
        public SettingsTypeDescriptionProvider(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            _type = type;
            _baseProvider = TypeDescriptor.GetProvider(type);
            TypeDescriptor.AddProvider(this, type);
        }

        ~SettingsTypeDescriptionProvider()
        {
            Dispose(false);
        }

        /// <summary>
        /// A second call finds _type null and only suppresses finalization again. RemoveProvider
        /// needs _type, so the field is cleared only afterwards.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_type != null)
            {
                TypeDescriptor.RemoveProvider(this, _type);
                _type = null;
                _baseProvider = null;
            }

            GC.SuppressFinalize(this);
        }

        private void VerifyNotDisposed()
        {
            if (_type == null)
                throw new ObjectDisposedException("SettingsTypeDescriptionProvider");
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            VerifyNotDisposed();

            // The base provider builds the ordinary descriptor, and this class only decorates it.
            ICustomTypeDescriptor defaultDescriptor = _baseProvider.GetTypeDescriptor(objectType, instance);
            return new SettingsTypeDescriptor(defaultDescriptor);
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
