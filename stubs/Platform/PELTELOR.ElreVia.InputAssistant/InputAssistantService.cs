// Stand-in for the host platform: the input assistant's dialog, a plain window listing each category with the items it
// gives for the object that asks (with their images, where an item has one); OK gives the chosen item's qualified name.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.InputAssistant
{
    [TypeGuid("{d2f02edb-8505-46aa-a9fa-c12b12910f74}")]
    public class InputAssistantService : IInputAssistantService
    {
        public string Invoke(IInputAssistantCategory[] categories, object filter, object argumentsFormatter, object target, object initialCategory, object initialItem, int nProjectHandle, Guid objectGuid, IWin32Window owner)
        {
            using (Form form = new Form())
            using (ImageList images = new ImageList())
            {
                form.Text = "Input Assistant";
                form.Size = new Size(420, 360);
                form.StartPosition = FormStartPosition.CenterParent;
                images.ImageSize = new Size(16, 16);
                TreeView tree = new TreeView { Name = "Items", Dock = DockStyle.Fill, ImageList = images, HideSelection = false };
                foreach (IInputAssistantCategory category in categories ?? new IInputAssistantCategory[0])
                {
                    TreeNode categoryNode = tree.Nodes.Add(category.Name);
                    foreach (IInputAssistantItem item in category.GetItems(false, nProjectHandle, objectGuid) ?? new IInputAssistantItem[0])
                    {
                        TreeNode itemNode = categoryNode.Nodes.Add(item.Name);
                        itemNode.Tag = item;
                        Image image = (item as IInputAssistantItem6)?.Image;
                        if (image != null)
                        {
                            images.Images.Add(image);
                            itemNode.ImageIndex = itemNode.SelectedImageIndex = images.Images.Count - 1;
                        }
                    }
                    categoryNode.Expand();
                }
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                IInputAssistantItem chosen = null;
                tree.AfterSelect += (sender, e) => chosen = e.Node?.Tag as IInputAssistantItem;
                form.Controls.Add(tree);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return null;
                return chosen?.QualifiedName;
            }
        }
    }
}
