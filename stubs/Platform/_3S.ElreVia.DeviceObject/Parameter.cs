// Stand-in for the host platform: a parameter of a device's parameter set; enumeration values are given as identifier and value pairs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceObject
{
    public class Parameter : IParameter, IEnumerationDataElement, IDataElement2
    {
        private readonly KeyValuePair<IEnumerationValue, string>[] _enumeration;

        public Parameter(long id, string name, ChannelType channelType, string type, string value, params KeyValuePair<string, string>[] enumeration)
        {
            Id = id;
            Name = name;
            ChannelType = channelType;
            BaseType = type;
            Value = value;
            _enumeration = enumeration.Select(e => new KeyValuePair<IEnumerationValue, string>(new EnumerationValue(e.Key), e.Value)).ToArray();
        }

        public long Id { get; }

        public string Name { get; }

        public ChannelType ChannelType { get; }

        public string BaseType { get; }

        public string Value { get; set; }

        public IIoMapping IoMapping { get; set; }

        public string DefaultValue { get; set; }

    /// <summary>The components of a structured parameter.</summary>
    public IDataElementCollection SubElements { get; } = new DataElementCollection();

    public bool CanWatch { get; set; }

    public IOnlineVarRef CreateWatch()
    {
        return new OnlineVarRef(Id);
    }

    public bool IsEnumeration => _enumeration.Length > 0;

        public IEnumerationValue[] EnumerationValues => _enumeration.Select(e => e.Key).ToArray();

        public string GetValueForEnumeration(IEnumerationValue enumerationValue)
        {
            return _enumeration.FirstOrDefault(e => e.Key == enumerationValue).Value;
        }

        /// <summary>The size of the type in bits: an elementary type, a byte bit field, or an array of them.</summary>
        public long GetBitSize()
        {
            return BitSize(BaseType);
        }

        private static long BitSize(string type)
        {
            Match array = Regex.Match(type ?? string.Empty, @"^\s*ARRAY\s*\[\s*(-?\d+)\s*\.\.\s*(-?\d+)\s*\]\s*OF\s+(.+)$", RegexOptions.IgnoreCase);
            if (array.Success)
            {
                return (long.Parse(array.Groups[2].Value) - long.Parse(array.Groups[1].Value) + 1) * BitSize(array.Groups[3].Value);
            }
            switch ((type ?? string.Empty).Substring((type ?? string.Empty).IndexOf(':') + 1).Trim().ToUpperInvariant())
            {
                case "BOOL":
                case "BIT":
                    return 1;
                case "BYTE":
                case "SINT":
                case "USINT":
                case "TBITFIELDBYTE":
                    return 8;
                case "WORD":
                case "INT":
                case "UINT":
                    return 16;
                case "DWORD":
                case "DINT":
                case "UDINT":
                case "REAL":
                    return 32;
                case "LWORD":
                case "LINT":
                case "ULINT":
                case "LREAL":
                    return 64;
                default:
                    return 0;
            }
        }

        /// <summary>Adds a component of a structured parameter.</summary>
    public Parameter AddSubElement(string identifier, string type, string value)
    {
        var element = new Parameter(Id, identifier, ChannelType.None, type, value);
        ((DataElementCollection)SubElements).Elements[identifier] = element;
        return element;
    }

    private sealed class DataElementCollection : IDataElementCollection
    {
        internal readonly Dictionary<string, IDataElement> Elements = new Dictionary<string, IDataElement>();

        public IDataElement this[string identifier] => Elements.TryGetValue(identifier, out IDataElement element) ? element : null;

        public bool Contains(string identifier) => Elements.ContainsKey(identifier);

        public System.Collections.IEnumerator GetEnumerator() => Elements.Values.GetEnumerator();
    }

    private sealed class EnumerationValue : IEnumerationValue
        {
            internal EnumerationValue(string identifier)
            {
                Identifier = identifier;
            }

            public string Identifier { get; }

            public string VisibleName => Identifier;

            public string Description => string.Empty;
        }
    }
}
