/*
 * Declares a device category with number 41110 and a localized name, placed under a parent
 * category. That parent id is the same one the output category uses, so the two categories are
 * siblings.
 */
#region namespaces

using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{dbe1e935-ad16-414c-827e-c543d5433a0e}")]
    public class DigitalIOInputCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{cff8826d-90c8-4ce3-912e-3f05474a7a88}"); // Digital IO

        public override int Category => 41110;

        public override string Name => Strings.DeviceCategories_DigitalIOInputModules;

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
