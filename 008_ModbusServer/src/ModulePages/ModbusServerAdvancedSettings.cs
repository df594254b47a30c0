/*
 * Dialog for advanced Modbus server or slave parameters. The constructor registers both binding
 * types with a DeviceAdapter, hands four numeric controls to a FormParameterLoader, and decides
 * whether the keep-running checkbox can be used. Save copies a changed checkbox value into the
 * device binding before the loader commits, and Cancel asks the loader to reload. When the form
 * loads, a target setting can still hide the checkbox whatever the constructor chose.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using CodeBaseUI.Loader;
using System.Globalization;
using System.ComponentModel;
using _3S.ElreVia.Core.OnlineHelp;
using System.Windows.Forms.Design;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using Modbus.Server.Bindings;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using CodeBase.Extensions;

namespace Modbus.Server.ModulePages 
{
  public partial class ModbusServerAdvancedSettings : Form, IHasAssociatedOnlineHelpTopic
  {
    #region Enum

	/// <summary>
	/// Values read from a target setting in OnLoad; the -1 passed there to GetSettingValue matches
	/// DontForce.
	/// </summary>
	private enum Visibility
	{
	  DontForce = -1,
	  ForceHide = 0,
      ForceShow = 1,
	}
    #endregion

    #region Types

    /// <summary>
    /// Resolves the parameters with ids 10, 11 and 12 for the edited device and records whether all
    /// of them exist.
    /// </summary>
    private class KeepRunningParameters
    {
      private readonly long[] keepCommParamIds = new long[] { 10, 11, 12 };
      readonly ParameterReference[] _keepCommParamRefs;
      readonly DeviceEditorWrapper _deviceEditor;

      public KeepRunningParameters(IEditor editor, DeviceAdapter adapter)
      {
        _deviceEditor = new DeviceEditorWrapper(editor);

        // The binding type comes from the first loaded device; First throws if the edited object
        // yields no device.
        Type bindigType = adapter.LoadDevices(editor.GetObjectToRead()).First().GetType();

        // For each property of that type whose parameter id is 10, 11 or 12, take the project
        // parameter references with the same name, and keep those on this editor's object whose
        // data element exists.
        var parameters =
          from propertyDesc in adapter.GetPropertyDescriptions(bindigType)
            where
              propertyDesc.ParameterId.HasValue
              &&
              keepCommParamIds.Contains(propertyDesc.ParameterId.Value)
          from paramRef in adapter.GetParametersReferences(editor.ProjectHandle,
                                                                (p) => p.Name == propertyDesc.PropertyName)
          where paramRef.ObjectGuid == editor.ObjectGuid && HasParameter(paramRef)
          select paramRef;

        _keepCommParamRefs = parameters.ToArray();

        // Exactly three references are needed; if only ids 10 and 11 resolve, Length is 2,
        // HasValue is false, and the checkbox is neither enabled nor saved.
        HasValue = _keepCommParamRefs.Length == keepCommParamIds.Length;
      }

      bool HasParameter(ParameterReference paramRef)
      {
        return _deviceEditor.GetDataElement(paramRef, false) != null;
      }

      public bool HasValue { get; private set; }
    }

    #endregion

    #region Private Fields

    private readonly KeepRunningParameters _keepCommParameters;
    private FormParameterLoader _loader;
    #endregion Private Fields

    #region Constructors

    public ModbusServerAdvancedSettings(IEditor editor)
    {
      InitializeComponent();

      var adapter = new DeviceAdapter();
      adapter.AddDeviceBindType(typeof (ModbusServerBinding));
      adapter.AddDeviceBindType(typeof (ModbusSlaveBinding));

      // The binding and binding type used by the properties below are read back from this loader,
      // and Save and Cancel go through it.
      _loader = new FormParameterLoader(adapter, editor, errorProvider, 1, advanced: true);
      _loader.LoadControl("TaskCycle",                   taskCycleNud,        taskCycleLabel);
      _loader.LoadControl("ConnectionInactivityTimeOut", connectionTimeOutNud, connectionTimeOutLabel);
      _loader.LoadControl("SendDelay",                   sendDelayNud,        sendDelayLabel);
      _loader.LoadControl("MinimumInterframe",           minimumInterframeNud,minimumInterframeLabel);

      bool isClusterActive = RedundancyHelper.IsClusterRedundantEnabled(editor.ProjectHandle);
      var device = CoDeSysDeviceHelper.GetCpuDevice(editor.ProjectHandle);
      bool isCpuActive = RedundancyHelper.IsCpuRedundancyEnable(ParameterHelper.GetCpu(editor.ProjectHandle, device.MetaObject.ObjectGuid));

      _keepCommParameters = new KeepRunningParameters(editor, adapter);
      // The checkbox is editable only when all three parameters resolve and neither cluster nor
      // CPU redundancy is enabled; even when disabled, it still shows the binding's current value.
      keepRunningOnCpuStop.Enabled = _keepCommParameters.HasValue && !isClusterActive && !isCpuActive;
      keepRunningOnCpuStop.Checked = ModbusDeviceBinding.KeepRunningOnCpuStop;

      // The target-setting visibility override runs on Load, after the constructor has set Enabled
      // and Checked.
      Load += OnLoad;
    }

    #endregion Constructors
     
    #region Private Properties

    /// <summary>
    /// Cast of the loader's binding; an InvalidCastException results if it is not a
    /// BaseDeviceBinding.
    /// </summary>
    BaseDeviceBinding ModbusDeviceBinding 
    {
      get { return (BaseDeviceBinding)_loader.DeviceBinding; }
    }

    /// <summary>
    /// Exact type comparison, so a subclass of ModbusServerBinding does not count as a server.
    /// </summary>
    private bool IsModbusServer
    {
      get { return _loader.DeviceBindingType == typeof (ModbusServerBinding); }
    }

    private bool IsModbusSlave
    {
      get { return _loader.DeviceBindingType == typeof(ModbusSlaveBinding); }
    }

    #endregion Private Properties

    #region Public Methods

    public void Save()
    {
      bool keepRunningChanged = false;

      // The flag is written only when the parameters exist and the box differs from the binding;
      // the loader's second argument reports whether that happened.
      if (_keepCommParameters.HasValue && keepRunningOnCpuStop.Checked != ModbusDeviceBinding.KeepRunningOnCpuStop)
      {
        ModbusDeviceBinding.KeepRunningOnCpuStop = keepRunningOnCpuStop.Checked;
        keepRunningChanged = true;
      }

      _loader.Save(true, keepRunningChanged);
    }

    public void Cancel()
    {
      _loader.Reload();
    }

    public string GetOnlineHelpKeyword()
    {
      return null;
    }

    public string GetOnlineHelpUrl()
    {
      // Any binding type other than ModbusServerBinding, slave included, gets the slave help file;
      // the result has the form file::/topic.
      var onlineHelpFileName = IsModbusServer ? "Veltebex.Hadron.Modbus.Server.chm" : "Veltebex.Hadron.Modbus.Slave.chm";
      return string.Format(CultureInfo.InvariantCulture, "{0}::/General_Parameters_Advanced.htm", onlineHelpFileName);
    }

    #endregion Public Methods

    #region Private Methods

    private static void ForceVisibility(Control control, Visibility forceVisibility)
    {
      // Only a control that is currently visible is changed. ForceShow leaves it shown, and every
      // other value except -1 hides it, since only 1 equals ForceShow; a hidden control is never
      // made visible here.
      if (control.Visible && forceVisibility != Visibility.DontForce)
        control.Visible = forceVisibility == Visibility.ForceShow;
    }

    #endregion Private Methods
 
    #region Event Handlers

    private void OnLoad(object sender, EventArgs e)
    {
      var editor = _loader.Editor;
      IDeviceObject target = SystemInstances.ObjectMgr.GetTargetDeviceStub(editor.ProjectHandle).ToObject<IDeviceObject>(false);
      // The integer setting of the target device is cast straight to Visibility, so unlisted
      // values pass through unchanged.
      var visibility = (Visibility) SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(target.DeviceIdentification).GetSettingValue("modbus_symbol_server\\force_visibility_keep_running", -1);
      ForceVisibility(keepRunningOnCpuStop, visibility);
    }

    #endregion Event Handlers
  }
}
