/*
 * Defines the analog I/O category, number 41200, nested under IOModulesCategory (41000).
 * Description and icons fall back to BaseCategory defaults, and constructing the instance
 * registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class AnalogIOCategory : BaseCategory
    {
        private const string CategoryId = "{3f7e4a33-60c4-4c33-b538-2b6c7fd35669}";
        private const int CATEGORY_ID = 41200;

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
                return Strings.DeviceCategories_AnalogIO;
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
