namespace Evsatro.Devices.ModuleBindings
{
    /// <summary>
    /// The first parameter and the search range of the modules' I/O mappings (IOMappingBind), as the
    /// older copies of the NX1005, NX2001 and NX2020 mapping bindings give them.
    /// </summary>
    public static class MappingAreaSize
    {
        public const long BytesOut = 16777218;

        public const long BitsOut = 2;

        public const long BitsIn = 16777222;
    }
}
