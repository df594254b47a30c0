/*
 * Static helpers for the CIP device editor. They classify a device object as a DeviceNet or
 * EtherNet/IP scanner, target or module from its properties, convert bracketed comma lists to byte
 * or bool arrays and back, split quoted comma-separated lines, and replace [name] placeholders in
 * CIP paths with EDS parameter defaults. Other helpers climb the object tree to its root device to
 * read its IO application guid, filter device guids by that guid, and report whether every open
 * project has finished loading. Several methods catch all exceptions and return a default result
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP
{
    public abstract class CIPHelper
    {
        /// <summary>
        /// Get the cip device type of a metaobjectstub
        /// </summary>
        /// <param name="metastub">Meta object of a device object</param>
        /// <returns>CIP device type of given meta object</returns>
        public static CIPDeviceType GetCIPDeviceType(IMetaObjectStub metastub)
        {
            // NONE is the result for a null stub, a non-device object, missing properties, or any
            // exception caught below.
            CIPDeviceType cipDeviceType = CIPDeviceType.NONE;
            try
            {

            // Only stubs whose object type implements IDeviceObject are classified. Any other stub
            // gives NONE.
            if (metastub != null && typeof(IDeviceObject).IsAssignableFrom(metastub.ObjectType))
            {
                // Check DeviceIdentification
                IObjectProperty[] properties = null;
                // For slot devices the stub's own properties are not used. The object is loaded,
                // resolved to its device through GetDeviceObject, and that device's meta object
                // properties are read. If the object no longer exists, properties stays null and
                // the result is NONE.
                if (typeof (ISlotDeviceObject).IsAssignableFrom(metastub.ObjectType))
                {
                    // Get The metaobject of IDeviceObject
                    if (APEnvironment.ObjectMgr.ExistsObject(metastub.ProjectHandle, metastub.ObjectGuid))
                    {
                        IDeviceObject deviceObject =
                            GetDeviceObject(APEnvironment.ObjectMgr.GetObjectToRead(metastub.ProjectHandle,
                                                                                    metastub.ObjectGuid));
                        if (deviceObject != null)
                        {
                            properties = deviceObject.MetaObject.Properties;
                        }
                    }
                }
                else
                    properties = metastub.Properties;

                    if (properties != null)
                        cipDeviceType = GetCIPDeviceType(metastub.ProjectHandle, metastub.ParentObjectGuid, properties);
            }
            }
            catch
            {
            }
            return cipDeviceType;
        }

        /// <summary>
        /// Get DeviceIdentification of device object
        /// </summary>
        /// <param name="iProjectHandle">Project handle of device object</param>
        /// <param name="ParentObjectGuid">Parent guid of device object</param>
        /// <param name="properties">properties of device object used for finding identification</param>
        /// <returns>CIP device type of given meta object</returns>
        private static CIPDeviceType GetCIPDeviceType(int iProjectHandle, Guid ParentObjectGuid, IObjectProperty[] properties)
        {
            // Properties are scanned in order, and the first one that decides ends the scan. That
            // is either an IDeviceProperty with a non-null DeviceIdentification or any
            // IExplicitConProperty. For example, a first deciding code of 120 returns NONE even if
            // a later property carries 100.
            try
            {
                foreach (IObjectProperty objectProperty in properties)
            {
                    if (objectProperty is IDeviceProperty)
                {
                        // Device properties for adapters
                        IDeviceProperty deviceProperty = objectProperty as IDeviceProperty;
                        if (deviceProperty.DeviceIdentification != null)
                        {
                            switch (deviceProperty.DeviceIdentification.Type)
                        {
                                case CIPConstants.ETHERNETIPSCANNER_TYPE:
                                    return CIPDeviceType.ETHERNETIPSCANNER;
                                case CIPConstants.ETHERNETIPTARGET_TYPE:
                                    return CIPDeviceType.ETHERNETIPTARGET;
                                case CIPConstants.ETHERNETIPMODUL_TYPE:
                                    return CIPDeviceType.ETHERNETIPMODULE;
                                case CIPConstants.DEVICENETSCANNER_TYPE:
                                    return CIPDeviceType.DEVICENETSCANNER;
                                case CIPConstants.DEVICENETTARGET_TYPE:
                                    return CIPDeviceType.DEVICENETTARGET;
                                default:
                                    return CIPDeviceType.NONE;
                            }
                        }
                    }

                    // An IDeviceProperty whose DeviceIdentification is null falls through to this
                    // check, so a property implementing both interfaces is then judged by its
                    // ModuleType.
                    if (objectProperty is IExplicitConProperty)
                {
                        switch ((objectProperty as IExplicitConProperty).ModuleType)
                    {
                            case CIPConstants.ETHERNETIPSCANNER_TYPE:
                            return CIPDeviceType.ETHERNETIPSCANNER;
                            case CIPConstants.ETHERNETIPTARGET_TYPE:
                            return CIPDeviceType.ETHERNETIPTARGET;
                            case CIPConstants.ETHERNETIPMODUL_TYPE:
                            return CIPDeviceType.ETHERNETIPMODULE;
                            case CIPConstants.DEVICENETSCANNER_TYPE:
                            return CIPDeviceType.DEVICENETSCANNER;
                            case CIPConstants.DEVICENETTARGET_TYPE:
                            return CIPDeviceType.DEVICENETTARGET;
                        default:
                            return CIPDeviceType.NONE;
                        }
                    }
                }
            }
            catch
            {
            }
                // This is reached for an empty property array, when no property decides, or after
                // an exception.
                return CIPDeviceType.NONE;
        }

        /// <summary>
        /// Resolves a meta object to a device object. An explicit connector gives its device, but
        /// if the object is also a slot device, the slot's device overrides that. A plain device
        /// object is returned as is. A null meta object or a null Object gives null.
        /// </summary>
        public static IDeviceObject GetDeviceObject(IMetaObject meta)
        {
            IDeviceObject device = null;
            if (meta != null && meta.Object != null)
            {
                if (meta.Object is IExplicitConnector)
                {
                    IExplicitConnector conn = meta.Object as IExplicitConnector;
                    if (conn != null)
                        device = conn.GetDeviceObject();
                }

                if (meta.Object is ISlotDeviceObject)
                    device = (meta.Object as ISlotDeviceObject).GetDeviceObject();
                else if (meta.Object is IDeviceObject)
                    device = (meta.Object as IDeviceObject);
            }

            return device;
        }

        /// <summary>
        /// Asks the device for its bus task cycle time through the generic interface call
        /// "GetBusTaskCycleTime", sending an empty Input element. The reply's root text is parsed
        /// as an Int32, so a reply of 5000 gives 5000. A reply of -1, or a device without the
        /// function, gives 0. Text that isn't an Int32 makes XmlConvert throw out of this method.
        /// </summary>
        internal static long GetBusTaskCycleTime(IDeviceObject2 device)
        {
            if ( (device is IGenericInterfaceExtensionProvider) && ((IGenericInterfaceExtensionProvider)device).IsFunctionAvailable("GetBusTaskCycleTime"))
            {
                XmlDocument request = new XmlDocument();
                request.AppendChild(request.CreateElement("Input"));
                XmlDocument data = ((IGenericInterfaceExtensionProvider)device).CallFunction("GetBusTaskCycleTime", request);
                long iCycleTime = XmlConvert.ToInt32(data.DocumentElement.InnerText);
                if (iCycleTime == -1)
                    return 0;
                else
                    return iCycleTime;
            }
            return 0;
        }

        /// <summary>
        /// Parses a bracketed list such as "[192,168,0,1]" into {192,168,0,1}. Each item is read
        /// with the IEC converter and narrowed by Convert.ToByte. The array length is the number of
        /// comma-separated parts. A null string throws here, because the Replace calls run before
        /// the try.
        /// </summary>
        public static byte[] ConvertStringToByteArray(string stValue)
        {
            byte[] byAddress = null;
            IConverterFromIEC converter = APEnvironment.LanguageModelMgr.GetConverterFromIEC();
            stValue = stValue.Replace("[", "").Replace("]", "");
            string[] strArray = stValue.Split(',');
            byAddress = new byte[strArray.Length];
            TypeClass tcResult;
            object value;
            int i = 0;
            // On the first part that fails to convert or exceeds 255, the loop stops. The array is
            // still returned, with that part and all later parts left at 0.
            try
            {
                foreach (string strByte in strArray)
                {
                    converter.GetInteger(strByte, out value, out tcResult);
                    byAddress[i] = Convert.ToByte(value);
                    i++;
                }
            }
            catch
            {
            }
            return byAddress;
        }

        /// <summary>
        /// Builds the reverse form: each byte is written through the IEC converter in decimal
        /// display mode, joined by commas without spaces, inside square brackets. An empty array
        /// gives "[]".
        /// </summary>
        public static string ConvertByteArrayToString(byte[] byAddress)
        {
            StringBuilder systemAddress = new StringBuilder("[");
            IConverterToIEC toIECConverter = APEnvironment.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.NumberDec);
            for (int i = 0; i < byAddress.Length; i++)
            {
                systemAddress.Append(toIECConverter.GetInteger(byAddress[i], TypeClass.Byte));
                if (i < byAddress.Length - 1)
                    systemAddress.Append(",");
            }
            systemAddress.Append("]");
            return systemAddress.ToString();
        }

        /// <summary>
        /// Parses a list such as "[true, false]", with spaces and brackets removed. A null string
        /// throws inside the try and gives a null result.
        /// </summary>
        public static bool[] ConvertStringToBoolArray(string stValue)
        {
            bool[] boolArray = null;
            int iPos = 0;
            try
            {
                stValue = stValue.Replace("[", "").Replace("]", "").Replace(" ", "");
                string[] strArray = stValue.Split(',');
                boolArray = new bool[strArray.Length];
                foreach (string stByte in strArray)
                {
                    // bool.TryParse ignores case and writes false on failure, and the loop then
                    // stops. For example, "[TRUE,x,true]" gives {true,false,false}.
                    if (!bool.TryParse(stByte, out boolArray[iPos]))
                        break;
                    iPos++;
                }
            }
            catch
            {
            }
            return boolArray;
        }

        /// <summary>
        /// Matches only commas that lie outside double-quoted fields. Inside a field a quote may
        /// appear as "" or \". The regex has no capturing groups, so Split returns only the fields.
        /// For example, a,"b,c",d splits into a, "b,c" and d, with the quotes kept.
        /// </summary>
        private static Regex regex = new Regex("(?<=(?>(?:^|,)\"(?:[^\"]|\"\"|\\\\\")*?\")),|" +
                                             "(?<!(?>(?:^|,)\"(?:[^\"]|\"\"|\\\\\")*?\")),(?!(?:[^\"]|\"\"|\\\\\")*\"(?:,|$))", RegexOptions.Multiline | RegexOptions.Compiled);

        public static string[] SplitLine(string stLine)
        {
            return regex.Split(stLine);
        }

        /// <summary>
        /// A linear scan in which a match needs both an equal LinkPath and an equal
        /// stParameterName. A null LinkPath on the searched parameter throws.
        /// </summary>
        public static bool IsParameterInList(List<CIPParameter> parameterconfiglist, CIPParameter param)
        {
            foreach (CIPParameter listParam in parameterconfiglist)
            {
                if (param.LinkPath.Equals(listParam.LinkPath) && 
                    (listParam.stParameterName == param.stParameterName))
                    return true;
            }
            return false;
        }

        /******************************************************************************
         * Evaluiert der Paramterplaceholder in Verbindungspfaden
         * 
         * CIPParametername in der '[' ']' eingeschlossen wird muss gegen 
         * Default angepaßt werden.
         *****************************************************************************/
        public static bool ResolvePlaceholders(ref string stCIPPath, CIPEDSFile edsFile)
        {
            // Rebuilds the path in stNewPath while the copy is consumed from the front. stCIPPath
            // is assigned only after success, so on failure the caller's path is left unchanged.
            StringBuilder stNewPath = new StringBuilder();

            string stCIPPathCopy = stCIPPath;
            int iStartIndex = stCIPPathCopy.IndexOf('[', 0);
            // A path without '[' counts as resolved and is returned unchanged.
            if (iStartIndex < 0)
                return true;
            try
            {
                while (iStartIndex >= 0)
                {
                    string stParamName = string.Empty;
                    // Copies the text before '[' and then drops everything up to and including the
                    // '['.
                    stNewPath.Append(stCIPPathCopy.Substring(0, iStartIndex));
                    stCIPPathCopy = stCIPPathCopy.Remove(0, iStartIndex + 1);
                    //Suche Ende des ParamNames
                    iStartIndex = stCIPPathCopy.IndexOf(']', 0);
                    // If no ']' follows, IndexOf gives -1 and Substring throws. The catch then
                    // returns false.
                    stParamName = stCIPPathCopy.Substring(0, iStartIndex);
                
                    // ParamName parsen
                    CIPParameter epsParam = edsFile.GetParam(stParamName);
                    // If the parameter is unknown or has no default, the placeholder is dropped
                    // and nothing is written in its place.
                    if (epsParam != null && !string.IsNullOrEmpty(epsParam.stDefault))
                    {
                        // A hex default keeps its digits as written, so "16#0A" becomes "0A". For
                        // example, "20 04 24 [P] 30 03" with P defaulting to "16#0A" becomes "20
                        // 04 24 0A 30 03".
                        if (epsParam.stDefault.StartsWith("16#"))
                        {
                            stNewPath.Append(epsParam.stDefault.Substring(3));
                        }
                        else
                        {
                            byte byValue = 0;
                            // A decimal default is written as two uppercase hex digits, so "5"
                            // becomes "05" and "200" becomes "C8". A value outside 0 to 255 fails
                            // to parse and the placeholder is dropped.
                            if (byte.TryParse(epsParam.stDefault, out byValue))
                                stNewPath.Append(string.Format("{0:X02}", byValue));
                        }
                    }
		            // Drops the name and its ']' before searching for the next placeholder. Text
		            // after the last placeholder is appended once the loop ends.
		            stCIPPathCopy = stCIPPathCopy.Remove(0, iStartIndex+1);
                    iStartIndex = stCIPPathCopy.IndexOf('[', 0);
                }
                stNewPath.Append(stCIPPathCopy);
            }
            catch
            {
                return false;
            }
            stCIPPath = stNewPath.ToString();
            return true;
        }

        /// <summary>
        /// Maps EDS internal BOOL to default BYTE so SystemParameters can be edited with the parameter editor
        /// </summary>
        /// <param name="cipType">CIP type of parameter</param>
        /// <returns>IEC mapped string</returns>
        public static string MapCIPTypeToIECType(string cipType)
        {
            // Both STRING and BOOL map to BYTE. Every other type name, including null, is passed
            // through unchanged.
            string stIECType = string.Empty;
            if (cipType == "STRING")
                stIECType = "BYTE";
            else
            if (cipType == "BOOL")
                stIECType = "BYTE";
            else
                stIECType = cipType;
            return stIECType;
        }

        /// <summary>
        /// Walks parent guids upward until it reaches a stub with no parent, and returns that root
        /// stub. It uses the primary project's handle, or 0 when there is no primary project. An
        /// empty guid, or a failed lookup at any step, gives null.
        /// </summary>
        public static IMetaObjectStub GetPLCMetaObjStub(Guid guiddevice)
        {
            IMetaObjectStub metaPLC = null;
            int iProjectHandle = 0;
            if (guiddevice == Guid.Empty)
                return null;
            if (APEnvironment.Engine.Projects.PrimaryProject != null)
                iProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            metaPLC = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, guiddevice);
            while (metaPLC != null && metaPLC.ParentObjectGuid != Guid.Empty)
            {
                metaPLC = APEnvironment.ObjectMgr.GetMetaObjectStub(metaPLC.ProjectHandle, metaPLC.ParentObjectGuid);
            }
            return metaPLC;
        }

        public static IDeviceObject GetPLCDevice(Guid guiddevice)
        {
            IDeviceObject pLC = null;
            IMetaObjectStub metaPLC = GetPLCMetaObjStub(guiddevice);
            if (metaPLC != null)
            {
                IMetaObject plcobj = null;
                plcobj = APEnvironment.ObjectMgr.GetObjectToRead(metaPLC.ProjectHandle, metaPLC.ObjectGuid);
                // The root's device is returned only when the root object itself is an
                // IDeviceObject. Otherwise the result is null.
                if (plcobj != null && plcobj.Object != null && plcobj.Object is IDeviceObject)
                    pLC = GetDeviceObject(plcobj);
            }
            return pLC;
        }

        /// <summary>
        /// Returns the IO application guid only when the device is an IDeviceObject2 with an
        /// IDriverInfo2 driver info. A null device or any other case gives Guid.Empty.
        /// </summary>
        public static Guid GetIoApplicationGuid(IDeviceObject PLC)
        {
            Guid guidapp = Guid.Empty;
            IDeviceObject2 device2 = PLC as IDeviceObject2;
            if (device2 != null && device2.DriverInfo != null && device2.DriverInfo is IDriverInfo2)
            {
                guidapp = (device2.DriverInfo as IDriverInfo2).IoApplication;
            }
            return guidapp;
        }
        
        /// <summary>
        /// For each device guid, this climbs to the root device and compares the root's IO
        /// application guid. Passing Guid.Empty also collects devices whose root lacks that driver
        /// info or can't be found. Each guid costs one tree walk and one object read.
        /// </summary>
        public static List<Guid> GetDevicesByApplication(IDeviceManagerBuffer deviceManager, Guid appGuid)
        {
            List<Guid> devices = new List<Guid>();
            foreach (Guid deviceGuid in deviceManager.DeviceGuids)
            {
                if (CIPHelper.GetIoApplicationGuid(CIPHelper.GetPLCDevice(deviceGuid)).Equals(appGuid))
                    devices.Add(deviceGuid);
            }
            return devices;
        }

        /// <summary>
        /// True only when every open project reports its load as finished, and also true when no
        /// project is open. The progress value is read but discarded.
        /// </summary>
        public static bool ProjectLoadFinished
        {
            get
            {
                int progress;
                foreach (IProject project in APEnvironment.Engine.Projects.Projects)
                {
                    if (!APEnvironment.ObjectMgr.IsLoadProjectFinished(project.Handle, out progress))
                        return false;
                }
                return true;
            }
        }
    }
}
