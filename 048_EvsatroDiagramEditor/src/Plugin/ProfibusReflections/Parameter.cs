/*
 * A parameter identified by a numeric id instead of a father: Father throws, and NameRef is built
 * from the id alone, so ModuleIndex with id 458752 gives Id458752. The override is required
 * because the inherited NameRef reads Father and would throw.
 */
#region Using Directives

using System;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using CodeSysResources = _3S.ElreVia.Core.Resources;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal class Parameter : BaseParameter
    {
        private int _id;

        /// <summary>
        /// Passes an empty visible name, so VisibleName falls back to the name; the unit is always
        /// empty.
        /// </summary>
        public Parameter(string name,
            int id,
            string type,
            string desc)
            : this(name, id, type, string.Empty, desc)
        {
        }

        public Parameter(string name,
            int id,
            string type,
            string visiblename,
            string desc)
            : base(null, name, type, visiblename, desc, string.Empty)
        {
            _id = id;
        }

        public override string Father
        {
            get { throw new InvalidOperationException("Parameters do not have a father"); }
        }

        public int Id
        {
            get { return _id; }
        }

        public override string NameRef
        {
            get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Id{0:D}", Id); }
        }
    }
}
