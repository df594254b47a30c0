// Stand-in for the host platform: a data element whose value is one of a list of choices.
namespace _3S.ElreVia.DeviceObject
{
    public interface IEnumerationValue
    {
        string VisibleName { get; }
    }

    public interface IEnumerationDataElement : IDataElement
    {
        IEnumerationValue[] EnumerationValues { get; }

        IEnumerationValue GetEnumerationValue(string stValue, out int nIndex);

        string GetValueForEnumeration(IEnumerationValue value);

        int GetValueEnumerationIndex();
    }
}
