/*
 * Defines the digital input modules category, number 41110, as a child of DigitalIOCategory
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
    public class DigitalIOInputCategory : BaseCategory
    {
        private const string CategoryId = "{dbe1e935-ad16-414c-827e-c543d5433a0e}";
        /// <summary>
        /// The sibling digital categories use 41120 and 41130 under the same parent.
        /// </summary>
        private const int CATEGORY_ID = 41110;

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
                return Strings.DeviceCategories_DigitalIOInputModules;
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
