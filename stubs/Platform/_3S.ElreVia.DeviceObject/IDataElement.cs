// Stand-in for the host platform: a data element of a device parameter (the parameter itself, or
// one of its sub-elements), and the collection of sub-elements.
using System.Collections;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDataElement
    {
        string Identifier { get; }

        string VisibleName { get; }

        string Description { get; }

        string Unit { get; }

        string UserComment { get; set; }

        bool HasSubElements { get; }

        bool IsRangeType { get; }

        bool IsEnumeration { get; }

        IDataElement this[string stIdentifier] { get; }

        IDataElementCollection SubElements { get; }

        IIoMapping IoMapping { get; }

        string DefaultValue { get; }

        string Value { get; set; }

        string BaseType { get; }

        string MinValue { get; }

        string MaxValue { get; }

        long GetBitSize();
    }

    public interface IDataElement2 : IDataElement
    {
        bool CanWatch { get; }
    }

    public interface IDataElement5 : IDataElement2
    {
        bool IsUnion { get; }
    }

    public interface IDataElement8 : IDataElement5
    {
        IOnlineVarRef CreateWatch(bool bClientControlled);
    }

    public interface IDataElementCollection : IEnumerable
    {
        int Count { get; }

        IDataElement this[int nIndex] { get; }

        bool Contains(string stIdentifier);
    }
}
