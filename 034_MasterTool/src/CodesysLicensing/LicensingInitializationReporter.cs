using System;
using System.Collections.Generic;
using _3S.ElreVia.CodeMeter;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Licensing;

namespace MasterTool.CodesysLicensing
{
    /// <summary>
    /// Lets the plug-in cache accept a plug-in when a CodeMeter dongle matching the plug-in's
    /// licence data can be found.
    /// </summary>
    public class LicensingInitializationReporter : ILicensingInitializationReporter2
    {
        public ReporterUsage Usage { get; set; }

        public bool CheckLicense(PlugInInformation plugInInfo)
        {
            if (plugInInfo == null)
                throw new ArgumentNullException("plugInInfo");
            if (plugInInfo.LicenseProtectionData == null)
                throw new ArgumentNullException("plugInInfo.LicenseProtectionData");
            // Expected layout is [0] "CodeMeter", [1] firm code, [2] product code, and from [5] on
            // optional flags such as "AllowNetwork"; [3] and [4] are not read here. An empty array
            // or another protection kind counts as unlicensed.
            if (plugInInfo.LicenseProtectionData.Length > 0 && plugInInfo.LicenseProtectionData[0] == "CodeMeter")
            {
                // Too few entries, an unparsable code or any exception from the dongle lookup is
                // swallowed, and the plug-in then counts as unlicensed.
                try
                {
                    UInt32 firmCode = UInt32.Parse(plugInInfo.LicenseProtectionData[1]);
                    UInt32 productCode = UInt32.Parse(plugInInfo.LicenseProtectionData[2]);
                    Boolean allowNetwork = false;
                    for (int i = 5; i < plugInInfo.LicenseProtectionData.Length; i++)
                    {
                        if (plugInInfo.LicenseProtectionData[i].Equals("AllowNetwork"))
                            allowNetwork = true;
                    }
                    // The dongle is looked up only to prove it is present, and it is disposed
                    // straight away.
                    using (CodeMeterDongle dongle = CodeMeterDongle.FindByProductCode(firmCode, productCode, allowNetwork, false))
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        public bool ReportMissingLicenses(IEnumerable<PlugInInformation> plugInInfos)
        {
            return false;
        }
    }
}
