using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.Verifiers
{
    /// <summary>
    /// The I/O points of the primary project, counted against a controller's points limit: the
    /// input and output channels of its devices' connectors.
    /// </summary>
    public static class PointsVerifier
    {
        /// <summary>The number of points; none without a primary project.</summary>
        public static int GetNumberOfPoints()
        {
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project == null)
                return 0;
            return SystemInstances.ObjectMgr.GetAllObjects(project.Handle)
                .Select(guid => SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, guid).Object)
                .OfType<IDeviceObject>()
                .SelectMany(device => device.Connectors.Cast<IConnector>())
                .SelectMany(connector => connector.HostParameterSet.Cast<IParameter>())
                .Count(parameter => parameter.ChannelType == ChannelType.Input || parameter.ChannelType == ChannelType.Output);
        }
    }
}
