// Stand-in for WMI, a Windows service Mono lacks: "SELECT * FROM <class>" answers the instances in the
// file that WMI_<class> names: a header line of property names, then one instance a line, fields
// split by |, an empty field a null value. It holds no WMI handles, so Dispose has nothing to release.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private String query;

        public ManagementObjectSearcher(String queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            ManagementObjectCollection objects = new ManagementObjectCollection();
            String[] words = query.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            String path = Environment.GetEnvironmentVariable("WMI_" + words[words.Length - 1]);
            if (String.IsNullOrEmpty(path))
            {
                return objects;
            }
            String[] lines = File.ReadAllLines(path);
            String[] names = lines[0].Split('|');
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "")
                {
                    continue;
                }
                ManagementObject obj = new ManagementObject();
                String[] values = lines[i].Split('|');
                for (int p = 0; p < names.Length; p++)
                {
                    obj.Properties[names[p]] = new PropertyData(p < values.Length && values[p] != "" ? values[p] : null);
                }
                objects.Add(obj);
            }
            return objects;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        public Dictionary<String, PropertyData> Properties = new Dictionary<String, PropertyData>(StringComparer.OrdinalIgnoreCase);
    }

    public class PropertyData
    {
        internal PropertyData(Object value)
        {
            Value = value;
        }

        public Object Value { get; private set; }
    }
}
