/*
 * Describes a named, typed parameter component that belongs to a parent (father) type, with an
 * optional display name, description and unit. The parameter tables build static instances of it,
 * and Parameter derives from it for numbered parameters.
 */
using System.Linq;
using System.Text;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    class BaseParameter
    {
        string _desc;
        string _father;
        string _name;
        string _type;
        string _unit;
        string _visiblename;

        /// <summary>
        /// Short form used for structure components. Visible name, description and unit stay null,
        /// so VisibleName falls back to Name and both HasDesc and HasUnit are false.
        /// </summary>
        public BaseParameter(string father, string name, string type) : this(father, name, type, null, null, null) { }

        public BaseParameter(string father, string name, string type, string visiblename, string desc, string unit)
        {
            _father = father;
            _name = name;
            _visiblename = visiblename;
            _desc = desc;
            _type = type;
            _unit = unit;
        }

        public string Desc { get { return _desc; } }
        public virtual string Father
        {
            get
            {
                if (_father == null)
                {
                    return string.Empty;
                }
                return _father;
            }
            set
            {
                _father = value;
            }
        }
        public bool HasDesc { get { return _desc != null && _desc.Length > 0; } }
        public bool HasUnit { get { return _unit != null && _unit.Length > 0; } }
        public string Name { get { return _name; } }
        /// <summary>
        /// Joins the father and the name with a dot. For example, father TSlavePrmData and name
        /// group give TSlavePrmData.group, and a null father gives .group because Father returns an
        /// empty string.
        /// </summary>
        public virtual string NameRef
        {
            get
            {
                StringBuilder builder = new StringBuilder(this.Father);
                builder.Append(".");
                builder.Append(this.Name);
                return builder.ToString();
            }
        }
        public string Type { get { return _type; } }
        public string Unit { get { return _unit; } }
        public string VisibleName
        {
            get
            {
                if (_visiblename != null && _visiblename.Length > 0)
                    return _visiblename;
                else
                    return Name;
            }
        }
    }
}
