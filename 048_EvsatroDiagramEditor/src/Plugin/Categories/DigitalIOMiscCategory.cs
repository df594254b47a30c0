/*
 * Defines the miscellaneous digital category, number 41130, as a child of DigitalIOCategory
 * (41100), whose CategoryId equals the parent GUID here. Its name comes from the localized
 * strings, description and icons keep BaseCategory defaults, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class DigitalIOMiscCategory : BaseCategory
    {
        private const string CategoryId = "{bb5b5a23-0fa4-4390-9703-87c45cae75de}";
        /// <summary>
        /// The sibling digital categories use 41110 and 41120 under the same parent.
        /// </summary>
        private const int CATEGORY_ID = 41130;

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
                return Strings.DeviceCategories_DigitalIOMisc;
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
        private static readonly Guid ParentCategoryId = new Guid("{cff8826d-90c8-4ce3-912e-3f05474a7a88}");
    }

}
