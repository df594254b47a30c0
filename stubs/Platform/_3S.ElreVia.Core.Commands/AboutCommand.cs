// Stand-in for the host platform: the host's "About" command (the GUID the product's customized About
// command replaces). It shows the product the OEM customization names: its "ProductName" and "Icon"
// values (no section), else the program's own product name, with the program's version.
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{ec181567-c559-445f-b629-77e6752d12da}")]
    public class AboutCommand : IStandardCommand
    {
        public Guid Category => new Guid("{ab91ad5b-a221-457b-b0a7-04dec62342cb}");

        public string Name => "About...";

        public string Description => "Shows the product and its version";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public string[] BatchCommand => new[] { "help", "about" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            var oem = ((IEngine3)ComponentManager.Singleton.GetSystemInstance<IEngine>()).OEMCustomization;
            string product = oem.GetValue(null, "ProductName") as string ?? Application.ProductName;
            using (var form = new Form { Text = "About " + product, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterScreen, Size = new Size(360, 160), ShowInTaskbar = false })
            {
                if (oem.GetValue(null, "Icon") is Icon icon)
                {
                    form.Icon = icon;
                }
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(new Label { Text = product + Environment.NewLine + "Version " + Application.ProductVersion, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                form.Controls.Add(ok);
                form.AcceptButton = form.CancelButton = ok;
                form.ShowDialog();
            }
        }

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
    }
}
