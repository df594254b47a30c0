// Stand-in for the host platform: a navigator tree view, handed to the document filter callbacks; it shows the nodes of a structured view.
namespace _3S.ElreVia.NavigatorControl
{
    public interface INavigatorControl
    {
        _3S.ElreVia.Core.Objects.ISVNode[] AllSVNodes { get; }

        /// <summary>Redraws the nodes of these objects.</summary>
        void UpdateNodes(System.Guid[] objectGuids);
    }
}
