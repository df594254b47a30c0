/*
 * Indexes port bindings by id in both directions: a sorted read-only map from id to binding, and a
 * reverse map from each binding's meta object to its id. Lookups by id return null or false when
 * absent, and lookups by binding return -1. Neighbour lookups turn a binding into its id, step by
 * a fixed id size and look the result up again.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CodeObject;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers;
using _3S.ElreVia.Core.Objects;
using NetExtensions;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers
{
    public class EthConnectors
    {
        private readonly ReadOnlyDictionary<int, EthConnectorBinding> ethConnectorBindsById;
        private readonly ReadOnlyDictionary<IMetaObject, int> idsByEthConnector;
        /// <summary>
        /// Gap between the ids of neighbouring ports, used by GetByOffset.
        /// </summary>
        private readonly int idSize;

        public EthConnectors(IDictionary<int, EthConnectorBinding> ethConnectorBindsById, int idSize)
        {
            Contracts.RequireArgNotNull(ethConnectorBindsById, nameof(ethConnectorBindsById));
            Contracts.RequireArgPositive(idSize, nameof(idSize));

            // Sorting by id makes Ids and Values enumerate in ascending id order.
            this.ethConnectorBindsById = ethConnectorBindsById.ToSortedDictionary().ToReadOnlyDictionary();
            this.idSize = idSize;

            // ToDictionary throws if two bindings share a meta object under this comparer, or if a
            // meta object is null, so each meta object may appear under only one id.
            var idsByIEthConnector = ethConnectorBindsById.ToDictionary(d => d.Value.MetaObject, d => d.Key, new MetaObjectEqualityComparer());
            this.idsByEthConnector = new ReadOnlyDictionary<IMetaObject, int>(idsByIEthConnector);
        }

        public IReadOnlyCollection<int> Ids => ethConnectorBindsById.Keys;

        public IReadOnlyCollection<EthConnectorBinding> Values => ethConnectorBindsById.Values;

        public int Count => ethConnectorBindsById.Count;

        public bool TryGetById(int id, out EthConnectorBinding ethConnectorBind)
        {
            return ethConnectorBindsById.TryGetValue(id, out ethConnectorBind);
        }

        public EthConnectorBinding GetById(int id)
        {
            return this.ethConnectorBindsById.GetValueOrDefault(id);
        }

        public int GetId(EthConnectorBinding ethConnectorBind)
        {
            var ethConnector = ethConnectorBind?.MetaObject;
            // -1 covers a null binding, a null meta object and a meta object not in this
            // collection. The factory keeps no negative ids, so -1 cannot match a port it built.
            return ethConnector != null && this.idsByEthConnector.TryGetValue(ethConnector, out var id) ? id : -1;
        }

        public EthConnectorBinding GetByOffset(EthConnectorBinding ethConnectorBind, int offset)
        {
            // Neighbours are idSize apart, so with idSize 2 the port after number 4 is 6. A null
            // port, or one not in the list, has no neighbours, so the result is null.
            var baseId = GetId(ethConnectorBind);
            if (baseId == -1)
            {
                return null;
            }

            // With id 3, offset -1 and idSize 2, the id is 1; if no port has id 1, the result is
            // null.
            var id = baseId + (offset * this.idSize);

            return GetById(id);
        }

        public EthConnectorBinding GetPreviousEthConnectorBind(EthConnectorBinding ethConnectorBind)
        {
            return GetByOffset(ethConnectorBind, -1);
        }

        public EthConnectorBinding GetNextEthConnectorBind(EthConnectorBinding ethConnectorBind)
        {
            return GetByOffset(ethConnectorBind, +1);
        }

        public override string ToString()
        {
            return $"Count = {Count}";
        }
    }
}
