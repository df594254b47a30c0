/*
 * Defines the miscellaneous analog category, number 41230, as a child of AnalogIOCategory (41200),
 * whose CategoryId equals the parent GUID here. Its name comes from the localized strings,
 * description and icons keep BaseCategory defaults, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class AnalogIOMiscCategory : BaseCategory
    {
        private const string CategoryId = "{ecc77951-889d-4aad-86c4-5a8253814fd5}";
        /// <summary>
        /// The sibling analog categories use 41210 and 41220 under the same parent.
        /// </summary>
        private const int CATEGORY_ID = 41230;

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
                return Strings.DeviceCategories_AnalogIOMisc;
            }
        }
        public override Guid ParentDeviceCategory
        {
            get
            {
                return ParentCategoryId;
            }
        }

        //Identifier of the parent category.
        private static readonly Guid ParentCategoryId = new Guid("{3f7e4a33-60c4-4c33-b538-2b6c7fd35669}");
    }

}
