/*
 * Defines the miscellaneous I/O category, number 41300, with a name from the Strings resources,
 * directly under I/O modules beside digital and analog I/O.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{0ad9930d-6020-4d4f-9f07-6b946374f37f}")]
    public class MiscIOCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of IOModulesCategory.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{f808471a-0ff2-44df-bad7-221cdaf3b915}");

        public override int Category
        {
            get { return 41300; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_MiscIO; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
