/*
 * Defines the extension channel category, number 45000, whose parent is identified only by the
 * GUID that ParentDeviceCategory returns. Description and icons keep BaseCategory defaults, and
 * construction registers the instance with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ExtensionChannelCategory : BaseCategory
    {
        private const string CategoryId = "{C3A4D3F1-A960-441E-86FF-9D42E2D312D5}";
        private const int CATEGORY_ID = 45000;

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
                return Strings.DeviceCategories_ExtensionChannel;
            }
        }

        /// <summary>
        /// Returns the static GUID field declared at the end of the class.
        /// </summary>
        public override Guid ParentDeviceCategory
        {
            get
            {
                return ParentCategoryId;
            }
        }

        //Identifier of the parent category.
        private static readonly Guid ParentCategoryId = new Guid("{8c798324-0957-4afd-8dd6-8d2d0752322d}");
    }

}
