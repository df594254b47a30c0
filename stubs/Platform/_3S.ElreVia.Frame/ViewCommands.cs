// Stand-in for the host platform: the host's View menu, whose commands bring a view of the main window to the front (the
// project tree holds both the devices and the POUs; the message list holds the messages). Its category is the one the product's view commands name.
using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Frame
{
    [TypeGuid("{7550cc92-8a35-4635-a6a8-7b1882215928}")]
    public class ViewCommandCategory : ICommandCategory
    {
        public string Text => "View";

        public string Description => "Commands that show the views of the main window";
    }

    public abstract class ViewCommand : IStandardCommand
    {
        public Guid Category => new Guid("{7550cc92-8a35-4635-a6a8-7b1882215928}");

        public abstract string Name { get; }

        public string Description => Name;

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public abstract string[] BatchCommand { get; }

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (ComponentManager.Singleton.GetSystemInstance<IEngine>().Frame is Frame frame)
            {
                frame.Form.ShowView(Messages);
            }
        }

        protected virtual bool Messages => false;

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
    }

    [TypeGuid("{02183933-9f79-4949-a0b3-8a577411a091}")]
    public class ViewDevicesCommand : ViewCommand
    {
        public override string Name => "Devices";

        public override string[] BatchCommand => new[] { "view", "devices" };
    }

    [TypeGuid("{5944f993-4631-43d5-8a84-2af6fa8dc830}")]
    public class ViewPOUsCommand : ViewCommand
    {
        public override string Name => "POUs";

        public override string[] BatchCommand => new[] { "view", "pous" };
    }

    [TypeGuid("{c04dc16b-00ee-49b8-8be9-6f8254c53fba}")]
    public class ViewMessagesCommand : ViewCommand
    {
        public override string Name => "Messages";

        public override string[] BatchCommand => new[] { "view", "messages" };

        protected override bool Messages => true;
    }

    public partial class MainForm
    {
        internal void ShowView(bool messages)
        {
            (messages ? (System.Windows.Forms.Control)_messageList : _projectTree).Focus();
        }
    }
}
