/*
 * Defines the miscellaneous I/O category, number 41300, nested under IOModulesCategory (41000)
 * alongside digital (41100) and analog (41200) I/O. Description and icons keep BaseCategory
 * defaults, and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class MiscIOCategory : BaseCategory
    {
        private const string CategoryId = "{0ad9930d-6020-4d4f-9f07-6b946374f37f}";
        private const int CATEGORY_ID = 41300;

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
                return Strings.DeviceCategories_MiscIO;
            }
        }

        /// <summary>
        /// Returns the static GUID declared at the end of the class, which equals
        /// IOModulesCategory's CategoryId.
        /// </summary>
        public override Guid ParentDeviceCategory
        {
            get
            {
                return ParentCategoryId;
            }
        }

        //Identifier of the parent category.
        private static readonly Guid ParentCategoryId = new Guid("{f808471a-0ff2-44df-bad7-221cdaf3b915}");
    }

}
