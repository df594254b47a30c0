/*
 * Writes the PDO mapping of one EtherCAT connector into its host parameter set and switches its
 * sync managers and FMMUs on or off to fit. SaveMappingToConfig is the entry point: it first
 * stores the item's sync manager index through SaveSMToConfig. It then clears the old output or
 * input mapping parameters for the item's direction and resets their counters to zero. Finally it
 * sizes and activates the sync manager for that direction and any FMMU at the same start address.
 * Sizes are summed in bits from the PDO entries by PDOSize, and the helpers normalise data type
 * names and count bit slots.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using System.Windows.Forms;
using Evsatro.CYTATRO;
using _3S.ElreVia.Ethercat.ModularDevice;

namespace _3S.ElreVia.Ethercat.ModularDevice
{
	/// <summary>
	/// Stateless apart from its arguments: every method works on the PDOITEM list and the connector
	/// passed in, so calls for RX and TX items can be made one after the other.
	/// </summary>
	internal class PDOMappingData
	{
		/// <summary>
		/// PDOItems is the full list of PDOITEMs for the device, and item picks the direction, RX
		/// or TX, that is rewritten; the other direction's mapping parameters are left as they are.
		/// </summary>
		public void SaveMappingToConfig(ArrayList PDOItems, PDOITEM item, IConnector con)
		{
			// do not save the PDOMapping to the configuration, if the ethercat module
			// is not used
			if (con == null)
				return;

			// Converts IEC literal strings from the sync manager and FMMU sub-elements into
			// numbers below.
			IConverterFromIEC convertFromIEC = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterFromIEC();

            //Regisrierung PDOMapping
            SaveSMToConfig(item, con);
			// Looks for a sub-device of the connector's device with type 2051.
			CheckAlwaysMapping(con);

			// i and j are shared by every loop in this method, so each loop resets them itself.
			int i, j;

			// output...
			if (item.Type == PDOTYPE.RX)
			{
				uint count = 0;

				// get the old configurated mapping
				int oldCount = 0;
				// int.TryParse sets oldCount to 0 when the value does not parse, so a missing or
				// bad counter removes only the first output entry below.
				if (con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTS))
					int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS).Value, out oldCount);

				// calculate bytes of PDO
				for (i = 0; i < PDOItems.Count; i++)
				{
					PDOITEM pdoItem = (PDOITEM)PDOItems[i];

					// A negative iSm marks a PDO not assigned to any sync manager, so it is left
					// out, as are PDOs of the other direction.
					if (pdoItem.iSm >= 0 && pdoItem.Type == item.Type)
					{
						foreach (PDOITEMENTRY pdoItemEntry in pdoItem.Entry)
						{
							// Normalises the entry's type name, e.g. "bool" becomes "BIT", before
							// its bit slots are counted.
							string sDataType = GetDataTypeString(pdoItemEntry);

							int length = GetMaxBitCount(pdoItemEntry, sDataType);
							for (j = 0; j < length; j++)
							{
								count++;
							}
						}
					}
				}

				// remove old config
				for (i = 0; i <= oldCount; i++)
				{
					// Runs from 0 to oldCount inclusive, so oldCount 3 tries the entries formed
					// with offsets 1 to 4; only entries that exist are removed.
					if (con.HostParameterSet.Contains(ETCConstants.ETC_OUT + i + 1))
					{
						con.HostParameterSet.RemoveParameter(ETCConstants.ETC_OUT + i + 1);
					}
				}				
				oldCount = 0;

				// save new config
				string s = oldCount.ToString();
				// The counter and its info counter are created on demand as read/write std:DWORD
				// values, then both are set to "0".
				if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTS))
					con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS, ETCConstants.ETC_NAME_MAPNUMBEROFOUTPUTS,
										AccessRight.Read | AccessRight.Write,
										AccessRight.Read | AccessRight.Write,
										ChannelType.Value, "std:DWORD");
				con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS).Value = s;

				if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS))
					con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS, ETCConstants.ETC_NAME_NUMBEROFOUTPUTINFO,
										AccessRight.Read | AccessRight.Write,
										AccessRight.Read | AccessRight.Write,
										ChannelType.Value, "std:DWORD");
				con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS).Value = s;
			}

			// input...
			if (item.Type == PDOTYPE.TX)
			{
				uint count = 0;

				// get the old configurated mapping
				int oldCount = 0;
				if (con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTS))
					int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS).Value, out oldCount);

				// calculate bytes of PDO
				for (i = 0; i < PDOItems.Count; i++)
				{
					PDOITEM pdoItem = (PDOITEM)PDOItems[i];

					if (pdoItem.iSm >= 0 && pdoItem.Type == item.Type)
					{
						foreach (PDOITEMENTRY pdoItemEntry in pdoItem.Entry)
						{
							// Input entries without a data type are skipped here, unlike the
							// output branch, which counts them with a type of "".
							if (pdoItemEntry.sDataType == null)
								continue;

							string datatypeString = GetDataTypeString(pdoItemEntry);

							int length = GetMaxBitCount(pdoItemEntry, datatypeString);
							for (j = 0; j < length; j++)
							{
								count++;
							}
						}
					}
				}

				// remove old config
				for (i = 0; i <= oldCount; i++)
				{
					// Same removal as for outputs, using the input entry ids.
					if (con.HostParameterSet.Contains(ETCConstants.ETC_INP + i + 1))
					{
						con.HostParameterSet.RemoveParameter(ETCConstants.ETC_INP + i + 1);
					}
				}				
				oldCount = 0;

				// save new config
				string s = oldCount.ToString();
				if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTS))
					con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS, ETCConstants.ETC_NAME_MAPNUMBEROFINPUTS,
										AccessRight.Read | AccessRight.Write,
										AccessRight.Read | AccessRight.Write,
										ChannelType.Value, "std:DWORD");
				con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS).Value = s;

				if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS))
					con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS, ETCConstants.ETC_NAME_NUMBEROFINPUTINFO,
										AccessRight.Read | AccessRight.Write,
										AccessRight.Read | AccessRight.Write,
										ChannelType.Value, "std:DWORD");
				con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS).Value = s;
			}

			// activate SM and FMMU
			uint addr = 0;
			// addr and idxSm carry the matching sync manager's start address and zero-based index
			// into the FMMU pass; they stay 0 and -1 if nothing matches.
			int idxSm = -1;

			// SM (for input and out)
			if (con.HostParameterSet.Contains(ETCConstants.ETC_SYNCMANPARAADR))
			{
				int count;
				// A counter that does not parse leaves count at 0 and the loop is skipped.
				int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_SYNCMANPARAADR).Value, out count);
				// Sync manager parameters are numbered from 1, while PDO items store their sync
				// manager index from 0.
				for (uint syncs = 1; syncs <= count; syncs++)
				{
					IParameter sync = con.HostParameterSet.GetParameter(ETCConstants.ETC_SYNCMANPARAADR + syncs);
					ETCStructSyncChannel currentConf = new ETCStructSyncChannel();
					
					{
						string strValue = sync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR].Value;
						ushort usValue;
						ConvertHelper.ConvertToUInt16(convertFromIEC, strValue, out usValue);
						currentConf.uiPhysStartAdr = usValue;
					}
					{
						string strValue = sync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_LENGTH].Value;
						ushort usValue;
						ConvertHelper.ConvertToUInt16(convertFromIEC, strValue, out usValue);
						currentConf.uiLength = usValue;
					}
					{
						string strValue = sync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_TYPE].Value;
						ConvertHelper.ConvertToByte(convertFromIEC, strValue, out currentConf.byType);
					}

					// sync manager type 1 = outputs, 0 = inputs
					if (currentConf.byType == 1 && item.Type == PDOTYPE.RX ||
						currentConf.byType == 0 && item.Type == PDOTYPE.TX)
					{
						// Reached only for a sync manager of the item's direction; if several
						// match, the last one's address wins.
						addr = currentConf.uiPhysStartAdr;

						// calculate size
						uint physSize = 0;
						for (i = 0; i < PDOItems.Count; i++)
						{
							PDOITEM pdoItem = (PDOITEM)PDOItems[i];
							// Compares the zero-based iSm with the one-based loop counter, so
							// syncs 1 collects the PDOs with iSm 0.
							if (pdoItem.iSm == syncs - 1)
								{
								physSize += PDOSize(PDOItems, i);
								idxSm = pdoItem.iSm;
							}
						}

						// activate/deactivate
						if (physSize == 0)
						{
							// No PDO is mapped to this sync manager, so its control flag and
							// length are both set to 0.
							int result = 0;
							sync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL].Value = result.ToString();
							sync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_LENGTH].Value = result.ToString();
						}
						else
						{
							int result = 1;
							sync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL].Value = result.ToString();
							// The sum is divided as uint before conversion, so bits round up to
							// whole bytes: 20 bits give 27 / 8 = 3.
							double dVALUE = ((physSize + 7) / 8);
							int iVALUE = System.Convert.ToInt32(dVALUE);
							sync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_LENGTH].Value = iVALUE.ToString();
						}
					}
				}
			}

            // FMMU
			if (con.HostParameterSet.Contains(ETCConstants.ETC_FMMUPARAADR))
			{
				int count;
				// FMMU parameters are numbered from 1 in the same way as the sync managers.
				int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR).Value, out count);
				for (int fmmus = 1; fmmus <= count; fmmus++)
				{
					IParameter fmmu = con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR + fmmus);
					ETCStructMMUChannel currentConf = new ETCStructMMUChannel();

					// A missing FMMU parameter is skipped instead of stopping the loop.
					if (fmmu != null)
					{
						{
							string strValue = fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value;
							ushort usValue;
							ConvertHelper.ConvertToUInt16(convertFromIEC, strValue, out usValue);
							currentConf.uiLength = usValue;
						}
						{
							string strValue = fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR].Value;
							ushort usValue;
							ConvertHelper.ConvertToUInt16(convertFromIEC, strValue, out usValue);
							currentConf.uiPhysStartAdr = usValue;
						}
						{
							string strValue = fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_ACCESS].Value;
							ConvertHelper.ConvertToByte(convertFromIEC, strValue, out currentConf.byAccess);
						}
						{
							string strValue = fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_STARTBIT].Value;
							ConvertHelper.ConvertToByte(convertFromIEC, strValue, out currentConf.byStartBit);
						}
						{
							string strValue = fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value;
							ConvertHelper.ConvertToByte(convertFromIEC, strValue, out currentConf.byEndBit);
						}

						// Only the FMMU whose physical start address equals the chosen sync
						// manager's start address is resized.
						if (addr == currentConf.uiPhysStartAdr)
						{
							// calculate size
							uint size = 0;
							for (i = 0; i < PDOItems.Count; i++)
							{
								// With idxSm at -1 nothing is summed, so the FMMU is deactivated.
								if (((PDOITEM)PDOItems[i]).iSm == idxSm && idxSm != -1)
									size += PDOSize(PDOItems, i);
							}

							// activate/deactivate
							if (size == 0)
							{
								int result = 0;
								fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_FLAGS].Value = result.ToString();
								fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value = result.ToString();
								fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value = result.ToString();
							}
							else
							{
								int result = 1;
								fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_FLAGS].Value = result.ToString();
								// The length counts the start bit offset too: start bit 2 and 20
								// bits give (2 + 20 + 7) / 8 = 3 bytes.
								double dVALUE = ((currentConf.byStartBit + size + 7) / 8);
								int iVALUE = System.Convert.ToInt32(dVALUE);
								fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value = iVALUE.ToString();
								
								
								// The end bit is the bit position of the last mapped bit within
								// its byte: (2 + 20 - 1) % 8 = 5; size is at least 1 here, so the
								// subtraction cannot wrap.
								double dVALUE2 = ((currentConf.byStartBit + size - 1) % 8);
								int iVALUE2 = System.Convert.ToInt32(dVALUE2);
								fmmu.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value = iVALUE2.ToString();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false when the device, its meta object or its sub-object list is null, or when
		/// no sub-object is a device of the checked type.
		/// </summary>
		private static bool CheckAlwaysMapping(IConnector con)
		{
			bool hasAlwaysMapping = false;

			// check module settings
			IDeviceObject device = con.GetDeviceObject();
			if (device != null && device.MetaObject != null && device.MetaObject.SubObjectGuids != null)
			{
				foreach (Guid childconnector in device.MetaObject.SubObjectGuids)
				{
					// Objects that cannot be read come back null and are skipped.
					IMetaObject mo = AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, childconnector);
					if(mo != null)
					{
						if (typeof(IDeviceObject).IsAssignableFrom(mo.Object.GetType()))
						{
							IDeviceObject submodule = (IDeviceObject)mo.Object;

							// device type of an EtherCAT slave
							if (submodule.DeviceIdentification.Type == 2051)
							{
								hasAlwaysMapping = true;
							}
						}
					}
				}
			}

			return hasAlwaysMapping;
		}

		/// <summary>
		/// Returns the number of single-bit slots an entry takes: 1 for most types, uiSize for a
		/// multi-bit BIT entry, e.g. 12 for a 12-bit BIT.
		/// </summary>
		private static int GetMaxBitCount(PDOITEMENTRY entry, string sDataType)
		{
			int length = 1;
			if (sDataType == "BIT" && entry.uiSize > 1)
				length = (int)entry.uiSize;
			// For an entry with no type, sizes 1, 8, 16 and 32 count as one slot, and any other
			// size counts as uiSize slots, e.g. 4 bits give 4.
			if (sDataType == "")
			{
				switch (entry.uiSize)
				{
					case 1:
						sDataType = "BIT";
						break;
					case 8:
						sDataType = "USINT";	// UNSIGNED_8
						break;
					case 16:
						sDataType = "INT";		// UNSIGNED_16
						break;
					case 32:
						sDataType = "DWORD";	// UNSIGNED_32
						break;
					default:
						sDataType = "BIT";
						length = (int)entry.uiSize;
						break;
				}
			}
			return length;
		}

		/// <summary>
		/// Returns the upper-cased type name with alternative spellings mapped to IEC names; a null
		/// type gives an empty string.
		/// </summary>
		private static string GetDataTypeString(PDOITEMENTRY entry)
		{
			string sDataType = string.Empty;
			if (entry.sDataType != null)
				sDataType = entry.sDataType.ToUpperInvariant();

			// map alternative type names to the IEC names
			switch (sDataType)
			{
				// Names not listed here are returned upper-cased but otherwise unchanged.
				case "BOOL":
					sDataType = "BIT";
					break;
				case "FLOAT":
				case "REAL32":
					sDataType = "REAL";
					break;
				case "REAL64":
					sDataType = "LREAL";
					break;
			}
			return sDataType;
		}

		/// <summary>
		/// Writes item.iSm as text into the SM sub-element of the item's PDO entries parameter; a
		/// null connector or an absent parameter leaves everything unchanged.
		/// </summary>
		public void SaveSMToConfig(PDOITEM item, IConnector con)
		{
			if (con != null)
			{
				if (item.Type == PDOTYPE.RX)
				{
					// The parameter id is offset by iConfigIndex times ETX_RXPDO_INCREMENT.
					if (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT))
						con.HostParameterSet.GetParameter(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT).SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value = item.iSm.ToString();
				}
				if (item.Type == PDOTYPE.TX)
				{
					// TX items use the same increment, applied to ETC_TXPDO_ENTRIES.
					if (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT))
						con.HostParameterSet.GetParameter(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT).SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value = item.iSm.ToString();
				}
			}
		}

		/// <summary>
		/// Sums uiSize over the first iPdoEntryCount entries: sizes 8, 16 and 1 with a count of 3
		/// give 25 bits.
		/// </summary>
		private uint PDOSize(ArrayList PDOItems, int iIndex)
		{
			//
			// returns the bit size of the selected PDO
			//
			uint size = 0;
			PDOITEM PDOItem = (PDOITEM)PDOItems[iIndex];

			for (int i = 0;i < PDOItem.iPdoEntryCount; i++)
			{
				// Counts past the entry list's length are ignored, so a count larger than the list
				// only sums the entries that exist.
				if (i < PDOItem.Entry.Count)
				{
					PDOITEMENTRY EntryItem = PDOItem.Entry[i];
					size += EntryItem.uiSize;
				}
			}

			return size;
		}
	}
}
