/*
 * A numbered parameter descriptor that has an Id instead of a father, so its reference name is
 * built from the Id.
 */
using System;
using System.Globalization;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    class Parameter : BaseParameter
    {
        int _id;

        public Parameter(string name, int id, string type, string desc) : this(name, id, type, string.Empty, desc) { }

        public Parameter(string name, int id, string type, string visiblename, string desc) : base(null, name, type, visiblename, desc, string.Empty)
        {
            _id = id;
        }

        /// <summary>
        /// Reading Father always throws, and NameRef is overridden below so that it never reads
        /// Father.
        /// </summary>
        public override string Father
        {
            get
            {
                throw new InvalidOperationException("Parameters do not have a father");
            }
        }

        public int Id { get { return _id; } }

        public override string NameRef
        {
            get
            {
                // For example, Id 65536 gives Id65536.
                return string.Format(CultureInfo.InvariantCulture, "Id{0:D}", this.Id);
            }
        }
    }
}
