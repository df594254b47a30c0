using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceEditor;

namespace CodeBaseUI.DeviceEditor
{
    /// <summary>
    /// A device editor made of <see cref="ICodeBaseEditorPage"/>s. The pages are created the first
    /// time the host asks for them, when the frame is set, and are loaded from the device then.
    /// </summary>
    public abstract class AbstractDeviceEditor : IDeviceEditor
    {
        private readonly List<ICodeBaseEditorPage> _pages = new List<ICodeBaseEditorPage>();

        private bool _pagesCreated;

        public IDeviceEditorFrame DeviceEditorFrame { get; set; }

        /// <summary>True when only the editor's own pages are shown, without the host's generic device pages.</summary>
        public virtual bool HideGenericEditor => true;

        public IEditorPage[] Pages
        {
            get
            {
                if (!_pagesCreated)
                {
                    _pagesCreated = true;
                    CreatePages();
                    Reload();
                }

                return _pages.ToArray<IEditorPage>();
            }
        }

        public void Reload()
        {
            foreach (ICodeBaseEditorPage page in _pages)
            {
                page.Reload();
            }
        }

        /// <summary>Each page writes its values into the device, then the editor saves the object.</summary>
        public void Save(bool bCommit)
        {
            foreach (ICodeBaseEditorPage page in _pages)
            {
                page.Save();
            }

            DeviceEditorFrame.Editor.Save(bCommit);
        }

        /// <summary>Adds the editor's pages with <see cref="AddEditorPages"/>.</summary>
        protected abstract void CreatePages();

        protected void AddEditorPages(params ICodeBaseEditorPage[] pages)
        {
            _pages.AddRange(pages);
        }
    }
}
