/*
 * Keeps Profibus master devices of the NX5001 type and their modules consistent with each other as
 * the project changes. OnAllSystemInstancesAvailable must run first: it subscribes the handlers to
 * object-added, object-modified, object-removing and transaction-completed events. Inserted NX5001
 * objects reach UpdateNX5001 once per completed transaction, which adjusts connector parameters,
 * resets parameters 2147483654 and 2147483655 when the license or CPU does not allow them, and
 * then reconciles masters project-wide. Masters are paired when one's parameter 1074855936 minus
 * the NX5001 slot count equals the other's. Edits and removals even out odd IEC addresses and
 * clear flags on masters paired with a removed one.
 */
using CodeBase.Extensions;
using CodeObject;
using Key;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using static Evsatro.Devices.NextoModule;
using NX5001 = Evsatro.Devices.ShapeControllers.Modules.NX5001;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.Diagnostic;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
namespace Evsatro.DiagramEditor
{
	/// <summary>
	/// Registered by type GUID under the IProfibusRedundancy system interface. The only state is
	/// isInTransaction, which keeps OnTransactionCompleted from re-entering itself.
	/// </summary>
	[TypeGuid("{5D0DFE03-6A0B-408B-9332-6B82CE3BFED8}")]
	[SystemInterface("Evsatro.DiagramEditor.IProfibusRedundancy")]
	internal class ProfibusRedundancy : IProfibusRedundancy, ISystemInstanceRequiresInitialization
	{
		/// <summary>
		/// True only while OnTransactionCompleted runs its loop. Nested calls then return at once,
		/// for example if saves inside UpdateNX5001 complete further transactions.
		/// </summary>
		private bool isInTransaction = false;

		public void OnAllSystemInstancesAvailable()
		{
			// Handlers stay attached for the lifetime of the instance, because nothing here ever
			// detaches them.
			AP.Deps.ObjectMgr.ObjectModified += OnModifiedFastDiag;

			AP.Deps.ObjectMgr.ObjectRemoving += ObjectMgr_ObjectRemoving;
			AP.Deps.ObjectMgr.ObjectAdded += OnObjectMgr_ObjectAdded;

			AP.Deps.EventMgr.TransactionCompleted += OnTransactionCompleted;
		}

		/// <summary>
		/// Static, so it can be called without an instance. Null input and devices other than
		/// NX5001 are ignored.
		/// </summary>
		public static void SetInitialStationAddress(IDeviceObject masterProfDev)
		{
			if (masterProfDev != null)
			{
				if (masterProfDev.DeviceIdentification.Id.Equals(NX5001.DeviceIdentificationId))
				{
					// The editor is saved whenever the device is an NX5001, even when no parameter
					// was changed.
					Editor mergedEditor = new Editor(masterProfDev.MetaObject);

					// Looks up connector 32 and then parameter 327680 on it. A missing connector,
					// parameter or "fdlAdd" sub-element leaves the value as it is.
					IConnector connector = ParameterHelper.GetConnector(masterProfDev, 32);
					if (connector != null)
					{
						IParameter connectorParameter = ParameterHelper.GetConnectorParameter(327680, connector);
						if (connectorParameter != null)
						{
							if (connectorParameter.HasSubElements && connectorParameter.SubElements.Contains("fdlAdd"))
							{
								// Only the value "0" is replaced with "1". Any other station
								// address already set is kept.
								if (connectorParameter.SubElements["fdlAdd"].Value.Equals("0"))
								{
									ParameterHelper.SetParameter("1", mergedEditor, connectorParameter, "fdlAdd");
								}
							}
						}
					}
					mergedEditor.Save(true);
				}
			}
		}

		/// <summary>
		/// Returns without doing anything unless the GUID resolves to a device whose categories
		/// mark it as a Profibus master.
		/// </summary>
		public void UpdateNX5001(int projectHandle, Guid objectGuid)
		{
			IDeviceObject masterProfibusDevice = CoDeSysDeviceHelper.GetDevice(projectHandle, objectGuid);
			if (masterProfibusDevice != null && ProfibusHelper.IsProfibusMaster(masterProfibusDevice.DeviceInfo.Categories))
			{
				ProfibusHelper.SetProfibusOffset(masterProfibusDevice);
				Editor editor = new Editor(masterProfibusDevice.MetaObject);
				// The diagnostic start address check runs only when the master has exactly one
				// sub-object.
				if (masterProfibusDevice.MetaObject.SubObjectGuids.Length == 1)
				{
					DeviceDataBase firstModule = ProfibusHelper.FirstTheProfibusDeviceOfMaster(masterProfibusDevice);
					IParameter redundancyParam = ParameterHelper.GetConnectorParameter(2147483658L, masterProfibusDevice.Connectors[0]);
					IParameter clusterParam = ParameterHelper.GetConnectorParameter(2147483660L, masterProfibusDevice.Connectors[0]);
					IParameter fastDiagnosticsAddressStartPortParam = ParameterHelper.GetConnectorParameter(2147483653L, masterProfibusDevice.Connectors[0]);

					if (redundancyParam != null && redundancyParam.Value == "0")
					{
						// Every part must hold before anything moves. Parameter 2147483658 must be
						// "0", the first module's diagnostic start address must equal parameter
						// 2147483653, parameter 2147483660 must parse as false, and that address
						// must not be available. Boolean.Parse and Int32.Parse throw on text they
						// cannot read.
						if (firstModule.DiagInfo.Start.Address.ToString(CultureInfo.InvariantCulture) == fastDiagnosticsAddressStartPortParam.Value && clusterParam != null && !Boolean.Parse(clusterParam.Value) && !ProfibusHelper.CheckAddressIsAvailable(Int32.Parse(fastDiagnosticsAddressStartPortParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture), firstModule))
						{
							int freeAddress = DiagnosticAddressFinder.FindNextFreeAddress(firstModule);
							// The parameter is written only if the next free address differs from
							// the current value and is itself available. Otherwise the value stays
							// unchanged.
							if (fastDiagnosticsAddressStartPortParam.Value != freeAddress.ToString(CultureInfo.InvariantCulture) && ProfibusHelper.CheckAddressIsAvailable(freeAddress, firstModule))
							{
								ParameterHelper.SetParameter(freeAddress.ToString(CultureInfo.InvariantCulture), editor, fastDiagnosticsAddressStartPortParam);
							}
						}
					}
				}

				IParameter fastDiagnosticsParam = ParameterHelper.GetConnectorParameter(2147483654L, masterProfibusDevice.Connectors[0]);

				string operationMode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;

				IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
				// Runs when Profibus is not licensed or the CPU's identification is not in
				// ListCPUAccept. Any non-"0" value of parameter 2147483654 is then put back to its
				// default, together with parameter 2147483655, and an error message is shown.
				if (!AP.Deps.LicenseFeatures.IsProfibusAllowed() || !CoDeSysDeviceHelper.ListCPUAccept.Contains(cpuDevice.DeviceIdentification.Id))
				{
					if (fastDiagnosticsParam != null && fastDiagnosticsParam.Value != "0")
					{
						ParameterHelper.SetParameter(fastDiagnosticsParam.DefaultValue, editor, fastDiagnosticsParam);

						IParameter globalDiagnosticsVariablesParam = ParameterHelper.GetConnectorParameter(2147483655L, masterProfibusDevice.Connectors[0]);
						if (globalDiagnosticsVariablesParam != null)
						{
							ParameterHelper.SetParameter(globalDiagnosticsVariablesParam.DefaultValue, editor, globalDiagnosticsVariablesParam);
						}

						AP.Deps.Engine.MessageService.Error(Resources.Strings.GlobalDiagnosticsVariables_Not_Support);
					}
				}

				// Saves whatever the steps above wrote into this one editor. This happens before
				// the project-wide scan, which reads parameters through the device objects.
				editor.Save(true);

				// The reconciliation below covers every NX5001 in the project, not only the one
				// passed in.
				if (AP.Deps.LicenseFeatures.IsProfibusAllowed() && CoDeSysDeviceHelper.ListCPUAccept.Contains(CoDeSysDeviceHelper.GetCpuDevice(projectHandle).DeviceIdentification.Id))
				{
					Boolean isProfinetRedundant = false;
					List<Guid> masters = new List<Guid>();

					List<IDeviceObject> redundantMasters = new List<IDeviceObject>();
					List<IDeviceObject> enabledDiagnosticMasters = new List<IDeviceObject>();

					var objects = ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle);

					foreach (IDeviceObject device in objects)
					{
						if (device.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
						{
							masters.Add(device.MetaObject.ObjectGuid);

							// Each NX5001 is sorted by two separate flags on its first connector.
							// Parameter 2147483654 set to "1" puts it in redundantMasters, and
							// parameter 2147483658 set to "1" puts it in enabledDiagnosticMasters.
							// A device can land in both lists.
							IParameter redundancyMasterParam = ParameterHelper.GetConnectorParameter(2147483654L, device.Connectors[0]);
							if (redundancyMasterParam != null && redundancyMasterParam.Value == "1")
							{
								isProfinetRedundant = true;
								redundantMasters.Add(device);
							}

							IParameter fastDiagnosticsParameter = ParameterHelper.GetConnectorParameter(2147483658L, device.Connectors[0]);
							if (fastDiagnosticsParameter != null && fastDiagnosticsParameter.Value == "1")
							{
								enabledDiagnosticMasters.Add(device);
							}
						}
					}

					if (isProfinetRedundant)
					{
						foreach (IDeviceObject redundantMaster in redundantMasters)
						{
							ProfibusHelper.SetProfibusRedundancy(redundantMaster);
						}
					}

					// A master with parameter 2147483658 set to "1" keeps its redundancy setting
					// only if some redundant master pairs with it. If the slot count were 4, a
					// value of 10 would pair with a redundant master whose value is 6. With no
					// match, RemoveProfibusRedundancy is called.
					if (enabledDiagnosticMasters.Count > 0)
					{
						foreach (IDeviceObject enabledDiagMaster in enabledDiagnosticMasters)
						{
							IParameter enabledDiagMasterParam = ParameterHelper.GetConnectorParameter(1074855936L, enabledDiagMaster.Connectors[0]);
							Boolean exist = false;
							foreach (IDeviceObject redMaster in redundantMasters)
							{
								IParameter redMasterParam = ParameterHelper.GetConnectorParameter(1074855936L, redMaster.Connectors[0]);
								if ((Int32.Parse(enabledDiagMasterParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)(new NX5001()).Slots) == Int32.Parse(redMasterParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
								{
									exist = true;
								}
							}

							if (!exist)
							{
								ProfibusHelper.RemoveProfibusRedundancy(enabledDiagMaster);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only Insert changes whose affected node is a known NX5001 GUID are handled. Distinct
		/// makes each object reference update once, even if it appears in several changes.
		/// </summary>
		private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
		{
			if (isInTransaction)
			{
				return;
			}
			try
			{
				isInTransaction = true;
				foreach (ObjectRef objectRef in e.Changes
												.Select(change => new
												{
													change = change,
													action = change.Action
												})
												.Select(a => new
												{
													a = a,
													node = a.change.AffectedNode
												})
												.Where(a => a.a.action == PSChangeAction.Insert && IsNX5001(a.node.ObjectGuid))
												.Select(a => ObjectRef.ToObjectRef(a.node))
												.Distinct())
				{
					UpdateNX5001(objectRef.ProjectHandle, objectRef.ObjectGuid);
				}
			}
			finally
			{
				// Reset in finally, so an exception thrown by UpdateNX5001 does not leave later
				// transactions ignored.
				isInTransaction = false;
			}
		}

		/// <summary>
		/// Does nothing while ProjectUpdate.IsUpdating is set. Otherwise it handles only modified
		/// objects whose stub type is an IDeviceObject and that Configuration.FindDevice can
		/// resolve.
		/// </summary>
		private void OnModifiedFastDiag(object sender, ObjectModifiedEventArgs e)
		{
			if (!Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
			{
				IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
				if (metaObjectStub != null)
				{
					if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
					{
						DeviceDataBase deviceDataBase = Configuration.FindDevice(metaObjectStub.ObjectGuid, metaObjectStub.ProjectHandle);
						if (deviceDataBase != null)
						{
							if (ProfibusHelper.IsProfibusMaster(deviceDataBase.DeviceObject.DeviceInfo.Categories))
							{
								IConnector firstConnector = deviceDataBase.DeviceObject.Connectors.GetFirstConnector();
								IParameter FastDiagnosticsAddPortParam = ParameterHelper.GetConnectorParameter(33554434L, firstConnector);
								if (FastDiagnosticsAddPortParam != null)
								{
									IecVariable iecVariable = new IecVariable(FastDiagnosticsAddPortParam.IoMapping.IecAddress);
									// An odd IEC address of parameter 33554434 is moved up to the
									// next even one, for example 5 becomes 6. The error message is
									// shown only when a UI is present, but the address is written
									// back either way.
									if (iecVariable.Address % 2 != 0)
									{
										iecVariable = new IecVariable(iecVariable.Location, iecVariable.Size, iecVariable.Address + 1);
										if (!CoDeSysDeviceHelper.IsNoUI)
											AP.Deps.Engine.MessageService.Error(Resources.Strings.EthernetRedundancy_FastDiagnosticsOdd);
										FastDiagnosticsAddPortParam.IoMapping.IecAddress = iecVariable.ToString();
									}
								}
								// When the option is on, the warning box naming the object appears
								// on every modification while parameter 2147483654 reads "0", not
								// only when that value changes.
								if (ConfigurationOptions.ShowProfibusMessageBox.Value == true)
								{
									IParameter redundancyParameter = AP.Deps.ParameterHelper.GetParameter(firstConnector, 2147483654L);
									if (redundancyParameter.Value == "0")
									{
										MessageBox.Show("O parâmetro Network Redundancy do " + metaObjectStub.Name + " foi alterado!", Resources.Strings.LicenseForm_Attention, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									}
								}
							}
							// For Profibus modules, the same odd-to-even rule is applied to every
							// input or output host parameter on non-explicit connectors.
							// Parameters whose base type is BYTE are skipped.
							if (ProfibusHelper.IsProfibusModule(deviceDataBase.DeviceObject.DeviceInfo.Categories))
							{
								var connectors = deviceDataBase.DeviceObject.Connectors;
								foreach (IConnector connector in connectors)
								{
									if (connector != null)
									{
										if (!connector.IsExplicit)
										{
											var parameters = connector.HostParameterSet;
											foreach (IParameter dataElement in parameters)
											{
												if (dataElement.ChannelType == ChannelType.Input || dataElement.ChannelType == ChannelType.Output)
												{
													IecVariable iecVariable = new IecVariable(dataElement.IoMapping.IecAddress);
													if (iecVariable.BaseType != "BYTE")
													{
														if (iecVariable.Address % 2 != 0)
														{
															iecVariable = new IecVariable(iecVariable.Location, iecVariable.Size, iecVariable.Address + 1);
															if (!CoDeSysDeviceHelper.IsNoUI) AP.Deps.Engine.MessageService.Error(Resources.Strings.EthernetRedundancy_FastDiagnosticsOdd);

															// The mapping is written straight onto the
															// parameter, with no Editor and no Save, unlike the
															// parameter changes elsewhere in this class.
															dataElement.IoMapping.IecAddress = iecVariable.ToString();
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
			}
		}

		/// <summary>
		/// A new NX5001 gets its initial station address only when cluster redundancy is enabled
		/// for the project.
		/// </summary>
		private void OnObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
		{
			if (!IsNX5001(e.ObjectGuid))
			{
				return;
			}
			if (RedundancyHelper.IsClusterRedundantEnabled(e.ProjectHandle))
			{
				SetInitialStationAddress(CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid));
			}
		}

		/// <summary>
		/// Skipped during a project update and for anything that is not an NX5001 Profibus master.
		/// Parameters 2147483654 and 2147483658 are dereferenced without null checks.
		/// </summary>
		private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e)
		{
			
			if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
			{
				return;
			}
			if (!IsNX5001(e.ObjectGuid))
			{
				return;
			}
			
			IDeviceObject masterDevice = CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid);
			if (masterDevice != null && ProfibusHelper.IsProfibusMaster(masterDevice.DeviceInfo.Categories))
			{
				IParameter redundancyParameter = ParameterHelper.GetConnectorParameter(2147483654L, masterDevice.Connectors[0]);
				IParameter enabledDiagnosticParameter = ParameterHelper.GetConnectorParameter(2147483658L, masterDevice.Connectors[0]);
				if (redundancyParameter.Value == "1" || enabledDiagnosticParameter.Value == "1")
				{
					List<IDeviceObject> mastersWithRedundancy = new List<IDeviceObject>();
					List<IDeviceObject> mastersWithEnableDiagnostic = new List<IDeviceObject>();
					// The master being removed has parameter 2147483654 set to "1". Every other
					// NX5001 with parameter 2147483658 set to "1" that pairs with it, its value
					// minus the slot count equal to the removed master's, gets a warning and
					// RemoveProfibusRedundancy.
					if (redundancyParameter.Value == "1")
					{
						mastersWithRedundancy.Add(masterDevice);

						foreach (IDeviceObject device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(e.ProjectHandle))
						{
							if (device.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
							{
								if (device.MetaObject.ObjectGuid != masterDevice.MetaObject.ObjectGuid)
								{
									IParameter deviceEnabledDiagnosticParameter = ParameterHelper.GetConnectorParameter(2147483658L, device.Connectors[0]);
									if (deviceEnabledDiagnosticParameter.Value == "1")
									{
										mastersWithEnableDiagnostic.Add(device);
									}
								}
							}
						}
						if (mastersWithEnableDiagnostic.Count > 0)
						{
							foreach (IDeviceObject diagMaster in mastersWithEnableDiagnostic)
							{
								IParameter diagMasterParameter = ParameterHelper.GetConnectorParameter(1074855936, diagMaster.Connectors[0]);
								Boolean exist = false;
								foreach (IDeviceObject redMaster in mastersWithRedundancy)
								{
									IParameter redMasterParameter = ParameterHelper.GetConnectorParameter(1074855936, redMaster.Connectors[0]);
									if ((Int32.Parse(diagMasterParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)(new NX5001()).Slots) == Int32.Parse(redMasterParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
									{
										exist = true;
									}
								}

								if (exist)
								{
									AP.Deps.Engine.MessageService.Warning(Resources.Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
									ProfibusHelper.RemoveProfibusRedundancy(diagMaster);
								}
							}
						}
					}

					// The master being removed has parameter 2147483658 set to "1". The other
					// NX5001 devices with parameter 2147483654 set to "1" are gathered so any that
					// pair with it can have that flag cleared.
					if (enabledDiagnosticParameter.Value == "1")
					{
						mastersWithEnableDiagnostic.Add(masterDevice);

						foreach (IDeviceObject device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(e.ProjectHandle))
						{
							if (device.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
							{
								if (device.MetaObject.ObjectGuid != masterDevice.MetaObject.ObjectGuid)
								{
									IParameter deviceRedundancyParameter = ParameterHelper.GetConnectorParameter(2147483654L, device.Connectors[0]);
									if (deviceRedundancyParameter.Value == "1")
									{
										mastersWithRedundancy.Add(device);
									}
								}
							}
						}

						foreach (IDeviceObject redMaster in mastersWithEnableDiagnostic)
						{
							IParameter redMasterParameter = ParameterHelper.GetConnectorParameter(1074855936, redMaster.Connectors[0]);
							foreach (IDeviceObject diagMaster in mastersWithRedundancy)
							{
								IParameter diagMasterParameter = ParameterHelper.GetConnectorParameter(1074855936, diagMaster.Connectors[0]);
								// Here the outer loop holds diagnostics-enabled masters and the
								// inner loop holds redundant ones, so the subtraction is applied
								// to the diagnostic side, as elsewhere.
								if ((Int32.Parse(redMasterParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)(new NX5001()).Slots) == Int32.Parse(diagMasterParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
								{
									// Each matching master gets its own editor. Parameter
									// 2147483654 changes from "1" to "0" with a warning, and the
									// editor is saved even when nothing changed.
									Editor editor = new Editor(diagMaster.MetaObject);
									IParameter diagMasterRedundancyParameter = ParameterHelper.GetConnectorParameter(2147483654L, diagMaster.Connectors[0]);
									if (diagMasterRedundancyParameter != null)
									{
										if (diagMasterRedundancyParameter.Value == "1")
										{
											ParameterHelper.SetParameter("0", editor, diagMasterRedundancyParameter);
											AP.Deps.Engine.MessageService.Warning(Resources.Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
										}
									}
									editor.Save(true);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Membership in NX5001Buffer.DeviceGuids is the only test used here to decide whether an
		/// object is an NX5001.
		/// </summary>
		private bool IsNX5001(Guid objectGuid)
		{
			return NX5001Buffer.DeviceGuids.Contains(objectGuid);
		}
	}
	
}
