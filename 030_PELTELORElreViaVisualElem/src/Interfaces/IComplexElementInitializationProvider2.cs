namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A complex element's initializer that places its errors at the element's source position.</summary>
    public interface IComplexElementInitializationProvider2 : IComplexElementInitializationProvider
    {
        /// <summary>Called before Initialize with the element's source position.</summary>
        void SetSourcePosition(long lPosition);
    }
}
