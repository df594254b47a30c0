/*
 * Defines a contract for a custom service run against an online device, along with numeric service
 * group identifiers, request and response codes, and the states a redundant controller may report.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Communication
{
  public interface ICustomService
  {
    /// <summary>
    /// Returns object, so callers must cast the result to whatever the concrete service yields.
    /// </summary>
    object Execute(IOnlineDevice10 device);
  }

  public static class ServiceConstants
  {
    public const long NetworkServiceGroup = 270925825;        // 0x10260001
    public const long ClusterServiceGroup = 270925826;        // 0x10260002
    public const long ProjectSyncServiceGroup = 270925827;    // 0x10260003
    public const long RedundantServiceGroup = 270925829;      // 0x10260005
    public const long CRCSeriveGroup = 270925831;             // 0x10260007
    public const long ClockSettingsServiceGroup = 270925832;  // 0x10260008
    public const long ConnectedClientsGroup = 270925833;      // 0x10260009

    public const int DefaultProtocolId = 0;
    public const int RequestCommand = 1;
    public const int ResponseCommand = 0;
  }

  public enum RedundantState
  {
    NotConfigured = 0,
    Init = 1,
    Starting = 2,
    Standby = 3,
    Active = 4,
    Inactive = 5,
    NotAvailable = 6,
    /// <summary>
    /// Values aren't contiguous: NonRedundant is 255, and ComError and InvalidValue are negative,
    /// so a cast from a raw number has to be checked.
    /// </summary>
    NonRedundant = 255,
    ComError = -1,
    InvalidValue = -2
  }
}
