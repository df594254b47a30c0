/*
 * Declares a device category with number 41120 and a localized name, placed under a parent
 * category. That parent id is the same one the input category uses, so the two categories are
 * siblings.
 */
#region namespaces

using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{3a8e8bbd-a4f7-4927-9eb4-eb654b2d80af}")]
    public class DigitalIOOutputCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{cff8826d-90c8-4ce3-912e-3f05474a7a88}"); // Digital IO

        public override int Category => 41120;

        public override string Name => Strings.DeviceCategories_DigitalIOOutputModules;

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
