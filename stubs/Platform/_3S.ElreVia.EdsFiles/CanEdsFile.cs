// Stand-in for the host platform: reads a CANopen EDS file (INI sections such as [1018] and [1018sub1]).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace _3S.ElreVia.EdsFiles
{
    public class CanEdsFile
    {
        private readonly Dictionary<string, Dictionary<string, string>> _sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<int> _objects = new List<int>();

        public CanEdsFile(Stream stream, string stName)
        {
            Name = stName;
            Dictionary<string, string> section = null;
            using (var reader = new StreamReader(stream, System.Text.Encoding.Default, true, 4096, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith(";"))
                    {
                        continue;
                    }
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        string key = line.Substring(1, line.Length - 2).Trim();
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        _sections[key] = section;
                        int index;
                        if (int.TryParse(key, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out index))
                        {
                            _objects.Add(index);
                        }
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (section != null && eq > 0)
                    {
                        section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            _objects.Sort();
        }

        public string Name { get; }

        /// <summary>The number of objects (main indexes) the file describes.</summary>
        public int nSupportedObjects => _objects.Count;

        /// <summary>The nPosition-th object (1-based) whose index lies in the range.</summary>
        public long GetObjectIndexInRange(long lMin, long lMax, int nPosition)
        {
            var inRange = _objects.Where(o => o >= lMin && o <= lMax).ToList();
            return (nPosition >= 1 && nPosition <= inRange.Count) ? inRange[nPosition - 1] : -1;
        }

        /// <summary>The number of sub-entries of an object; 0 for a plain variable.</summary>
        public int GetSubNumber(int nIndex, bool bHex)
        {
            string value = Value(nIndex, -1, "SubNumber");
            return value == null ? 0 : (int)ParseNumber(value);
        }

        public bool HasObject(int nIndex, int nSubIndex)
        {
            return _sections.ContainsKey(SectionName(nIndex, nSubIndex));
        }

        public bool GetPDOMapping(int nIndex, int nSubIndex)
        {
            return Value(nIndex, nSubIndex, "PDOMapping") == "1";
        }

        public string GetAccessTypeString(int nIndex, int nSubIndex)
        {
            return Value(nIndex, nSubIndex, "AccessType") ?? string.Empty;
        }

        public int GetDataTypeIndex(int nIndex, int nSubIndex)
        {
            string value = Value(nIndex, nSubIndex, "DataType");
            return value == null ? 0 : (int)ParseNumber(value);
        }

        public string GetDefaultValue(int nIndex, int nSubIndex)
        {
            return Value(nIndex, nSubIndex, "DefaultValue") ?? string.Empty;
        }

        public string GetParameterName(int nIndex, int nSubIndex)
        {
            return Value(nIndex, nSubIndex, "ParameterName") ?? string.Empty;
        }

        private static string SectionName(int nIndex, int nSubIndex)
        {
            return nSubIndex < 0 ? nIndex.ToString("X4") : nIndex.ToString("X4") + "sub" + nSubIndex.ToString("X");
        }

        private string Value(int nIndex, int nSubIndex, string key)
        {
            Dictionary<string, string> section;
            string value;
            return _sections.TryGetValue(SectionName(nIndex, nSubIndex), out section) && section.TryGetValue(key, out value) ? value : null;
        }

        private static long ParseNumber(string value)
        {
            return value.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? long.Parse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : long.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
