/*
 * Creates the image-pool input assistant editor for the property view, either eagerly for a known
 * project and owning object or lazily on first request.
 */
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem
{
    [TypeGuid("{223B7D5B-2032-4C55-B1FA-71D6345C523F}")]
    public class InputAssistantImagePoolEditorFactory : IPropertyViewEditorFactory
    {
        private InputAssistantImagePoolTreeTableViewEditor _editor;

        public InputAssistantImagePoolEditorFactory() { }
        
        public InputAssistantImagePoolEditorFactory(int nProjectHandle, System.Guid owningObjectGuid)
        {
            _editor = new InputAssistantImagePoolTreeTableViewEditor(nProjectHandle, owningObjectGuid);
        }

        #region IPropertyViewEditorFactory Member

        /// <summary>
        /// After the parameterless constructor, the editor is built on the first call from the
        /// primary project's handle and the given GUID; every later call returns that same instance
        /// and ignores its GUID.
        /// </summary>
        public IPropertyViewEditor CreatePropertyViewEditor(System.Guid guid)
        {
            if (_editor == null)
            {
                int handle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
                _editor = new InputAssistantImagePoolTreeTableViewEditor(handle, guid);
            }
            return _editor;
        }

        #endregion
    }
}
