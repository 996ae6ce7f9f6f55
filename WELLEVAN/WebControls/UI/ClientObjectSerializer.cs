/*
 * Turns .NET values into JavaScript literal text for client scripts. Serialize(object) picks a
 * format by runtime type and recurses through hashtables, lists and objects. Objects write only
 * properties marked with ClientSerializableAttribute, which can rename a property and decide
 * whether a value equal to its DefaultValueAttribute is still written. The IList overloads read
 * the marked properties once from the first element and key each entry by an id property. A
 * property whose value serializes to {} is left out of its object.
 */
using System;
using System.Web;
using System.Data;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WELLEVAN.WebControls.UI
{
    /// <summary>
    /// An empty PropertyName means the property keeps its own name. RenderDefault decides whether a
    /// value equal to the declared default is still written.
    /// </summary>
    internal class ClientSerializableAttribute : Attribute
	{
        private bool _renderIfDefault;
        private string _propertyName;
        public bool RenderDefault
        {
            get
            {
                return _renderIfDefault;
            }
        }
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
        }
        public ClientSerializableAttribute()
        {
           // By default the .NET name is kept and values equal to the default are skipped.
           this._renderIfDefault = false;
           this._propertyName = string.Empty;
        }
        public ClientSerializableAttribute(bool renderIfDefault) : this()
        {
            this._renderIfDefault = renderIfDefault;
        }
        public ClientSerializableAttribute(string propertyName) : this()
        {
            this._propertyName = propertyName;
        }
        public ClientSerializableAttribute(string propertyName, bool renderIfDefault)
        {
            this._propertyName = propertyName;
            this._renderIfDefault = renderIfDefault;
        }
	}

    internal class ClientObjectSerializer
    {
        #region 常量

        /// <summary>
        /// "{}" doubles as the marker for "nothing to write"; callers compare against it to drop
        /// members.
        /// </summary>
        private const string emptyObject = "{}";
        private const string emptyArray = "[]";
        #endregion

        #region: internal methods
        /// <summary>
        /// Properties are read from baseType instead of the runtime type, so value must be an
        /// instance of baseType.
        /// </summary>
        internal static string Serialize(Type baseType,object value)
        {
            return SerializeObject(baseType, value);
        }
      internal static string Serialize(object value)
        {
        
            // in case it's null
            if (value == null)
            {
                // Null becomes an empty string literal, not null.
                return "\"\"";
            }
            // it's a string
            else if (value is string || value is Unit)
            {
                // Unit uses its ToString, e.g. "10px"; the text He said "hi" becomes "He said
                // \"hi\"".
                return String.Format("\"{0}\"", QuoteJScriptString(value.ToString()));
            }
            // value is a numeric type
            else if(value is long || value is int || value is double || value is byte || value is float || value is decimal || value is short)
            {
                // The invariant culture keeps '.' as the decimal point, so 1.5 is written as 1.5
                // in every locale.
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            // it's a bool
            else if (value is bool)
            {
                // ToString gives "True" or "False"; lowering makes them JavaScript true or false.
                return value.ToString().ToLower();
            }
            // it's a timespan
            else if (value is TimeSpan)
            {
                TimeSpan ts = (TimeSpan)value;
                // For example, 1 day, 2 h, 3 min, 4 s and 5 ms give "[1, 2, 3, 4, 5]"; negative
                // spans give negative parts.
                return string.Format("[{0}, {1}, {2}, {3}, {4}]", ts.Days, ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);
            }
            // value type is an enum, treated like integer
            else if (value is Enum)
            {
                // Enums are written as their integer value; Convert.ToInt32 throws
                // OverflowException for a long-based enum value outside the int range.
                return Convert.ToInt32(value).ToString();
            }
            // value is an Hashtable
            else if (value is Hashtable)
            {
                return SerializeHashtable((Hashtable)value);
            }
            // value is an IList
            else if (value is IList)
            {
                // Arrays and ArrayList both implement IList and become JavaScript arrays.
                return SerializeIList((IList)value);
            }
            else if (value is DateTime)
            {
                return SerializeDateTime(value);
            }
            // Everything else is serialized through its runtime type's marked properties.
            return SerializeObject(value);
        }

        internal static string SerializeHashtable(Hashtable value)
        {
            ArrayList members = new ArrayList();
            ICollection keyCollection = value.Keys;
            // The loop casts each key to string, so a non-string key throws InvalidCastException;
            // an empty table gives "{}".
            foreach (string key in keyCollection)
            {
                members.Add(JSONPair(key, Serialize(value[key])));
            }
            return ToJSON(members);
        }

        /// <summary>
        /// Writes one member per element, keyed by the idPropertyName value. For example, elements
        /// with Id 3 and 5 give {"3":{...},"5":{...}}. The property list and the id descriptor come
        /// from the first element, so idPropertyName must name a property the elements share.
        /// </summary>
        internal static string SerializeHashtable(IList value, string idPropertyName)
        {
            ArrayList members = new ArrayList();
            if (value.Count <= 0)
            {
                return emptyObject;
            }
            ArrayList list = GetSerializableProperties(value[0]);
            PropertyDescriptor descriptor = null;
            string objectJSON;

            foreach(object element in value)
            {
                if (descriptor == null)
                {
                    PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(element, true);
                    descriptor = pdc.Find(idPropertyName, true);
                }
                objectJSON = SerializeObject(element, list);
                // Elements with nothing to write are left out, so their id does not appear.
                if(objectJSON == emptyObject)
                {
                    continue;
                }
                members.Add(JSONPair(descriptor.GetValue(element), objectJSON));
            }
            return ToJSON(members);
        }

        /// <summary>
        /// Works like the overload above, but reads property values through baseType.
        /// </summary>
        internal static string SerializeHashtable(IList value, Type baseType, string idPropertyName)
        {
            ArrayList members = new ArrayList();
            if (value.Count <= 0)
            {
                return emptyObject;
            }
            ArrayList list = GetSerializableProperties(value[0]);
            PropertyDescriptor descriptor = null;
            string objectJSON;

            foreach (object element in value)
            {
                if (descriptor == null)
                {
                    PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(element, true);
                    descriptor = pdc.Find(idPropertyName, true);
                }
                objectJSON = SerializeObject(baseType, element, list);
                if (objectJSON == emptyObject)
                {
                    continue;
                }
                members.Add(JSONPair(descriptor.GetValue(element), objectJSON));
            }
            return ToJSON(members);
        }

        /// <summary>
        /// Builds one ClientSerializableInfo for each readable marked property, public or not.
        /// DefaultValue stays null when there is no DefaultValueAttribute.
        /// </summary>
        private static ArrayList GetSerializableProperties(object p)
        {
            System.Reflection.PropertyInfo[] properties = p.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                | System.Reflection.BindingFlags.NonPublic);
            ArrayList list = new ArrayList();
            ClientSerializableInfo info;
            ClientSerializableAttribute attribute;
            System.ComponentModel.DefaultValueAttribute[] attributes;
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                if (!property.CanRead)
                {
                    continue;
                }
                if (Attribute.IsDefined(property, typeof(ClientSerializableAttribute)))
                {
                    info = new ClientSerializableInfo();
                    info.PropertyName = property.Name;
                    attribute = GetClientSerializableAttribute(property);
                    if (attribute.PropertyName != string.Empty)
                    {
                        info.SerializablePropertyName = attribute.PropertyName;
                    }
                    else
                    {
                        info.SerializablePropertyName = property.Name;
                    }
                    info.RenderIfDefault = attribute.RenderDefault;
                    attributes = (System.ComponentModel.DefaultValueAttribute[])property.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), false);
                    if (attributes.Length > 0)
                    {
                        info.DefaultValue = attributes[0].Value;
                    }
                    list.Add(info);
                }
            }
            return list;
        }

        private static string ToJSON(ArrayList members)
        {
            // "{{" and "}}" produce literal braces, so members "a":1 and "b":true give
            // {"a":1,"b":true}, and no members gives "{}".
            return string.Format("{{{0}}}", Join(members));
        }

        private static string JSONPair(object name, string value)
        {
            // The name is placed inside quotes as given; the value is already serialized.
            return string.Format("\"{0}\":{1}", name, value);
        }

        private static string SerializeIList(IList value)
        {
            ArrayList list = new ArrayList();

            if (value.Count <= 0)
            {
                return emptyArray;
            }
            foreach (object element in value)
            {
                list.Add(Serialize(element));
            }
            return string.Format("[{0}]", Join(list));
        }

        private static string SerializeDateTime(object value)
        {
            // Writes year, month, day, hour, minute and second without leading zeros; milliseconds
            // and Kind are dropped.
            return string.Format("[{0}]", ((DateTime)value).ToString("yyyy,M,d,H,m,s", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }

        private static string Join(ArrayList list)
        {
            // Every caller adds only strings, which ToArray(typeof(string)) requires.
            return string.Join(",", (string[])list.ToArray(typeof(string)));
        }

        private static string SerializeObject(object source)
        {
            return SerializeObject(source.GetType(), source);
        }
        /// <summary>
        /// Names in the precomputed list are looked up again on the source's runtime type, so each
        /// one must exist there.
        /// </summary>
        private static string SerializeObject(object source, ArrayList propertiesToSerialize)
        {
            if (source == null)
                return emptyObject;
            Type t = source.GetType();
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                   | System.Reflection.BindingFlags.NonPublic;
            System.Reflection.PropertyInfo[] properties = t.GetProperties(flags);
            // A type with no instance properties gives "{}" even when the list is not empty.
            if (properties.Length == 0)
            {
                return emptyObject;
            }
            ArrayList members = new ArrayList();
            System.Reflection.PropertyInfo info;
            object value;
            string serializedValue;

            foreach (ClientSerializableInfo ci in propertiesToSerialize)
            {
                info = t.GetProperty(ci.PropertyName, flags);

                value = info.GetValue(source, new object[0]);

                // Unless RenderIfDefault is set, a value equal to the declared default is skipped,
                // e.g. 0 under [DefaultValue(0)]; with no attribute the default is null, so only
                // null values are skipped.
                if (!ci.RenderIfDefault)
                {
                    if (value == null && ci.DefaultValue == null)
                    {
                        continue;
                    }
                    if (object.Equals(value, ci.DefaultValue))
                    {
                        continue;
                    }
                }
                serializedValue = Serialize(value);
                // Nested objects with nothing to write are dropped, but "[]" and "\"\"" are kept.
                if (serializedValue != emptyObject)
                {
                    members.Add(JSONPair(ci.SerializablePropertyName, serializedValue));
                }
            }
            return ToJSON(members);
        }

        /// <summary>
        /// Properties are resolved on the given type instead of the source's runtime type.
        /// </summary>
        private static string SerializeObject(Type type, object source, ArrayList propertiesToSerialize)
        {
            if (source == null)
                return emptyObject;
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                   | System.Reflection.BindingFlags.NonPublic;
            System.Reflection.PropertyInfo[] properties = type.GetProperties(flags);
            if (properties.Length == 0)
            {
                return emptyObject;
            }
            ArrayList members = new ArrayList();
            System.Reflection.PropertyInfo info;
            object value;
            string serializedValue;

            foreach (ClientSerializableInfo ci in propertiesToSerialize)
            {
                info = type.GetProperty(ci.PropertyName, flags);

                value = info.GetValue(source, new object[0]);

                if (!ci.RenderIfDefault)
                {
                    if (value == null && ci.DefaultValue == null)
                    {
                        continue;
                    }
                    if (object.Equals(value, ci.DefaultValue))
                    {
                        continue;
                    }
                }
                serializedValue = Serialize(value);
                if (serializedValue != emptyObject)
                {
                    members.Add(JSONPair(ci.SerializablePropertyName, serializedValue));
                }
            }
            return ToJSON(members);
        }

        /// <summary>
        /// Reads the attributes for each property on every call instead of using a precomputed
        /// list.
        /// </summary>
        private static string SerializeObject(Type baseType, object source)
        {
            if (source == null)
                return emptyObject;
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                   | System.Reflection.BindingFlags.NonPublic;
            System.Reflection.PropertyInfo[] properties = baseType.GetProperties(flags);
            if (properties.Length == 0)
            {
                return emptyObject;
            }
            ArrayList members = new ArrayList();
            string serializedValue;
            ClientSerializableAttribute clientSerializableAttribute;
            foreach (System.Reflection.PropertyInfo info in properties)
            {
                if (HasToBeAdded(info, source))
                {
                    object value = info.GetValue(source, new object[0]);
                    string name = info.Name;
                    clientSerializableAttribute = GetClientSerializableAttribute(info);
                    // HasToBeAdded has already required the attribute, so any non-empty
                    // PropertyName renames the member.
                    if (clientSerializableAttribute != null && clientSerializableAttribute.PropertyName != string.Empty)
                    {
                        name = clientSerializableAttribute.PropertyName;
                    }
                    serializedValue = Serialize(value);
                    if (serializedValue != emptyObject)
                    {
                        members.Add(JSONPair(name, serializedValue));
                    }
                }
            }
            return ToJSON(members);
        }

        /// <summary>
        /// Returns true when the value should be written: RenderDefault is set, no
        /// DefaultValueAttribute exists, or the value differs from the default.
        /// </summary>
        private static bool CheckDefaultValue(System.Reflection.PropertyInfo info, object source)
        {
            ClientSerializableAttribute attribute = GetClientSerializableAttribute(info);
            if (attribute.RenderDefault)
            {
                return true;
            }
            object[] attributes = info.GetCustomAttributes(typeof(DefaultValueAttribute), false);
            if (attributes.Length == 0)
            {
                return true;
            }
            object value = info.GetValue(source, new object[0]);
            object defaultValue = ((DefaultValueAttribute)attributes[0]).Value;
            if (defaultValue == null)
            {
                return (value != null);
            }
            // Equals also compares type, so [DefaultValue(0)] on a long property holding 0L counts
            // as different and is written.
            return !(defaultValue.Equals(value));
        }

        private static bool HasToBeAdded(System.Reflection.PropertyInfo info, object source)
        {
            // Unmarked properties are never written, whatever their value.
            if (!Attribute.IsDefined(info, typeof(ClientSerializableAttribute)))
            {
                return false;
            }
            return CheckDefaultValue(info, source);
        }

        private static ClientSerializableAttribute GetClientSerializableAttribute(System.Reflection.PropertyInfo info)
        {
            // Every caller has already checked IsDefined, so the array has at least one element.
            return (ClientSerializableAttribute)info.GetCustomAttributes(typeof(ClientSerializableAttribute), false)[0];
        }
        /// <summary>
        /// PropertyName is the .NET name used to read the value; SerializablePropertyName is the
        /// name written to the output.
        /// </summary>
        public class ClientSerializableInfo
        {
            public string PropertyName;
            public object DefaultValue;
            public bool RenderIfDefault;
            public string SerializablePropertyName;
        }
        /// <summary>
        /// Escapes double quote, backslash, tab, newline and carriage return for a double-quoted
        /// literal; a single quote is copied unchanged. For example, a"b\c becomes a\"b\\c.
        /// </summary>
        internal static string QuoteJScriptString(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                switch (value[i])
                {
                    case '\"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                        //return original one
                    case '\'':
                        sb.Append("\'");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    default:
                        sb.Append(value[i]);
                        break;
                }
            }
    
            return sb.ToString();
        }
        #endregion
    }

}
