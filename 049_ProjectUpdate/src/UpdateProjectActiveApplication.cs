/*
 * Project menu command that runs the project update. With UI, CreateBatchArguments shows a dialog
 * and returns the chosen arguments; ExecuteBatch then builds a context factory and an action queue
 * from them and runs both through UpdateManager. Static properties record whether an update is
 * running, whether in no-UI mode, and which device description and profile it targets; SetStatus
 * writes all four together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CodeObject;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace ProjectUpdate
{
  [TypeGuid("{53C84388-0B4D-4D13-B782-ADAE04118CF9}")]
  public class UpdateProjectActiveApplication : IStandardCommand
  {
    public Guid Category => CodeBase.Guids.CommandCategoryGuids.ProjectMenuCategoryGuid;

    public string Name => Resources.Strings.ProjectUpdate_Description;

    public string Description => Resources.Strings.ProjectUpdate_Description;

    public string ToolTipText => Resources.Strings.ProjectUpdate_ToolTip;

    public string[] BatchCommand => new string[] { "project", "update" };

    public Icon SmallIcon => null;

    public Icon LargeIcon => null;

    public bool Enabled => IsCommandEnabled();

    internal static bool IsExecuting { get; set; }

    internal static bool IsNoUiExecuting { get; set; }

    internal static _3S.ElreVia.DeviceObject.IDeviceDescription NewPlcDescription { get; set; }

    internal static string NewProfileName { get; set; }

    public bool IsVisible(bool bContextMenu)
    {
      // Offered in the main menu only, never in a context menu.
      return !bContextMenu;
    }

    public string[] CreateBatchArguments()
    {
      using var dialog = new ProjectUpdateForm();
      // Returns null when the dialog closes with anything but Yes.
      return dialog.ShowDialog((IWin32Window)AP.Deps.FrameForm) == DialogResult.Yes
        ? dialog.ProjectUpdateArguments
        : null;
    }

    public void ExecuteBatch(string[] args)
    {
      var contextFactory = new UpdateContextFactory(args);
      var queueManager = new ActionQueueManager(AP.Deps.UpdateProjectActions);

      var updateController = new UpdateManager(contextFactory, queueManager);
      updateController.Execute();
    }

    public void AddedToUI()
    {
    }

    public void RemovedFromUI()
    {
    }

    /// <summary>
    /// The optional parameters default to null, so a call such as SetStatus(false, false) also
    /// clears the stored description and profile name.
    /// </summary>
    public static void SetStatus(bool isExecuting, bool isNoUI, _3S.ElreVia.DeviceObject.IDeviceDescription newPlcDescription = null, string newProfileName = null)
    {
      IsExecuting = isExecuting;
      IsNoUiExecuting = isNoUI;
      NewPlcDescription = newPlcDescription;
      NewProfileName = newProfileName;
    }

    private bool IsCommandEnabled()
    {
      // The command is enabled only when there is an active application that is neither logged in
      // online nor running in simulation mode.
      var app = CodeObject.Finder.GetActiveApplication(AP.PrimaryProject);
      if (app == null)
        return false;

      bool isOnlineActive = AP.Deps.OnlineMgr.GetApplication(app.ObjectGuid).IsLoggedIn;
      bool isSimulationActive = CodeObject.Finder.GetPlcDeviceFrom(app).To<_3S.ElreVia.DeviceObject.IDeviceObject4>(false).SimulationMode;

      return !(isOnlineActive || isSimulationActive);
    }
  }
}
