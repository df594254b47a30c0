namespace PELTELOR.ElreVia.VisualStyles
{
    public interface IStyleUtilities2
    {
        /// <summary>The style the object's visualisation is shown in; null (with the reason) where none is found.</summary>
        IVisualizationStyle DeriveStyle(int nProjectHandle, System.Guid objectGuid, out string stError);
    }
}
