/*
 * Assembles device constraints out of plain criteria delegates. Includes and filters describe
 * which children a parent accepts, a relationship pairs a parent criteria with a filter, and a
 * constraints object pairs a target criteria with an ordered array of relationships plus the
 * library and object relationships. Connector-based criteria are built on HasConnector, which
 * looks up the installed description of an identification and tests its connectors, so they only
 * ever match devices whose description the repository finds. The nested classes only hold values,
 * with readonly fields and get-only properties, and all matching is deferred to the delegates they
 * keep.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper;

namespace DeviceService.Services
{
    /// <summary>
    /// Builds the device constraints of the OEM file. A connector criteria is tried on the
    /// connectors of the installed device description.
    /// </summary>
    [TypeGuid("{2D8C5A47-E1B9-4F60-93A7-5C0E8B4D2F19}")]
    internal class DeviceConstraintsFactory : IDeviceConstraintsFactory
    {
        public IDeviceRelationship CreateRelationship(MatchDeviceCriteria matchDevice, IDeviceFilter filter)
            => new Relationship(matchDevice, filter);

        /// <summary>
        /// The parent is accepted when its installed description has at least one connector that
        /// the criteria accepts.
        /// </summary>
        public IDeviceRelationship CreateConnectorRelationship(MatchConnectorCriteria matchConnector, IDeviceFilter filter)
            => new Relationship(parent => HasConnector(parent, matchConnector), filter);

        /// <summary>
        /// Each relationship is cast to this factory's own Relationship type, so every relationship
        /// passed in must have come from this factory; any other implementation makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public IDeviceConstraints CreateConstraints(MatchDeviceCriteria matchTarget, IEnumerable<IDeviceRelationship> deviceRelationships,
            IEnumerable<IDeviceRelationship> connectorRelationships, ILibraryRelationship libraryRelationship, IObjectRelationship objectRelationship)
            => new DeviceConstraints(matchTarget, deviceRelationships.Concat(connectorRelationships).Cast<Relationship>().ToArray(), libraryRelationship, objectRelationship);

        /// <summary>
        /// Each child element of an Interfaces element gives one interface name as its text.
        /// </summary>
        public IDeviceInclude CreateInclude(IEnumerable<XElement> interfaces, MatchDeviceCriteria matchDevice, int? maxCount)
            => new Include(matchDevice, maxCount, interfaces.Elements().Select(e => e.Value).ToArray());

        /// <summary>
        /// A connector include has no maximum count and no interfaces, and it matches a child whose
        /// installed description has a matching connector.
        /// </summary>
        public IDeviceInclude CreateInclude(MatchConnectorCriteria matchConnector)
            => new Include(identification => HasConnector(identification, matchConnector), null, new string[0]);

        /// <summary>
        /// Null includes become an empty array. With an empty include list MatchChild rejects every
        /// child, because Any on nothing is false; only a null filter accepts every child.
        /// </summary>
        public IDeviceFilter CreateFilter(IEnumerable<IDeviceInclude> includes, int? maxChildrenCount)
            => new Filter(includes?.ToArray() ?? new IDeviceInclude[0], maxChildrenCount);

        private static bool HasConnector(IDeviceIdentification identification, MatchConnectorCriteria matchConnector)
        {
            // An identification with no installed description gives null, which yields false
            // below.
            var description = AP.Deps.DeviceRepository.GetDevice(identification);
            return description != null && description.Connectors.Cast<IConnector>().Any(connector => matchConnector(connector));
        }

        private class DeviceConstraints : IDeviceConstraints
        {
            private readonly MatchDeviceCriteria matchTarget;
            /// <summary>
            /// Order matters because GetDeviceRelationship takes the first entry whose parent
            /// criteria accepts the parent, so an earlier entry shadows any later one for the same
            /// parent.
            /// </summary>
            private readonly Relationship[] relationships;

            public DeviceConstraints(MatchDeviceCriteria matchTarget, Relationship[] relationships,
                ILibraryRelationship libraryRelationship, IObjectRelationship objectRelationship)
            {
                this.matchTarget = matchTarget;
                this.relationships = relationships;
                LibraryRelationship = libraryRelationship;
                ObjectRelationship = objectRelationship;
            }

            public ILibraryRelationship LibraryRelationship { get; }

            public IObjectRelationship ObjectRelationship { get; }

            public bool MatchTarget(IDeviceIdentification targetIdentification) => matchTarget(targetIdentification);

            /// <summary>
            /// Device relationships come before connector relationships.
            /// </summary>
            public IDeviceRelationship GetDeviceRelationship(IDeviceIdentification parentIdentification)
                => relationships.FirstOrDefault(r => r.MatchParent(parentIdentification));
        }

        private class Relationship : IDeviceRelationship
        {
            private readonly MatchDeviceCriteria matchParent;

            public Relationship(MatchDeviceCriteria matchParent, IDeviceFilter filter)
            {
                this.matchParent = matchParent;
                Filter = filter;
            }

            public IDeviceFilter Filter { get; }

            public bool MatchParent(IDeviceIdentification parentIdentification) => matchParent(parentIdentification);

            /// <summary>
            /// Without a filter every child is accepted; with one, a child an include matches.
            /// </summary>
            public bool MatchChild(IDeviceIdentification childIdentification)
                => Filter == null || Filter.Includes.Any(include => include.MatchDevice(childIdentification));
        }

        private class Filter : IDeviceFilter
        {
            public Filter(IEnumerable<IDeviceInclude> includes, int? maxChildrenCount)
            {
                Includes = includes;
                MaxChildrenCount = maxChildrenCount;
            }

            public IEnumerable<IDeviceInclude> Includes { get; }

            /// <summary>
            /// Only carried for consumers; MatchChild does not check it.
            /// </summary>
            public int? MaxChildrenCount { get; }
        }

        private class Include : IDeviceInclude
        {
            private readonly MatchDeviceCriteria matchDevice;

            public Include(MatchDeviceCriteria matchDevice, int? maxCount, IEnumerable<string> interfaces)
            {
                this.matchDevice = matchDevice;
                MaxCount = maxCount;
                Interfaces = interfaces;
            }

            /// <summary>
            /// MaxCount and Interfaces are only carried for consumers; MatchDevice uses nothing but
            /// the criteria.
            /// </summary>
            public int? MaxCount { get; }

            public IEnumerable<string> Interfaces { get; }

            public bool MatchDevice(IDeviceIdentification deviceIdentification) => matchDevice(deviceIdentification);
        }
    }
}
