/*
 * Defines the Ethernet/IP protocol interface category, number 43510, with a name from the Strings
 * resources. Its parent is given only by GUID, and its small icon is borrowed from that parent.
 */
using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{CB682C7C-52F7-4EFD-8D5F-D2F70720F58D}")]
    public class EthernetInterfaceCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{C77BBD93-FA03-489d-81B4-DD65B3A128D0}");

        /// <summary>
        /// Caches the parent instance; it stays null until ParentCategory is first read.
        /// </summary>
        private IDeviceCategory parentCategory;

        public override int Category
        {
            get { return 43510; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_EthernetIPProtocolInterface; }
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
