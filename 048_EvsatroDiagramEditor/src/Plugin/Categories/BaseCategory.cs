using System;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    /// <summary>
    /// Common base for device categories. Each subclass fixes an id and a name, and may set a
    /// parent by GUID and an icon.
    /// </summary>
    public abstract class BaseCategory : IDeviceCategory
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public BaseCategory()
        {
		    // Register the new category with the category store.
            DeviceCategories.RegisterCategory(this);
        }
        /// <summary>
        /// Gets the unique identifier of this category.  The value must
        /// be unique within the CoDeSys installation.
        /// </summary>
        public abstract int Category
        {
            get;
        }

        /// <summary>
        /// Gets the name of this category.
        /// </summary>
        public abstract string Name
        {
            get;
        }
        /// <summary>
        /// Gets the description of this category. Default: Name
        /// </summary>
        public virtual string Description
        {
            get { return Name; }
        }
        /// <summary>
        /// Gets the unique identifier of the perent category. Default: Guid.Empty
        /// </summary>
        public virtual Guid ParentDeviceCategory
        {
            get { return Guid.Empty; }
        }
        /// <summary>
        /// Gets the large icon belonging to this category. Default: null
        /// </summary>
        public virtual System.Drawing.Icon LargeIcon
        {
            get { return null; }
        }
        /// <summary>
        /// Gets the small icon belonging to this category Default: LibraryBrowserWrapper.DefaultDeviceIcon
        /// </summary>
        public virtual System.Drawing.Icon SmallIcon
        {
            get { return LibraryBrowserWrapper.DefaultDeviceIcon; }
        }        
    }
}
