/*
 * Dialog for the Modbus server's read and write IP filters. Four address and mask text boxes are
 * registered with a FormParameterLoader whose adapter knows only ModbusServerBinding. Save commits
 * through the loader, and Cancel reloads it.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using CodeBaseUI.Loader;
using System.Globalization;
using _3S.ElreVia.Core.OnlineHelp;

namespace Modbus.Server.ModulePages
{
  public partial class ModbusServerFilters : Form, IHasAssociatedOnlineHelpTopic
  {
    FormParameterLoader _loader;

    public ModbusServerFilters(IEditor editor)
    {
      InitializeComponent();

      var adapter = new DeviceAdapter();
      adapter.AddDeviceBindType(typeof (Modbus.Server.Bindings.ModbusServerBinding));


      _loader = new FormParameterLoader(adapter, editor, errorProvider, 2, advanced: true);
      _loader.LoadControl("WriteFilterIPAddress", writeFilterIPControl, writeFilterIPLabel);
      _loader.LoadControl("WriteFilterMask", writeFilterMaskControl, writeFilterMaskLabel);
      _loader.LoadControl("ReadFilterIPAddress", readFilterIPControl, readFilterIPLabel);
      _loader.LoadControl("ReadFilterMask", readFilterMaskControl, readFilterMaskLabel);
    }

    public void Save()
    {
      // Passes false as the second argument, the flag that the advanced-settings dialog sets only
      // when its keep-running value changed.
      _loader.Save(true, false);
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
      // The help file is fixed to the server file, unlike the advanced dialog, which picks by
      // binding type.
      return String.Format(CultureInfo.InvariantCulture, "{0}::/General_Parameters_Filters.htm", "Veltebex.Hadron.Modbus.Server.chm");
    }
  }
}
