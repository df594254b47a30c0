/*
 * Defines the extension channel category, number 45000, with a name from the Strings resources,
 * placed under a parent category that is identified only by the GUID below.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{C3A4D3F1-A960-441E-86FF-9D42E2D312D5}")]
    public class ExtensionChannelCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{8c798324-0957-4afd-8dd6-8d2d0752322d}");

        public override int Category
        {
            get { return 45000; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_ExtensionChannel; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
