// Stand-in for the host platform: the licence dongle look-up. It never finds a dongle.
using System;

namespace _3S.ElreVia.CodeMeter
{
    public sealed class CodeMeterDongle : IDisposable
    {
        private CodeMeterDongle()
        {
        }

        /// <summary>Always throws: no dongle is found.</summary>
        public static CodeMeterDongle FindByProductCode(uint firmCode, uint productCode, bool allowNetwork, bool allowExpired)
        {
            throw new InvalidOperationException("No dongle with firm code " + firmCode + " and product code " + productCode + " was found.");
        }

        public void Dispose()
        {
        }
    }
}
