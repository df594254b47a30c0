/*
 * Defines the Profinet interface category, number 43610, with a name from the Strings resources.
 * Its parent is given only by GUID, and its small icon is borrowed from that parent.
 */
using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{BDB066BC-D981-40BF-A141-9883B9F3E06B}")]
    public class ProfinetInterfaceCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{9774c22e-c5a3-4cec-a32c-885b3eab1af8}");

        /// <summary>
        /// Caches the parent instance; it stays null until ParentCategory is first read.
        /// </summary>
        private IDeviceCategory parentCategory;

        public override int Category
        {
            get { return 43610; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_ProfinetInterface; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }

        public IDeviceCategory ParentCategory
        {
            get
            {
                // The parent is created through ComponentManager.Singleton on first access only. A
                // null result is not cached, so a later access asks again.
                if (parentCategory == null)
                {
                    parentCategory = ComponentManager.Singleton.CreateInstance<IDeviceCategory>(ParentCategoryId);
                }

                return parentCategory;
            }
        }

        public override Icon SmallIcon
        {
            // Reading ParentCategory here means the first icon request also creates the parent
            // category object.
            get { return ParentCategory.SmallIcon; }
        }
    }
}
