/*
 * Reads, appends, edits and deletes EtherCAT FMMU channel settings kept as parameters in a
 * connector's host parameter set. The parameter at ETC_FMMUPARAADR holds the channel count as a
 * decimal string. Channel n, counting from 1, lives at ETC_FMMUPARAADR + n with one sub-element
 * per ETCStructMMUChannel field. GetNumberofFMMUs is the shared source of that count for the other
 * methods, so the count and the addresses +1..+count must stay in step. Values are written through
 * IEC string converters: hex for the address fields, decimal for most others.
 */
namespace _3S.ElreVia.Ethercat
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Evsatro.CYTATRO;
    using static Evsatro.CYTATRO.AP;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.DeviceObject;

    public abstract class FMMU
    {
        /// <summary>
        /// Yields 0 for a null connector, a missing count parameter or an empty value. Text that
        /// int.TryParse rejects also gives 0, because a failed parse leaves the out value at 0: "3"
        /// gives 3 and "abc" gives 0.
        /// </summary>
        public static int GetNumberofFMMUs(IConnector con)
        {
            if (con == null)
            {   
                return 0;
            }
            if (!con.HostParameterSet.Contains(ETCConstants.ETC_FMMUPARAADR))
            {
                return 0;
            }
            string parameterValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR).Value;
            
            if (parameterValue.Length <= 0)
            {
                return 0;
            }
            
            int nFMMUCount;
            
            int.TryParse(parameterValue, out nFMMUCount);
            return nFMMUCount;
        }

        /// <summary>
        /// Builds one ETCStructMMUChannel per counted channel. It returns null only for a null
        /// connector and an empty array when the count is 0.
        /// </summary>
        public static ETCStructMMUChannel[] GetFMMUsFromDevice(IConnector con)
        {
            if (con == null)
            {
                return null;
            }

            int NumberOfFMMUS = GetNumberofFMMUs(con);
            IConverterFromIEC converterFromIEC = Deps.LanguageModelMgr.GetConverterFromIEC();
            if (NumberOfFMMUS == 0)
            {
                return new ETCStructMMUChannel[0];
            }

            ETCStructMMUChannel[] etcstructMMUChannelArray = new ETCStructMMUChannel[NumberOfFMMUS];
            // The loop runs from 1 so that channelNumber maps straight onto the parameter address
            // offset. The array slot is channelNumber - 1, so a count of 3 fills slots 0..2 from
            // addresses +1..+3.
            for (uint channelNumber = 1; channelNumber <= (long) NumberOfFMMUS; channelNumber++)
            {
                IParameter parameter = con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR + channelNumber);
                // A missing channel parameter is skipped, and its slot keeps the array element's
                // default value.
                if (parameter != null)
                {
                    ETCStructMMUChannel etcstructMMUChannel;
                    etcstructMMUChannel = new ETCStructMMUChannel();
                    
                    string strValue;
                    // The global start address is read only when its sub-element exists; every
                    // other sub-element is indexed directly.
                    if (parameter.SubElements.Contains(ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR))
                    {
                        strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR].Value;
                        ConvertHelper.ConvertToUInt32(converterFromIEC, strValue, out etcstructMMUChannel.dwGlobStartAdr);
                    }

                    strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value;
                    
                    // Length, physical start address and flags are each parsed as 16-bit values
                    // into wChannelValue and widened to uint, so this one variable is reused for
                    // all three.
                    ushort wChannelValue;
                    ConvertHelper.ConvertToUInt16(converterFromIEC, strValue, out wChannelValue);
                    etcstructMMUChannel.uiLength = (uint) wChannelValue;
                    
                    strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_STARTBIT].Value;
                    ConvertHelper.ConvertToByte(converterFromIEC, strValue, out etcstructMMUChannel.byStartBit);
                    strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value;
                    ConvertHelper.ConvertToByte(converterFromIEC, strValue, out etcstructMMUChannel.byEndBit);
                    strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR].Value;
                    ConvertHelper.ConvertToUInt16(converterFromIEC, strValue, out wChannelValue);
                    etcstructMMUChannel.uiPhysStartAdr = (uint) wChannelValue;
                    strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT].Value;
                    ConvertHelper.ConvertToByte(converterFromIEC, strValue, out etcstructMMUChannel.byLogicalStartBit);
                    strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_ACCESS].Value;
                    ConvertHelper.ConvertToByte(converterFromIEC, strValue, out etcstructMMUChannel.byAccess);
                    strValue = parameter.SubElements[ETCConstants.ETC_PARAMETER_MMU_FLAGS].Value;
                    ConvertHelper.ConvertToUInt16(converterFromIEC, strValue, out wChannelValue);
                    etcstructMMUChannel.dwFlags = (uint) wChannelValue;
                    etcstructMMUChannelArray[((int) channelNumber) - 1] = etcstructMMUChannel;
                }
            }
            return etcstructMMUChannelArray;
        }

        /// <summary>
        /// Appends a channel after the existing ones and raises the stored count. It refuses a null
        /// connector or a device that already holds 16 or more channels, so appending stops at 16.
        /// </summary>
        public static bool AddFMMUToDevice(ETCStructMMUChannel mmu, IConnector con)
        {
            if (con == null)
            {
                return false;
            }
            
            int NumberOfFMMUS = GetNumberofFMMUs(con);

            if (NumberOfFMMUS >= 16)
            {
                return false;
            }

            // The hex converter formats the global and physical start addresses; the decimal one
            // formats length, bits, access and flags.
            IConverterToIEC nToConv = Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadezimal);
            IConverterToIEC dToConv = Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Decimal);

            IParameterSection2 section = null;
            
            IParameterSet2 parSet = null;
            
            IStringTable stringTable = null;
            
            // If the host parameter set does not implement IParameterSet2, the cast throws, the
            // exception is swallowed, and parSet and stringTable stay null.
            try
            {   
                parSet = (IParameterSet2) con.HostParameterSet;
                stringTable = parSet.StringTable;

            }
            catch
            {
            }

            section = SectionHelper.GetOrCreateSection(parSet, null, "FMMUs");
            if (section != null)
            {
                IStringRef groupRef = stringTable.CreateStringRef("", "", "");
                IStringRef headerRef = stringTable.CreateStringRef("", "", "FMMU");
                // The new channel takes the next free address, so with 2 channels stored it goes
                // to ETC_FMMUPARAADR + 3.
                uint uiParAddr =  ETCConstants.ETC_FMMUPARAADR + (uint) NumberOfFMMUS + 1;
                IParameter param = parSet.AddParameter(uiParAddr, headerRef, groupRef, AccessRight.Read, AccessRight.Read, ChannelType.None, "localTypes:TFMMU", section);
                if (param != null)
                {
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR].Value = nToConv.GetInteger(mmu.dwGlobStartAdr, TypeClass.DWord);
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value = dToConv.GetInteger(mmu.uiLength, TypeClass.UInt);
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_STARTBIT].Value = dToConv.GetInteger(mmu.byStartBit, TypeClass.Byte);
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value = dToConv.GetInteger(mmu.byEndBit, TypeClass.Byte);
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR].Value = nToConv.GetInteger(mmu.uiPhysStartAdr, TypeClass.DWord);
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT].Value = dToConv.GetInteger(mmu.byLogicalStartBit, TypeClass.Byte);
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_ACCESS].Value = dToConv.GetInteger(mmu.byAccess, TypeClass.Byte);
                    param.SubElements[ETCConstants.ETC_PARAMETER_MMU_FLAGS].Value = dToConv.GetInteger(mmu.dwFlags, TypeClass.DWord);
                }
            }

            // The count is written last, so the new parameter's address was computed from the old
            // count. The next call to GetNumberofFMMUs then includes the new channel.
            con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR).Value = (NumberOfFMMUS + 1).ToString();
            return true;
        }

        /// <summary>
        /// Overwrites the fields of an existing channel in place and leaves the stored count
        /// unchanged. nPos is zero-based, so nPos 0 edits ETC_FMMUPARAADR + 1.
        /// </summary>
        public static bool EditFMMUInDevice(ETCStructMMUChannel mmu, int nPos, IConnector con)
        {
            if (con == null)
            {
                return false;
            }

            // Debug.Assert stops debug builds on a bad position, while release builds just return
            // false. A position past the count is rejected here, and the next check rejects a
            // position with no parameter at its computed address.
            if (GetNumberofFMMUs(con) < nPos)
            {
                Debug.Assert(false);
                return false;
            }

            if (!con.HostParameterSet.Contains((uint) ((int) ETCConstants.ETC_FMMUPARAADR + nPos + 1)))
            {
                Debug.Assert(false);
                return false;
            }
            
            IConverterToIEC nConv = Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadezimal);
            IConverterToIEC dConv = Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Decimal);
            
            IParameter param = con.HostParameterSet.GetParameter((uint) ((int) ETCConstants.ETC_FMMUPARAADR + nPos + 1));
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR].Value = nConv.GetInteger(mmu.dwGlobStartAdr, TypeClass.DWord);
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value = dConv.GetInteger(mmu.uiLength, TypeClass.UInt);
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_STARTBIT].Value = dConv.GetInteger(mmu.byStartBit, TypeClass.Byte);
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value = dConv.GetInteger(mmu.byEndBit, TypeClass.Byte);
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR].Value = nConv.GetInteger(mmu.uiPhysStartAdr, TypeClass.UInt);
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT].Value = dConv.GetInteger(mmu.byLogicalStartBit, TypeClass.Byte);
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_ACCESS].Value = nConv.GetInteger(mmu.byAccess, TypeClass.Byte);
            param.SubElements[ETCConstants.ETC_PARAMETER_MMU_FLAGS].Value = dConv.GetInteger(mmu.dwFlags, TypeClass.DWord);

            return true;
        }

        /// <summary>
        /// Removes the channel at zero-based nPos and keeps the remaining channels at consecutive
        /// addresses from ETC_FMMUPARAADR + 1. It returns true for any non-null connector, whether
        /// or not nPos matched a channel.
        /// </summary>
        public static bool DeleteFMMUFromDevice(int nPos, IConnector con)
        {
            if (con == null)
            {
                return false;
            }
            
            int NumberOfFMMUS = GetNumberofFMMUs(con);
            // Deleting the last channel needs no renumbering: its parameter is removed and the
            // stored count, re-read from the count parameter, is decremented.
            if (NumberOfFMMUS == (nPos + 1))
            {
                con.HostParameterSet.RemoveParameter((uint) ((int) ETCConstants.ETC_FMMUPARAADR + nPos + 1));

                int numberOfFMMUs;
                int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR).Value, out numberOfFMMUs);
                
                con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR).Value = (numberOfFMMUs - 1).ToString();
            }
            else
            {
                // Otherwise every channel is copied out before any parameter is removed. Then all
                // channel parameters are removed, the count is reset to "0", and the survivors are
                // re-appended in order through AddFMMUToDevice, which reassigns addresses. With 3
                // channels [a, b, c] and nPos 0, b lands at +1, c at +2 and the count ends at 2.
                ETCStructMMUChannel[] etcstructMMUChannelArray = GetFMMUsFromDevice(con);
                for (uint parameterDescriptor = 0; parameterDescriptor < NumberOfFMMUS; parameterDescriptor++)
                {
                    con.HostParameterSet.RemoveParameter(ETCConstants.ETC_FMMUPARAADR + parameterDescriptor + 1);
                }
                ((IDataElement) con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR)).Value = 0.ToString();

                for (int i = 0; i < NumberOfFMMUS; i++)
                {
                    // An nPos outside 0..count-1 matches no index, so every channel is re-appended
                    // unchanged.
                    if (i != nPos)
                    {
                        AddFMMUToDevice(etcstructMMUChannelArray[i], con);
                    }
                }
            }
            return true;
        }
    }
}
