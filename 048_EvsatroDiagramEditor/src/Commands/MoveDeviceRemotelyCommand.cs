using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase;
using Enumerations = Evsatro.Devices.Configurations.Enumerations;
using Evsatro.Utilities;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Commands
{
  [TypeGuid("{FFABD666-A7BA-434F-A54D-E72C7BADE6D5}")]
  public class MoveDeviceRemotelyCommand : IStandardCommand
  {

    /// <summary>
    /// Gets Category.
    /// </summary>
    public Guid Category
    {
      get { return CodeBase.Guids.CommandCategoryGuids.ProjectMenuCategoryGuid; }
    }

    /// <summary>
    /// Gets Name of command.
    /// </summary>
    public string Name
    {
      get { return "Move Device Remotely"; }
    }

    /// <summary>
    /// Gets Description.
    /// </summary>
    public string Description
    {
      get { return "Move Device Remotely"; }
    }

    /// <summary>
    /// Gets TooltipText.
    /// </summary>
    public string ToolTipText
    {
      get { return Name; }
    }

    /// <summary>
    /// Gets SmallIcon.
    /// </summary>
    public Icon SmallIcon
    {
      get { return null; }
    }

    /// <summary>
    /// Gets LargeIcon.
    /// </summary>
    public Icon LargeIcon
    {
      get { return SmallIcon; }
    }

    /// <summary>
    /// Gets a value indicating whether Enabled.
    /// </summary>
    public bool Enabled
    {
      get { return true; }
    }

    /// <summary>
    /// Gets batchCommand.
    /// </summary>
    public string[] BatchCommand
    {
      get { return null; }
    }

    /// <summary>
    /// Is Visible.
    /// </summary>
    /// <param name="bContextMenu">bool for Context Menu.</param>
    /// <returns>True when not shown in a context menu.</returns>
    public bool IsVisible(bool bContextMenu)
    {
      return !bContextMenu;
    }

    /// <summary>
    /// Added to Ui.
    /// </summary>
    public void AddedToUI()
    {
    }

    /// <summary>
    /// Removed From Ui.
    /// </summary>
    public void RemovedFromUI()
    {
    }

    public void ExecuteBatch(string[] arguments)
    {
      int rackPosition = 0;
      int placeOnRackPosition = 0;

      // A position that does not parse as an integer, including an empty string, means insertion
      // at the last position. A missing position argument also means insertion at the last position.
      bool isToParseRackPositionParameter = arguments.Length > 1 && Int32.TryParse(arguments[1], out rackPosition);
      bool isToParsePlaceOnRackPositionParameter = arguments.Length > 2 && Int32.TryParse(arguments[2], out placeOnRackPosition);

      FENRATRAToolsDevice.MoveDevice(
            arguments[0],
            isToParseRackPositionParameter ? rackPosition : (int)Enumerations.InsertionType.LastPosition,
            isToParsePlaceOnRackPositionParameter ? placeOnRackPosition : (int)Enumerations.InsertionType.LastPosition
            );
    }

    /// <summary>
    /// Create Batch Arguments.
    /// </summary>
    /// <returns>new string.</returns>
    public string[] CreateBatchArguments()
    {
      // The batch argument template holds only the command name, although ExecuteBatch reads a
      // device name and two positions.
      return new string[] { Name };
    }
  }
}
