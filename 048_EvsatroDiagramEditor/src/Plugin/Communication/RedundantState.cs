/*
 * Names the redundancy states with explicit values: 0 to 6 are contiguous, NonRedundant is 0xff
 * (255), and ComError and InvalidValue are the only negative members, -1 and -2. Code that casts
 * raw numbers to this enum depends on these fixed values, and a number not listed here still casts
 * without error.
 */
using _3S.ElreVia.Core.Application;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Project;
using _3S.ElreVia.Core.Reporting;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.CoreObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.LogicObject;
using Evsatro.DiagramEditor.Plugin.Project;
using System.Windows.Forms;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Resources;
using _3S.ElreVia.Core;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    public enum RedundantState
    {
        NotConfigured           = 0,
        Init                   =  1,
        Starting               =  2,
        Standby                =  3,
        Active                 =  4,
        Inactive               =  5,
        NotAvailable           =  6,

        NonRedundant           = 0xff,
        ComError               = -1,
        InvalidValue           = -2
    }
}
