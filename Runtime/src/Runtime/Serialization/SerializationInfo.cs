using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Rennorel.Runtime.Serialization
{
    /// <summary>
    /// A property bag stored as a binary graph. Values must be [Serializable]; WPF values are
    /// converted with ConvertToOrdinary before they are added.
    /// </summary>
    [Serializable]
    public class SerializationInfo
    {
        Dictionary<string, object> items = new Dictionary<string, object>();
        public Dictionary<string, object> Items { get { return items; } }

        public void AddItem(string key, object value)
        {
            items[key] = value;
        }

        public static void Serialize(SerializationInfo info, Stream stream)
        {
            new BinaryFormatter().Serialize(stream, info);
        }

        public static SerializationInfo Deserialize(Stream stream)
        {
            return (SerializationInfo)new BinaryFormatter().Deserialize(stream);
        }
    }
}
