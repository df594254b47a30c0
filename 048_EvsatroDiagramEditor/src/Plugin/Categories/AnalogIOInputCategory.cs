/*
 * Defines the analog input category, number 41210, as a child of AnalogIOCategory (41200), whose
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
    public class AnalogIOInputCategory : BaseCategory
    {
        private const string CategoryId = "{91550862-5b66-4daf-b099-443c25b91996}";
        /// <summary>
        /// The sibling analog categories use 41220 and 41230 under the same parent.
        /// </summary>
        private const int CATEGORY_ID = 41210;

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
                return Strings.DeviceCategories_AnalogIOInput;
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
