/*
 * Defines the analog I/O device category, number 41200, with a name from the Strings resources;
 * like every BaseCategory subclass, it registers itself when constructed.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{3f7e4a33-60c4-4c33-b538-2b6c7fd35669}")]
    public class AnalogIOCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of IOModulesCategory, so analog I/O sits directly under I/O
        /// modules.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{f808471a-0ff2-44df-bad7-221cdaf3b915}");

        public override int Category
        {
            get { return 41200; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_AnalogIO; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
