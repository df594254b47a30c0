namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The settings of a web visualization client.</summary>
    public interface IWebVisualizationViewSettings
    {
        /// <summary>The name of the visualization the client starts with.</summary>
        string StartVisu { get; }

        /// <summary>The size of the client's window.</summary>
        System.Drawing.Size ClientSize { get; }

        VisualClientSizeMode ClientSizeMode { get; }

        bool BestFit { get; }

        /// <summary>The client's update rate in milliseconds.</summary>
        int UpdateRate { get; }

        int CommBufferSize { get; }

        /// <summary>The name of the page that starts the client in the browser.</summary>
        string HtmFileName { get; }
    }
}
