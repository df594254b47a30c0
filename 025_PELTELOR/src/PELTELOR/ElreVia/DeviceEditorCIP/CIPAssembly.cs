/*
 * Models one assembly, a run of bytes described by a list of parameters whose offsets and sizes
 * are in bits, while uiSize counts bytes. ParseAssemblyLine fills it from an assembly entry of an
 * EDS file. It normalizes the key and reads name, path, size and descriptor. It then turns each
 * size/member pair into parameters by looking the member up in the CIPEDSFile as a parameter or as
 * another assembly, and fills members found as neither with unused channels. The stored key drives
 * AssemblyInstance and Type, with LinkPath as the fallback for the instance.
 * SetAssemblyParameters, the Size setter, LoadParamNEntries and CreateGenericAssembly build the
 * list by other routes, and GetEDSContent writes the entry back in the field order
 * ParseAssemblyLine reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.Extensions;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// represents an Assembly
    /// </summary>
    public class CIPAssembly
    {
       

        /// <summary>
        /// Models name
        /// </summary>
        public string stName = string.Empty;


        /// <summary>
        /// The CIP objects promotee path (if existing)
        /// </summary>
        public EPath LinkPath;

        /// <summary>
        /// Size defined?
        /// </summary>
        public bool bSizeValid;

        /// <summary>
        /// assembly size in bytes
        /// </summary>
        public UInt32 uiSize;

        /// <summary>
        /// List containg all members(parameters) of the assembly
        /// </summary>
        public List<CIPParameter> AssemblyParameters = new List<CIPParameter>();


        /// <summary>
        /// List containig guids of all connected objects
        /// </summary>
        public List<string> stListMemberReference = new List<string>();

        /// <summary>
        /// Set to true only by CreateGenericAssembly in this class; parsed assemblies leave it
        /// false.
        /// </summary>
        public bool IsGenericAssembly { get; set; }

       /// <summary>
       /// Fourth field of an assembly line, parsed as decimal or, with a 0x prefix, as hex; it is 0
       /// when that field can't be parsed, and GetEDSContent writes it back as four hex digits.
       /// </summary>
       public UInt32 uiDescriptor;

        /// <summary>
        /// The assemblies key
        /// </summary>
        private string _AssemblyKey;


       

        /// <summary>
        /// The Assemblies instance (used to create/replace 'Key' in eds)
        /// </summary>
        public UInt32? AssemblyInstance
        {

            // The instance comes from the key first. Only when the key doesn't parse is LinkPath
            // consulted, and only a path with exactly one CIP object yields an instance; otherwise
            // the result is null.
            get
            {
                UInt32? AssemblyInstW = null;
                UInt32 InstW;
                AssemblyType Type;
                if (TryParseAssemblyKey(_AssemblyKey, out InstW, out Type) )
                {
                    AssemblyInstW =  InstW;
                }
                

                //try to get instance from path if object has only a CIP object   
                if (!AssemblyInstW.HasValue && LinkPath != null)
                {
                    CIPObject[] CIPObjects = LinkPath.GetCIPObjects();
                    if (CIPObjects.Length == 1)
                    {
                        AssemblyInstW = CIPObjects[0].uiInstance;
                        
                    }
                }

                return AssemblyInstW;
            }
        }

       

        /// <summary>
        /// Determines whether this instance is a Proxy, a Proxied or a normal assembly
        /// </summary>
        public AssemblyType Type
        {
            // A missing or unparsable key is reported as Assem, so this property alone doesn't
            // tell it apart from a valid Assem key.
            get 
            {
                UInt32 InstW;
                AssemblyType Type;
                if (CIPAssembly.TryParseAssemblyKey(_AssemblyKey, out InstW, out Type))
                {
                    return Type;
                }
                else
                {
                    return AssemblyType.Assem;
                }
            }
        }


        /// <summary>
        /// Gets the assembly key.
        /// </summary>
        public string AssemblyKey
        {
            get
            {
                return _AssemblyKey;
            }
        }


        /// <summary>
        /// Sets the assembly parameters and recalculates the size.
        /// </summary>
        /// <param name="parameters">params</param>
        public void SetAssemblyParameters(List<CIPParameter> parameters)
        {
            // Member references from an earlier parse no longer describe the new list, so they are
            // cleared.
            stListMemberReference.Clear();
            AssemblyParameters = parameters;

            //get size of parameters
            UInt32 uiBitSize = 0;
            // Only the bit sizes are summed; offsets are not looked at, so gaps or overlaps
            // between parameters don't change the result.
            foreach (CIPParameter paramW in AssemblyParameters)
            {
                uiBitSize += paramW.uiBitSize;
            }

            // Rounds up to whole bytes, e.g. 9 bits give (9 + 7) / 8 = 2 bytes; an empty list
            // gives 0.
            uiSize = (uiBitSize + 7) / 8;
        }

        /// <summary>
        /// Determines whether a certain GUID is contained in the assembly.
        /// </summary>
        /// <param name="memberKey">The GUID to check.</param>
        public bool ContainsMember(string memberKey)
        {
            foreach (string stW in stListMemberReference)
            {
                // The comparison ignores case, matching the lowercased keys that ParseAssemblyLine
                // stores.
                if (stW.Equals(memberKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

   
        /// <summary>
        /// Tries to parse the AssemblyKey for Instance and returns if is a Assem or ProxyAssem.
        /// </summary>
        /// <param name="Instance">The instance.</param>
        /// <param name="Type">if Assem Instance or ProxyAssem Instance.</param>
        /// <returns>'true' if key could be parsed; 'false' if the key cannot be parsed</returns>
        public static bool TryParseAssemblyKey(string stKey, out UInt32 Instance, out AssemblyType Type)
        {
            bool Result = false;
            Instance = 0;
            Type = AssemblyType.Assem;
            // On any failure, including a null or empty key, the method returns false with
            // Instance 0 and Type Assem.
            if (!string.IsNullOrEmpty(stKey))
            {
                stKey = stKey.Trim().ToLowerInvariant();


                // None of the three prefixes starts another one ("proxyassem" does not start with
                // "assem"), so the order of these checks can't pick the wrong type.
                if (stKey.StartsWith("assem", StringComparison.InvariantCulture))
                {
                    // After the prefix is removed, the rest must parse as an unsigned decimal,
                    // e.g. " ProxyAssem12 " gives ProxyAssem and 12, while "assem", "assem-1" or
                    // "assem1a" fail.
                    if (UInt32.TryParse(stKey.Replace("assem", string.Empty), out Instance))
                    {
                        Result = true;
                        Type = AssemblyType.Assem;
                    }
                }
                else if (stKey.StartsWith("proxyassem", StringComparison.InvariantCulture))
                {
                    if (UInt32.TryParse(stKey.Replace("proxyassem", string.Empty), out Instance))
                    {
                        Result = true;
                        Type = AssemblyType.ProxyAssem;
                    }
                }
                else if (stKey.StartsWith("proxiedassem", StringComparison.InvariantCulture))
                {
                    if (UInt32.TryParse(stKey.Replace("proxiedassem", string.Empty), out Instance))
                    {
                        Result = true;
                        Type = AssemblyType.ProxiedAssem;
                    }
                }

            }

            return Result;
        }



        /// <summary>
        /// Normalizes the AssemblyKey.
        /// </summary>
        /// <param name="stKey">The key.</param>
        /// <returns></returns>
        private static string NormalizeAssemblyKey(string stKey)
        {
            UInt32 InstW;
            AssemblyType Type;
            string NKey = string.Empty;
            // The instance is formatted again from the parsed number, so leading zeros vanish,
            // e.g. "assem007" and "Assem7" give the same key; an unparsable key gives an empty
            // string.
            if (CIPAssembly.TryParseAssemblyKey(stKey, out InstW, out Type))
            {
                NKey = string.Format("{0}{1}", Type.ToKeyWord(), InstW);
            }

            return NKey;
        }


        /// <summary>
        /// Parses the assembly line
        /// </summary>
        /// <param name="stKey"> Location key e.g.: Assem100</param>
        /// <param name="line"> Row e.g.:="Ard", 20 04 24 64 30 03, 0, 0, "", 08, </param>
        public bool ParseAssemblyLine(string stKey, string stLine , CIPEDSFile edsfile)
        {
            // Field position decides meaning: 1 name, 2 path, 3 size, 4 descriptor, 5 and 6
            // ignored, then size/member pairs from field 7 on.
            string[] LineFragsW = CIPHelper.SplitLine(stLine);

            int iCounter = 0;
            UInt32 uiTempSize = 0;
            UInt32 uiOldBitSize = 0;
            UInt32 uiBitSize = 0;


            // The key must be stored before the fields are read, because case 2 calls
            // AssemblyInstance, which parses _AssemblyKey; an invalid key ends parsing before any
            // field is touched.
            stKey = _AssemblyKey = NormalizeAssemblyKey(stKey);
            if (string.IsNullOrEmpty(_AssemblyKey)) 
            {
                return false;
            }

            NumberStyles iStyle = NumberStyles.None;

            foreach (string stLineElemW in LineFragsW)
            {
                iCounter++;
                // Fields are trimmed and lowercased here, so member keys end up stored in
                // lowercase.
                string stW = stLineElemW.Trim().ToLowerInvariant();

                // A 0x prefix switches only that field to hex, and the style is chosen again for
                // every field; only the size and descriptor cases pass it on.
                if (stW.StartsWith("0x"))
                {
                    iStyle = NumberStyles.HexNumber;
                    stW = stW.Replace("0x", "");
                }
                else
                {
                    iStyle = NumberStyles.Integer;
                }

                switch (iCounter)
                {
                    case 1:  //name
                        // Only quote characters are removed from the raw field; it is not trimmed
                        // here.
                        stName = stLineElemW.Replace("\"", "");
                        break;


                    case 2:  //path 
                        // LinkPath is replaced on every parse, even when it stays empty because
                        // the key gives no instance.
                        LinkPath = new EPath();

                        if (stLineElemW.Trim().Equals("\"\""))
                        {
                            // An empty quoted path is built from the instance in hex, e.g.
                            // instance 150 gives "20 04 24 96 30 03".
                            if (AssemblyInstance.HasValue)
                            {
                                StringBuilder sPathW = new StringBuilder("20 04 24 ");
                                sPathW.Append(AssemblyInstance.Value.ToString("X"));
                                sPathW.Append(" 30 03");

                                LinkPath.SetEPath(sPathW.ToString(), true);
                            }
                        }
                        else
                        {
                            LinkPath.SetEPath(stLineElemW.Replace("\"", ""), true);
                        }
                        break;



                    case 3: // size
                        // bSizeValid reflects whether this field parsed, but any later member size
                        // field sets it true as well.
                        bSizeValid = edsfile.TryParseValue(stW, iStyle, ref uiSize,  false);
                        break;
                    case 4: // descriptor
                        UInt32.TryParse(stW,iStyle, null, out uiDescriptor);
                        break;
                    
                    default:
                        // Fields 5 and 6 carry nothing this parser uses.
                        if (iCounter < 7)
                        {
                            break;
                        }
                        else
                        {
                            // From field 7 on, odd positions hold a size in bits and even
                            // positions the member key that follows it, so each member's width is
                            // the size field just before it.
                            if ((iCounter % 2) == 0)  // even!  
                            {
                                if (stW != string.Empty)
                                {
                                    // Empty member keys (padding) are not recorded as references.
                                    stListMemberReference.Add(stW);
                                }

                                // A referenced assembly contributes all its parameters, shifted to
                                // the offset where the previous member ended.
                                CIPAssembly RefAssembly = edsfile.GetAssembly(stW);
                                if (RefAssembly != null)
                                {
                                    foreach (CIPParameter refParamW in RefAssembly.AssemblyParameters)
                                    {
                                        CIPParameter refCloneW = new CIPParameter();
                                        refCloneW.Clone(refParamW);
                                        refCloneW.uiOffset = uiOldBitSize + refParamW.uiOffset;
                                        AssemblyParameters.Add(refCloneW);
                                    }
                                }


                                // A found parameter is cloned with its offset at the end of the
                                // previous member and its width taken from the size field just
                                // read, e.g. "16,param1" after 8 bits of earlier members gives
                                // offset 8 and 16 bits.
                                CIPParameter param = edsfile.GetParam(stW);

                                // A key found both as an assembly and as a parameter adds both
                                // sets of entries.
                                if (param != null) // refers to a parameter
                                {
                                    CIPParameter paramW = new CIPParameter();
                                    paramW.Clone(param);
                                    paramW.uiOffset = uiOldBitSize;
                                    paramW.uiBitSize = uiBitSize - uiOldBitSize;
                                    AssemblyParameters.Add(paramW);
                                }
                                else if (RefAssembly == null) // no parameter. there is padding between parameters
                                {
                                    // Neither lookup matched, so the preceding size is filled with
                                    // unused channels, whole bytes first and then single bits,
                                    // e.g. 12 bits give one BYTE at +0 and BOOLs at +8, +9, +10
                                    // and +11.
                                    UInt32 uiTempBitSize = uiTempSize;
                                    CIPDataType DataType = CIPDataType.NONE;
                                    string name = string.Empty;
                                    UInt32 i = 0;
                                    while (uiTempBitSize > 0)
                                    {
                                        UInt32 uiNextParamBitSize;

                                        if (uiTempBitSize >= 8)
                                        {
                                            DataType = CIPDataType.BYTE;
                                            uiNextParamBitSize = 8;
                                            name = Strings.UnusedChannel;
                                            uiTempBitSize -= 8;
                                        }
                                        else
                                        {
                                            DataType = CIPDataType.BOOL;
                                            uiNextParamBitSize = 1;
                                            name = Strings.UnusedChannel;
                                            uiTempBitSize -= 1;
                                        }

                                        param = new CIPParameter();
                                        param.GenericParameter(name, DataType, uiNextParamBitSize);
                                        param.uiOffset = uiOldBitSize + i;
                                        param.bReadOnly = false; // generic parameters must be writeable
                                        AssemblyParameters.Add(param);
                                        i = i + uiNextParamBitSize;
                                    }
                                }

                                // The next member starts where this one ended, whichever kind of
                                // entry it was.
                                uiOldBitSize = uiBitSize;

                            }
                            else if (UInt32.TryParse(stW, out uiTempSize)) // is value
                            {
                                // Size fields go through UInt32.TryParse with default rules; an
                                // unparsable one sets uiTempSize to 0 and adds nothing, so the
                                // following member gets zero width and no padding.
                                uiBitSize += uiTempSize;
                                bSizeValid = true;
                            }
                        }
                        break;
                }

            }

            // An empty line is rejected, though _AssemblyKey has already been set by then.
            if (LineFragsW.Length == 0)
            {
                return false;
            }
            else
            {
                // Rounds up like SetAssemblyParameters: 12 bits give 2 bytes; without member sizes the parsed size is kept.
                if (uiBitSize > 0)
                {
                    uiSize = (uiBitSize + 7) / 8;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets/Sets the size of the assembly.
        /// </summary>
        public UInt32 Size
        {
            get
            {
                return uiSize;
            }
            // Growing appends generic BYTE parameters for the added bytes. Shrinking trims
            // parameters first, because RemoveParameters measures against the old uiSize.
            set
            {
                

                
                if (value > uiSize)
                {
                    AddGenericParameters(value - uiSize);
                }
                else if (value < uiSize)
                {
                    RemoveParameters(uiSize - value);
                    uiSize = value;
                }

                uiSize = value;
            }

        }

        private void AddGenericParameters(UInt32 uiNumberOfBytes)
        {
            // New bytes start after the end of the last list entry, e.g. a last parameter at
            // offset 8 with 8 bits gives 16; an empty list starts at 0.
            UInt32 uiStartOffSet = 0;
            if (AssemblyParameters.Count > 0)
            {
                uiStartOffSet = AssemblyParameters[AssemblyParameters.Count - 1].uiOffset + AssemblyParameters[AssemblyParameters.Count - 1].uiBitSize;
            }
            int iParams = AssemblyParameters.Count;
            
            for (UInt32 i = 0; i < uiNumberOfBytes; i++)
            {
                CIPParameter param = new CIPParameter();
                // Names continue from the current count, e.g. with 2 parameters the first new one
                // is stName + "Param2".
                param.GenericParameter(stName + "Param" + iParams.ToString(),CIPDataType.BYTE,8);
                param.uiOffset = uiStartOffSet;
                AssemblyParameters.Add(param);
                iParams++;
                uiStartOffSet += 8;

            }
        }

        private void RemoveParameters(UInt32 uiNumberOfBytes)
        {
            UInt32 uiTempSize = 0;
            int iNewLenght = 0;
            // Keeps leading parameters while their summed whole bytes fit the new size. For
            // example, with four BYTE parameters, uiSize 4 and 2 bytes to remove, sums of 1 and 2
            // bytes fit and 3 > 2 stops, leaving two.
            foreach (CIPParameter param in AssemblyParameters)
            {
                uiTempSize += param.uiBitSize;

                // uiNumberOfBytes must not exceed uiSize, or the unsigned subtraction wraps; the
                // Size setter only passes uiSize - value for a smaller value.
                if (uiSize - uiNumberOfBytes < uiTempSize / 8)
                {
                    break;
                }

                iNewLenght++;
            }
            AssemblyParameters.RemoveRange(iNewLenght, AssemblyParameters.Count - iNewLenght);
        }

        /// <summary>
        /// Loads the parameters attached to a paramset.
        /// </summary>
        /// <param name="connector">ioconnecto</param>
        /// <param name="parameterID">can nonly be 0x8000</param>
        /// <param name="connectionNumber">ncn tha match the number</param>
        public void LoadParamNEntries(IConnector connector, Int64 parameterID, UInt16 connectionNumber)
        {
            // Any exception ends loading silently: parameters read so far stay in the list and
            // bSizeValid is left as it was.
            try
            {
                UInt32 uiBitSize = 0;

                // Existing parameters are dropped before reading, so a failure leaves a partial
                // list rather than the old one.
                AssemblyParameters.Clear();

                // Consecutive IDs are scanned from parameterID until one is missing. IDs whose
                // DriverSpecific text differs from the connection number are skipped but still
                // advance the ID.
                while (connector.HostParameterSet.Contains(parameterID))
                {
                    IParameter16 paramW;
                    paramW = connector.HostParameterSet.GetParameter(parameterID) as IParameter16;

                    if (paramW != null && paramW.DriverSpecific.Equals(connectionNumber.ToString()))
                    {
                        CIPParameter GenericParameterW = new CIPParameter();

                        if (paramW.SubElements.Contains("Name"))
                        {
                            GenericParameterW.stParameterName = paramW.SubElements["Name"].Value.Replace("'", "");
                        }
                        if (paramW.SubElements.Contains("DataType"))
                        {
                            GenericParameterW.Datatype = paramW.SubElements["DataType"].Value.Replace("'", "").ParseCIPDataType();
                        }

                        if (paramW.SubElements.Contains("DataSize"))
                        {
                            GenericParameterW.byDataSize = Convert.ToByte(paramW.SubElements["DataSize"].Value);
                            // The sum uses uiBitSize as it stands after DataSize is set, before
                            // any BitSize sub-element overrides it.
                            uiBitSize += GenericParameterW.uiBitSize;
                        }
                        if (paramW.SubElements.Contains("BitSize"))
                        {
                            GenericParameterW.uiBitSize = Convert.ToUInt32(paramW.SubElements["BitSize"].Value);
                        }

                        if (paramW.SubElements.Contains("HelpString"))
                        {
                            GenericParameterW.stHelpString = paramW.SubElements["HelpString"].Value.Replace("'", "");
                        }

                        AssemblyParameters.Add(GenericParameterW);
                    }
                    parameterID++;

                    // Stops once the summed bits reach uiSize in whole bytes; with uiSize 0 only
                    // the first ID is read.
                    if (uiBitSize / 8 >= this.uiSize)
                    {
                        break;
                    }
                }

                bSizeValid = true;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Updates the Name of the Assembly with the most recent name stored in the EDS-file
        /// </summary>
        public bool UpdateName(CIPEDSFile edsFile)
        {
            // Returns true whenever the EDS file holds an assembly under the same key, even if the
            // name is unchanged; nothing but the name is copied.
            bool bModified = false;

            if (edsFile != null && !string.IsNullOrEmpty(this.AssemblyKey))
            {
                CIPAssembly assemblyW = edsFile.GetAssembly(this.AssemblyKey);

                if (assemblyW != null)
                {
                    stName = assemblyW.stName;
                    bModified = true;
                }
            }

            return bModified;
        }

        /// <summary>
        /// Builds size BYTE parameters at offsets 0, 8, 16 and so on. An instance of 0 leaves the
        /// key unset, so Type reads Assem and AssemblyInstance is null, since LinkPath is null too.
        /// </summary>
        public static CIPAssembly CreateGenericAssembly(UInt32 assemblyInstance, UInt32 size, string sParamPrefix)
        {
            // create generic assembly of proper size
            CIPAssembly GenericOutputAssembly = new CIPAssembly();
            GenericOutputAssembly.stName = "Generic Assembly";
            GenericOutputAssembly.uiSize = size;
            GenericOutputAssembly.bSizeValid = true;
            // create generic parameters to describe the assembly
            UInt32 uiOffset = 0;
            for (UInt32 j = 0; j < size; j++)
            {
                CIPParameter OutParam = new CIPParameter();
                OutParam.GenericParameter(sParamPrefix + j.ToString(), CIPDataType.BYTE, 8);
                OutParam.uiOffset = uiOffset;
                GenericOutputAssembly.AssemblyParameters.Add(OutParam);
                uiOffset += 8;
            }
            // fix the assembly key to match the instance 
            if (assemblyInstance != 0)
            {
                GenericOutputAssembly._AssemblyKey = string.Format("Assem{0}", assemblyInstance);
            }
            GenericOutputAssembly.IsGenericAssembly = true;
            
            return GenericOutputAssembly;
        }

        /// <summary>
        /// The counter advances for every parameter, so numbers follow list positions, e.g. generic
        /// entries at positions 0 and 2 become Name0 and Name2.
        /// </summary>
        public void RenameGenericParameters(string Name)
        {
            int iRenameCounter = 0;
            foreach (CIPParameter Param in AssemblyParameters)
            {
                if (Param.IsGenericParameter)
                {
                    Param.stParameterName = string.Format("{0}{1}", Name, iRenameCounter);
                }
                iRenameCounter++;
            }
        }


        /// <summary>
        /// Writes key, name, path, size, descriptor and two empty fields, then the size/member
        /// pairs, in the order ParseAssemblyLine reads them.
        /// </summary>
        public void GetEDSContent(StringBuilder builder)
        {
            // The key is written with the Assem prefix whatever Type is; a null AssemblyInstance
            // gives "Assem = ".
            builder.AppendLine(string.Format("Assem{0} = ",AssemblyInstance));
            builder.AppendLine(string.Format("\"{0}\",", stName));
            // LinkPath
            builder.AppendLine(string.Format("{0},", LinkPath));
            // Size
            builder.AppendLine(string.Format("{0},", Size));
            builder.AppendLine(string.Format("0x{0},", uiDescriptor.ToString("X4")));
            builder.AppendLine(",,");
            // Runs of generic parameters are merged into one padding size with an empty member,
            // e.g. two generic bytes and then a 16-bit parameter write "16,," and then 16 with
            // that parameter's key.
            UInt32 uiGenericParameterBitCount = 0;
            
            for (int i = 0; i < AssemblyParameters.Count; i++)
            {
                CIPParameter Parameter = AssemblyParameters[i];
                if (Parameter.IsGenericParameter)
                {
                    uiGenericParameterBitCount += Parameter.uiBitSize;
                }
                else
                {
                    if (uiGenericParameterBitCount > 0)
                    {
                        builder.AppendLine(string.Format("{0},,", uiGenericParameterBitCount));
                    }
                    uiGenericParameterBitCount = 0;

                    builder.Append(string.Format("{0},{1}", Parameter.uiBitSize, Parameter.ParamKey));
                    // Only a non-generic last entry ends with a semicolon; when generic parameters
                    // trail, the padding line below ends the list instead.
                    if (i == AssemblyParameters.Count - 1)
                    {
                        builder.AppendLine(";");
                    }
                    else
                    {
                        builder.AppendLine(",");
                    }
                }
            }
            // Trailing generic bits are written as a final padding entry.
            if (uiGenericParameterBitCount > 0 && AssemblyParameters.Count > 0)
            {
                builder.AppendLine(string.Format("{0},;", uiGenericParameterBitCount));
            }
        }
    }
}
