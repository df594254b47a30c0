/*
 * Keeps PROFIBUS master settings in line with network and master redundancy by reacting to object
 * manager and application events. Changes to PROFIBUS masters are queued by GUID and handled
 * later, on the WinForms idle event, by OnObjectModified. That method moves the diagnostics start
 * address, resets redundancy that the license or CPU does not allow, and pairs original and
 * redundant NX5001 masters. A second modification handler keeps fast-diagnostics and module
 * channel IEC addresses on even offsets. An add handler seeds the FDL address of new NX5001
 * masters when cluster redundancy is on, and a removal handler undoes redundancy on the partner of
 * a deleted master. The queue, its dirty flag and the reentrancy flag are shared by these handlers
 * and guarded with lock(this).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Nevron.Diagram;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Configurations.Helpers;

using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using Evsatro.Resources;
using Evsatro.Devices.ProjectUpdate;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{5D0DFE03-6A0B-408B-9332-6B82CE3BFED8}")]
    [SystemInterface("PROFIBUSRedundancy")]
    public class PROFIBUSRedundancy
    {
        /// <summary>
        /// Connector Id on NX5001 masters that holds the PROFIBUS parameter block read by
        /// SetInitialStationAddress.
        /// </summary>
        private const int MasterConnectorId = 32;
        private const long ProfibusParametersId = 327680L;
        /// <summary>
        /// Sub-element of the ProfibusParametersId parameter that holds the FDL address; a value of
        /// "0" is replaced with "1".
        /// </summary>
        private const string FdlAddressName = "fdlAdd";
        /// <summary>
        /// The remaining Ids are parameters read on a master's first connector. Their Value strings
        /// are compared with "0" and "1", except NetworkRedundancyEnabledId, which is parsed as a
        /// Boolean.
        /// </summary>
        private const long StartAddressId = 2147483653L;
        private const long NetworkRedundancyId = 2147483654L;
        private const long HotStandById = 2147483655L;
        private const long RedundantMasterId = 2147483658L;
        private const long NetworkRedundancyEnabledId = 2147483660L;
        private const long DiagFastId = 33554434L;
        /// <summary>
        /// Station address of a master, used to pair an original master with its redundant one.
        /// </summary>
        private const long StationAddressId = 1074855936L;

        /// <summary>
        /// Set whenever a PROFIBUS master is modified; cleared by OnApplicationIdle once the queue
        /// has been processed.
        /// </summary>
        private bool _modifiedPROFIBUS = false;
        /// <summary>
        /// True while OnObjectModified runs, so that the edits it saves do not put masters back
        /// into the queue.
        /// </summary>
        private bool _inPROFIBUSRedundancy = false;
        /// <summary>
        /// Masters waiting for OnObjectModified; ObjectMgr_ObjectModified adds no duplicates, and
        /// the list is emptied on idle.
        /// </summary>
        private List<Guid> guidMasterPROFIBUS = new List<Guid>();

        /// <summary>
        /// Two handlers listen to ObjectModified: one fixes IEC address parity at once, and the
        /// other only queues masters for the idle pass.
        /// </summary>
        public PROFIBUSRedundancy()
        {
            SystemInstances.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(OnModifiedFastDiag);
            SystemInstances.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(ObjectMgr_ObjectModified);
            SystemInstances.ObjectMgr.ObjectRemoving += new ObjectCancelEventHandler(ObjectMgr_ObjectRemoving);
            SystemInstances.ObjectMgr.ObjectAdded += new ObjectEventHandler(OnObjectMgr_ObjectAdded);
            System.Windows.Forms.Application.Idle += new EventHandler(OnApplicationIdle);
        }

        /// <summary>
        /// Applies only to NX5001 devices; null and other device types are ignored. For an NX5001
        /// the editor is saved even when nothing changed.
        /// </summary>
        public static void SetInitialStationAddress(IDeviceObject masterProfDev)
        {
            if (masterProfDev != null)
            {
                if (masterProfDev.DeviceIdentification.Id.Equals(NX5001.DeviceIdentificationId))
                {
                    Editor editor = new Editor(masterProfDev.MetaObject);
                    IConnector masterConn = ParameterHelper.GetConnector(masterProfDev, MasterConnectorId);
                    if (masterConn != null)
                    {
                        IParameter parameter = ParameterHelper.GetConnectorParameter(ProfibusParametersId, masterConn);
                        // Each check guards the next: a missing parameter, one without
                        // sub-elements, or one without fdlAdd leaves the address as it is.
                        if (parameter != null && parameter.HasSubElements && parameter.SubElements.Contains(FdlAddressName) && parameter.SubElements[FdlAddressName].Value.Equals("0"))
                        {
                            ParameterHelper.SetParameter("1", editor, parameter, FdlAddressName);
                        }
                    }
                    editor.Save(true);
                }
            }
        }

        /// <summary>
        /// Handles one PROFIBUS master. It fixes the diagnostics start address, resets redundancy
        /// settings that the license or CPU does not allow, then pairs original and redundant
        /// NX5001 masters across the project. It is called from the idle pass, and the flag set
        /// first stops its own saved edits from re-queuing masters.
        /// </summary>
        public void OnObjectModified(System.Guid master, int masterProjectHandle)
        {
            _inPROFIBUSRedundancy = true;

            IDeviceObject MasterProfDev = CoDeSysDeviceHelper.GetDevice(masterProjectHandle, master);
            if (MasterProfDev != null && ProfibusHelper.IsProfibusMaster(MasterProfDev.DeviceInfo.Categories))
            {
                ProfibusHelper.SetProfibusOffset(MasterProfDev);
                Editor editor = new Editor(MasterProfDev.MetaObject);
                // The start-address check runs only when the master has exactly one child object.
                if (MasterProfDev.MetaObject.SubObjectGuids.Length == 1)
                {
                    DeviceDataBase firstDevice = ProfibusHelper.FirstTheProfibusDeviceOfMaster(MasterProfDev);
                    IParameter enableRedundancy = ParameterHelper.GetConnectorParameter(RedundantMasterId, MasterProfDev.Connectors[0]);
                    IParameter networkRedundancy = ParameterHelper.GetConnectorParameter(NetworkRedundancyEnabledId, MasterProfDev.Connectors[0]);
                    IParameter startAddress = ParameterHelper.GetConnectorParameter(StartAddressId, MasterProfDev.Connectors[0]);
                    // The check goes on only if three things hold: master redundancy is "0", the
                    // first slave's diagnostics start address still equals StartAddressId, and
                    // network redundancy parses as false.
                    if (enableRedundancy != null && enableRedundancy.Value == "0")
                    {
                        if (firstDevice.DiagInfo.Start.Address.ToString(CultureInfo.InvariantCulture) == startAddress.Value && networkRedundancy != null && !Boolean.Parse(networkRedundancy.Value))
                        {
                            // An unavailable start address is replaced with the configuration's
                            // next free address. The new value is written only if it differs and
                            // passes the same check; for example, 100 clashing becomes 120 only if
                            // 120 is available.
                            if (!ProfibusHelper.CheckAddressIsAvailable(int.Parse(startAddress.Value, NumberStyles.Integer, CultureInfo.InvariantCulture), firstDevice))
                            {
                                int newAddress = GlobalDiagnosticsVariables.FindNextFreeAddress(Evsatro.Devices.DeviceData.Configuration.FindDevice(master, masterProjectHandle).Configuration);
                                if (startAddress.Value != newAddress.ToString(CultureInfo.InvariantCulture) && ProfibusHelper.CheckAddressIsAvailable(newAddress, firstDevice))
                                {
                                    ParameterHelper.SetParameter(newAddress.ToString(CultureInfo.InvariantCulture), editor, startAddress);
                                }
                            }
                        }
                    }
                }
                IParameter modeRedundancy = ParameterHelper.GetConnectorParameter(NetworkRedundancyId, MasterProfDev.Connectors[0]);
                // License operation mode string; it is compared with "Professional", "Advanced",
                // "Basic" and "Lite" below.
                String hardwareKey = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
                IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(masterProjectHandle);
                // Redundancy needs a Professional or Advanced license and a CPU listed in
                // ListCPUAccept. Otherwise, unless the mode is Basic, an enabled
                // NetworkRedundancyId is reset to its default together with HotStandById, and an
                // error is shown.
                if (!hardwareKey.Equals("Professional") && !hardwareKey.Equals("Advanced") || !CoDeSysDeviceHelper.ListCPUAccept.Contains(cpu.DeviceIdentification.Id))
                {
                    if (!hardwareKey.Equals("Basic"))
                    {
                        if (modeRedundancy != null && modeRedundancy.Value != "0")
                        {
                            // se não tiver acesso a redundância, exibe a mensagem informando
                            ParameterHelper.SetParameter(modeRedundancy.DefaultValue, editor, modeRedundancy);
                            IParameter activatedHotStandBy = ParameterHelper.GetConnectorParameter(HotStandById, MasterProfDev.Connectors[0]);
                            if (activatedHotStandBy != null)
                            {
                                ParameterHelper.SetParameter(activatedHotStandBy.DefaultValue, editor, activatedHotStandBy);
                            }
                            VeltebexMessageBox.ShowError(Strings.GlobalDiagnosticsVariables_Not_Support);
                        }
                    }
                }
                // Saves what the start-address and license steps changed before the project-wide
                // pairing that follows.
                editor.Save(true);

                if (!hardwareKey.Equals("Lite") || !hardwareKey.Equals("Basic"))
                {
                    // Caso a CPU reduntante for somente uma NX5001, tem que procurar qual master está habilitado a redundância e caso esses masters habilitados a redundância tiver sido destacados, tem que dar o SET PROFIBUS REDUNDANCY neles.
                    if (CoDeSysDeviceHelper.ListCPUAccept.Contains(CoDeSysDeviceHelper.GetCpuDevice(masterProjectHandle).DeviceIdentification.Id))
                    {
                        bool hasMasterDetached = false;
                        List<Guid> GuidListNX5001Master = new List<Guid>();
                        List<IDeviceObject> masterOriginalProfibus = new List<IDeviceObject>();
                        List<IDeviceObject> masterRedundantProfibus = new List<IDeviceObject>();
                        // Verificar se existem dois Master NX5001 habilitados e caso existam
                        // fazer o SET PROFIBUS REDUNDANCY caso eles estejam com a redundância de rede habilitada.
                        foreach (IDeviceObject deviceObject in ObjectMgrHelper.FindAllObjects<IDeviceObject>(masterProjectHandle))
                        {
                            if (deviceObject.DeviceIdentification.Id.Equals(NX5001.DeviceIdentificationId))
                            {
                                GuidListNX5001Master.Add(deviceObject.MetaObject.ObjectGuid);
                                IParameter networkRedundancyParameter = ParameterHelper.GetConnectorParameter(NetworkRedundancyId, deviceObject.Connectors[0]);
                                if (networkRedundancyParameter != null)
                                {
                                    if (networkRedundancyParameter.Value == "1")
                                    {
                                        hasMasterDetached = true;
                                        masterOriginalProfibus.Add(deviceObject);
                                        
                                    }

                                }
                                IParameter modeRedundancyParameter = ParameterHelper.GetConnectorParameter(RedundantMasterId, deviceObject.Connectors[0]);
                                if (modeRedundancyParameter != null)
                                {
                                    if (modeRedundancyParameter.Value == "1")
                                    {
                                        masterRedundantProfibus.Add(deviceObject);
                                        
                                    }

                                }
                            }
                        }

                        // SetProfibusRedundancy is applied to every original master on each pass.
                        if (hasMasterDetached)
                        {
                            foreach (IDeviceObject masterDevice in masterOriginalProfibus)
                            {
                                ProfibusHelper.SetProfibusRedundancy(masterDevice);
                            }
                        }

                        // verifica se master redundoa removido antes de liberar as configurações de redundancias
                        if (masterRedundantProfibus.Count > 0)
                        {
                            // A redundant master with no original left to pair with loses its
                            // redundancy through RemoveProfibusRedundancy.
                            foreach (IDeviceObject MasterSub in masterRedundantProfibus)
                            {
                                IParameter slotParamSub = ParameterHelper.GetConnectorParameter(StationAddressId, MasterSub.Connectors[0]);
                                bool containMaster = false;
                                foreach (IDeviceObject Master in masterOriginalProfibus)
                                {
                                    IParameter slotParamMaster = ParameterHelper.GetConnectorParameter(StationAddressId, Master.Connectors[0]);
                                    // Pairing rule: the redundant station address minus NX5001
                                    // Slots must equal the original's station address. For
                                    // example, if Slots were 4, a redundant master at 10 pairs
                                    // with an original at 6. Both values are parsed with the
                                    // invariant culture.
                                    if ((int.Parse(slotParamSub.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)new NX5001().Slots) == int.Parse(slotParamMaster.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
                                    {
                                        containMaster = true;
                                    }
                                    
                                }
                                if (!containMaster)
                                {
                                    ProfibusHelper.RemoveProfibusRedundancy(MasterSub);
                                }
                            }
                        }
                    }
                }
            }

            _inPROFIBUSRedundancy = false;
        }

        /// <summary>
        /// Idle-time pass over the queued masters. Masters no longer present in the primary project
        /// are skipped, and the queue and flag are reset afterwards.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (_modifiedPROFIBUS)
            {
                lock (this)
                {
                    // Iterates over a copy so the queue can change while OnObjectModified runs
                    // without breaking the enumeration; lock(this) is reentrant on the same
                    // thread.
                    foreach (Guid guidMaster in new List<Guid>(guidMasterPROFIBUS))
                    {
                        if (SystemInstances.Engine.Projects.PrimaryProject != null && SystemInstances.ObjectMgr.ExistsObject(SystemInstances.Engine.Projects.PrimaryProject.Handle, guidMaster))
                        {
                            OnObjectModified(guidMaster, SystemInstances.Engine.Projects.PrimaryProject.Handle);
                        }
                        
                    }
                    // Reset after the whole pass, so a flag raised by edits made during the pass
                    // is cleared together with it.
                    _modifiedPROFIBUS = false;
                    guidMasterPROFIBUS.Clear();
                }
            }
        }

        /// <summary>
        /// Runs at once on every modification outside a project update. It keeps the
        /// fast-diagnostics variable of a PROFIBUS master, and the non-BYTE input/output channels
        /// of a PROFIBUS module, on even IEC addresses.
        /// </summary>
        private void OnModifiedFastDiag(object sender, ObjectModifiedEventArgs e)
        {
            if (!ProjectUpdate.IsUpdating)
            {
                IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                if (metaObject != null && typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
                {
                    DeviceDataBase module = Evsatro.Devices.DeviceData.Configuration.FindDevice(metaObject.ObjectGuid, metaObject.ProjectHandle);
                    if (module != null)
                    {
                        if (ProfibusHelper.IsProfibusMaster(module.DeviceObject.DeviceInfo.Categories))
                        {
                            IParameter diagFast = ParameterHelper.GetConnectorParameter(DiagFastId, module.DeviceObject.Connectors[0]);
                            if (diagFast != null)
                            {
                                IecVariable iecVar = new IecVariable(diagFast.IoMapping.IecAddress);

                                // An odd address moves up by one, for example 5 becomes 6, keeping
                                // location and size. The error is shown only with a UI and outside
                                // channel allocation, but the address is corrected either way.
                                if (iecVar.Address % 2 != 0)
                                {
                                    iecVar = new IecVariable(iecVar.Location, iecVar.Size, iecVar.Address + 1);
                                    if (!AddressAllocation.ChannelAddressAllocator.InAllocation && !CoDeSysDeviceHelper.IsNoUI)
                                    {
                                        VeltebexMessageBox.ShowError(Resources.Strings.EthernetRedundancy_FastDiagnosticsOdd);
                                    }
                                    diagFast.IoMapping.IecAddress = iecVar.ToString();
                                }
                            }
                        }

                        // se esta usando no disposito profibus device e nao SLAVE, pega los parametros que tem a ver com
                        // as variaveis do redundancy e muda os endereços delas
                        if (ProfibusHelper.IsProfibusModule(module.DeviceObject.DeviceInfo.Categories))
                        {                        
                            foreach (IConnector connector in module.DeviceObject.Connectors)
                            {
                                // Explicit connectors are skipped; only host parameters with Input
                                // or Output channel type are checked.
                                if (connector != null && !connector.IsExplicit)
                                {
                                    // faz o calculo para configurar o endereço correspondente
                                    foreach (IParameter parameter in connector.HostParameterSet)
                                    {
                                        if (parameter.ChannelType == ChannelType.Input || parameter.ChannelType == ChannelType.Output)
                                        {
                                            IecVariable iecVar = new IecVariable(parameter.IoMapping.IecAddress);

                                            // se não for de variavel BYTE
                                            if (iecVar.BaseType != "BYTE")
                                            {
                                                // BYTE variables may sit on any address; other types
                                                // are rounded up to the next even address, the same
                                                // way as the fast-diagnostics variable.
                                                if (iecVar.Address % 2 != 0)
                                                {
                                                    iecVar = new IecVariable(iecVar.Location, iecVar.Size, iecVar.Address + 1);
                                                    if (!AddressAllocation.ChannelAddressAllocator.InAllocation && !CoDeSysDeviceHelper.IsNoUI)
                                                    {
                                                        VeltebexMessageBox.ShowError(Resources.Strings.EthernetRedundancy_FastDiagnosticsOdd);
                                                    }
                                                    parameter.IoMapping.IecAddress = iecVar.ToString();
                                                }
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when cluster redundancy is enabled, checked on the primary project's handle
        /// rather than the event's.
        /// </summary>
        private void OnObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            if (Evsatro.Devices.Configurations.Helpers.RedundancyHelper.IsClusterRedundantEnabled(SystemInstances.Engine.Projects.PrimaryProject.Handle))
            {
                SetInitialStationAddress(CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid));
            }
        }

        /// <summary>
        /// Queues the GUID of a modified PROFIBUS master for the idle pass instead of handling it
        /// at once; nothing is queued during a project update.
        /// </summary>
        private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            if (!ProjectUpdate.IsUpdating)
            {
                IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                if (typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
                {
                    DeviceDataBase masterDeviceObject = Evsatro.Devices.DeviceData.Configuration.FindDevice(metaObject.ObjectGuid, metaObject.ProjectHandle);
                    if (masterDeviceObject != null && ProfibusHelper.IsProfibusMaster(masterDeviceObject.DeviceObject.DeviceInfo.Categories))
                    {
                        lock (this)
                        {
                            // Duplicates, and masters modified while OnObjectModified runs, are
                            // not added, but the dirty flag is still raised.
                            if (!guidMasterPROFIBUS.Contains(masterDeviceObject.MetaObject.ObjectGuid) && !_inPROFIBUSRedundancy)
                            {
                                guidMasterPROFIBUS.Add(masterDeviceObject.MetaObject.ObjectGuid);
                            }
                            _modifiedPROFIBUS = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Before a PROFIBUS master with network or master redundancy enabled is removed, this
        /// undoes the pairing on its partner. Nothing happens during a project update, and the
        /// removal itself is never cancelled.
        /// </summary>
        private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e)
        {
            if (ProjectUpdate.IsUpdating)
            	return;

            IDeviceObject deviceObjectToBeDeleted = CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid);

	        if (deviceObjectToBeDeleted != null && ProfibusHelper.IsProfibusMaster(deviceObjectToBeDeleted.DeviceInfo.Categories))
	        {

	            IParameter networkRedundancyParam = ParameterHelper.GetConnectorParameter(NetworkRedundancyId, deviceObjectToBeDeleted.Connectors[0]);
				IParameter modeRedundancyParam = ParameterHelper.GetConnectorParameter(RedundantMasterId, deviceObjectToBeDeleted.Connectors[0]);

	            // A parameter missing on the master's first connector counts as disabled.
	            if ((networkRedundancyParam != null && networkRedundancyParam.Value == "1") || (modeRedundancyParam != null && modeRedundancyParam.Value == "1"))
				{
					List<IDeviceObject> deletingMaster = new List<IDeviceObject>();
					List<IDeviceObject> masterWithRedundancyConfig = new List<IDeviceObject>();

					// Deleting an original master: every other NX5001 acting as a redundant
					// master, whose station address minus Slots equals the deleted master's, gets
					// a warning and RemoveProfibusRedundancy.
					if (networkRedundancyParam != null && networkRedundancyParam.Value == "1")
					{
						deletingMaster.Add(deviceObjectToBeDeleted);

						// verifica se tem connector alocado para este master
						// retira todos o profibus master e faz a verificação dos parametros de unicos
						foreach (IDeviceObject deviceObject in ObjectMgrHelper.FindAllObjects<IDeviceObject>(e.ProjectHandle))
						{
							if (deviceObject.DeviceIdentification.Id.Equals(NX5001.DeviceIdentificationId) && deviceObject.MetaObject.ObjectGuid != deviceObjectToBeDeleted.MetaObject.ObjectGuid)
							{
								IParameter mode = ParameterHelper.GetConnectorParameter(RedundantMasterId, deviceObject.Connectors[0]);
								if (mode.Value == "1")
								{
									masterWithRedundancyConfig.Add(deviceObject);
								}
							}
						}

						if (masterWithRedundancyConfig.Count > 0)
						{
							foreach (IDeviceObject MasterSub in masterWithRedundancyConfig)
							{
								IParameter slotParamSub = ParameterHelper.GetConnectorParameter(StationAddressId, MasterSub.Connectors[0]);
								bool containMaster = false;
								foreach (IDeviceObject Master in deletingMaster)
								{
									IParameter slotParamMaster = ParameterHelper.GetConnectorParameter(StationAddressId, Master.Connectors[0]);
									if ((int.Parse(slotParamSub.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)new NX5001().Slots) == int.Parse(slotParamMaster.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
									{
										containMaster = true;
									}

								}
								if (containMaster)
								{
									VeltebexMessageBox.ShowWarning(Evsatro.Resources.Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
									ProfibusHelper.RemoveProfibusRedundancy(MasterSub);
								}
							}
						}
					}
					// Deleting a redundant master: each other NX5001 with network redundancy "1"
					// that pairs with it has NetworkRedundancyId set to "0", gets a warning, and
					// is saved. When both flags are set on the deleted master, this pass also
					// compares the lists filled by the previous block, including the deleted
					// master itself.
					if (modeRedundancyParam != null && modeRedundancyParam.Value == "1")
					{
						masterWithRedundancyConfig.Add(deviceObjectToBeDeleted);

						// verifica se tem connector alocado para este master
						// retira todos o profibus master e faz a verificação dos parametros de unicos
						foreach (IDeviceObject deviceObject in ObjectMgrHelper.FindAllObjects<IDeviceObject>(e.ProjectHandle))
						{
							if (deviceObject.DeviceIdentification.Id.Equals(NX5001.DeviceIdentificationId) && deviceObject.MetaObject.ObjectGuid != deviceObjectToBeDeleted.MetaObject.ObjectGuid)
							{
								IParameter redundancy = ParameterHelper.GetConnectorParameter(NetworkRedundancyId, deviceObject.Connectors[0]);
								if (redundancy.Value == "1")
								{
									deletingMaster.Add(deviceObject);
								}
							}
						}
						foreach (IDeviceObject MasterSub in masterWithRedundancyConfig)
						{
							IParameter slotParamSub = ParameterHelper.GetConnectorParameter(StationAddressId, MasterSub.Connectors[0]);
							foreach (IDeviceObject Master in deletingMaster)
							{
								IParameter slotParamMaster = ParameterHelper.GetConnectorParameter(StationAddressId, Master.Connectors[0]);
								if ((int.Parse(slotParamSub.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)new NX5001().Slots) == int.Parse(slotParamMaster.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
								{
									// One editor per matched pair; it is saved even when the
									// parameter was already off.
									Editor editorMaster = new Editor(Master.MetaObject);
									IParameter networkRedundancyParameter = ParameterHelper.GetConnectorParameter(NetworkRedundancyId, Master.Connectors[0]);
									if (networkRedundancyParameter != null)
									{
										if (networkRedundancyParameter.Value == "1")
										{
											ParameterHelper.SetParameter("0", editorMaster, networkRedundancyParameter);
											VeltebexMessageBox.ShowWarning(Evsatro.Resources.Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
										}

									}
									editorMaster.Save(true);
								}
							}
						}
					}
				}
            }
        }
    }
}
