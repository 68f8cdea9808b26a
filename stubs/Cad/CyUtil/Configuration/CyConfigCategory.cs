// Stands in for the host's configuration store: named categories of values, kept in memory.
using System.Collections.Generic;

namespace Cad.CyUtil.Configuration
{
    public class CyConfigCategory
    {
        private static readonly Dictionary<string, CyConfigCategory> categories = new Dictionary<string, CyConfigCategory>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static CyConfigCategory Get(string name)
        {
            CyConfigCategory category;
            if (!categories.TryGetValue(name, out category))
                categories[name] = category = new CyConfigCategory();
            return category;
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public void SetValue<T>(string key, T value) { values[key] = value; }
    }
}
