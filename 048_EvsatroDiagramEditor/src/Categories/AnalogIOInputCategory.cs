/*
 * Defines the analog input category, number 41210, with a name from the Strings resources, as a
 * child of the analog I/O category.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{91550862-5b66-4daf-b099-443c25b91996}")]
    public class AnalogIOInputCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of AnalogIOCategory; the number 41210 lies just above the parent's
        /// 41200.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{3f7e4a33-60c4-4c33-b538-2b6c7fd35669}");

        public override int Category
        {
            get { return 41210; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_AnalogIOInput; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
