/*
 * Defines the CPU modules category, number 43000, with a name from the Strings resources and no
 * parent GUID; its small icon comes from this project's resources instead of the default device
 * icon.
 */
using System.Drawing;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Properties;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{917f91b2-3473-4702-a323-212e9087ff1c}")]
    public class CPUModulesCategory : BaseCategory
    {
        public override int Category
        {
            get { return 43000; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_CentralProcessingUnits; }
        }

        public override Icon SmallIcon
        {
            get { return DiagramEditor.Properties.Resources.CPUModule; }
        }
    }
}
