namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The namespace prefixes code generation puts before the block types of dynamic libraries:
    /// written from its callers, the visual object's code generation runs, which hand the singleton
    /// to the generators. No file of this build registers a block type of a dynamic library, so the
    /// map knows no prefix and every type is written as the first library that declares it resolves
    /// it (the interface's "no appropriate namespace").
    /// </summary>
    internal sealed class LocalCodegenTypesMap : ILocalCodegenTypesMap
    {
        private static readonly LocalCodegenTypesMap s_singleton = new LocalCodegenTypesMap();

        private LocalCodegenTypesMap()
        {
        }

        internal static LocalCodegenTypesMap Singleton
        {
            get { return s_singleton; }
        }

        public string GetNamespacePrefix(string stType)
        {
            return string.Empty;
        }
    }
}
