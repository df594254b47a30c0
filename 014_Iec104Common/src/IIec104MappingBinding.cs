namespace Iec104.Common
{
    /// <summary>
    /// A row of an IEC 104 device's mapping grid: the information object address it starts at,
    /// the number of objects and the range they cover.
    /// </summary>
    public interface IIec104MappingBinding
    {
        int ObjectAddress { get; }

        int Size { get; }

        string Range { get; }
    }
}
