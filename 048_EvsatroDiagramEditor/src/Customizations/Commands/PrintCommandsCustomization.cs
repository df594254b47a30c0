namespace Evsatro.DiagramEditor.Customizations.Commands {
  using System;
  using System.Linq;
  using _3S.ElreVia.Core;
  using _3S.ElreVia.Core.Components;
  using _3S.ElreVia.Core.Objects;
  using CodeBase.Enuns;
  using CodeBase.Guids;
  using Evsatro.Devices;

  [TypeGuid("{4244e516-c637-4db1-aff2-7a9c3ef82bf5}")]
  [SystemInterface("Evsatro.DiagramEditor.Customizations.Commands.PrintCommandsCustomization")]
  public class PrintCommandsCustomization : ISystemInstanceRequiresInitialization {
    /// <summary>
    /// Only Print and Print Preview are affected.
    /// </summary>
    private readonly static Guid[] CommandsToDisable = new Guid[] { CommandGuids.PrintCommandGuid, CommandGuids.PrintPreviewCommandGuid };

    /// <summary>
    /// Event handler for all system instances available
    /// The command manage has a Guid collecion of commands which should be disabled.
    /// The delegate <see cref="QueryCommandEnabled"/> disable the Print and Print Preview always.
    /// In this plugin wll be verified if exactly there is an device open.
    /// </summary>
    public void OnAllSystemInstancesAvailable() {
      ((ICommandManager11)AP.Deps.Engine.CommandManager).QueryCommandEnabled += (s, e) => {
        if (IsDisableCommand(e.CommandGuid)) {
          e.SetWillBeDisabled();
        }
      };
    }

    private static bool IsDisableCommand(Guid commandGuid) {
      // Requires an open project and one of the listed commands; otherwise the enablement is left
      // untouched.
      if (AP.Deps.Engine.Projects.PrimaryProject != null && CommandsToDisable.Contains(commandGuid)) {

        var editorView = AP.Deps.Engine.Frame.ActiveView as _3S.ElreVia.Core.Views.IEditorView;

        if (editorView != null) {
          var editor = editorView.Editor;

          // Disabled only while the active editor belongs to an object under a PLC device editor.
          var device = CoDeSysDeviceHelper.GetParentDevice((int)DeviceType.PLC_device_editor, editor.ProjectHandle, editor.ObjectGuid);

          if (device != null)
            return true;
        }
      }

      return false;
    }
  }
}
