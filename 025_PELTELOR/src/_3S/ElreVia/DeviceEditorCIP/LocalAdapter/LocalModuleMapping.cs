/*
 * Rebuilds a local module's I/O channels and configuration parameters from its EDS description.
 * CreateMapping walks the module's proxied assemblies and resolves each one against the adapter's
 * EDS. It takes the first input assembly and the first output assembly it finds and passes each to
 * CreateAssemblyMapping. That method writes one channel and one configuration struct per assembly
 * parameter, in paired ID ranges: input channels from 10000 with configuration structs from 30000,
 * and output channels from 20000 with structs from 40000. It stores the adapter assembly instance
 * in parameter 10 or 11 and removes leftover channels, with all edits made between BeginUpdate and
 * EndUpdate on the host parameter set.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceEditorCIP.Parameters;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    public partial class LocalModuleMapping
    {
        /// <summary>
        /// The config version decides how CreateMapping classifies an assembly as input or output;
        /// it is set here and nowhere else.
        /// </summary>
        public LocalModuleMapping(IConnector connector, Version ConfigVersion)
        {
            _connector = connector;
            _configVersion = ConfigVersion;
        }

        /// <summary>
        /// Create mapping according to the imported EDS file
        /// </summary>
        public void CreateMapping(CIPEDSFile moduleEDS, CIPEDSFile adapterEDS)
        {
            // The try/finally pairs EndUpdate with the BeginUpdate below even when a removal or
            // mapping step throws; the exception itself is not caught and reaches the caller.
            try
            {
                IParameterSet5 paramSet = _connector.HostParameterSet as IParameterSet5;
                // Batches the changes made by this call together with those of the nested
                // CreateAssemblyMapping calls, which open their own update blocks inside this one.
                paramSet?.BeginUpdate();
                // Instance of the first input-type adapter assembly mapped so far; once it is set,
                // later input assemblies are skipped.
                UInt32? newAssemInstance = null;
                // Instance of the first output-type adapter assembly mapped so far; once it is
                // set, later output assemblies are skipped.
                UInt32? existAssemInstance = null;
                // With no module EDS nothing is removed or created, and only the update block is
                // opened and closed.
                if (moduleEDS != null)
                {
                    Dictionary<String, CIPAssembly> assemblies = moduleEDS.Assemblies;

                    // delete old channels and parameters
                    _connector.HostParameterSet.RemoveParameter(10);
                    // Parameters 10 and 11 hold the consuming and producing assembly IDs. They are
                    // dropped first, so a direction with no matching assembly ends up with no
                    // reference parameter.
                    _connector.HostParameterSet.RemoveParameter(11);

                    foreach (CIPAssembly assem in assemblies.Values)
                    {
                        // Only proxied assemblies are mapped; other assembly types in the module
                        // EDS are passed over.
                        if (assem.Type == AssemblyType.ProxiedAssem)
                        {
                            bool assemNeedUpdate = true;
                            // Finds the adapter-side assembly that corresponds to this module
                            // assembly; a null result skips the assembly entirely.
                            CIPAssembly adapterAssem = adapterEDS.ResolveModuleAssembly(assem);
                            if (adapterAssem != null)
                            {
                                ChannelType type = ChannelType.None;
                                if (_configVersion < new Version(3, 5, 12, 0))
                                {
                                    if (assem.stName.StartsWith("Input Assembly"))
                                    {
                                        type = ChannelType.Input;
                                    }
                                    else if (assem.stName.StartsWith("Output Assembly"))
                                    {
                                        type = ChannelType.Output;
                                    }
                                }
                                else
                                {
                                    type = adapterEDS.GetAssemblyChannelType(adapterAssem);
                                }

                                // Example: with module assemblies Input, Input, Output in that
                                // order, the first Input is mapped, the second is skipped because
                                // newAssemInstance is already set, and then the Output is mapped.
                                if (type == ChannelType.Input && !newAssemInstance.HasValue)
                                {
                                    newAssemInstance = adapterAssem.AssemblyInstance;
                                }
                                else if (type == ChannelType.Output && !existAssemInstance.HasValue)
                                {
                                    existAssemInstance = adapterAssem.AssemblyInstance;
                                }
                                else
                                {
                                    // Covers both a second assembly for a direction that is
                                    // already mapped and the None type.
                                    assemNeedUpdate = false;
                                }

                                if (assemNeedUpdate && type != ChannelType.None)
                                {
                                    // add new channels and new parameters  		                    
                                    CreateAssemblyMapping(assem, type, adapterAssem);
                                }
                            }

                        }
                        // Once both directions are mapped, the remaining assemblies are not
                        // examined.
                        if (newAssemInstance.HasValue && existAssemInstance.HasValue)
                        {
                            break;
                        }
                    }

                    // No input assembly was mapped, so the contiguous input channels from 10000 on
                    // are removed together with their paired configuration structs.
                    if (!newAssemInstance.HasValue)
                    {
                        DeleteChannelRange(10000, 19999);
                    }

                    // The same cleanup for outputs, starting at channel 20000.
                    if (!existAssemInstance.HasValue)
                    {
                        DeleteChannelRange(20000, 29999);
                    }
                }
            }
            finally
            {
                (_connector.HostParameterSet as IParameterSet5).EndUpdate();
            }
        }

        /// <summary>
        /// Writes the channels and configuration structs for one assembly. Channel and struct IDs
        /// advance together, so assembly parameter k becomes channel 10000+k with struct 30000+k
        /// for input, or channel 20000+k with struct 40000+k for output. DeleteChannel relies on
        /// the same offset to find each pair.
        /// </summary>
        private void CreateAssemblyMapping(CIPAssembly assembly, ChannelType channelType, CIPAssembly adapterAssem)
        {
            long startIDChannel = 0;
            long startIDParam = 0;
            long endIDChannel = 0;

            long AssemblyIDParameter = 0;
            string iecType = string.Empty;
            string bascType = string.Empty;

            if (channelType == ChannelType.Input)
            {
                startIDChannel = 10000;
                endIDChannel = 19999;
                AssemblyIDParameter = 10;
                startIDParam = 30000;
            }
            else if (channelType == ChannelType.Output)
            {
                startIDChannel = 20000;
                endIDChannel = 29999;
                AssemblyIDParameter = 11;
                startIDParam = 40000;
            }
            else
            {
                // ChannelType.None has no ID range, so nothing is touched.
                return;
            }

            try
            {
                IParameterSet5 paramSet = _connector.HostParameterSet as IParameterSet5;
                // Any exception inside the try is swallowed by the empty catch, which keeps the
                // channels written before the failure.
                paramSet.BeginUpdate();
                if (assembly != null && adapterAssem != null)
                {
                    foreach (CIPParameter paramN in assembly.AssemblyParameters)
                    {
                        // ParamUtil supplies the IEC type and the base type for the parameter, and
                        // both are passed on to CreateChannel.
                        ParamUtil.GetIECType(paramN, out iecType, out bascType);
                        CreateChannel(startIDChannel,
                            paramN.stParameterName,
                            paramN.stHelpString,
                            AccessRight.ReadWrite,
                            AccessRight.ReadWrite,
                            channelType,
                            iecType,
                            bascType,
                            paramN.uiBitSize);
                        // A struct already present at this ID is updated rather than recreated.
                        CreateParamN(startIDParam, paramN);
                        startIDChannel++;
                        startIDParam++;
                    }
                    // The reference ID is written only after the loop, and only when both the
                    // module assembly and the adapter assembly are present.
                    CreateAssemblyReferenceParam(AssemblyIDParameter, channelType, adapterAssem);
                }

                // delete channels to end
                DeleteChannelRange(startIDChannel, endIDChannel);
            }
            catch
            {
            }
            finally
            {
                (_connector.HostParameterSet as IParameterSet5).EndUpdate();
            }
        }

        /// <summary>
        /// Removes a channel and its corresponding config parameter
        /// </summary>
        private void DeleteChannel(long parameterID)
        {
            // Removes a channel together with the configuration struct at the same offset in the
            // matching range.
            if (_connector != null)
            {
                _connector.HostParameterSet.RemoveParameter(parameterID);
                long configParamID = 0;
                // Example: channel 10005 pairs with 30005, and channel 20003 pairs with 40003. ID
                // 20000 falls in this branch but still yields 40000, the same value the other
                // branch would give.
                if (parameterID >= 10000 && parameterID <= 20000)
                {
                    configParamID = 30000 + (parameterID - 10000);
                }
                else
                {
                    configParamID = 40000 + (parameterID - 20000);
                }
                _connector.HostParameterSet.RemoveParameter(configParamID);
            }
        }

        /// <summary>
        /// Removes the existing channels from startParameterID up to endParameterID
        /// </summary>
        private void DeleteChannelRange(long startParameterID, long endParameterID)
        {
            if (_connector != null)
            {
                // Exceptions are swallowed, which leaves any channels not yet reached in place.
                try
                {
                    // The loop stops at the first absent ID, so only the contiguous run starting
                    // at startParameterID is removed. Example: if channels 10000 to 10007 exist
                    // and five parameters were just mapped, the call starts at 10005, deletes
                    // 10005, 10006 and 10007, and stops at 10008.
                    for (long parameterID = startParameterID; _connector.HostParameterSet.Contains(parameterID) && parameterID <= endParameterID; parameterID++)
                    {
                        DeleteChannel(parameterID);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Recreates the read-only UDINT parameter that holds the adapter assembly instance, named
        /// ConsumingAssemblyID for input and ProducingAssemblyID for output.
        /// </summary>
        private void CreateAssemblyReferenceParam(long parameterID, ChannelType channelType, CIPAssembly assem)
        {
            if (_connector != null)
            {
                try
                {
                    IConverterToIEC converter = APEnvironment.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Decimal);
                    string paramName = channelType == ChannelType.Input ? "ConsumingAssemblyID" : "ProducingAssemblyID";
                    // Removing the parameter first lets AddParameter run even when a previous
                    // value exists at this ID.
                    _connector.HostParameterSet.RemoveParameter(parameterID);
                    IDataElement assemblyParam = _connector.HostParameterSet.AddParameter(parameterID, paramName, AccessRight.Read, AccessRight.Read, ChannelType.None, "std:UDINT");
                    // The converter turns the numeric instance into the IEC integer value assigned
                    // to the parameter. If the instance has no value, reading Value throws and the
                    // empty catch swallows it.
                    assemblyParam.Value = converter.GetInteger(assem.AssemblyInstance.Value, TypeClass.UDInt);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Creates the localTypes:CIPBaseParamN struct for one assembly parameter, holding its
        /// read-only flag, bit size and data size. LocalModuleModel.GetIoSize later sums the
        /// DataSize fields of these structs.
        /// </summary>
        private void CreateParamN(long parameterID, CIPParameter cipParamN)
        {
            if (_connector != null)
            {
                // An existing struct keeps its name, and only its three fields are rewritten.
                if (_connector.HostParameterSet.Contains(parameterID))
                {
                    UpdateParamN(parameterID, cipParamN);
                    return;
                }
                try
                {
                    CIPParameterSet paramSet = new CIPParameterSet(_connector.HostParameterSet as IParameterSet2);
                    StructParameter paramN = paramSet.CreateStruct(parameterID, "localTypes:CIPBaseParamN", cipParamN.stParameterName, null);
                    paramN.Write("ReadOnly", cipParamN.bReadOnly);
                    paramN.Write("BitSize", cipParamN.uiBitSize);
                    paramN.Write("DataSize", cipParamN.byDataSize);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Rewrites the same three fields as CreateParamN on an existing struct. A struct that does
        /// not exist is left alone, and errors are swallowed.
        /// </summary>
        private void UpdateParamN(long parameterID, CIPParameter cipParamN)
        {
            try
            {
                CIPParameterSet paramSet = new CIPParameterSet(_connector.HostParameterSet as IParameterSet2);
                StructParameter paramN = paramSet.ReadStruct(parameterID);
                if (paramN.Exists)
                {
                    paramN.Write("ReadOnly", cipParamN.bReadOnly);
                    paramN.Write("BitSize", cipParamN.uiBitSize);
                    paramN.Write("DataSize", cipParamN.byDataSize);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the mapping from oldChannel to newChannel
        /// </summary>
        private void CopyChannelMapping(IParameter15 oldChannel, IParameter15 newChannel)
        {
            // The mapping is copied only when the two channel types are compatible; otherwise the
            // new channel keeps its own mapping.
            if (oldChannel != null && newChannel != null)
            {
                bool doCopying = false;

                // Types are compared in upper case with the STD: prefix removed, so std:int and
                // INT count as the same.
                string oldType = oldChannel.ParamType.ToUpperInvariant().Replace("STD:", "");
                string newType = newChannel.ParamType.ToUpperInvariant().Replace("STD:", "");
                TypeClass oldTypeClass = IECHelper.GetClass(oldType);

                // enum variables too long, so only the base type is copied
                if (oldTypeClass == TypeClass.Enum)
                {
                    // Enum channels are matched on their base type class instead of the full enum
                    // type.
                    if (IECHelper.GetBaseTypeClass(oldType) == IECHelper.GetBaseTypeClass(newType))
                    {
                        doCopying = true;
                    }
                }
                else if (oldTypeClass == IECHelper.GetClass(newType))
                {
                    doCopying = true;
                }

                if (doCopying)
                {
                    newChannel.AlwaysMapping = oldChannel.AlwaysMapping;					
					newChannel.IoMapping.AutomaticIecAddress = oldChannel.IoMapping.AutomaticIecAddress;
					// A fixed IEC address is carried over only when automatic addressing is off;
					// otherwise the new channel's own address is left as it is.
					if (newChannel.IoMapping.AutomaticIecAddress == false)
					{
						newChannel.IoMapping.IecAddress = oldChannel.IoMapping.IecAddress;
					}
                    // Variable mappings of the channel itself are copied first, then those of its
                    // nested elements.
                    CopyVariableMapping(oldChannel.IoMapping.VariableMappings, newChannel.IoMapping.VariableMappings);
                    CopySubElementsMapping(oldChannel.SubElements, newChannel.SubElements);
                }
            }
        }

        /// <summary>
        /// Copies the mapping from oldChannel to newChannel(recursive, for struct)
        /// </summary>
        private void CopySubElementsMapping(IDataElementCollection srcElementList, IDataElementCollection destElementList)
        {
            if (srcElementList != null && destElementList != null)
            {
                var srcElementEnumerator = srcElementList.GetEnumerator();
                var destElementEnumerator = destElementList.GetEnumerator();

                // Elements are paired by position, and the walk ends when either collection runs
                // out, so extra elements on the longer side get no mapping.
                while (srcElementEnumerator.MoveNext() && destElementEnumerator.MoveNext())
                {
                    IDataElement8 srcElement = srcElementEnumerator.Current as IDataElement8;
                    IDataElement8 destElement = destElementEnumerator.Current as IDataElement8;

                    CopyVariableMapping(srcElement.IoMapping.VariableMappings, destElement.IoMapping.VariableMappings);

                    // Recursion continues only while both sides have sub-elements.
                    if (srcElement.HasSubElements && destElement.HasSubElements)
                    {
                        CopySubElementsMapping(srcElement.SubElements, destElement.SubElements);
                    }
                }
            }
        }

        /// <summary>
        /// Copies feedback and output variables from one DataElement to the other
        /// </summary>
        private void CopyVariableMapping(IVariableMappingCollection srcMappingList, IVariableMappingCollection destMappingList)
        {
            // Mappings are added to the destination without removing any already there; an empty
            // source does nothing.
            if (srcMappingList != null && destMappingList != null && srcMappingList.Count > 0)
            {
                foreach (IVariableMapping2 srcMapping in srcMappingList)
                {
                    // Each copy keeps the source's variable and its CreateVariable flag.
                    destMappingList.AddMapping(srcMapping.Variable, srcMapping.CreateVariable);
                }
            }
        }

        /// <summary>
        /// Holds the parameter set that every method edits; several helpers check it for null
        /// before use.
        /// </summary>
        private IConnector _connector;
        private Version _configVersion;
    }
}
