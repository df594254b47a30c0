/*
 * Declares how device constraints are put together: criteria make includes, includes make filters,
 * filters make relationships, and relationships plus a library and an object relationship make the
 * constraints of one target. DeviceConstraintsFactory implements it, and its constraints accept
 * only relationships that it made itself.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace DeviceService
{
    public interface IDeviceConstraintsFactory
    {
        IDeviceRelationship CreateRelationship(MatchDeviceCriteria matchDevice, IDeviceFilter filter);

        IDeviceRelationship CreateConnectorRelationship(MatchConnectorCriteria matchConnector, IDeviceFilter filter);

        IDeviceConstraints CreateConstraints(MatchDeviceCriteria matchTarget, IEnumerable<IDeviceRelationship> deviceRelationships,
            IEnumerable<IDeviceRelationship> connectorRelationships, ILibraryRelationship libraryRelationship, IObjectRelationship objectRelationship);

        IDeviceInclude CreateInclude(IEnumerable<XElement> interfaces, MatchDeviceCriteria matchDevice, int? maxCount);

        IDeviceInclude CreateInclude(MatchConnectorCriteria matchConnector);

        IDeviceFilter CreateFilter(IEnumerable<IDeviceInclude> includes, int? maxChildrenCount);
    }
}
