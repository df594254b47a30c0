using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// What every client of a visualisation manager tells: its object, name and start visualisation. Written from
    /// the callers of the client infos of ClientsCollection.
    /// </summary>
    internal abstract class ClientInfoBase
    {
        protected ClientInfoBase(IMetaObjectStub client)
        {
            ClientObjectProjectHandle = client.ProjectHandle;
            ClientObjectGuid = client.ObjectGuid;
            ClientName = client.Name;
        }

        internal int ClientObjectProjectHandle { get; private set; }

        internal Guid ClientObjectGuid { get; private set; }

        internal string ClientName { get; private set; }

        internal abstract string StartVisu { get; }
    }
}
