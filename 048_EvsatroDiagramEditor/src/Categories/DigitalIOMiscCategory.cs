/*
 * Defines the miscellaneous digital I/O category, number 41130, with a name from the Strings
 * resources, as a child of the digital I/O category.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{bb5b5a23-0fa4-4390-9703-87c45cae75de}")]
    public class DigitalIOMiscCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of DigitalIOCategory, one level above this category.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{cff8826d-90c8-4ce3-912e-3f05474a7a88}");

        public override int Category
        {
            get { return 41130; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_DigitalIOMisc; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
