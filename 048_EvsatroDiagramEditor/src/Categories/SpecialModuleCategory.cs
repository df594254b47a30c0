/*
 * Declares the special modules category with number 44000 and a localized name; it does not
 * override the parent category.
 */
#region namespaces

using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{adacc06c-7a70-4c0c-b40a-9148e1691037}")]
    public class SpecialModuleCategory : BaseCategory
    {
        public override int Category => 44000;

        public override string Name => Strings.DeviceCategories_SpecialModules;
    }
}
