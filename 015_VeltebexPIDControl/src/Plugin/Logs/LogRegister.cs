/*
 * Holds one 16-byte log sample: the millisecond delta since the previous sample and three float
 * process values. Its timestamp is filled in later by the CSV export, and ToCsv builds the row
 * ms;date;Pa;Va;Vm.
 */
using System;
using System.Globalization;
using Veltebex.PIDControl.Plugin.Properties;

namespace Veltebex.PIDControl.Plugin.Logs
{
  class LogRegister
  {
    #region Constants

    public const byte RegisterSize = 16;

    #endregion

    #region Information

    ushort _dt;
    DateTime _hour;
    float _pa;
    float _vm;
    float _va;

    public ushort Dt
    {
      get { return _dt; }
      set { _dt = value; }
    }

    public DateTime Hour
    {
      get { return _hour; }
      set { _hour = value; }
    }

    public float Pa
    {
      get { return _pa; }
      set { _pa = value; }
    }

    public float Vm
    {
      get { return _vm; }
      set { _vm = value; }
    }

    public float Va
    {
      get { return _va; }
      set { _va = value; }
    }
    #endregion

    public string ToCsv(ulong ms)
    {
      // The numbers use the invariant culture, but the '/' and ':' in the date format are replaced
      // by the current culture's separators.
      return ms.ToString(CultureInfo.InvariantCulture) + ";" +
             Hour.ToString("MM/dd/yyyy HH:mm:ss.fff") + ";" +
             Pa.ToString(CultureInfo.InvariantCulture) + ";" +
             Va.ToString(CultureInfo.InvariantCulture) + ";" +
             Vm.ToString(CultureInfo.InvariantCulture);
    }
  }
}
