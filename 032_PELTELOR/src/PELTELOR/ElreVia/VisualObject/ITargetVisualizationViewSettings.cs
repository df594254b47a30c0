namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The settings of a target visualization client.</summary>
    public interface ITargetVisualizationViewSettings
    {
        /// <summary>The name of the visualization the client starts with.</summary>
        string StartVisu { get; set; }

        /// <summary>The size of the client's window.</summary>
        System.Drawing.Size ClientSize { get; }

        bool BestFit { get; }

        VisualClientSizeMode ClientSizeMode { get; }

        /// <summary>The client's update rate in milliseconds.</summary>
        int UpdateRate { get; }
    }
}
