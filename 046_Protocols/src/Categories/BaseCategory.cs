/*
 * Supplies the defaults shared by the device category classes: Description repeats Name, both
 * icons are null, and ParentDeviceCategory is Guid.Empty, so no parent is set.
 */
namespace Protocols.Categories
{
    using System;
    using System.Drawing;
    using _3S.ElreVia.DeviceObject;

    public abstract class BaseCategory : IDeviceCategory
    {
        public abstract string Name
        {
            get;
        }

        public abstract int Category
        {
            get;
        }

        public virtual string Description => this.Name;

        public virtual Icon LargeIcon => null;

        public virtual Guid ParentDeviceCategory => Guid.Empty;

        public virtual Icon SmallIcon => null;
    }
}
