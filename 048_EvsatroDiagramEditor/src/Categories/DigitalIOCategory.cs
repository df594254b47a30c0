/*
 * Defines the digital I/O category, number 41100, with a name from the Strings resources, under
 * the I/O modules category.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{cff8826d-90c8-4ce3-912e-3f05474a7a88}")]
    public class DigitalIOCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of IOModulesCategory; DigitalIOMiscCategory in turn names this
        /// class's TypeGuid as its parent.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{f808471a-0ff2-44df-bad7-221cdaf3b915}");

        public override int Category
        {
            get { return 41100; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_DigitalIO; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
