using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The HMI visualization client below a visualization manager: it runs on an HMI device.</summary>
    public interface IHMIVisualizationObject : IObject, _3S.ElreVia.VisualObject.IHMIVisualizationObject
    {
        /// <summary>The HMI device the client runs on.</summary>
        PELTELOR.ElreVia.Core.Device.IDeviceIdentification HMIDeviceIdentification { get; }

        /// <summary>The settings it shares with the other clients (its start visualisation).</summary>
        ICommonVisualizationClientViewSettings CommonViewSettings { get; }
    }
}
