namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The device's fonts, colors and elements, and its limits of visualizations and elements.</summary>
    public interface IAvailableTargetConstraintsProvider2 : IAvailableTargetConstraintsProvider
    {
        IVisualTargetFonts TargetFonts { get; }

        IVisualTargetColors TargetColors { get; }

        /// <summary>The element names the device shows, separated by '|'; empty: all.</summary>
        string AvailableTargetVisualElements { get; }

        /// <summary>The element names the device does not show, separated by '|'.</summary>
        string NotAvailableTargetVisualElements { get; }

        /// <summary>0 or less: no limit.</summary>
        int MaxNumOfVisualizations { get; }

        /// <summary>0 or less: no limit.</summary>
        int MaxNumOfElementsPerVisualization { get; }
    }
}
