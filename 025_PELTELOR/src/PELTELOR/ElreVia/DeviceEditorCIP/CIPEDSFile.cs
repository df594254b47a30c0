/*
 * Parses an INI-style device description text, with sections such as Device Classification,
 * Params, Groups, Assembly and Connection Manager, into parameter, group, assembly and connection
 * objects, and writes some of them back out as text. Each constructor opens the text from a path
 * or from a file attached to a connector's device. ReadAllObjects then loads it into an IniFile
 * with Load and classifies the device as DeviceNet or not. It fills Parameters, ParamGroups and
 * Assemblies, and then builds the nested section readers, which read the same shared _iniFile. The
 * public methods afterwards look up parameters and assemblies by name and derive data sizes from
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.IniFiles;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.DeviceEditorCIP.DeviceNet;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// One instance holds the whole parsed file. Each constructor calls ReadAllObjects, whose
    /// finally block closes the stream, so no stream stays open after construction, even when
    /// parsing throws.
    /// </summary>
    public class CIPEDSFile
    {
        /// <summary>
        /// Open only between OpenEdsFile and the end of ReadAllObjects, which closes it and sets it
        /// back to null; a null stream here means nothing gets parsed.
        /// </summary>
        private Stream _stream;
        private bool _bFileMissing = false;
        /// <summary>
        /// Created fresh in ReadAllObjects and filled by Load. The nested section classes read it
        /// directly, so it must be populated before they are constructed. It stays null when no
        /// stream was opened.
        /// </summary>
        public _3S.ElreVia.IniFiles.IniFile _iniFile = null;
        /// <summary>
        /// True once a file or repository reference was found, even when opening it then failed and
        /// nothing was parsed.
        /// </summary>
        private bool _bHasEDSFile = false;

        /// <summary>
        /// Only some of these three are set, depending on the classification: Device and
        /// ConnectionManager only for non-DeviceNet files, IOInfo only for DeviceNet files. All
        /// three stay null when no stream was opened.
        /// </summary>
        public ConnectionManagerSection ConnectionManager { get; private set; }
        public IOInfoSection IOInfo { get; private set; }
        public DeviceSection Device { get; private set; }

        /// <summary>
        /// Keyed by the raw key text from the file. GetAssembly looks keys up in lowercase, so it
        /// finds only entries whose stored key is lowercase.
        /// </summary>
        public Dictionary<String, CIPAssembly> Assemblies { get; set; }

        /// <summary>
        /// Keyed by the raw key text from the file; GetParam lowercases its argument before the
        /// lookup, so only lowercase stored keys can be found through it.
        /// </summary>
        public Dictionary<string, CIPParameter> Parameters { get; set; }

        public List<CIPParameterGroup> ParamGroups { get; set; }
        /// <summary>
        /// Instance number taken from the ParamClass CfgAssembly entry; 0 means no configuration
        /// assembly, and GetConfigAssembly returns null in that case.
        /// </summary>
        private uint uiCfgAssembly = 0;

        /// <summary>
        /// Set by ReadDeviceClassificationSection and read right after by ReadAllObjects to choose
        /// which nested section readers run.
        /// </summary>
        private bool _bIsDeviceNet = false;


        /// <summary>
        /// The collections are created before parsing because the Read methods add into them; when
        /// the file is absent they simply stay empty.
        /// </summary>
        public CIPEDSFile(string FilePath)
        {
            Assemblies = new Dictionary<String, CIPAssembly>();
            Parameters = new Dictionary<String, CIPParameter>();
            ParamGroups = new List<CIPParameterGroup>();

            OpenEdsFile(FilePath);
            ReadAllObjects();
        }

        /// <summary>
        /// Same parsing as the path constructor, but the text comes from the additional file
        /// registered under fileKey in the connector's device info.
        /// </summary>
        public CIPEDSFile(IConnector con, string fileKey)
        {
            Assemblies = new Dictionary<String, CIPAssembly>();
            Parameters = new Dictionary<String, CIPParameter>();
            ParamGroups = new List<CIPParameterGroup>();

            OpenEdsFile(con, fileKey);
            ReadAllObjects();
        }

        public bool HasEDSFile
        {
            get { return _bHasEDSFile; }
        }

        public String FilePath { get; private set; }




        /// <summary>
        /// Opens the file only if it exists. A missing file leaves _stream null and HasEDSFile
        /// false without any message; a failure while opening shows an error and sets
        /// _bFileMissing. The FilePath property is not set on this path.
        /// </summary>
        private void OpenEdsFile(string FilePath)
        {
            if (AuthFile.Exists(FilePath))
            {
                try
                {
                    _stream = new AuthFileStream (FilePath, FileMode.Open);
                    _bHasEDSFile = true;
                }
                catch
                {
                    APEnvironment.MessageService.Error(Strings.EDSFileNotFound, Strings.keyEDSFileNotFound);
                    _bFileMissing = true;
                }
            }
        }

		/// <summary>
		/// HasEDSFile becomes true as soon as the reference exists, before the stream is opened, so
		/// it stays true when opening then fails. FilePath is set only when the reference also
		/// implements IRepositoryFileReference2.
		/// </summary>
		private void OpenEdsFile(IConnector con, string fileKey)
		{
            // A null connector, device object or device info leaves the stream null, so
            // ReadAllObjects then parses nothing.
            IDeviceObject dv = (con != null ? con.GetDeviceObject() : null);

			if (dv!=null && dv.DeviceInfo != null)
			{
				IRepositoryFileReference reference = dv.DeviceInfo.AdditionalFiles[fileKey];

				if (reference != null)
				{
					_bHasEDSFile = true;

					try 
					{
						if (_bFileMissing == false) 
						{
							_stream = reference.OpenFileStream();
							//Specific for Import device
							if (reference is IRepositoryFileReference2) 
							{
								FilePath = (reference as IRepositoryFileReference2).GetFilePath;
							}
						}
					}
					catch 
					{
                        APEnvironment.MessageService.Error(Strings.EDSFileNotFound, Strings.keyEDSFileNotFound);
						_bFileMissing = true;
					}
				}
			}
		}

        /// <summary>
        /// Called from the finally block of ReadAllObjects; setting the field to null makes a
        /// repeated call do nothing.
        /// </summary>
        private void CloseEdsFile()
        {
            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }
        }



        /// <summary>
        /// Builds _iniFile line by line. A trimmed line starting with '[' opens a new section.
        /// Lines before the first section, empty lines and lines starting with '$' are skipped. An
        /// entry needs '=' and ends at a ';'. An entry with no ';' on its first line is gathered
        /// over the following lines until one of them ends with ';'.
        /// </summary>
        private void Load(StreamReader sr)
        {
            String line = null;
            int iKeyNameEnd;
            IniSection section = null;
            bool bLongLineInProcess = false;
            StringBuilder sbLongLineValue = new StringBuilder();
            while ((line = sr.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.StartsWith("["))
                {
                    // A new section header abandons any multi-line entry still being collected.
                    // The name is the text between '[' and ']', or up to the line end when ']' is
                    // missing, so both '[Params]' and '[Params' give 'Params'.
                    bLongLineInProcess = false;
                    int iIndexSectionEnd = line.IndexOf(']');
                    if (iIndexSectionEnd == -1)
                    {
                        iIndexSectionEnd = line.Length;
                    }

                    section = new IniSection();
                    section.SetSectionName(line.Substring(1, iIndexSectionEnd - 1));
                    _iniFile.AddSection(section);
                }
                else if (section != null && !line.StartsWith("$") && line != string.Empty)
                {
                    if (bLongLineInProcess == false)
                    {
                        // Outside a multi-line entry, a line with no '=' is dropped.
                        iKeyNameEnd = line.IndexOf('=');
                        if (iKeyNameEnd != -1)
                        {
                            // Single-line entry: the value runs from after '=' to the first ';'.
                            // For example 'VendCode = 44; $ id' stores key 'VendCode ' and value '
                            // 44', neither trimmed here, and ignores everything after the ';'.
                            int iComment = line.IndexOf(';');
                            if (iComment != -1)
                            {
                                String stValue = line.Substring(iKeyNameEnd + 1, iComment - iKeyNameEnd - 1);
                                section.AddSectionEntry(line.Substring(0, iKeyNameEnd), stValue);
                            }
                            else
                            {
                                // No ';' yet, so collection starts. If the line carries a '$'
                                // comment, only the text before it is kept.
                                bLongLineInProcess = true;
                                int iCommentedLine = line.IndexOf('$');
                                if (iCommentedLine != -1)
                                {
                                    sbLongLineValue.Append(line.Substring(0, iCommentedLine));
                                }
                                else
                                {
                                    sbLongLineValue.Clear();
                                    sbLongLineValue.Append(line);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Continuation line: text from '$' on is cut off, and the rest is appended
                        // with no separator between lines.
                        iKeyNameEnd = line.IndexOf('$');
                        if (iKeyNameEnd != -1)
                        {
                            line = line.Substring(0, iKeyNameEnd).Trim();
                        }
                        sbLongLineValue.Append(line);

                        // Worked example: 'Param1 =' then '0,6,' then '"a";' build 'Param1
                        // =0,6,"a";', which is stored as key 'Param1 ' and value '0,6,"a"'. The
                        // value is cut at the last ';', so any earlier semicolons stay inside it.
                        if (line.EndsWith(";"))
                        {
                            String stConcLine = sbLongLineValue.ToString();
                            iKeyNameEnd = stConcLine.IndexOf('=');
                            int iComment = stConcLine.LastIndexOf(';');
                            String stValue = stConcLine.Substring(iKeyNameEnd + 1, iComment - iKeyNameEnd - 1);
                            section.AddSectionEntry(stConcLine.Substring(0, iKeyNameEnd), stValue);

                            sbLongLineValue.Clear();
                            bLongLineInProcess = false;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Order matters here. The classification is read first because it decides which nested
        /// readers run. Parameters are read before assemblies, which are parsed with a reference to
        /// this object, so Parameters is complete by then.
        /// </summary>
        private void ReadAllObjects()
        {
            try
            {
                if (_stream != null)
                {
                    _iniFile = new IniFile();

                    // Disposing the reader also closes _stream. CloseEdsFile in the finally block
                    // then drops the reference, including when Load or one of the readers throws.
                    using (StreamReader sr= new StreamReader(_stream))
                    {
                        Load(sr);
                        
                        ReadDeviceClassificationSection();
                        ReadParameterSection();
                        ReadParameterGroupSection();
                        ReadAssemblySection();

                        // The nested section constructors parse at once, reading _iniFile and
                        // handing this object to their line parsers, so they must run after the
                        // dictionaries are filled.
                        if (_bIsDeviceNet == true)
                        {
                            IOInfo = new IOInfoSection(this);
                            ReadParamClassSection();
                        }
                        else
                        {
                            Device = new DeviceSection(this);
                            ConnectionManager = new ConnectionManagerSection(this);
                        }
                    }
                }
            }
            finally
            {
                CloseEdsFile();
            }
        }

        /// <summary>
        /// Scans every value in Device Classification, lowercased. A value containing 'ethernetip'
        /// selects the non-DeviceNet path and stops the scan. A value containing 'devicenet'
        /// selects DeviceNet but the scan goes on, so the values 'DeviceNet' then 'EtherNetIP'
        /// still end as non-DeviceNet. A missing section also gives non-DeviceNet.
        /// </summary>
        private void ReadDeviceClassificationSection()
        {
            IniSection section = _iniFile.Find("Device Classification");
            _bIsDeviceNet = false;

            if (section != null)
            {
                // The loops in this class pass i + 1, so entries are fetched by index 1 through
                // GetCount().
                for (int i = 0; i < section.GetCount(); i++)
                {
                    String stCategory = section.GetSectionEntry(i + 1).GetValue().ToLowerInvariant();

                    if (stCategory.Contains("ethernetip") == true)
                    {
                        _bIsDeviceNet = false;
                        break;
                    }
                    else if (stCategory.Contains("devicenet") == true)
                    {
                        _bIsDeviceNet = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only keys beginning with lowercase 'group' are considered. A group is kept only when
        /// ParseGroupLine accepts its value; rejected lines are dropped without a message.
        /// </summary>
        private void ReadParameterGroupSection()
        {
            IniSection section = _iniFile.Find("groups");
            if (section != null)
            {
                for (int i = 0; i < section.GetCount(); i++)
                {
                    IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);
                    string key = sectionEntry.GetKey();
                    if (key.StartsWith("group"))
                    {
                        CIPParameterGroup paramGroup = new CIPParameterGroup();
                        if (paramGroup.ParseGroupLine(sectionEntry.GetValue()))
                        {
                            ParamGroups.Add(paramGroup);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys that TryParseParameterKey rejects are ignored. For an accepted key, the matching
        /// enum entry is found by replacing the first five characters of the key with 'enum', so
        /// 'param12' looks up 'enum12'.
        /// </summary>
        private void ReadParameterSection()
        {
            IniSection section = _iniFile.Find("params");
            if (section != null)
            {
                for (int i = 0; i < section.GetCount(); i++)
                {
                    IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);
                    string key = sectionEntry.GetKey();
                    uint uiOuput;
                    ParameterType parameterType;
                    if (CIPParameter.TryParseParameterKey(key, out uiOuput, out parameterType))
                    {
                        CIPParameter parameter = new CIPParameter();
                        parameter.ParseParamLine(key, sectionEntry.GetValue());

                        IniSectionEntry section1 = section.GetSectionEntry("enum" + key.Substring(5));
                        if (section1 != null)
                        {
                            parameter.ParseEnumLine(section1.GetValue());
                        }
                        else if (parameter.Datatype == CIPDataType.BOOL)
                        {
                            // A BOOL parameter without its own enum entry gets two items, FALSE
                            // with 0 and TRUE with 1. An existing list is appended to, not
                            // replaced.
                            if (parameter.enumtypelist == null)
                            {
                                parameter.enumtypelist = new List<EnumType>();
                            }

                            EnumType FalseEnumType = new EnumType();
                            EnumType TrueEnumtype = new EnumType();
                            FalseEnumType.stEnumString = "FALSE";
                            FalseEnumType.usEnumValue = 0;
                            parameter.enumtypelist.Add(FalseEnumType);

                            TrueEnumtype.stEnumString = "TRUE";
                            TrueEnumtype.usEnumValue = 1;
                            parameter.enumtypelist.Add(TrueEnumtype);
                        }
                        // Assignment through the indexer means that a key repeated in the file
                        // replaces the earlier parameter instead of throwing.
                        Parameters[key] = parameter;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only parameters that have an instance number, in ascending instance order; each
        /// parameter appends its own text through GetEDSContent.
        /// </summary>
        public string GetParameterSectionContent()
        {
            StringBuilder m_sbContent = new StringBuilder();

            foreach (CIPParameter prm in Parameters.Values.Where(param => param.ParameterInstance != null).OrderBy(param => param.ParameterInstance))
            {
                prm.GetEDSContent(m_sbContent);
            }
            return m_sbContent.ToString();
        }

        /// <summary>
        /// Writes the fixed object name and class code lines first, then each assembly that has an
        /// instance number, in ascending order of that number.
        /// </summary>
        public string GetAssemblySectionContent()
        {
            StringBuilder m_sbAssemblySection = new StringBuilder();

            var assList = Assemblies.Values.Where(assem => assem.AssemblyInstance != null).OrderBy(assem => assem.AssemblyInstance);

            m_sbAssemblySection.AppendLine("Object_Name = \"Assembly Object\";");
            m_sbAssemblySection.AppendLine("Object_Class_Code = 0x04;");

            foreach (CIPAssembly assem in assList)
            {
                assem.GetEDSContent (m_sbAssemblySection);
            }

            return m_sbAssemblySection.ToString();
        }

        /// <summary>
        /// Keys rejected by TryParseAssemblyKey are skipped, and a repeated key overwrites the
        /// earlier assembly. ParseAssemblyLine receives this object, which already holds the full
        /// Parameters dictionary.
        /// </summary>
        private void ReadAssemblySection()
        {
            IniSection section = _iniFile.Find("Assembly");
            if (section != null)
            {
                for (int i = 0; i < section.GetCount(); i++)
                {
                    IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);

                    string key = sectionEntry.GetKey();
                    uint uiOuput;
                    AssemblyType assemblyType;
                    if (CIPAssembly.TryParseAssemblyKey(key, out uiOuput, out assemblyType))
                    {
                        CIPAssembly ass = new CIPAssembly();
                        ass.ParseAssemblyLine(key, sectionEntry.GetValue(), this);

                        Assemblies[key] = ass;
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the first CfgAssembly key, compared in lowercase after trimming. A '0x' prefix
        /// switches parsing to hex, so '0x64' and '100' both give 100. A value that fails to parse
        /// sets uiCfgAssembly to 0, which means no configuration assembly.
        /// </summary>
        private void ReadParamClassSection()
        {
            IniSection section = _iniFile.Find("ParamClass");

            if (section != null)
            {
                for (int i = 0; i < section.GetCount(); i++)
                {
                    IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);
                    string key = sectionEntry.GetKey().ToLowerInvariant().Trim();
                    if (key.Equals("cfgassembly"))
                    {
                        NumberStyles numberstyle = NumberStyles.None;
                        string value = sectionEntry.GetValue().Trim().ToLowerInvariant();
                        if (value.StartsWith("0x"))
                        {
                            numberstyle = NumberStyles.HexNumber;
                            value = value.Replace("0x", "");
                        }
                        else
                        {
                            numberstyle = NumberStyles.Integer;
                        }

                        uint.TryParse(value, numberstyle, null, out uiCfgAssembly);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one more than the highest parameter instance in use and ignores parameters
        /// without one. With no instances it returns 1; with instances 3 and 7 it returns 8. Gaps
        /// below the maximum are not reused.
        /// </summary>
        public uint GetNextFreeParamInstanceNumber()
        {
            uint uiMax = 0;
        
            foreach (CIPParameter param in Parameters.Values)
            {
                if (param.ParameterInstance != null)
                {
                    uiMax = Math.Max(param.ParameterInstance.Value, uiMax);
                }
            }
            return (uiMax + 1);
        }

        /// <summary>
        /// Lowercases the name and accepts only names starting with 'param', so 'Param5' looks up
        /// 'param5'. Any other name returns null without a lookup.
        /// </summary>
        public CIPParameter GetParam(String stParam)
        {
            CIPParameter result = null;
            String paramKey = stParam.ToLowerInvariant();
            if (paramKey.StartsWith("param"))
            {
                Parameters.TryGetValue(paramKey, out result);
            }
            return result;
        }

        public List<CIPParameter> GetParameterOfGroup(CIPParameterGroup ParamGroup)
        {
            List<CIPParameter> ParamList = new List<CIPParameter>();
            if (ParamGroup != null)
            {
                foreach (uint lParamNumber in ParamGroup.MemberList)
                {
                    // Group members are plain numbers, so the key is rebuilt as 'param' plus the
                    // number and then resolved through GetParam.
                    string lKey = "param" + lParamNumber.ToString();
                    CIPParameter lParam = GetParam(lKey);
                    //Put the null check in reader level in spite of paramgroup level to make sure that the dependency check will not happen in every time
                    if (lParam != null)
                        ParamList.Add(lParam);
                }
            }
            return ParamList;
        }

        /// <summary>
        /// param is always overwritten, and set to null when the name is unknown; uiSize is then
        /// left untouched and false is returned. Otherwise the default text is parsed as a decimal
        /// uint. A default that fails to parse returns false with uiSize set to 0.
        /// </summary>
        public bool GetParamDefaultSize(String stParam, ref uint uiSize, ref CIPParameter param)
        {
            param = GetParam(stParam);
            return param != null ? uint.TryParse(param.stDefault, out uiSize) : false;
        }

        /// <summary>
        /// A proxy assembly is used as it is. For a proxied assembly, the proxy with the same
        /// instance number is looked up. The result is the first Normal assembly, in dictionary
        /// order, whose members include that proxy's key. It is null for other types, for
        /// assemblies without an instance number and when nothing matches.
        /// </summary>
        public CIPAssembly ResolveModuleAssembly(CIPAssembly moduleAssem)
        {
            CIPAssembly outAss = null;
            if (moduleAssem.Type == AssemblyType.ProxiedAssem || moduleAssem.Type == AssemblyType.ProxyAssem)
            {
                if (moduleAssem.AssemblyInstance != null)
                {
                    CIPAssembly assem = null;
                    if (moduleAssem.Type == AssemblyType.ProxyAssem)
                    {
                        assem = moduleAssem;
                    }
                    else
                    {
                        assem = GetAssembly(AssemblyType.ProxyAssem, moduleAssem.AssemblyInstance.Value);
                    }
                    foreach (var item in Assemblies)
                    {
                        // If a proxied assembly has no matching proxy, assem is null here and no
                        // Normal assembly is matched.
                        if (assem != null && item.Value.Type == AssemblyType.Normal && item.Value.ContainsMember(assem.AssemblyKey))
                        {
                            outAss = item.Value;
                            break;
                        }
                    }
                }
            }
            return outAss;
        }

        /// <summary>
        /// Scans connections in list order and returns on the first hit. Within a connection, a
        /// consuming match gives Input before the producing side is checked. An assembly without an
        /// instance number, or one that no connection uses, gives Undefined. ConnectionManager must
        /// be set, so the file must have been parsed as non-DeviceNet.
        /// </summary>
        public ChannelType GetAssemblyChannelType(CIPAssembly assem)
        {//for now just support for ethernetip since DNT explicit connections are always of type input only

            if (assem.AssemblyInstance != null)
            {
                foreach (var connection in ConnectionManager.Connections)
                {
                    if (connection.ConsumingAssembly?.AssemblyInstance != null && connection.ConsumingAssembly?.AssemblyInstance == assem.AssemblyInstance)
                    {
                        return ChannelType.Input;
                    }
                    if (connection.ProducingAssembly?.AssemblyInstance != null && connection.ProducingAssembly?.AssemblyInstance == assem.AssemblyInstance)
                    {
                        return ChannelType.Output;
                    }
                }
            }
            return ChannelType.Undefined;
        }

        /// <summary>
        /// Builds the key from the type's keyword and the instance number, then resolves it through
        /// the string overload, so the same key check and lowercasing apply.
        /// </summary>
        public CIPAssembly GetAssembly(AssemblyType type, uint instance)
        {
            return GetAssembly($"{type.ToKeyWord()}{instance}");
        }

        /// <summary>
        /// The name is first checked with TryParseAssemblyKey, so malformed names return null. The
        /// lookup then uses the lowercased name, which matches only keys stored in lowercase.
        /// </summary>
        public CIPAssembly GetAssembly(String stAssembly)
        {
            uint uiInstance;
            AssemblyType type;
            CIPAssembly assem= null;
            if (CIPAssembly.TryParseAssemblyKey(stAssembly, out uiInstance, out type))
            {
                Assemblies.TryGetValue(stAssembly.ToLowerInvariant(), out assem);
            }
            return assem;
        }

        /// <summary>
        /// uiCfgAssembly of 0 means none. Otherwise the name is built as 'Assem' plus the decimal
        /// number, so 100 looks up 'assem100'.
        /// </summary>
        public CIPAssembly GetConfigAssembly()
        {
            CIPAssembly assem = null;
            if (uiCfgAssembly != 0)
            {
                assem = GetAssembly("Assem" + uiCfgAssembly.ToString());
            }
            return assem;
        }

        /// <summary>
        /// If it is assembly module give only the assembly method
        /// </summary>
        public bool GetAssemblyDataSize(String stAssembly, ref uint uiSize, bool bReadOnly)
        {
            // When the assembly's size is not valid, it has member parameters and its stored size
            // is 0, the size becomes the sum of the members' byDataSize; with bReadOnly true,
            // read-only members are left out. Members of 2, 4 (read-only) and 1 bytes give 3 with
            // bReadOnly and 7 without. In this branch the result is true, also when a nonzero
            // stored size is passed through as it is.
            CIPAssembly assem = GetAssembly(stAssembly);
            if (assem != null)
            {
                // uiSize is written before validity is checked, so for an existing assembly it
                // holds the stored size even when false is returned.
                uiSize = assem.uiSize;
                if (assem.bSizeValid == false && assem.AssemblyParameters.Count > 0)
                {
                    if(uiSize == 0)
                    {
                        foreach (CIPParameter prm in assem.AssemblyParameters)
                        {
                            if (!(bReadOnly && prm.IsReadonly))
                            {
                                uiSize += prm.byDataSize;
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    return assem.bSizeValid;
                }
            }
            return false;
        }

        /// <summary>
        /// Overload for callers that do not need the parameter that supplied the value.
        /// </summary>
        public bool TryParseValue(string stNumParam, NumberStyles numberstyle, ref uint uiValue, bool bReadOnly)
        {
            CIPParameter param = null;
            return TryParseValue(stNumParam, numberstyle, ref uiValue, ref param, bReadOnly);
        }

        /// <summary>
        /// Reads stNumParam first as a number in numberstyle, then as an assembly name, then as a
        /// parameter name. A literal number counts only when it is above 0, so '16' with Integer
        /// gives 16 and true, while '0' gives false. A name resolved through an assembly returns
        /// true at once; one resolved through a parameter also sets param. An empty string returns
        /// false.
        /// </summary>
        public bool TryParseValue(string stNumParam, NumberStyles numberstyle, ref uint uiValue, ref CIPParameter param, bool bReadOnly)      
        {
            bool bIsValid = false;
            
            if (stNumParam != string.Empty)
            {
                // A failed parse sets uiValue to 0 before the name lookups run, so the caller's
                // original value is not kept.
                if (!uint.TryParse(stNumParam, numberstyle, null, out uiValue))
                {
                    if (GetAssemblyDataSize(stNumParam, ref uiValue, bReadOnly))
                    {
                        return true;
                    }
                    else if (GetParamDefaultSize(stNumParam, ref uiValue, ref param))
                    {
                        bIsValid = true;
                    }
                }
                else if (uiValue > 0)
                {
                    bIsValid = true;
                }
            }
            return bIsValid;
        }

        /// <summary>
        /// Reads the Connection Manager section as soon as it is constructed. Only keys starting
        /// with lowercase 'connection' whose value ParseConnectionLine accepts are kept, in file
        /// order.
        /// </summary>
        public class ConnectionManagerSection
        {
            private CIPEDSFile _EDSFile;
            public List<EthernetIPConnection> Connections { get; set; }

            public ConnectionManagerSection(CIPEDSFile EDSFile)
            {
                _EDSFile = EDSFile;
                Connections = new List<EthernetIPConnection>();
                ReadConnectionManagerSection();
            }

            private void ReadConnectionManagerSection()
            {
                IniSection section = _EDSFile._iniFile.Find("Connection Manager");

                if (section != null)
                {
                    for (int i = 0; i < section.GetCount(); i++)
                    {
                        IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);
                        String stKey = sectionEntry.GetKey();
                        if (stKey.StartsWith("connection"))
                        {
                            EthernetIPConnection cipConnection = new EthernetIPConnection();

                            // The parser receives the whole file object, whose Assemblies
                            // dictionary is filled before this section is built.
                            if (cipConnection.ParseConnectionLine(sectionEntry.GetValue(), _EDSFile))
                            {
                                Connections.Add(cipConnection);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Numbers connections by their position in the list, starting at 1, not by their key
            /// in the file, so the entries connection1 and connection3 are written as 1 and 2.
            /// </summary>
            internal string GetSectionContent()
            {
                StringBuilder m_sbConnectionSection = new StringBuilder();

                m_sbConnectionSection.AppendLine("Object_Name = \"Connection Manager Object\";");
                m_sbConnectionSection.AppendLine("Object_Class_Code = 0x06;");

                for (int index = 0; index < Connections.Count; index++)
                {
                    Connections[index].GetEdsContent((uint) (index + 1), m_sbConnectionSection);
                }
                return m_sbConnectionSection.ToString();
            }


        }

        /// <summary>
        /// Holds the DeviceNet IO_Info data: input and output entries both as ordered lists and as
        /// tables keyed by their numeric id, plus at most one connection per connection type and
        /// the mask that picks the default connections.
        /// </summary>
        public class IOInfoSection
        {
            private CIPEDSFile _EDSFile;
            List<DeviceNetIOEntry> _InputList = new List<DeviceNetIOEntry>();
            List<DeviceNetIOEntry> _OuputList = new List<DeviceNetIOEntry>();
            Hashtable _htInputEntries = new Hashtable();
            Hashtable _htOutputEntries = new Hashtable();
            Hashtable _htConnections = new Hashtable();

            /// <summary>
            /// Bit mask from the Default key: 1 selects polled, 2 strobed, 4 COS and 8 cyclic, as
            /// read by aDefaultConnections.
            /// </summary>
            ushort uiDefaultConnections = 0;
            /// <summary>
            /// Built by OR-ing in the type of each connection kept in the second pass of
            /// ReadIOInfoSection.
            /// </summary>
            DeviceNetConnection.ConnectionType eSupportedConnectionTypes;

            public IOInfoSection(CIPEDSFile EDSFile )
            {
                _EDSFile = EDSFile;
                ReadIOInfoSection();
            }

            /// <summary>
            /// Makes two passes over the section. The first collects Input and Output entries and
            /// the Default mask. The second parses the PollInfo, StrobeInfo, COSInfo and CyclicInfo
            /// lines with this object, so those lines see every input and output entry whatever
            /// their order in the file.
            /// </summary>
            private void ReadIOInfoSection()
            {
                IniSection section = _EDSFile._iniFile.Find("IO_Info");

                if (section != null)
                {
                    for (int i = 0; i < section.GetCount(); i++)
                    {
                        IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);
                        String stKey = sectionEntry.GetKey();
                        if (stKey.ToLowerInvariant().StartsWith("input"))
                        {
                            uint uiInputId = 0;
                            // The id is the number left after removing 'input', so 'Input3' gives
                            // 3, and keys whose remainder is not a number are skipped. A repeated
                            // id makes Hashtable.Add throw.
                            if (uint.TryParse(stKey.ToLowerInvariant().Trim().Replace("input", ""), out uiInputId))
                            {
                                DeviceNetIOEntry entry = new DeviceNetIOEntry();

                                if (entry.ParseIOEntryLine(sectionEntry.GetValue(), _EDSFile))
                                {
                                    _htInputEntries.Add(uiInputId, entry);
                                    _InputList.Add(entry);
                                }
                            }
                        }
                        else if (stKey.ToLowerInvariant().StartsWith("output"))
                        {
                            uint uiOutputId = 0;
                            if (uint.TryParse(stKey.ToLowerInvariant().Trim().Replace("output", ""), out uiOutputId))
                            {
                                DeviceNetIOEntry entry = new DeviceNetIOEntry();
                                if (entry.ParseIOEntryLine(sectionEntry.GetValue(), _EDSFile))
                                {
                                    _htOutputEntries.Add(uiOutputId, entry);
                                    _OuputList.Add(entry);
                                }
                            }
                        }
                        else if (stKey.ToLowerInvariant().Equals("default"))
                        {
                            // A '0x' prefix selects hex, so '0x5' gives 5, meaning polled and COS.
                            // A value that fails to parse sets the mask to 0.
                            String stValue = sectionEntry.GetValue().Trim().ToLowerInvariant();
                            NumberStyles numberstyle = NumberStyles.None;
                            if (stValue.StartsWith("0x"))
                            {
                                numberstyle = NumberStyles.HexNumber;
                                stValue = stValue.Replace("0x", "");
                            }
                            else
                            {
                                numberstyle = NumberStyles.Integer;
                            }

                            ushort.TryParse(stValue, numberstyle, null, out uiDefaultConnections);
                        }
                    }

                    for (int i = 0; i < section.GetCount(); i++)
                    {
                        IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);
                        String stKey = sectionEntry.GetKey();
                        if (stKey.ToLowerInvariant().Equals("pollinfo"))
                        {
                            DeviceNetConnection pollConnection = new DeviceNetConnection();
                            if (pollConnection.ParseConnectionLine(sectionEntry.GetValue(), this))
                            {
                                pollConnection.Type = DeviceNetConnection.ConnectionType.POLLED;
                                // Only the first accepted line of each connection type is kept; a
                                // later line of the same type is parsed and then dropped. The same
                                // rule holds for the three branches below.
                                if (_htConnections.ContainsKey(DeviceNetConnection.ConnectionType.POLLED) == false)
                                {
                                    eSupportedConnectionTypes |= DeviceNetConnection.ConnectionType.POLLED;
                                    _htConnections.Add(DeviceNetConnection.ConnectionType.POLLED, pollConnection);
                                }
                            }
                        }
                        else if (stKey.ToLowerInvariant().Equals("strobeinfo"))
                        {
                            DeviceNetConnection strobeConnection = new DeviceNetConnection();
                            if (strobeConnection.ParseConnectionLine(sectionEntry.GetValue(), this))
                            {
                                strobeConnection.Type = DeviceNetConnection.ConnectionType.STROBED;
                                if (_htConnections.ContainsKey(DeviceNetConnection.ConnectionType.STROBED) == false)
                                {
                                    eSupportedConnectionTypes |= DeviceNetConnection.ConnectionType.STROBED;
                                    _htConnections.Add(DeviceNetConnection.ConnectionType.STROBED, strobeConnection);
                                }
                            }
                        }
                        else if (stKey.ToLowerInvariant().Equals("cosinfo"))
                        {
                            DeviceNetConnection cosConnection = new DeviceNetConnection();
                            if (cosConnection.ParseConnectionLine(sectionEntry.GetValue(), this))
                            {
                                cosConnection.Type = DeviceNetConnection.ConnectionType.COS;
                                if (_htConnections.ContainsKey(DeviceNetConnection.ConnectionType.COS) == false)
                                {
                                    eSupportedConnectionTypes |= DeviceNetConnection.ConnectionType.COS;
                                    _htConnections.Add(DeviceNetConnection.ConnectionType.COS, cosConnection);
                                }
                            }
                        }
                        else if (stKey.ToLowerInvariant().Equals("cyclicinfo"))
                        {
                            DeviceNetConnection cyclicConnection = new DeviceNetConnection();
                            if (cyclicConnection.ParseConnectionLine(sectionEntry.GetValue(), this))
                            {
                                cyclicConnection.Type = DeviceNetConnection.ConnectionType.CYCLIC;
                                if (_htConnections.ContainsKey(DeviceNetConnection.ConnectionType.CYCLIC) == false)
                                {
                                    eSupportedConnectionTypes |= DeviceNetConnection.ConnectionType.CYCLIC;
                                    _htConnections.Add(DeviceNetConnection.ConnectionType.CYCLIC, cyclicConnection);
                                }
                            }
                        }
                    }
                }
            }

            public DeviceNetConnection.ConnectionType SupportedConnectionTypes
            {
                get { return eSupportedConnectionTypes;}
            }

            /// <summary>
            /// Lists the connections that the Default mask selects and that the file also defines,
            /// in the fixed order polled, strobed, COS, cyclic. A set bit without its connection is
            /// skipped, and a new list is built on each read.
            /// </summary>
            public List<DeviceNetConnection> aDefaultConnections
            {
                get
                {
                    List<DeviceNetConnection> DefaultConnectionList = new List<DeviceNetConnection>();
                    
                    if ((uiDefaultConnections & 1) != 0 && _htConnections.ContainsKey(DeviceNetConnection.ConnectionType.POLLED) == true)
                    {
                        DefaultConnectionList.Add((DeviceNetConnection)_htConnections[DeviceNetConnection.ConnectionType.POLLED]);
                    }
                    if ((uiDefaultConnections & 2) != 0 && _htConnections.ContainsKey(DeviceNetConnection.ConnectionType.STROBED) == true)
                    {
                        DefaultConnectionList.Add((DeviceNetConnection)_htConnections[DeviceNetConnection.ConnectionType.STROBED]);
                    }
                    if ((uiDefaultConnections & 4) != 0 && _htConnections.ContainsKey(DeviceNetConnection.ConnectionType.COS) == true)
                    {
                        DefaultConnectionList.Add((DeviceNetConnection)_htConnections[DeviceNetConnection.ConnectionType.COS]);
                    }
                    if ((uiDefaultConnections & 8) != 0 && _htConnections.ContainsKey(DeviceNetConnection.ConnectionType.CYCLIC) == true)
                    {
                        DefaultConnectionList.Add((DeviceNetConnection)_htConnections[DeviceNetConnection.ConnectionType.CYCLIC]);
                    }
                    return DefaultConnectionList;
                }
            }


            /// <summary>
            /// Returns null when the file defined no connection of that type.
            /// </summary>
            public DeviceNetConnection GetConnectionByType(DeviceNetConnection.ConnectionType eType)
            {
                if (_htConnections.ContainsKey(eType))
                {
                    return (DeviceNetConnection)_htConnections[eType];
                }
                return null;
            }

            public List<DeviceNetIOEntry> InputList
            {
                get { return _InputList; }
            }

            public List<DeviceNetIOEntry> OutputList
            {
                get { return _OuputList; }
            }

            /// <summary>
            /// The Hashtable indexer returns null for an unknown id. The uint argument boxes to a
            /// value equal to the stored uint key, so equal ids match.
            /// </summary>
            public DeviceNetIOEntry GetInputByKey(uint uiId)
            {
                return (DeviceNetIOEntry)_htInputEntries[uiId];
            }

            /// <summary>
            /// An entry matches when its compatibility field shares any bit with eType, so a mask
            /// that combines several types returns entries that fit at least one of them.
            /// </summary>
            public List<DeviceNetIOEntry> GetInputsByCompatibilityMask(DeviceNetConnection.ConnectionType eType)
            {
                List<DeviceNetIOEntry> result = new List<DeviceNetIOEntry>();

                foreach (DeviceNetIOEntry entry in _InputList)
                {
                    if ((entry.eCompatibilityField & eType) != 0)
                    {
                        result.Add(entry);
                    }
                }
                return result;
            }

            public DeviceNetIOEntry GetOutputByKey(uint uiId)
            {
                return (DeviceNetIOEntry)_htOutputEntries[uiId];
            }

            public List<DeviceNetIOEntry> GetOutputsByCompatibilityMask(DeviceNetConnection.ConnectionType eType)
            {
                List<DeviceNetIOEntry> result = new List<DeviceNetIOEntry>();

                foreach (DeviceNetIOEntry entry in _OuputList)
                {
                    if ((entry.eCompatibilityField & eType) != 0)
                    {
                        result.Add(entry);
                    }
                }

                return result;
            }

            
        }

        /// <summary>
        /// Reads the Device section as soon as it is constructed. Names start as empty strings and
        /// numbers as 0, so a key missing from the file leaves a defined value.
        /// </summary>
        public class DeviceSection
        {
            private CIPEDSFile _EDSFile;

            public DeviceSection(CIPEDSFile edsFile)
            {
                _EDSFile = edsFile;
                VendorName = string.Empty;
                ProductName = string.Empty;
                ProductTypeName = string.Empty;
                ReadDeviceSection();
            }

            private void ReadDeviceSection()
            {
                IniSection section = _EDSFile._iniFile.Find("Device");

                if (section != null)
                {
                    for (int i = 0; i < section.GetCount(); i++)
                    {
                        IniSectionEntry sectionEntry = section.GetSectionEntry(i + 1);
                        String stKey = sectionEntry.GetKey();

                        // Keys are matched by lowercase prefix, so the order of the tests matters:
                        // 'prodtypestr' is tested before 'prodtype', which would otherwise also
                        // match it.
                        if (stKey.StartsWith("vendcode"))
                        {
                            VendorCode = (ushort)sectionEntry.GetValueInt();
                        }
                        else if (stKey.StartsWith("vendname"))
                        {
                            VendorName = sectionEntry.GetValue();
                            // Only double-quote characters at either end of the value are removed.
                            VendorName = VendorName.Trim(new char[] {'"' });
                        }
                        else if (stKey.StartsWith("prodtypestr"))
                        {
                            ProductTypeName = sectionEntry.GetValue();
                            ProductTypeName = ProductTypeName.Trim(new char[] {'"' });
                        }
                        else if (stKey.StartsWith("prodtype"))
                        {
                            ProductType = (ushort)sectionEntry.GetValueInt();
                        }
                        else if (stKey.StartsWith("prodcode"))
                        {
                            ProductCode = (ushort)sectionEntry.GetValueInt();
                        }
                        else if (stKey.StartsWith("majrev"))
                        {
                            MajorRevision = (ushort)sectionEntry.GetValueInt();
                        }
                        else if (stKey.StartsWith("minrev"))
                        {
                            MinorRevision = (ushort)sectionEntry.GetValueInt();
                        }
                        else if (stKey.StartsWith("prodname"))
                        {
                            ProductName = sectionEntry.GetValue();
                            ProductName = ProductName.Trim(new char[] {'"' });
                        }
                    }
                }
            }

            public UInt16 VendorCode { get; set; }
            public UInt16 ProductCode { get; set; }
            public UInt16 ProductType { get; set; }
            public UInt16 MajorRevision { get; set; }
            public UInt16 MinorRevision { get; set; }

            public string VendorName { get; set; }
            public string ProductName { get; set; }            
            public string ProductTypeName { get; set; }
        }
    }
}
