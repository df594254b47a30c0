/*
 * Shows one RackInformationControl per rack inside mainPanel and rebuilds them while the
 * application is idle whenever the object manager reports an add, modify or remove. The
 * constructor hooks Application.Idle and the object manager events, and OnPageDisposed unhooks
 * them. Object events only set _needUpdate, so a burst of changes leads to a single Reload on the
 * next idle tick. Reload disposes the old controls, then adds controls for racks of devices under
 * each protocol controller, followed by the editor's own racks sorted by rack number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.ComponentModel;

using Evsatro.Devices;
using Evsatro.Devices.Products;
using Evsatro.DiagramEditor.ModulePages;
using CodeObject;
using Nevron.Diagram;
using Nevron.Diagram.WinForm;

namespace Evsatro.DiagramEditor.ConfigAndConsumption {
  public partial class ConfigAndConsumptionPage : UserControl, IHasAssociatedOnlineHelpTopic {

    #region Fields
    
    /// <summary>
    /// Used as the title for a VirtualRack, which has no controller name to show.
    /// </summary>
    private const string VirtualRackTitleName = "Bus";
    
    private ConfigAndConsumptionEditor _editor;

    /// <summary>
    /// Dirty flag set by the constructor and the object events, and cleared by OnApplicationIdle
    /// after Reload.
    /// </summary>
    private bool _needUpdate;
    /// <summary>
    /// Filled lazily by the DiagramEditor property; null until a matching view is found.
    /// </summary>
    private DiagramEditorWrapper _diagramEditor;
    #endregion

    #region Constructors
    /// <summary>
    /// A null editor throws before any event is hooked, so a failed construction leaves no handlers
    /// behind.
    /// </summary>
    public ConfigAndConsumptionPage(ConfigAndConsumptionEditor editor) {
      if (editor == null) {
        throw new ArgumentNullException("editor");
      }
      this.InitializeComponent();

      Application.Idle += this.OnApplicationIdle;
      AP.Deps.ObjectMgr.ObjectAdded += new ObjectEventHandler(this.OnObjectMgr_ObjectAdded);
      AP.Deps.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(this.OnObjectMgr_ObjectModified);
      AP.Deps.ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(this.OnObjectMgr_ObjectRemoved);
      // Application.Idle is a static event, so without this unhooking a disposed page would stay
      // referenced and keep being called.
      this.Disposed += this.OnPageDisposed;
      
      _editor = editor;
      // Starts true so the first idle tick after construction builds the view.
      _needUpdate = true;
    }
    #endregion

    #region IHasAssociatedOnlineHelpTopic Members

    /// <summary>
    /// The loop overwrites the field with each view's cast, so it stays null if no view is a
    /// DiagramEditorWrapper, and the search runs again on the next access.
    /// </summary>
    private DiagramEditorWrapper DiagramEditor {
      get {
        if (_diagramEditor == null) {
          foreach (IView view in AP.Deps.Engine.Frame.GetViews()) {
            _diagramEditor = view as DiagramEditorWrapper;
            if (_diagramEditor != null) {
              break;
            }
          }
        }
        return _diagramEditor;
      }
    }

    public String GetOnlineHelpKeyword() {
      return null;
    }

    public String GetOnlineHelpUrl() {
      return "Veltebex.ConfigurationAndConsumption.chm::/Configuration And Consumption/Configuration_And_Consumption.htm";
    }
    #endregion

    #region Event Handler

    private void OnObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e) {
      _needUpdate = true;
    }

    private void OnObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e) {
      _needUpdate = true;
    }

    private void OnObjectMgr_ObjectAdded(object sender, ObjectEventArgs e) {
      _needUpdate = true;
    }

    private void OnPageDisposed(object sender, EventArgs e) {
      Application.Idle -= this.OnApplicationIdle;
      // Removing through new delegate instances works because delegates compare equal by target
      // and method.
      AP.Deps.ObjectMgr.ObjectAdded -= new ObjectEventHandler(this.OnObjectMgr_ObjectAdded);
      AP.Deps.ObjectMgr.ObjectModified -= new ObjectModifiedEventHandler(this.OnObjectMgr_ObjectModified);
      AP.Deps.ObjectMgr.ObjectRemoved -= new ObjectRemovedEventHandler(this.OnObjectMgr_ObjectRemoved);
    }
    #endregion

    #region Idle
    private void OnApplicationIdle(object sender, EventArgs e) {
      if (_needUpdate) {
        this.Reload();
        _needUpdate = false;
      }
    }

    /// <summary>
    /// With an empty ObjectGuid nothing is cleared or added, so the existing controls stay on
    /// screen.
    /// </summary>
    private void Reload() {
      if (this.IsDisposed) {
        return;
      }
      this.SuspendLayout();
      List<Rack> racks = new List<Rack>();
      List<RackInformationControl> infControls = new List<RackInformationControl>();
      if (this._editor.ObjectGuid != Guid.Empty) {
        Control.ControlCollection controls = mainPanel.Controls;
        // Controls are copied before Clear because Clear only removes them, and each must still be
        // disposed.
        Control[] oldControls = controls.Cast<Control>().ToArray();
        controls.Clear();
        foreach (Control oldControl in oldControls) {
          oldControl.Dispose();
        }
        IEnumerable<IDeviceObject> allprofinetdevices = this._editor.ProtocolProducts;
        if(allprofinetdevices != null) {
          foreach (IDeviceObject controller in allprofinetdevices) {
            if (controller != null) {
              foreach (IDeviceObject device in (controller as IObject).ToStub().GetChildren<IDeviceObject>().ToObjects<IDeviceObject>()) {
                if (device != null && !device.IsProfibusGenericModule()) {
                  bool isprofinetmaster = controller.DeviceInfo.Categories.IsProfinetMaster();
                  bool isprofibusmaster = controller.DeviceInfo.Categories.IsProfibusMaster();

                  // Profinet master is checked first; a controller that is neither master yields
                  // null and its device is skipped.
                  Rack rack = isprofinetmaster ? device.GetRack() : isprofibusmaster ? device.ProfibusSlaveRackConfiguration() : null;
                  if (rack != null) {
                    //here we can add comparison rack.PhysicalAddress to see if it is just ordinary module or has power module as parent
                    //but from other point of view it does not make sense because power module is primarily also module, under the same dependency
                    //principle as the ordinary module
                    RackInformationControl infControl = new RackInformationControl();
                    infControl.Dock = DockStyle.Top;
                    infControl.SetRack(rack, true, (controller as IObject).MetaObject.Name, device);
                    infControls.Add(infControl);
                  }
                }
              }
            }
          }
        }
        // With Dock Top the last added control ends up topmost, so adding in reverse keeps list
        // order top to bottom.
        for (int i = infControls.Count - 1; i >= 0; --i) {
          controls.Add(infControls[i]);
        }
        DiagramEditor?.DeselectAllObjects();
        foreach (Rack rack in this._editor.RacksProducts) {
          racks.Add(rack);
        }

        DiagramEditor?.ResetSelection();
        // Ascending sort, e.g. rack numbers 2, 0, 1 become 0, 1, 2; they are added as 2, 1, 0, so
        // rack 0 sits on top. These controls are added after the device ones and therefore appear
        // above them.
        racks.Sort((x, y) => x.RackNumber.CompareTo(y.RackNumber));
        for (int i = racks.Count - 1; i >= 0; --i) {
          RackInformationControl infControl = new RackInformationControl();
          infControl.Dock = DockStyle.Top;

		  Rack rack = racks[i];
		  if (rack is VirtualRack) {
            infControl.SetRack(rack, true, VirtualRackTitleName, null);
		  } else {
            infControl.SetRack(rack);
		  }
          controls.Add(infControl);
        }
      }
      // One layout pass after all controls are added instead of one per addition.
      this.ResumeLayout(true);

    }
    #endregion
  }
}
