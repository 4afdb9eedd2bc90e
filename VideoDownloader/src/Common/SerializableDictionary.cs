using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoDownloader.Common
{
    /// <summary>A dictionary that BinaryFormatter saves and loads with the unfinished downloads.</summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
