using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The object that references an image pool item, with the size and scaling it shows the image at.</summary>
    public class ObjectInfoWithImageSize : IObjectInfoWithImageSize
    {
        public ObjectInfoWithImageSize(IMetaObject metaObject, Size size, ScaleType scaleType)
        {
            ProjectHandle = metaObject.ProjectHandle;
            ObjectGuid = metaObject.ObjectGuid;
            Size = size;
            ScaleType = scaleType;
        }

        public int ProjectHandle { get; private set; }

        public Guid ObjectGuid { get; private set; }

        public Size Size { get; private set; }

        public ScaleType ScaleType { get; private set; }
    }
}
