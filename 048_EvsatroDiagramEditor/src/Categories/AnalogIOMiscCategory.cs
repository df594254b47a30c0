/*
 * Defines the miscellaneous analog I/O category, number 41230, with a name from the Strings
 * resources, as a child of the analog I/O category.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{ecc77951-889d-4aad-86c4-5a8253814fd5}")]
    public class AnalogIOMiscCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of AnalogIOCategory, the same parent that the analog input and
        /// output categories name.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{3f7e4a33-60c4-4c33-b538-2b6c7fd35669}");

        public override int Category
        {
            get { return 41230; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_AnalogIOMisc; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
