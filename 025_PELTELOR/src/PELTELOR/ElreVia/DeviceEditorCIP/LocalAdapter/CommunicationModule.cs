/*
 * Keeps the communication module's EDS description and copies its connection table into the
 * connector's host parameter set. The constructor loads the EDS file, and LoadData retries only
 * when that load gave null. SaveData numbers the EDS connections from 0. For each one it writes a
 * settings struct at ID 1001 plus the number and a connection path byte array at ID 2000 plus the
 * number, placed under a per-connection section inside a "Connections" section. Assembly instances
 * found on the way are gathered and published at the end as parameters 10 and 11.
 */
#region Using Directives

using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;

using _3S.ElreVia.DeviceEditorCIP;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;
using _3S.ElreVia.DeviceEditorCIP.Parameters;
using System.Linq;

#endregion


namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    public class CommunicationModule
    {
        /// <summary>
        /// Null only if the helper returned null; LoadData then tries again, and SaveData skips all
        /// work.
        /// </summary>
        private CIPEDSFile _edsFile;


		public CommunicationModule(IConnector connector)
        {
            _edsFile = EDSHelper.LoadEDSFile(connector, "Common.File.EDS.Adapter.Module");
        }

        /// <summary>
        /// Leaves an already loaded EDS file untouched, so repeated calls do not reload from the
        /// connector.
        /// </summary>
        public void LoadData(IConnector connector)
		{
			if(_edsFile == null)
			{
                _edsFile = EDSHelper.LoadEDSFile(connector, "Common.File.EDS.Adapter.Module");
            }
		}
        public void SaveData(IConnector connector)
        {
            // Without a loaded EDS file there is no connection list, so nothing in the parameter
            // set changes, not even parameters 10 and 11.
            if (_edsFile != null && _edsFile.HasEDSFile)
            {
                CIPParameterSet ps = new CIPParameterSet(connector.HostParameterSet as IParameterSet2);
                if (ps != null)
                {
                    // The Connections section sits at the top level (null parent) and is the
                    // parent of the per-connection sections created in the loop.
                    IParameterSection2 connectionSection = SectionHelper.GetOrCreateSection((IParameterSet2)connector.HostParameterSet, null, "Connections", string.Empty);
                    if (connectionSection == null) { return; }
                    // The count parameter 1000 is only updated when it already exists and is never
                    // created here; with three EDS connections it receives the string "3".
                    NumberParameter<ushort> connCountParam = ps.ReadNumber<ushort>(1000L);
                    if (connCountParam.Exists)
                    {
                        connCountParam.Parameter.Value = _edsFile.ConnectionManager.Connections.Count.ToString();
                    }
                    // A set, so an assembly instance used by several connections, or in several
                    // roles, is counted once in parameters 10 and 11.
                    HashSet<uint> assemblies = new HashSet<uint>();
                    // Position of the connection in the EDS list; it gives the struct ID (1001 +
                    // index) and the path ID (2000 + index), e.g. the third connection uses 1003
                    // and 2002.
                    ushort index = 0;
                    foreach (EthernetIPConnection conn in _edsFile.ConnectionManager.Connections)
                    {
                        IParameterSection2 connParamSection = SectionHelper.GetOrCreateSection((IParameterSet2)connector.HostParameterSet, connectionSection, conn.stConnectionName, string.Empty);
                        StructParameter connStructParam = ps.ReadStruct((long)(1001 + index));
                        // An existing struct is reused and its fields overwritten; only a missing
                        // one is created. If creation fails the method stops, leaving earlier
                        // connections written and parameters 10 and 11 unchanged.
                        if (!connStructParam.Exists)
                        {
                            connStructParam = ps.CreateStruct((long)(1001 + index), "localTypes:Connection", "Connection Settings", connParamSection);
                            if (!connStructParam.Exists) { return; }
                        }
                        connStructParam.Write("ConnectionNumber", index);
                        connStructParam.Write("TriggerTransport", conn.uiEDSTriggerTransportMask);
                        connStructParam.Write("ConnectionParameters", conn.uiEDSConnectionParams);
                        connStructParam.Write("OTRPI", conn.uiOTRPI);
                        connStructParam.Write("OTSize", conn.uiOTSize);
                        connStructParam.Write("TORPI", conn.uiTORPI);
                        connStructParam.Write("TOSize", conn.uiTOSize);
						// The configuration size written is the sum of proxy and target
						// configuration sizes, e.g. 4 and 10 give 14.
						connStructParam.Write("TargetConfigSize", (conn.uiProxyConfigSize + conn.uiTargetConfigSize));

                        uint uiSize = 0;
                        // Called here only for its out value, the path size that the struct
                        // records and that a new path array is created with.
                        conn.ConnectionPath.GetIECArray(out uiSize);
                        connStructParam.Write("ConnectionPathSize", uiSize);
                        // Each of the four assemblies of a connection is optional; a missing one,
                        // or one without an instance number, adds nothing to the set.
                        if (conn.ConsumingAssembly != null)
                        {
                            if (conn.ConsumingAssembly.AssemblyInstance.HasValue)
                            {
                                assemblies.Add(conn.ConsumingAssembly.AssemblyInstance.Value);
                            }
                        }
                        if (conn.ProducingAssembly != null)
                        {
                            if (conn.ProducingAssembly.AssemblyInstance.HasValue)
                            {
                                assemblies.Add(conn.ProducingAssembly.AssemblyInstance.Value);
                            }
                        }
                        if (conn.proxyConfigAssembly != null)
                        {
                            if (conn.proxyConfigAssembly.AssemblyInstance.HasValue)
                            {
                                assemblies.Add(conn.proxyConfigAssembly.AssemblyInstance.Value);
                            }
                        }
                        if (conn.targetConfigAssembly != null)
                        {
                            if (conn.targetConfigAssembly.AssemblyInstance.HasValue)
                            {
                                assemblies.Add(conn.targetConfigAssembly.AssemblyInstance.Value);
                            }
                        }
                        ArrayParameter<byte> pathParam = ps.ReadArray<byte>((long)(2000 + index));
                        bool recreatePath = false;
                        // A stored path array is kept only if its element count matches the
                        // current path length; otherwise it is removed and created again below
                        // with size uiSize.
                        if (pathParam.Exists && pathParam.ArrayElements.Length != conn.ConnectionPath.Length)
                        {
                            connector.HostParameterSet.RemoveParameter((long)(2000 + index));
                            recreatePath = true;
                        }
                        else if (!pathParam.Exists)
                        {
                            recreatePath = true;
                        }
                        else
                        {
                            recreatePath = false;
                        }
                        if (recreatePath == true)
                        {
                            pathParam = ps.CreateArray<byte>((long)(2000 + index), "BYTE", (int)uiSize, "Connection Path", connParamSection);
                            if (!pathParam.Exists) { return; }
                        }
                        // The path bytes are fetched again and written on every save, even when
                        // the array was kept.
                        pathParam.Parameter.Value = conn.ConnectionPath.GetIECArray(out uiSize);
                        index++;
                    }
					// Both assembly parameters are removed on every save, so values from an
					// earlier save do not remain when the set is now empty.
					connector.HostParameterSet.RemoveParameter(10L);
                    connector.HostParameterSet.RemoveParameter(11L);
                    if(assemblies.Count > 0)
					{
						string strType = String.Format("{0}.{1}.{2}", "IoDrvEtherNetIPAdapter", "CIP_Object", "ProxyAssembly");
						// The array bound is the count minus one, e.g. three distinct instances
						// give ARRAY [0..2] OF IoDrvEtherNetIPAdapter.CIP_Object.ProxyAssembly.
						string strProxyTypeName = String.Format("external:ARRAY [0..{0}] OF {1}", assemblies.Count - 1, strType);
						IDataElement proxyAssemblies = (IDataElement)connector.HostParameterSet.AddParameter(10L, "Assemblies", AccessRight.ReadOnly, AccessRight.ReadOnly, ChannelType.NoChannel, strProxyTypeName);
						(proxyAssemblies.CustomItems as ICustomItemList2).Add("<NO_BLOB_INIT />", -1);

						// Parameter 11 holds the same count as a UDINT, written as its decimal
						// string.
						IDataElement proxyAssemblyCount = (IDataElement)connector.HostParameterSet.AddParameter(11L, "Number of Assemblies", AccessRight.ReadOnly, AccessRight.ReadOnly, ChannelType.NoChannel, "std:UDINT");
						proxyAssemblyCount.Value = String.Format("{0}", assemblies.Count);
					}

                }
            }
        }
		public CIPEDSFile EDSFile { get { return _edsFile; } }
	}
}
