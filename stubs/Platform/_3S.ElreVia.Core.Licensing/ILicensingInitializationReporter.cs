// Stand-in for the host platform: the licence check the component manager asks for each protected plug-in.
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Licensing
{
    public enum ReporterUsage
    {
        Interactive,
        Batch
    }

    public interface ILicensingInitializationReporter
    {
        bool CheckLicense(PlugInInformation plugInInfo);
    }

    public interface ILicensingInitializationReporter2 : ILicensingInitializationReporter
    {
        ReporterUsage Usage { get; set; }

        bool ReportMissingLicenses(IEnumerable<PlugInInformation> plugInInfos);
    }
}
