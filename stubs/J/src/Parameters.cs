// Stand-in for the J framework's parameter collection (J.Core.Common): ordered key/value pairs,
// built from a "k=v&k=v" query or by Add, read back by GetValue<T> (missing key -> default).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace J.Core.Common
{
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase() { }

        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query)) return;
            foreach (var part in query.TrimStart('?').Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
                string value = eq < 0 ? "" : Uri.UnescapeDataString(part.Substring(eq + 1));
                Add(key, value);
            }
        }

        public int Count => entries.Count;
        public IEnumerable<string> Keys => entries.Select(e => e.Key);

        public void Add(string key, object value) => entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => entries.Any(e => e.Key == key);

        public object this[string key] => entries.FirstOrDefault(e => e.Key == key).Value;

        public T GetValue<T>(string key)
        {
            foreach (var e in entries)
            {
                if (e.Key != key) continue;
                if (e.Value == null) return default(T);
                if (e.Value is T t) return t;
                try { return (T)Convert.ChangeType(e.Value, typeof(T), CultureInfo.InvariantCulture); }
                catch (Exception) { return default(T); }
            }
            return default(T);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            value = GetValue<T>(key);
            return ContainsKey(key);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The parameters as a "k=v&amp;k=v" query.</summary>
        public override string ToString() =>
            string.Join("&", entries.Select(e => Uri.EscapeDataString(e.Key) + "=" + Uri.EscapeDataString(e.Value?.ToString() ?? "")));
    }
}
