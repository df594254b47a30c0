/*
 * Hands out the visual object stored in a meta object. Whenever that object differs from the one
 * returned last time, the owning editor first assigns its elements for reading.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
    class VisualObjectAccess
    {
        VisualEditor _usingEditor;
        IVisualObject _currentInstance;

        public VisualObjectAccess(VisualEditor usingEditor)
        {
            if (usingEditor == null)
                throw new ArgumentNullException("usingEditor");

            _usingEditor = usingEditor;
        }

        public IVisualObject GetObject(IMetaObject metaObject)
        {
            IVisualObject vo = (IVisualObject)metaObject.Object;
            // This is a reference comparison, so repeated calls with the same instance do not
            // re-attach. A null object matches the initial null field and is never attached.
            if (vo != _currentInstance)
            {
                _currentInstance = vo;
                AttachReading(vo);
            }

            return vo;
        }

        private void AttachReading(IVisualObject vo)
        {
            _usingEditor.AssignToElementsForReading(vo);
        }
    }
}
