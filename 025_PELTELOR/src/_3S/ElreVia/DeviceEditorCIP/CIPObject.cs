using System;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// One object addressed by a path: class, instance (or connection point) and attribute, as
    /// EPath.GetCIPObjects reads them and EPath.SetEPath writes them.
    /// </summary>
    public class CIPObject
    {
        public enum CIPObjectType
        {
            GENERIC_OBJECT,
            CONNECTION_POINT
        }

        public CIPObject(CIPObjectType eType)
        {
            Type = eType;
        }

        public CIPObjectType Type { get; private set; }

        public ushort usClass;

        public uint uiInstance;

        public ushort usAttribute;

        public bool IsZero
        {
            get { return usClass == 0 && uiInstance == 0; }
        }

        /// <summary>
        /// The logical segments of this object: the class when bWithClass, the instance (or
        /// connection point), and the attribute when bWithAttribute.
        /// </summary>
        public EPath GetEPath(bool bPadded, bool bWithClass, bool bWithAttribute)
        {
            EPath path = new EPath(bPadded ? EPath.EPathType.PADDED : EPath.EPathType.PACKED);
            if (bWithClass)
            {
                path.AppendLogicalSegment(EPath.LogicalSegmentType.CLASS, usClass);
            }
            path.AppendLogicalSegment(Type == CIPObjectType.CONNECTION_POINT ? EPath.LogicalSegmentType.CONNECTIONPOINT : EPath.LogicalSegmentType.INSTANCE, (int)uiInstance);
            if (bWithAttribute)
            {
                path.AppendLogicalSegment(EPath.LogicalSegmentType.ATTRIBUTE, usAttribute);
            }
            return path;
        }
    }
}
