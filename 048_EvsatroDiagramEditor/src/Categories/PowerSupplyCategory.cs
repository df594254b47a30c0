/*
 * Declares the power supplies category with number 48000 and a localized name; it does not
 * override the parent category.
 */
#region namespaces

using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{bfc17e03-76a4-4afd-8695-7abf31e917c9}")]
    public class PowerSupplyCategory : BaseCategory
    {
        public override int Category => 48000;

        public override string Name => Strings.DeviceCategories_PowerSupplies;
    }
}
