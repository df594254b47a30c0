/*
 * Lets the host create the PID log view, taking its name and description from the plugin
 * resources. LargeIcon returns whatever SmallIcon returns, which is null, so the view has no icon
 * of its own.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Veltebex.PIDControl.Plugin.Classes;
using Veltebex.PIDControl.Plugin.Classes.Components;
using Veltebex.PIDControl.Plugin.Classes.Helper;
using Veltebex.PIDControl.Plugin.Logs;
using Veltebex.PIDControl.Plugin.Properties;
using Veltebex.PIDControl.Plugin.Utils;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.CommandManagement;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.DataObjects;
using _3S.ElreVia.Core.DeviceRepository;
using _3S.ElreVia.Core.ErrorView;
using _3S.ElreVia.Core.MessageView;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineEngine;
using _3S.ElreVia.Core.Project;
using _3S.ElreVia.Core.PropertyView;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.OnlineUI;

namespace Veltebex.PIDControl.Plugin.Logs
{
  [TypeGuid("{40bde1fc-9304-40bb-9839-3e692efcbe24}")]
  public class PIDLogViewFactory : IViewFactory
  {
    /// <summary>
    /// Returns a new view on each call; the factory keeps no reference to the views it creates.
    /// </summary>
    public IView Create()
    {
      return new PIDLogView();
    }

    #region IViewFactory Members
    public string Description
    {
      get { return Resources.PIDLogView_Description; }
    }

    public Icon LargeIcon
    {
      get { return SmallIcon; }
    }

    public string Name
    {
      get { return Resources.PIDLogView_Caption; }
    }

    public Icon SmallIcon
    {
      get { return null; }
    }
    #endregion
  }
}
