/*
 * Defines the EthernetIP protocol interface category, number 43510, whose parent is referenced
 * only by the GUID at the end of the class. Besides its localized name, it is one of the few
 * categories with its own small icon, and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class EthernetInterfaceCategory : BaseCategory
    {
        private const string CategoryId = "{CB682C7C-52F7-4EFD-8D5F-D2F70720F58D}";
        private const int CATEGORY_ID = 43510;

        public override int Category
        {
            get
            {
                return CATEGORY_ID;
            }
        }

        public override string Name
        {
            get
            {
                return Strings.DeviceCategories_EthernetIPProtocolInterface;
            }
        }
        public override Guid ParentDeviceCategory
        {
            get
            {
                return ParentCategoryId;
            }
        }
        /// <summary>
        /// Replaces BaseCategory's default device icon with the EthernetIP icon from Icons.
        /// </summary>
        public override System.Drawing.Icon SmallIcon
        {
            get
            {
                return Icons.EthernetIP;
            }
        }

        //Identifier of the parent category.
        private static readonly Guid ParentCategoryId = new Guid("{C77BBD93-FA03-489d-81B4-DD65B3A128D0}");
    }
}
