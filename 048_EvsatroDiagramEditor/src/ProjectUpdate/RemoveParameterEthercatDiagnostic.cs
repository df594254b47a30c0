/*
 * Adjusts EtherCAT coupler connectors during a device parameter update by dropping a fixed set of
 * parameter ids and the EtherCAT diagnostic list. GetMatch selects the device and connector.
 * RemoveParameter flags the listed ids, while AddParameter and MergeParameter accept everything.
 * EndUpdateParameters then deletes the diagnostic list entries and their header from the
 * connector's host parameter set.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices.Service;
using CdsObjectsHelper.Export.Device.Service;
using CdsObjectsHelper.Plc.Service;
using CdsObjectsHelper.Utilities.Extensions;
using CodeBase;
using CodeObject;
using DeviceBinding;


namespace Evsatro.DiagramEditor.ProjectUpdate
{
    [TypeGuid("{B81D6CF7-7B45-4BBD-BE03-C70CF7DE8284}")]
    class RemoveParameterEthercatDiagnostic : IUpdateDeviceParametersFactory2, IUpdateDeviceParametersFactory
    {
        /// <summary>
        /// Id of the EtherCAT diagnostic list header; EndUpdateParameters removes this id only
        /// after the entries it describes.
        /// </summary>
        private const long EtherCATDiagnosticListId = 10000;

        /// <summary>
        /// RemoveParameter returns true for any incoming parameter whose id is in this list.
        /// </summary>
        private readonly List<long> parametersToRemoveList = new List<long>()
        {
            2147483670, 10001, 2147484713, 2147484714, 2147484715, 2147484716
        };

        /// <summary>
        /// Built on first use by GetMatch and shared by every instance.
        /// </summary>
        private static readonly Lazy<Match> DeviceMatch = new Lazy<Match>(() => new Match("0000 0001", "Common.Ethercat"));

        /// <summary>
        /// True only when the device has coupler class, its Id equals the match id exactly, and the
        /// connector interface equals Common.Ethercat ignoring case.
        /// </summary>
        public bool GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            var identification = deviceObject.DeviceIdentification;

            return Devicer.IsDevice(identification, Entities.Class.COUPLER) &&
                DeviceMatch.Value.DeviceId == identification.Id &&
                connector.Interface.Equals(DeviceMatch.Value.ConnectorInterface, StringComparison.OrdinalIgnoreCase);
        }

        public void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        {
            return;
        }

        public bool RemoveParameter(IParameterSet paramSet, IParameter newParam)
        {
            return this.parametersToRemoveList.Contains(newParam.Id);
        }

        public void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        {
            var parameterHeaderBinding = AP.Deps.DeviceAdapterFactory.GetParametersListHeader(connector, EtherCATDiagnosticListId);

            // Without a header nothing is removed, not even the header id itself.
            if (parameterHeaderBinding is null)
            {
                return;
            }

            // The header gives a first id and a count, so FirstParameterId 20000 with Count 3
            // removes 20000, 20001 and 20002.
            for (int i = 0; i < parameterHeaderBinding.Count; i++)
            {
                long actualListId = parameterHeaderBinding.FirstParameterId + i;

                connector.HostParameterSet.RemoveParameter(actualListId);
            }

            connector.HostParameterSet.RemoveParameter(EtherCATDiagnosticListId);

        }

        /// <summary>
        /// Every new parameter is accepted and every merge allowed; only RemoveParameter filters.
        /// </summary>
        public bool AddParameter(IParameterSet paramset, IParameter newparam)
        {
            return true;
        }

        public bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam)
        {
            return true;
        }

        private class Match
        {
            public Match(string deviceId, string connectorInterface)
            {
                this.DeviceId = deviceId;
                this.ConnectorInterface = connectorInterface;
            }

            public string DeviceId { get; private set; }

            public string ConnectorInterface { get; private set; }
        }
    }
}
