/*
 * Computes EtherCAT addressing data for devices in the project tree and writes it into connector
 * host parameters. CalcManualConfig reads the master's process image start addresses. It then
 * walks the slave tree depth-first and hands each enabled slave to CalcSlaveData, which takes the
 * slave's position from CalculateAutoAddress and rewrites its FMMU channels. The input, output and
 * mailbox bit cursors are passed by ref, so each slave continues where the previous one stopped.
 * GetConnectorMaster climbs the parent chain to find the master connector, CalcSyncSettings
 * derives distributed-clock cycle and shift times from factor strings, and SupportsMicroSeconds
 * asks the target settings of the topmost device.
 */
using System;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;
using Evsatro.CYTATRO;
using _3S.ElreVia.Core.TargetSettings;

namespace _3S.ElreVia.Ethercat
{

	/// <summary>
	/// All members are static and keep no state between calls; every result comes from the project
	/// objects and connectors passed in or looked up.
	/// </summary>
	public static class ETCHelper
	{
		#region Address calculation for Ethercat
		/// <summary>
		/// Returns the zero-based position of guidObject among the enabled devices under its
		/// master, or 0 when the object or its parent is missing or the object is not found. The
		/// count runs in tree order: each enabled module on a parent connector, followed by the
		/// enabled slaves below that module's non-child connectors. The count restarts at 0 for
		/// every adapter. A match takes the current count without advancing it. Example: enabled A,
		/// disabled B, enabled target C, none with nested slaves: A moves the count to 1, B is
		/// skipped, C gets index 1.
		/// </summary>
		internal static int CalculateAutoAddress(Guid guidObject, int nProjectHandle)
		{
			int index = 0;
			Guid tempguid = Guid.Empty;

			IMetaObject module = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guidObject);

			if (module == null)
				return index;

			tempguid = module.ParentObjectGuid;

			if (tempguid != Guid.Empty)
			{
				IMetaObject masterobj = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, tempguid);
				IDeviceObject master = (IDeviceObject)masterobj.Object;

				// If the direct parent is not of the master type, exactly one further level is
				// climbed and the grandparent is used, whatever its type.
				if (master.DeviceIdentification.Type != ETCConstants.MASTER_TYPE)
				{
					//Exception for explicit-Connector
					masterobj = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, masterobj.ParentObjectGuid);
					master = (IDeviceObject)masterobj.Object;
				}

				if (master != null)
				{
					int i = 0;
					foreach (IConnector con in master.Connectors)
					{
						if (con.ConnectorRole == ConnectorRole.Parent)
						{
							foreach (IAdapter adapter in con.Adapters)
							{
								i = 0;
								for (int x = 0; x < adapter.Modules.Length; x++)
								{
									IDeviceObject device = (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, adapter.Modules[x]).Object;
									// Disabled modules are skipped together with every device
									// behind them and do not advance the count.
									if (device.Disable == false)
									{
										if (adapter.Modules[x] == guidObject)
										{
											index = i;
										}
										else
										{
											i++; //nur hochzählen, wenn nicht disabled
										}
										// Slaves attached below this module are counted right
										// after it, so they take the positions between this module
										// and the next module on the adapter.
										foreach (IConnector conInner in device.Connectors)
										{
											//Child connectors are ignored while calculating addresses
											if (conInner.ConnectorRole != ConnectorRole.Child)
											{
												foreach (IAdapter adapterInner in conInner.Adapters)
												{
													for (int xIn = 0; xIn < adapterInner.Modules.Length; xIn++)
													{
														IMetaObject _MetaObject = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, adapterInner.Modules[xIn]);
														IDeviceObject deviceInMaster = (IDeviceObject)_MetaObject.Object;
														if (deviceInMaster != null && deviceInMaster.Disable == false &&
																deviceInMaster.DeviceIdentification.Type == ETCConstants.SLAVE_TYPE)
														{
															// A nested slave counts unless it has a product-code
															// parameter whose value is exactly "0"; a slave
															// without that parameter always counts.
															if (!deviceInMaster.Connectors[0].HostParameterSet.Contains(ETCConstants.ETC_PRODUCTCODESLAVE) ||
																	deviceInMaster.Connectors[0].HostParameterSet.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE).Value != "0")
															{
																if (_MetaObject.ObjectGuid == guidObject)
																{
																	index = i;
																}
																else
																{
																	i++; //nur hochzählen, wenn nicht disabled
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
			}

			return index;
		}

		//Gets the top parent connector which is from type master to the device object for manual settings
		internal static IConnector GetConnectorMaster(Guid guidObject, int nProjectHandle)
		{
			// Each ancestor is examined in turn up to the root. An ancestor that is an explicit
			// connector object is returned at once. Otherwise the ancestor's parent-role connector
			// whose adapter lists the current child is returned if its module type is the master
			// type. The result is null when no ancestor qualifies, when the object has no parent,
			// or when any call in the walk throws.
			Guid tempguid = Guid.Empty;

			try
			{
				IMetaObject module = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guidObject);

				if (module == null)
					return null;

				tempguid = module.ParentObjectGuid;

				if (tempguid == Guid.Empty)
					return null;

				do
				{
					IMetaObject masterobj = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, tempguid);

					if (masterobj.Object is IExplicitConnector)
						return masterobj.Object as IExplicitConnector;

					foreach (IConnector con in ((IDeviceObject)masterobj.Object).Connectors)
					{
						if (con.ConnectorRole == ConnectorRole.Parent)
						{
							foreach (IAdapter adapter in con.Adapters)
							{
								if (Array.IndexOf(adapter.Modules, guidObject) >= 0)
								{
									if (con.ModuleType == ETCConstants.MASTER_TYPE)
									{
										return con;
									}
								}
							}
						}
					}
					// The ancestor just examined becomes the child to look for on the next level,
					// so Array.IndexOf always checks the link between two adjacent objects.
					guidObject = tempguid;
					tempguid = masterobj.ParentObjectGuid;
				} while (tempguid != Guid.Empty);

				return null;
			}
			catch
			{
			}
			return null;
		}
		#endregion // !Address calculation for Ethercat

		/// <summary>
		/// Reports whether the stub carries identifying information and, if so, whether its type
		/// equals iType. The first property that is either a device property with a non-null
		/// identification or an explicit-connector property decides. bIsType is left unchanged when
		/// false is returned.
		/// </summary>
		public static bool CheckDeviceProperties(IMetaObjectStub mos, ref bool bIsType, int iType)
		{
			foreach (IObjectProperty _obj in mos.Properties)
			{
				if (_obj is IDeviceProperty && (_obj as IDeviceProperty).DeviceIdentification != null)
				{
					bIsType = (_obj as IDeviceProperty).DeviceIdentification.Type == iType;
					return true;
				}
				else if (_obj is IExplicitConProperty)
				{
					bIsType = (_obj as IExplicitConProperty).ModuleType == iType;
					return true;
				}
			}
			return false;
		}

		#region Address calc for slave

		/// <summary>
		/// Entry point for manual address assignment. The defaults are bit addresses, i.e. byte
		/// addresses times 8. Every master connector that has the process image out/in address or
		/// LRW parameter overrides them, and later connectors overwrite earlier ones. A failed
		/// uint.TryParse yields 0, so an unparsable address becomes bit address 0. A failed
		/// bool.TryParse leaves LRW off.
		/// </summary>
		internal static void CalcManualConfig(IMetaObject master, bool bForceRecalc)
		{
			uint uiInByteAddress = 540672; // = 67584*8
			uint uiOutByteAddress = 524288; // = 65536*8
			uint uiMailboxAddress = 2097152 + 2097152; // = 524288*8
			uint uiLastInAddress = uiInByteAddress;
			uint uiLastOutAddress = uiOutByteAddress;
			bool bUseLRW = false; //Default is no LRW

			if (master != null && master.Object is IDeviceObject)
			{
				if (master.SubObjectGuids.Length != 0)
				{
					foreach (IConnector con in (master.Object as IDeviceObject).Connectors)
					{
						if (con.HostParameterSet.Contains(ETCConstants.ETC_PIMAGEOUTADR))
						{
							uint.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEOUTADR).Value, out uiOutByteAddress);
							uiOutByteAddress = uiOutByteAddress * 8; // we are counting bitwise
						}

						if (con.HostParameterSet.Contains(ETCConstants.ETC_PIMAGEINADR))
						{
							uint.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEINADR).Value, out uiInByteAddress);
							uiInByteAddress = uiInByteAddress * 8; // we are counting bitwise
						}

						if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_USELRW))
						{
							bool.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_USELRW).Value, out bUseLRW);
						}
					}
				}
			}

			// These local cursors become the shared ref counters for the whole recursive walk
			// below.
			CalcManualConfig(master, bForceRecalc, ref uiInByteAddress, ref uiOutByteAddress, ref uiMailboxAddress, bUseLRW, ref uiLastInAddress, ref uiLastOutAddress);
		}

		/// <summary>
		/// Visits the modules on each non-child connector of master in order. Each enabled slave
		/// goes to CalcSlaveData before the walk descends into its own sub-objects, so a slave's
		/// subtree receives addresses before its next sibling. Disabled modules and non-slaves are
		/// passed over together with their subtrees. All cursors are ref parameters, so every call
		/// advances the same counters.
		/// </summary>
		private static void CalcManualConfig(IMetaObject master, bool bForceRecalc, ref uint uiInBitAddress, ref uint uiOutBitAddress, ref uint uiMailboxBitAddress, bool bUseLRW, ref uint uiLastInAddress, ref uint uiLastOutAddress)
		{
			if (master != null && master.Object is IDeviceObject)
			{
				if (master.SubObjectGuids.Length != 0)
				{
					foreach (IConnector con in (master.Object as IDeviceObject).Connectors)
					{
						if (con.ConnectorRole != ConnectorRole.Child) // no child connector
						{
							foreach (IAdapter adap in con.Adapters)
							{
								for (int i = 0; i < adap.Modules.Length; i++)
								{
									IMetaObject subOb = AP.Deps.ObjectMgr.GetObjectToRead(master.ProjectHandle, adap.Modules[i]);
									IDeviceObject subDevObj = subOb.Object as IDeviceObject;
									if (!subDevObj.Disable && subDevObj.DeviceIdentification.Type == ETCConstants.SLAVE_TYPE)
									{
										CalcSlaveData(subDevObj, bForceRecalc, ref uiInBitAddress, ref uiOutBitAddress, ref uiMailboxBitAddress, bUseLRW, ref uiLastInAddress, ref uiLastOutAddress);

										if (subOb.SubObjectGuids != null && subOb.SubObjectGuids.Length != 0)
										{
											// There are sub-objects, so this subdevice has a submaster !
											// Connect it recursively !
											CalcManualConfig(subOb, bForceRecalc, ref uiInBitAddress, ref uiOutBitAddress, ref uiMailboxBitAddress, bUseLRW, ref uiLastInAddress, ref uiLastOutAddress);
										}
									}
								} // for..
							} //foreach
						} // if
					}
				}
			}
		}

		/// <summary>
		/// Reassigns addresses only when bForceRecalc is set or a connector has a physical address
		/// parameter equal to "0"; otherwise stored settings stay and only the last-address
		/// tracking at the end runs. On recalculation the object is opened for modification.
		/// Auto-increment and physical addresses are written from the slave's position, and its
		/// FMMU channels are then laid onto the shared bit cursors.
		/// </summary>
		private static void CalcSlaveData(IDeviceObject device, bool bForceRecalc, ref uint uiInBitAddress, ref uint uiOutBitAddress, ref uint uiMailboxBitAddress, bool bUseLRW, ref uint uiLastInAddress, ref uint uiLastOutAddress)
		{
			bool bAddressMBUsed = false;
			// Entry values are captured before any alignment or advance; uiStartAddressLast* are
			// the targets for channels after the first one in each direction.
			uint uiStartAddressLastIn = uiLastInAddress;
			uint uiStartAddressLastOut = uiLastOutAddress;
			uint uiStartInputBitAddress = uiInBitAddress;
			uint uiStartOutputBitAddress = uiOutBitAddress;

			bool bNewAddress = bForceRecalc;

			if (bForceRecalc == false)
			{
				foreach (IConnector con in device.Connectors)
				{
					if (con.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
					{
						if (con.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR).Value == "0")
							bNewAddress = true;
					}
				}
			}

			if (bNewAddress)
			{
				IMetaObject metaobj = null;
				try
				{
					metaobj = AP.Deps.ObjectMgr.GetObjectToModify(device.MetaObject.ProjectHandle, device.MetaObject.ObjectGuid);

					if (metaobj != null)
					{
						if (metaobj.Object is IDeviceObject)
						{
							// masterPos is the slave's zero-based position as counted by
							// CalculateAutoAddress.
							int masterPos = CalculateAutoAddress(metaobj.ObjectGuid, metaobj.ProjectHandle);

							foreach (IConnector con in (metaobj.Object as IDeviceObject).Connectors)
							{
								if (con.HostParameterSet.Contains(ETCConstants.ETC_AUTOINCPARAADR))
								{
									// The auto-increment address is the negated position stored as
									// a 32-bit unsigned value: position 0 gives 0, position 3
									// gives 4294967293.
									uint testuint = (uint)(0 - masterPos);
									con.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOINCPARAADR).Value = testuint.ToString();
								}

								// Write pysical address //
								if (con.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
								{
									IParameter oParam = con.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR);

									// Position 0 gets 1001, position 2 gets 1003.
									int iAddress = masterPos + 1001;

									oParam.Value = iAddress.ToString();
								}

								if (FMMU.GetNumberofFMMUs(con) > 0)
								{
									ETCStructMMUChannel[] arr = FMMU.GetFMMUsFromDevice(con);
									ETCStructSyncChannel[] ssm = SyncManager.GetSyncManagersFromDevice(con);

									bool bAddressInputsUsed = false;
									bool bAddressOutputsUsed = false;

									int MapNumberOfInputs = 0;
									int MapNumberOfOutputs = 0;
									uint iMapInputSize = 0;
									uint iMapOutputSize = 0;

									if (con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTS))
										int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS).Value, out MapNumberOfInputs);
									if (con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTS))
										int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS).Value, out MapNumberOfOutputs);

									//Get InputData Mapping Sizes
									for (int i = 0; i < MapNumberOfInputs; i++)
									{
										// Input entries are numbered from 1 in the parameter ids.
										// An entry whose bit size is a whole number of bytes first
										// rounds the input cursor up to a byte boundary, e.g.
										// 540675 becomes 540680. With LRW, both cursors are then
										// set to the larger of the two, so inputs and outputs
										// share one area. Only the total size is summed here; the
										// cursor advances when the read channel is placed.
										if (con.HostParameterSet.Contains(ETCConstants.ETC_INP + i + 1))
										{
											int iInputSize = (int)con.HostParameterSet.GetParameter(ETCConstants.ETC_INP + i + 1).GetBitSize();
											if (iInputSize % 8 == 0)
											{
												uiInBitAddress = (uiInBitAddress + 7) / 8 * 8; //round up byte
												if (bUseLRW)
												{
													if (uiInBitAddress > uiOutBitAddress)
													{
														uiOutBitAddress = uiInBitAddress;
													}
													else
													{
														uiInBitAddress = uiOutBitAddress;
													}
												}
											}

											iMapInputSize += (uint)iInputSize;
										}
									}

									//Get OutputData Mapping Sizes
									for (int i = 0; i < MapNumberOfOutputs; i++)
									{
										// Outputs get the same treatment with ids ETC_OUT + 1 up
										// to ETC_OUT + MapNumberOfOutputs; under LRW, aligning one
										// cursor also moves the other.
										if (con.HostParameterSet.Contains(ETCConstants.ETC_OUT + i + 1))
										{
											int iOutputSize = (int)con.HostParameterSet.GetParameter(ETCConstants.ETC_OUT + i + 1).GetBitSize();
											if (iOutputSize % 8 == 0)
											{
												uiOutBitAddress = (uiOutBitAddress + 7) / 8 * 8; //round up byte
												if (bUseLRW)
												{
													if (uiInBitAddress > uiOutBitAddress)
													{
														uiOutBitAddress = uiInBitAddress;
													}
													else
													{
														uiInBitAddress = uiOutBitAddress;
													}
												}
											}
											iMapOutputSize += (uint)iOutputSize;
										}
									}

									// Each FMMU channel learns its type from the sync manager with
									// the same physical start address; 0xFF stays when none
									// matches, and the last match wins.
									for (int i = 0; i < arr.Length; i++)
									{
										ETCStructMMUChannel fmmuChan = arr[i];
										byte Type = 0xFF; //unused

										if (ssm != null)
											foreach (ETCStructSyncChannel syncChan in ssm)
											{
												if (syncChan.uiPhysStartAdr == fmmuChan.uiPhysStartAdr)
												{
													Type = syncChan.byType;
												}
											}

										uint uiSize = 0;
										// Size in bits from the channel's own data: length 2,
										// start bit 0, end bit 7 gives 1*8 + 8 = 16. This size and
										// the channel's existing global address remain only when
										// no branch below replaces them.
										uiSize = ((fmmuChan.uiLength - 1) * 8) + (uint)(fmmuChan.byEndBit - fmmuChan.byStartBit + 1);
										uint AdvAddressInBits = fmmuChan.dwGlobStartAdr * 8 + fmmuChan.byStartBit;

										// Channels whose physical start lies outside 2048 to 2303
										// are process-data channels; the others take the mailbox
										// branch.
										if (fmmuChan.uiPhysStartAdr < 2048 || fmmuChan.uiPhysStartAdr >= 2304)
										{
											if (fmmuChan.byAccess == 2) // Logical write access
											{
												// The first write channel claims the whole output
												// mapping block and advances the output cursor by
												// its total size; later write channels point back at
												// a recorded start address instead of taking new
												// space.
												if (bAddressOutputsUsed == false)
												{
													AdvAddressInBits = uiOutBitAddress;
													uiSize = iMapOutputSize;
													uiOutBitAddress += iMapOutputSize;
													bAddressOutputsUsed = true;
												}
												else if (Type == 5)
												{
													// A later write channel whose sync manager type is 5
													// takes the recorded input start and also suppresses
													// the last-address update at the end of this method.
													bAddressMBUsed = true; // Should not exist
													AdvAddressInBits = uiStartAddressLastIn;
												}
												else
												{
													AdvAddressInBits = uiStartAddressLastOut;
												}
											}

											if (fmmuChan.byAccess == 1) // read access
											{
												// The first read channel claims the input block.
												// Under LRW it is placed at the output cursor, while
												// the input cursor still advances by the input size.
												if (bAddressInputsUsed == false)
												{
													if (bUseLRW)
													{
														AdvAddressInBits = uiOutBitAddress;
													}
													else
													{
														AdvAddressInBits = uiInBitAddress;
													}

													uiSize = iMapInputSize;
													uiInBitAddress += iMapInputSize;
													bAddressInputsUsed = true;
												}
												else if (bUseLRW)
												{
													AdvAddressInBits = uiStartAddressLastOut; // set IN address to out address
												}
												else
												{
													AdvAddressInBits = uiStartAddressLastIn;
												}
											}
										}
										else	//Mailbox Address
										{
											// Each mailbox channel gets the next mailbox bit
											// address, one bit apart, starting at 4194304.
											AdvAddressInBits = uiMailboxBitAddress;
											uiMailboxBitAddress += 1;
										}

										// The bit address is split back into byte and bit: 540675
										// with size 10 gives byte 67584, start bit 3 and end bit
										// (540675 + 9) % 8 = 4.
										fmmuChan.dwGlobStartAdr = AdvAddressInBits / 8;
										fmmuChan.byStartBit = (byte)(AdvAddressInBits % 8);
										fmmuChan.byEndBit = (byte)((AdvAddressInBits + uiSize - 1) % 8);

										FMMU.EditFMMUInDevice(fmmuChan, i, con);

									}
								}
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					// Also runs after an exception, so changes made before the failure are still
					// stored whenever the object is open for modification.
					if (metaobj != null)
						if (metaobj.IsToModify)
							AP.Deps.ObjectMgr.SetObject(metaobj, true, null);
				}
			} // if(bNewAddress)

			// Unless the type-5 case occurred, this slave's entry cursors are handed back as the
			// last addresses. The next slave picks them up as its uiStartAddressLast* values for
			// its extra channels.
			if (bAddressMBUsed == false)
			{
				uiLastInAddress = uiStartInputBitAddress;
				uiLastOutAddress = uiStartOutputBitAddress;
			}
		}
		#endregion // !calc for slave

		#region Calculate Sync0/1CycleTime/Shift

		// ReCalc for Sync0/1CycleTime/Shift
		internal static void CalcSyncSettings(IConnector con, int iMasterCycleTime)
		{
			// Factor strings have the form "<op> <n>" once single quotes are removed: op "x"
			// multiplies, and any other op divides when n is not 0. A missing cycle factor counts
			// as "x 1". Example: master cycle 1000 with "x 2" gives 2000; with "/ 4" it gives 250.
			// The sync1 cycle derives from the sync0 result, the sync0 shift from the sync0 cycle
			// and the sync1 shift from the sync1 cycle, so the blocks must run in this order.
			int sync0CycleTime = 0;
			int sync1CycleTime = 0;

			// calc factor for sync0 cycle time
			if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
			{
				string syncTime = iMasterCycleTime.ToString();
				string syncFactor = string.Empty;
				if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR))
					syncFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR).Value.Replace("'", "");
				else
					syncFactor = "x 1";

				if (syncFactor != "")
				{
					char[] delimiter = new char[] { char.Parse(" ") };
					string[] values = null;
					values = syncFactor.Split(delimiter, 2);
					if (values != null)
					{
						int factorVal = 0;
						int.TryParse(values[1], out factorVal);
						if (values[0] == "x")
						{
							syncTime = (iMasterCycleTime * factorVal).ToString();
						}
						else
						{
							if (factorVal != 0)
								syncTime = (iMasterCycleTime / factorVal).ToString();
						}
					}
					// Without a sync0 cycle parameter, sync0CycleTime stays 0 and feeds every
					// later block.
					int.TryParse(syncTime, out sync0CycleTime);
					con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = syncTime;
				}
			}

			if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
			{
				// calc factor for sync1 cycle time  || %
				string syncTime = sync0CycleTime.ToString();
				string syncFactor = string.Empty;
				if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR))
					syncFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR).Value.Replace("'", "");
				else
					syncFactor = "x 1";

				if (syncFactor != "")
				{
					char[] delimiter = new char[] { char.Parse(" ") };
					string[] values = null;
					values = syncFactor.Split(delimiter, 2);
					if (values != null)
					{
						int factorVal = 0;
						int.TryParse(values[1], out factorVal);
						if (values[0] == "x")
						{
							syncTime = (sync0CycleTime * factorVal).ToString();
						}
						else
						{
							if (factorVal != 0)
								syncTime = (sync0CycleTime / factorVal).ToString();
						}

					}
					int.TryParse(syncTime, out sync1CycleTime);
					con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = syncTime;
				}
			}

			// Set SYNC0 - Shift
			if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTTIME) && con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
			{
				// Shift blocks run only when both time and factor parameters exist. The string
				// starts empty, so a non-"x" op with factor 0 writes an empty value.
				string syncTime = string.Empty;
				string syncFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR).Value.Replace("'", "");

				if (syncFactor != "")
				{
					char[] delimiter = new char[] { char.Parse(" ") };
					string[] values = null;
					values = syncFactor.Split(delimiter, 2);
					if (values != null)
					{
						int shiftfactorVal = 0;
						int.TryParse(values[1], out shiftfactorVal);

						if (values[0] == "x")
						{
							syncTime = (sync0CycleTime * shiftfactorVal).ToString();
						}
						else
						{
							if (shiftfactorVal != 0)
								syncTime = (sync0CycleTime / shiftfactorVal).ToString();
						}

					}
					con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTTIME).Value = syncTime;
				}
			}

			// Set SYNC1 - Shift
			if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTTIME) && con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
			{
				string syncTime = string.Empty;
				string syncFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR).Value.Replace("'", "");

				if (syncFactor != "")
				{
					char[] delimiter = new char[] { char.Parse(" ") };
					string[] values = null;
					values = syncFactor.Split(delimiter, 2);
					if (values != null)
					{
						int shiftfactorVal = 0;
						int.TryParse(values[1], out shiftfactorVal);

						if (values[0] == "x")
						{
							syncTime = (sync1CycleTime * shiftfactorVal).ToString();
						}
						else
						{
							if (shiftfactorVal != 0)
								syncTime = (sync1CycleTime / shiftfactorVal).ToString();
						}

					}
					con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTTIME).Value = syncTime;
				}
			}
		}
		#endregion

		/// <summary>
		/// Climbs from the master's parent to the topmost ancestor and looks up target settings by
		/// that device's non-simulated identification. The result is true unless those settings
		/// exist and their microseconds task-configuration flag is false; a root that is not an
		/// IDeviceObject5 yields true.
		/// </summary>
		internal static bool SupportsMicroSeconds(IDeviceObject masterDevice)
		{
			bool bUsemicrosec = true;
			IMetaObjectStub mos = AP.Deps.ObjectMgr.GetMetaObjectStub(masterDevice.MetaObject.ProjectHandle, masterDevice.MetaObject.ParentObjectGuid);

			while (mos != null && mos.ParentObjectGuid != Guid.Empty)
			{
				mos = AP.Deps.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid);
			}

			if (mos != null)
			{
				IMetaObject metaobj = AP.Deps.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
				if (metaobj.Object is IDeviceObject5)
				{
					Core.Device.IDeviceIdentification id = (metaobj.Object as IDeviceObject5).DeviceIdentificationNoSimulation; // this IDeviceObject is real NDevice
					ITargetSettings settings = AP.Deps.TargetSettingsMgr.Settings.GetTargetSettingsById(id);
					if (settings != null)
					{
						bUsemicrosec = settings.GetBoolValue("taskconfiguration\\supportmicroseconds", true);
					}
				}
			}

			return bUsemicrosec;
		}

		internal static bool VerifyEthecatExistsInProject()
		{
			_ = AP.Deps.Engine.Projects.PrimaryProject;
			return false;

		}
	}
}
