/*
 * Gives every device category here its shared defaults. The constructor hands each new instance to
 * Devices.DeviceCategories.RegisterCategory, so creating a subclass is enough to register it.
 * Subclasses must supply Category and Name; Description falls back to Name, the parent to
 * Guid.Empty, LargeIcon to null and SmallIcon to the library browser's default device icon.
 */
using System;
using System.Drawing;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Categories
{
    public abstract class BaseCategory : IDeviceCategory
    {
        public BaseCategory()
        {
            Devices.DeviceCategories.RegisterCategory(this);
        }

        public abstract int Category { get; }
        public virtual string Description
        {
            get { return Name; }
        }
        public abstract string Name { get; }
        public virtual Guid ParentDeviceCategory
        {
            get { return Guid.Empty; }
        }
        public virtual Icon LargeIcon
        {
            get { return null; }
        }
        public virtual Icon SmallIcon
        {
            get { return LibraryBrowserWrapper.DefaultDeviceIcon; }
        }
    }
}
