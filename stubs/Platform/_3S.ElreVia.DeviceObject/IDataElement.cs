// Stand-in for the host platform: a value element of a parameter (a parameter or one of its sub-elements).
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDataElement
    {
        string Identifier { get; }

        string VisibleName { get; }

        string Description { get; }

        string BaseType { get; }

        string Value { get; set; }

        bool HasSubElements { get; }

        IDataElementCollection SubElements { get; }

        bool IsEnumeration { get; }

        IEnumerationValue EnumerationValue { get; set; }

        ICustomItemList CustomItems { get; }

        string GetTypeString();

        AccessRight GetAccessRight(bool isPlcSide);

        string DefaultValue { get; }

        string Unit { get; }

        string UserComment { get; set; }

        bool IsRangeType { get; }

        IDataElement this[string stIdentifier] { get; }

        IIoMapping IoMapping { get; }

        string MinValue { get; }

        string MaxValue { get; }

        long GetBitSize();
    }

    public interface IDataElement2 : IDataElement
    {
        bool HasBaseType { get; }

        bool CanWatch { get; }

        _3S.ElreVia.Core.Online.IOnlineVarRef CreateWatch();

        /// <summary>The position id of the element's mapping in the language model.</summary>
        long LanguageModelPositionId { get; }
    }

    public interface IDataElement4 : IDataElement2
    {
    }

    public interface IDataElement5 : IDataElement4
    {
        bool IsUnion { get; }
    }

    public interface IDataElement6 : IDataElement5
    {
    }

    public interface IDataElement7 : IDataElement6
    {
        /// <summary>The element's first bit within its parameter.</summary>
        long GetBitOffset();
    }

    public interface IDataElement8 : IDataElement5
    {
        _3S.ElreVia.Core.Online.IOnlineVarRef CreateWatch(bool bClientControlled);
    }

    public interface IEnumerationDataElement : IDataElement
    {
        IEnumerationValue[] EnumerationValues { get; }

        string GetValueForEnumeration(IEnumerationValue enumerationValue);

        IEnumerationValue GetEnumerationValue(string stValue, out int nIndex);

        int GetValueEnumerationIndex();
    }

    public interface IEnumerationValue
    {
        string VisibleName { get; }

        object Value { get; }

        string Identifier { get; }

        string Description { get; }
    }

    public interface IDataElementCollection : IEnumerable<IDataElement>
    {
        int Count { get; }

        IDataElement this[int nIndex] { get; }

        IDataElement this[string stIdentifier] { get; }

        bool Contains(string stIdentifier);
    }

    public interface ICustomItem
    {
        string Name { get; }

        string Data { get; }
    }

    public interface ICustomItemList : System.Collections.IEnumerable
    {
        int Count { get; }

        ICustomItem this[int nIndex] { get; }
    }

    public interface ICustomItemList2 : ICustomItemList
    {
        /// <summary>Adds the item given as XML (its element name is the item's name) at the index, -1 for the end.</summary>
        void Add(string stXml, int nIndex);
    }
}
