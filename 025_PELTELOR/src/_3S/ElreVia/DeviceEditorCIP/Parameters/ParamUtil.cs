namespace _3S.ElreVia.DeviceEditorCIP.Parameters
{
    /// <summary>The IEC types of a CIP parameter's channel.</summary>
    public static class ParamUtil
    {
        /// <summary>
        /// The IEC type of the channel (BOOL and STRING travel as BYTE) and its base type, the
        /// parameter's own data type.
        /// </summary>
        public static void GetIECType(CIPParameter param, out string stIecType, out string stBaseType)
        {
            stBaseType = param.Datatype.ToDataTypeString();
            stIecType = CIPHelper.MapCIPTypeToIECType(stBaseType);
        }
    }
}
