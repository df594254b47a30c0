/*
 * Describes a named, typed parameter that belongs to a father element and may have a visible name,
 * description and unit. NameRef joins the father and the name with a dot. The getters turn missing
 * values into fallbacks rather than nulls: an absent father reads as empty, and an absent visible
 * name falls back to Name.
 */
#region Using Directives

using System;
using System.Text;
using CoDeSysConstants = _3S.ElreVia.Core.Constants;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Reflection;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal class BaseParameter
    {
        private string _father;
        private string _name;

        private string _visiblename;
        private string _desc;
        private string _type;
        private string _unit;

        /// <summary>
        /// Visible name, description and unit stay null, so HasDesc and HasUnit are false and
        /// VisibleName returns Name.
        /// </summary>
        public BaseParameter(string father, string name, string type)
            : this(father, name, type, null, null, null)
        {
        }

        public BaseParameter(string father,
            string name,
            string type,
            string visiblename,
            string desc,
            string unit)
        {
            _father = father;
            _name = name;
            _visiblename = visiblename;
            _desc = desc;
            _type = type;
            _unit = unit;
        }

        public string Desc
        {
            get { return _desc; }
        }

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
            set { _father = value; }
        }

        /// <summary>
        /// Null and empty both count as absent.
        /// </summary>
        public bool HasDesc
        {
            get { return _desc != null && _desc.Length > 0; }
        }

        public bool HasUnit
        {
            get { return _unit != null && _unit.Length > 0; }
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// For father TUsrPrmData and name FParameter this gives TUsrPrmData.FParameter; with no
        /// father it gives .FParameter, because Father then reads as empty.
        /// </summary>
        public virtual string NameRef
        {
            get
            {
                StringBuilder sb = new StringBuilder(Father);
                sb.Append(".");
                sb.Append(Name);
                return sb.ToString();
            }
        }

        public string Type
        {
            get { return _type; }
        }

        public string Unit
        {
            get { return _unit; }
        }

        public string VisibleName
        {
            get
            {
                if (_visiblename != null && _visiblename.Length > 0)
                {
                    return _visiblename;
                }
                return this.Name;
            }
        }
    }
}
