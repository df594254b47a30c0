/*
 * Defines the analog output category, number 41220, with a name from the Strings resources, as a
 * child of the analog I/O category.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{20a309b8-4239-4bf0-95fc-ce386f1a68ba}")]
    public class AnalogIOOutputCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of AnalogIOCategory; the siblings are numbered 41210, 41220 and
        /// 41230.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{3f7e4a33-60c4-4c33-b538-2b6c7fd35669}");

        public override int Category
        {
            get { return 41220; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_AnalogIOOutput; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
