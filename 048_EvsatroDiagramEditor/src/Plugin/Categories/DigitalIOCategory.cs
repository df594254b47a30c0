/*
 * Defines the digital I/O category, number 41100, nested under IOModulesCategory (41000), whose
 * CategoryId matches the parent GUID here. Description and icons come from BaseCategory defaults,
 * and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class DigitalIOCategory : BaseCategory
    {
        private const string CategoryId = "{cff8826d-90c8-4ce3-912e-3f05474a7a88}";
        private const int CATEGORY_ID = 41100;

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
                return Strings.DeviceCategories_DigitalIO;
            }
        }
        /// <summary>
        /// The input, output and misc digital categories in turn name this class's CategoryId as
        /// their parent.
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
