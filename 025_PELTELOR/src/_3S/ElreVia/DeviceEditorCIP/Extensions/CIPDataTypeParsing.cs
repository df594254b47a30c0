using System;

namespace _3S.ElreVia.DeviceEditorCIP.Extensions
{
    public static class CIPDataTypeParsing
    {
        /// <summary>
        /// The inverse of ToDataTypeString: a type name (any case, surrounding spaces ignored) to
        /// its data type; an unknown name gives NONE.
        /// </summary>
        public static CIPDataType ParseCIPDataType(this string stDataType)
        {
            CIPDataType eDataType;
            if (stDataType != null && Enum.TryParse(stDataType.Trim(), true, out eDataType) && eDataType.ToDataTypeString() != string.Empty)
            {
                return eDataType;
            }
            return CIPDataType.NONE;
        }
    }
}
