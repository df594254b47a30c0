/*
 * Defines the central processing units category, number 43000, with no parent, so it keeps
 * BaseCategory's Guid.Empty default. Unlike most categories it overrides SmallIcon with the
 * CPUModule image from the plugin's resources, and construction registers it with
 * DeviceCategories.
 */
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.Properties;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class CPUModulesCategory : BaseCategory
    {
        private const string CategoryId = "{917f91b2-3473-4702-a323-212e9087ff1c}";
        private const int CATEGORY_ID = 43000;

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
                return Strings.DeviceCategories_CentralProcessingUnits;
            }
        }

        public override Icon SmallIcon
        {
            get { return Properties.Resources.CPUModule; }
        }
    }
}
