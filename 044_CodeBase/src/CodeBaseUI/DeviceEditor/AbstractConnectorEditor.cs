using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceEditor;

namespace CodeBaseUI.DeviceEditor
{
    /// <summary>
    /// A connector editor made of <see cref="ICodeBaseEditorPage"/>s, as <see cref="AbstractDeviceEditor"/>
    /// is for a device: the pages are created the first time the host asks for them (the frame is
    /// set by then) and are loaded from the connector then.
    /// </summary>
    public abstract class AbstractConnectorEditor : IConnectorEditor
    {
        private List<ICodeBaseEditorPage> _pages;

        public IConnectorEditorFrame ConnectorEditorFrame { get; set; }

        public int ConnectorId { get; set; }

        /// <summary>True when only the editor's own pages are shown, without the host's generic connector pages.</summary>
        public virtual bool HideGenericEditor => true;

        public IEditorPage[] Pages
        {
            get
            {
                if (_pages == null)
                {
                    _pages = CreateEditorPages().ToList();
                    Reload();
                }

                return _pages.ToArray<IEditorPage>();
            }
        }

        /// <summary>No parameter is hidden from the host's pages.</summary>
        public virtual HideParameterDelegate GetParameterFilter()
        {
            return null;
        }

        public void Reload()
        {
            foreach (ICodeBaseEditorPage page in _pages ?? new List<ICodeBaseEditorPage>())
            {
                page.Reload();
            }
        }

        /// <summary>Each page writes its values into the connector, then the editor saves the object.</summary>
        public void Save(bool bCommit)
        {
            foreach (ICodeBaseEditorPage page in _pages ?? new List<ICodeBaseEditorPage>())
            {
                page.Save();
            }

            ConnectorEditorFrame.Editor.Save(bCommit);
        }

        protected abstract IEnumerable<ICodeBaseEditorPage> CreateEditorPages();
    }
}
