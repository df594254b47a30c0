// Stand-in for the host platform: a device parameter made from its description: a plain value, a
// range (min/max) or an enumeration (its choices), with an I/O mapping if it is an I/O channel.
using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceObject
{
    public class Parameter : IParameter10, IDataElement8, IEnumerationDataElement
    {
        private readonly EnumerationValue[] _enumerationValues;

        public Parameter(XElement description)
        {
            Id = (long)description.Attribute("ParameterId");
            Identifier = "Param" + Id;
            VisibleName = (string)description.Element("Name") ?? Identifier;
            Description = (string)description.Element("Description") ?? string.Empty;
            Unit = (string)description.Element("Unit") ?? string.Empty;
            BaseType = (string)description.Attribute("Type") ?? string.Empty;
            DefaultValue = (string)description.Element("Default") ?? string.Empty;
            MinValue = (string)description.Element("Min");
            MaxValue = (string)description.Element("Max");
            Value = DefaultValue;
            UserComment = string.Empty;
            ChannelType channel;
            ChannelType = Enum.TryParse((string)description.Attribute("Channel"), out channel) ? channel : ChannelType.NoChannel;
            if (ChannelType != ChannelType.NoChannel)
                IoMapping = new ChannelMapping((string)description.Attribute("IecAddress") ?? string.Empty);
            _enumerationValues = description.Elements("Enum").Select(e => new EnumerationValue((string)e.Attribute("Value"), e.Value)).ToArray();
        }

        public long Id { get; }

        public string Identifier { get; }

        public string VisibleName { get; }

        public string Description { get; }

        public string Unit { get; }

        public string UserComment { get; set; }

        public bool HasSubElements => false;

        public bool IsRangeType => MinValue != null || MaxValue != null;

        public bool IsEnumeration => _enumerationValues.Length > 0;

        public bool IsUnion => false;

        public bool CanWatch => false;

        public IDataElement this[string stIdentifier]
        {
            get { throw new ArgumentException("The parameter " + Identifier + " has no sub-element " + stIdentifier + "."); }
        }

        public IDataElementCollection SubElements { get; } = new DataElementCollection();

        public IIoMapping IoMapping { get; }

        public string DefaultValue { get; }

        public string Value { get; set; }

        public string BaseType { get; }

        public string MinValue { get; }

        public string MaxValue { get; }

        public bool Download => true;

        public ChannelType ChannelType { get; }

        public IParameterSection Section => null;

        public DiagType DiagType => DiagType.NoDiag;

        public string IecType => BaseType;

        public string ParamType => BaseType;

        public long GetBitSize()
        {
            switch (BaseType.ToUpperInvariant())
            {
                case "BOOL": case "BIT": return 1;
                case "BYTE": case "SINT": case "USINT": return 8;
                case "WORD": case "INT": case "UINT": return 16;
                case "DWORD": case "DINT": case "UDINT": case "REAL": return 32;
                case "LWORD": case "LINT": case "ULINT": case "LREAL": return 64;
                default: return 0;
            }
        }

        public AccessRight GetAccessRight(bool bOnline)
        {
            return bOnline ? AccessRight.Read : AccessRight.ReadWrite;
        }

        public string GetTypeString()
        {
            return BaseType;
        }

        public IOnlineVarRef CreateWatch(bool bClientControlled)
        {
            throw new InvalidOperationException("The parameter " + Identifier + " cannot be watched.");
        }

        public IEnumerationValue[] EnumerationValues => _enumerationValues;

        /// <summary>The choice whose value is the given text; null and index -1 if none is.</summary>
        public IEnumerationValue GetEnumerationValue(string stValue, out int nIndex)
        {
            nIndex = Array.FindIndex(_enumerationValues, e => e.Value == stValue);
            return nIndex < 0 ? null : _enumerationValues[nIndex];
        }

        public string GetValueForEnumeration(IEnumerationValue value)
        {
            return ((EnumerationValue)value).Value;
        }

        public int GetValueEnumerationIndex()
        {
            GetEnumerationValue(Value, out int nIndex);
            return nIndex;
        }

        private sealed class EnumerationValue : IEnumerationValue
        {
            internal EnumerationValue(string value, string visibleName)
            {
                Value = value;
                VisibleName = visibleName;
            }

            internal string Value { get; }

            public string VisibleName { get; }
        }

        private sealed class ChannelMapping : IIoMapping
        {
            internal ChannelMapping(string iecAddress)
            {
                IecAddress = iecAddress;
                Variable = string.Empty;
            }

            public string IecAddress { get; }

            public string Variable { get; set; }
        }

        private sealed class DataElementCollection : IDataElementCollection
        {
            public int Count => 0;

            public IDataElement this[int nIndex] => throw new ArgumentOutOfRangeException(nameof(nIndex));

            public bool Contains(string stIdentifier) => false;

            public IEnumerator GetEnumerator() => new IDataElement[0].GetEnumerator();
        }
    }
}
