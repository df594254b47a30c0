/*
 * Declares the modules category with number 40000 and a localized name; it does not override the
 * parent category.
 */
#region namespaces

using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{bf0a07bc-e90f-493e-8b9d-d5346f72f5e6}")]
    public class ModuleCategory : BaseCategory
    {
        public override int Category => 40000;

        public override string Name => Strings.DeviceCategories_Modules;
    }
}
