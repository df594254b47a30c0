/*
 * Holds one target constraint: its name, a tag object, an element list string and flags, all set
 * once in the constructor, plus an Active switch that can be changed later. Clone builds a new
 * instance from the same five field values.
 */
using System;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor
{
    class VisualElemTargetConstraint : IVisualElemTargetConstraint, ICloneable
    {
        private string _stTargetConstraint;
        private object _tag;
        private string _stElementList;
        private VisualElemTargetContraintFlags _flags;
        private bool _bActive;
        public VisualElemTargetConstraint(string stTargetConstraint, object tag, string stElementList, VisualElemTargetContraintFlags flags, bool bActive)
        {
            _stTargetConstraint = stTargetConstraint;
            _tag = tag;
            _stElementList = stElementList;
            _flags = flags;
            _bActive = bActive;
        }

        #region IVisualElemTargetConstraint Members

        public string Name
        {
            get { return _stTargetConstraint; }
        }

        public string ElementList
        {
            get { return _stElementList; }
        }

        public object Tag
        {
            get { return _tag; }
        }

        public VisualElemTargetContraintFlags Flag
        {
            get { return _flags; }
        }

        public bool Active
        {
            get { return _bActive; }
            // Active is the only settable member, so a clone can only diverge from its source
            // here.
            set { _bActive = value; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The clone is shallow: the same tag object is shared by both instances.
        /// </summary>
        public object Clone()
        {
            return new VisualElemTargetConstraint(_stTargetConstraint, _tag, _stElementList, _flags, _bActive);
        }

        #endregion
    }
}
