using System;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>
    /// What a screen or dialog is built from: the visual object and the project that holds it, the
    /// application in which its references are searched, the running visualisation it belongs to and
    /// where its messages go.
    /// </summary>
    public interface IVisualisationFactoryCreateArguments
    {
        int VisuContainingProjectHandle { get; }

        IVisualObject VisualObject { get; }

        Guid VisuSearchApplication { get; }

        IVisualizationInstance VisualizationInstance { get; }

        IVisuMessageManager VisuMessageManager { get; }

        /// <summary>The application whose variables the visualisation's expressions are watched in.</summary>
        Guid OnlineApplication { get; }

        IVisuOnlineManager VisuOnlineManager { get; }
    }
}
