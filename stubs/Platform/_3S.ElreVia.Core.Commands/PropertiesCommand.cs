// Stand-in for the host platform: the host's "Properties" command (the GUID the diagram editor runs for the
// selected object). It opens the properties dialog of the object selected in the primary project: a tab for
// the page of each registered properties factory that makes one for the object, each loaded; OK saves the pages.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{748e63e2-68e6-4364-b7dc-8c09a4891a15}")]
    public class PropertiesCommand : IStandardCommand
    {
        public Guid Category => new Guid("{7c2e4a19-5b3d-4e8f-a160-2d9b8c7e5f31}");

        public string Name => "Properties...";

        public string Description => "Shows the properties of the selected object";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        private static ISVNode Selected => ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject?.SelectedSVNodes.FirstOrDefault();

        public bool Enabled => Selected != null;

        public string[] BatchCommand => new[] { "object", "properties" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            ISVNode node = Selected;
            if (node == null)
            {
                return;
            }
            var components = ComponentManager.Singleton;
            IMetaObjectStub stub = components.GetSystemInstance<IObjectManager>().GetMetaObjectStub(node.ProjectHandle, node.ObjectGuid);
            var pages = components.PlugInCache.GetTypesFast(typeof(IPropertiesEditorViewFactory).FullName)
                .Select(g => components.CreateInstance<IPropertiesEditorViewFactory>(g))
                .Where(f => f.AcceptsObjectType(stub.ObjectType, stub.EmbeddedObjectTypes))
                .Select(f => (Factory: f, View: f.Create(stub))).Where(p => p.View != null).ToList();
            using (var dialog = new Form { Text = stub.Name, Size = new Size(500, 400), StartPosition = FormStartPosition.CenterParent })
            {
                var editor = new ObjectEditor(node.ProjectHandle, node.ObjectGuid);
                var tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (var page in pages)
                {
                    page.View.Initialize(editor);
                    page.View.Reload();
                    var tab = new TabPage(page.Factory.Name);
                    page.View.Control.Dock = DockStyle.Fill;
                    tab.Controls.Add(page.View.Control);
                    tabs.TabPages.Add(tab);
                }
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                var cancel = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                dialog.Controls.Add(tabs);
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    foreach (var page in pages)
                    {
                        page.View.Save(true);
                    }
                    editor.Save(true);
                }
            }
        }

        public bool IsVisible(bool bContextMenu) => true;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        /// <summary>The dialog's editor of the object: it reads it, takes it for modification once, and saves it back.</summary>
        private class ObjectEditor : IEditor
        {
            private IMetaObject _toModify;

            public ObjectEditor(int nProjectHandle, Guid objectGuid)
            {
                ProjectHandle = nProjectHandle;
                ObjectGuid = objectGuid;
            }

            public int ProjectHandle { get; }

            public Guid ObjectGuid { get; }

            public IMetaObject GetObjectToRead() => ComponentManager.Singleton.GetSystemInstance<IObjectManager>().GetObjectToRead(ProjectHandle, ObjectGuid);

            public IMetaObject GetObjectToModify() => _toModify = _toModify ?? ComponentManager.Singleton.GetSystemInstance<IObjectManager>().GetObjectToModify(ProjectHandle, ObjectGuid);

            public void Reload()
            {
                _toModify = null;
            }

            public void Save(bool commit)
            {
                if (_toModify != null)
                {
                    ComponentManager.Singleton.GetSystemInstance<IObjectManager>().SetObject(_toModify, commit, null);
                    _toModify = null;
                }
            }
        }
    }
}
