/*
 * Defines the analog output category, number 41220, as a child of AnalogIOCategory (41200), whose
 * CategoryId equals the parent GUID here. Its name comes from the localized strings, description
 * and icons keep BaseCategory defaults, and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class AnalogIOOutputCategory : BaseCategory
    {
        private const string CategoryId = "{20a309b8-4239-4bf0-95fc-ce386f1a68ba}";
        /// <summary>
        /// The sibling analog categories use 41210 and 41230 under the same parent.
        /// </summary>
        private const int CATEGORY_ID = 41220;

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
                return Strings.DeviceCategories_AnalogIOOutput;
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
