using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Switcher.Configuration {
    /// <summary>Serializes Xml to objects and back.</summary>
    public class XmlLoader {
        #region Members
        private XmlDocument _document;
        private string _ns;
        private XmlNamespaceManager _nsmanager;
        private List<string> _typeNamespaces = new List<string>();
        private Dictionary<Type, XmlLoaderTypeBehavior> _types = new Dictionary<Type, XmlLoaderTypeBehavior>();
        #endregion
        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="XmlLoader"/> class.</summary>
        public XmlLoader(XmlDocument document, string ns) {
            if (document == null) throw new ArgumentNullException("document");
            if (String.IsNullOrEmpty(ns)) throw new ArgumentNullException("ns");

            _document = document;
            _ns = ns;

            _nsmanager = new XmlNamespaceManager(document.NameTable);
            _nsmanager.AddNamespace("ns", ns);
        }
        #endregion
        #region Methods
        /// <summary>Adds the specified type namespace.</summary>
        /// <param name="ns">The namespace to add.</param>
        public void AddNamespace(string ns) {
            if (ns == null) throw new ArgumentNullException("ns");

            if (!_typeNamespaces.Contains(ns)) _typeNamespaces.Add(ns);
        }
        /// <summary>
        /// Adds special persistence behavior for the specified type, minimizing the number of persisted options.
        /// </summary>
        public void AddTypeBehavior(Type type, XmlLoaderTypeBehavior behavior) {
            if (type == null) throw new ArgumentNullException("type");
            _types[type] = behavior;
        }
        /// <summary>Load an object from the specified XmlElement.</summary>
        /// <param name="element">The Xml element from which to load values.</param>
        /// <returns>The loaded object.</returns>
        public object Load(XmlElement element) {
            if (element == null) throw new ArgumentNullException("element");

            Type type = GetTypeFromElement(element);
            object obj = Activator.CreateInstance(type);
            Load(element, obj);
            return obj;
        }
        /// <summary>Load values from an XmlElement into the specified object.</summary>
        /// <param name="element">The Xml element from which to load values.</param>
        /// <param name="obj">The object to assign loaded values to.</param>
        public void Load(XmlElement element, object obj) {
            if (element == null) throw new ArgumentNullException("element");
            if (obj == null) throw new ArgumentNullException("obj");

            if (IsList(obj))
                LoadList(element, (IList)obj);
            else if (IsDictionary(obj))
                LoadDictionary(element, (IDictionary)obj);
            else
                LoadObject(element, obj);
        }
        /// <summary>Save the specified object into an XmlElement.</summary>
        /// <param name="obj">The object to save.</param>
        /// <returns>Loaded Xml elements from the object.</returns>
        public XmlElement Save(object obj) {
            if (obj == null) throw new ArgumentNullException("obj");

            string name = GetElementNameFromType(obj.GetType());
            XmlElement element = _document.CreateElement(name, _ns);

            if (IsList(obj))
                SaveList(element, (IList)obj);
            else if (IsDictionary(obj))
                SaveDictionary(element, (IDictionary)obj);
            else
                SaveObject(element, obj);

            return element;
        }
        #endregion
        #region Helpers
        /// <summary>Get a type from the specified XmlElement.</summary>
        /// <param name="element">The element used to name the desired type.</param>
        /// <returns>The type associated with the element.</returns>
        protected Type GetTypeFromElement(XmlElement element) {
            if (element == null) throw new ArgumentNullException("element");

            // Saved element names use '-' in place of the backtick that generic type names
            // contain, so the swap is undone here before lookup; "List`1" is saved as "List-1" and
            // read back as "List`1".
            string name = element.Name.Replace('-', '`');
            Type type = FindType(name);
            if (type == null) throw new InvalidOperationException("Unable to resolve type '" + element.Name + "'");
            return type;
        }
        /// <summary>Finds a type by name in the registered type namespaces.</summary>
        /// <param name="name">Name of the element from which to get the type.</param>
        /// <returns>The matching type, or null if none is found.</returns>
        protected Type FindType(string name) {
            if (name == null) throw new ArgumentNullException("name");

            // Namespaces are tried in the order they were added, and the first one that resolves
            // wins, so a type name found in two namespaces always loads from the earlier one.
            foreach (string ns in _typeNamespaces) {
                // Type.GetType with a name that is not assembly-qualified searches only the
                // calling assembly and mscorlib, so types from other assemblies are not found
                // here.
                Type type = Type.GetType(ns + "." + name);
                if (type != null) return type;
            }
            return null;
        }
        /// <summary>Determine if a property is serialized on XmlLoader.</summary>
        /// <param name="property">The property to check.</param>
        /// <returns>True, if the property is serialized, or false if the property is not serialized.</returns>
        protected bool IsSerialized(PropertyInfo property) {
            if (property == null) throw new ArgumentNullException("property");

            bool store = true;
            XmlLoaderTypeBehavior typeBehavior;
            // A behavior registered for a property's type is checked before the ReadOnly
            // attribute; Exception throws even for a property that is marked read-only.
            if (store && _types.TryGetValue(property.PropertyType, out typeBehavior)) {
                switch (typeBehavior) {
                    case XmlLoaderTypeBehavior.Serialize:
                        break;
                    case XmlLoaderTypeBehavior.Ignore:
                        store = false;
                        break;
                    case XmlLoaderTypeBehavior.Exception:
                        throw new InvalidOperationException("Unexpected type '" + property.PropertyType.FullName + "' during serialization");
                    default:
                        throw new InvalidOperationException("Invalid XmlLoaderTypeBehavior value");
                }
            }
            if (store) {
                // Only an explicit ReadOnly attribute turns serialization off; a property with no
                // setter still passes this check.
                object[] attributes = property.GetCustomAttributes(typeof(ReadOnlyAttribute), false);
                ReadOnlyAttribute readOnly = attributes.Length > 0 ? attributes[0] as ReadOnlyAttribute : null;
                if (readOnly != null)
                    store = !readOnly.IsReadOnly;
            }
            return store;
        }
        #endregion
        #region Properties
        /// <summary>Gets the Xml document.</summary>
        protected XmlDocument Document { get { return _document; } }
        /// <summary>Gets the XmlDocument namespace name.</summary>
        protected string Namespace { get { return _ns; } }
        /// <summary>Gets the XmlDocument namespace manager.</summary>
        protected XmlNamespaceManager NamespaceManager { get { return _nsmanager; } }
        #endregion
        #region Internal
        /// <summary>Load elements into the specified IList.</summary>
        /// <param name="element">Element to load.</param>
        /// <param name="list">List to populate.</param>
        protected virtual void LoadList(XmlElement element, IList list) {
            if (element == null) throw new ArgumentNullException("element");
            if (list == null) throw new ArgumentNullException("list");

            // The list is cleared first, so loading replaces its contents rather than adding to
            // them, and an element with no children leaves it empty.
            list.Clear();

            foreach (XmlElement child in element.SelectNodes("ns:*", _nsmanager)) {
                object obj = Load(child);
                list.Add(obj);
            }
        }
        /// <summary>Load elements into the specified IDictionary.</summary>
        /// <param name="element">Element to load.</param>
        /// <param name="dictionary">Dictionary to populate.</param>
        protected virtual void LoadDictionary(XmlElement element, IDictionary dictionary) {
            if (element == null) throw new ArgumentNullException("element");
            if (dictionary == null) throw new ArgumentNullException("dictionary");

            dictionary.Clear();

            // The interface is matched by its short name, "IDictionary`2", so any IDictionary<K,V>
            // matches; the object, object type arguments are used only to get that name.
            Type genericDictionaryType = dictionary.GetType().GetInterface(typeof(IDictionary<object, object>).Name);
            if (genericDictionaryType == null) throw new NotSupportedException("Serializing dictionaries that do not implement System.Collections.Generic.IDictionary is not supported");
            // Keys are parsed with the converter of the dictionary's declared key type, because
            // the Key attribute holds only text.
            Type genericDictionaryKeyType = genericDictionaryType.GetGenericArguments()[0];

            foreach (XmlElement child in element.SelectNodes("ns:*", _nsmanager)) {
                if (!child.HasAttribute("Key")) throw new InvalidOperationException("Dictionary item element is missing the Key attribute");
                object key = ValueFromString(genericDictionaryKeyType, child.GetAttribute("Key"));
                object data = Load(child);
                // Add throws on a duplicate key, so two children with the same Key attribute stop
                // the load partway through.
                dictionary.Add(key, data);
            }
        }
        /// <summary>Load elements into the specified object.</summary>
        /// <param name="element">The Xml element that contains the information.</param>
        /// <param name="obj">The object to populate.</param>
        protected virtual void LoadObject(XmlElement element, object obj) {
            if (element == null) throw new ArgumentNullException("element");
            if (obj == null) throw new ArgumentNullException("obj");

            Type type = obj.GetType();

            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                if (!IsSerialized(property)) continue;

                // A property may arrive either as an attribute (a simple value) or as a child
                // element named after the type and property; the attribute form is checked first.
                if (element.HasAttribute(property.Name)) {
                    // A read-only property given as an attribute is skipped rather than treated as
                    // an error.
                    if (!property.CanWrite) continue; // Can't write read-only properties from attributes

                    string pvalue = element.GetAttribute(property.Name);
                    object ovalue = ValueFromString(property.PropertyType, pvalue);
                    property.SetValue(obj, ovalue, null);
                }
                else {
                    // Get the element matching the format 'Type-Name.PropertyName', named as
                    // SaveObject names it, and get its first child element
                    XmlElement propertyElement = (XmlElement)element.SelectSingleNode(
                        "ns:" + GetElementNameFromType(type) + "." + property.Name, _nsmanager);
                    // A missing property element leaves the property at the value the constructor
                    // gave it.
                    if (propertyElement == null) continue;

                    XmlElement valueElement = (XmlElement)propertyElement.SelectSingleNode("ns:*", _nsmanager);
                    if (valueElement == null) throw new InvalidOperationException(
                        "Property '" + property.Name + "' specified as a child element, " +
                        "but the element for the property value is missing");

                    if (property.CanWrite) {
                        object value = Load(valueElement);
                        property.SetValue(obj, value, null);
                    }
                    else {
                        object value = property.GetValue(obj, null);
                        if (value == null) throw new InvalidOperationException(
                            "Property '" + property.Name + "' is read-only but the value is null, " +
                            "preventing loading of the value");
                        Load(valueElement, value);
                    }
                }
            }
        }
        /// <summary>Save the specified list into the specified element.</summary>
        /// <param name="element">Element to populate.</param>
        /// <param name="list">List to save.</param>
        protected virtual void SaveList(XmlElement element, IList list) {
            if (element == null) throw new ArgumentNullException("element");
            if (list == null) throw new ArgumentNullException("list");

            for (int i = 0; i < list.Count; i++) {
                XmlElement child = Save(list[i]);
                element.AppendChild(child);
            }
        }
        /// <summary>Save the specified dictionary into the specified element.</summary>
        /// <param name="element">Element to populate.</param>
        /// <param name="dictionary">Dictionary to save.</param>
        protected virtual void SaveDictionary(XmlElement element, IDictionary dictionary) {
            if (element == null) throw new ArgumentNullException("element");
            if (dictionary == null) throw new ArgumentNullException("dictionary");

            foreach (object key in dictionary.Keys) {
                // Each value is saved through Save, so it must not be null; a null value throws
                // ArgumentNullException.
                object obj = dictionary[key];
                XmlElement child = Save(obj);
                string skey = ValueToString(key);
                if (skey == null) throw new InvalidOperationException("Could not convert dictionary item key to string");
                child.SetAttribute("Key", skey);
                element.AppendChild(child);
            }
        }
        /// <summary>Save all public values of an object to the specified element.</summary>
        /// <param name="element">Xml element to populate.</param>
        /// <param name="obj">Object to populate from.</param>
        protected virtual void SaveObject(XmlElement element, object obj) {
            if (element == null) throw new ArgumentNullException("element");
            if (obj == null) throw new ArgumentNullException("obj");

            Type type = obj.GetType();

            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                if (!IsSerialized(property)) continue;

                object value = property.GetValue(obj, null);
                if (value == null) continue;

                // Attempt to directly save the value
                string svalue = ValueToString(value);

                // If unable to save the value directly, save it as a subelement
                if (svalue == null) {
                    XmlElement propertyElement = _document.CreateElement(
                        GetElementNameFromType(type) + "." + property.Name, _ns);
                    XmlElement valueElement = Save(value);
                    // The property element goes into the tree before its value is appended. The
                    // final XML is the same in either order.
                    element.AppendChild(propertyElement);
                    propertyElement.AppendChild(valueElement);
                }
                else if (property.CanWrite) // Save read/write properties only; read-only properties must be standard types
                    element.SetAttribute(property.Name, svalue);
            }
        }
        /// <summary>Determine if the specified object is an IDictionary.</summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>True, if the object is a dictionary. Otherwise False.</returns>
        protected static bool IsDictionary(object obj) {
            if (obj == null) throw new ArgumentNullException("obj");

            return obj is IDictionary;
        }
        /// <summary>Determine if the specified type is an IDictionary.</summary>
        /// <param name="type">Type to test.</param>
        /// <returns>True, if the type inherits IDictionary. Otherwise False.</returns>
        protected static bool IsDictionary(Type type) {
            if (type == null) throw new ArgumentNullException("type");

            return typeof(IDictionary).IsAssignableFrom(type);
        }
        /// <summary>Determine if the specified object is an IList.</summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>True, if the object is a list. Otherwise False.</returns>
        protected static bool IsList(object obj) {
            if (obj == null) throw new ArgumentNullException("obj");

            return obj is IList;
        }
        /// <summary>Determine if the specified type is an IList.</summary>
        /// <param name="type">Type to test.</param>
        /// <returns>True, if the type inherits IList. Otherwise False.</returns>
        protected static bool IsList(Type type) {
            if (type == null) throw new ArgumentNullException("type");

            return typeof(IList).IsAssignableFrom(type);
        }
        /// <summary>Determine the element name to be used to reference the specified type.</summary>
        /// <param name="type">Type for which to determine the name.</param>
        /// <returns>Element name associated with the specified type.</returns>
        protected static string GetElementNameFromType(Type type) {
            if (type == null) throw new ArgumentNullException("type");
            return type.Name.Replace('`', '-');
        }
        /// <summary>Use the type converter of the specified type to convert the specified
        /// value from a string to an instance of the type.</summary>
        protected static object ValueFromString(Type type, string value) {
            if (type == null) throw new ArgumentNullException("type");
            if (value == null) throw new ArgumentNullException("value");

            TypeConverter typeConverter = TypeDescriptor.GetConverter(type);
            if (typeConverter == null) return null;
            // The invariant culture is used so files written under one locale read back under
            // another; it pairs with ConvertToInvariantString in ValueToString.
            return typeConverter.ConvertFromInvariantString(value);
        }
        /// <summary>Use the type converter of the specified value to convert
        /// the specified value to a string if possible.</summary>
        protected static string ValueToString(object value) {
            if (value == null) throw new ArgumentNullException("value");

            Type type = value.GetType();

            // An enum value with no defined name, such as a flags combination, is written as its
            // number, for example 5 rather than a name. The int cast assumes the enum's underlying
            // type is int.
            if (value is Enum && !Enum.IsDefined(type, value))
                return ((int)value).ToString(CultureInfo.InvariantCulture);

            TypeConverter typeConverter = TypeDescriptor.GetConverter(value);
            if (typeConverter == null) return null;
            // The value is written as a string only if the converter can turn a string back into
            // the value, so every attribute written can be loaded again.
            if (!typeConverter.CanConvertTo(typeof(string))) return null;
            if (!typeConverter.CanConvertFrom(typeof(string))) return null;
            return typeConverter.ConvertToInvariantString(value);
        }
        #endregion
    }
}
