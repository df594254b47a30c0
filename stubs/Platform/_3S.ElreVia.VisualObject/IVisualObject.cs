// Stand-in for the host platform: the visualisation contracts as the platform's first namespace names them (one
// host under two namespaces): the visualisation objects of the second namespace (032) are these, so a plug-in of
// this namespace (048) recognises them by type. No member is called through them.
namespace _3S.ElreVia.VisualObject
{
    /// <summary>A visualisation.</summary>
    public interface IVisualObject
    {
    }

    /// <summary>The visualisation manager of an application.</summary>
    public interface IVisualManagerObject
    {
    }

    /// <summary>A client of the visualisation manager.</summary>
    public interface IVisualizationClientObject
    {
    }

    /// <summary>The target visualisation client.</summary>
    public interface ITargetVisualizationObject
    {
    }

    /// <summary>The web visualisation client.</summary>
    public interface IWebVisualizationObject
    {
    }

    /// <summary>The HMI visualisation client.</summary>
    public interface IHMIVisualizationObject
    {
    }

    /// <summary>The remote target visualisation client.</summary>
    public interface IRemoteTargetVisualizationObject
    {
    }
}
