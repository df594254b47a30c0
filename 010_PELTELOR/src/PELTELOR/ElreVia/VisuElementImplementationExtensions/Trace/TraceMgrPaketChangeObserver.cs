/*
 * Decides whether a trace packet's configuration on the device differs from the packet that is
 * running. It reads the configuration again under the given name and compares it in stages: null
 * packets, then the variable arrays, then the packet settings, then each variable pair. Each stage
 * runs only while no difference has been found. The freshly read packet comes back through the out
 * parameter only when a change was found; otherwise the caller gets null.
 */
namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
    using PELTELOR.ElreVia.Core.Online;
    using System;

    internal sealed class TraceMgrPaketChangeObserver
    {
        internal bool HasChanged(string stPacketName, ITraceMgrPacket traceMgrPacketRun, IDeviceTraceManager5 deviceTraceManager, out ITraceMgrPacket traceMgrPacketNew)
        {
            traceMgrPacketNew = deviceTraceManager.ReadPacketConfig(stPacketName);
            bool bChanged = false;
            if (!bChanged)
            {
                // A running packet that is null, or a new configuration that is null, counts as
                // changed.
                bChanged = (traceMgrPacketRun == null) || (traceMgrPacketNew == null);
            }
            int iVariableCount = 0;
            if (!bChanged)
            {
                ITraceMgrVariable[] newVariables = traceMgrPacketNew.Variables;
                ITraceMgrVariable[] runVariables = traceMgrPacketRun.Variables;
                // A null variable array on either side counts as changed. Only two non-null arrays
                // go on to the length and item comparison.
                if ((newVariables == null) && (runVariables == null))
                {
                    bChanged = true;
                }
                else if (((newVariables != null) && (runVariables == null)) || ((newVariables == null) && (runVariables != null)))
                {
                    bChanged = true;
                }
                else
                {
                    // iVariableCount stays 0 unless both arrays exist, so the loop below runs only
                    // over variables that have a partner at the same index.
                    iVariableCount = newVariables.Length;
                    bChanged = iVariableCount != runVariables.Length;
                }
            }
            if (!bChanged)
            {
                bChanged = ((((traceMgrPacketNew.pfPacketFlags != traceMgrPacketRun.pfPacketFlags) || (traceMgrPacketNew.stCondition != traceMgrPacketRun.stCondition)) || ((traceMgrPacketNew.stTaskName != traceMgrPacketRun.stTaskName) || (traceMgrPacketNew.uiBufferEntries != traceMgrPacketRun.uiBufferEntries))) || (traceMgrPacketNew.uiEveryNCycles != traceMgrPacketRun.uiEveryNCycles));
            }
            for (int i = 0; !bChanged && (i < iVariableCount); i++)
            {
                bChanged = !this.AreEqual(traceMgrPacketNew.Variables[i], traceMgrPacketRun.Variables[i]);
            }
            if (!bChanged)
            {
                traceMgrPacketNew = null;
            }
            return bChanged;
        }

        /// <summary>
        /// Floats within 1E-05 count as equal. For example, 0.5 and 0.500004 differ by 4E-06 and
        /// match, while 0.5 and 0.50002 do not.
        /// </summary>
        private bool AreEqual(float f1, float f2)
        {
            return (Math.Abs((float) (f1 - f2)) < 1E-05);
        }

        /// <summary>
        /// Strings are compared with ==, which is ordinal and case-sensitive, so a name that
        /// differs only in case counts as a change.
        /// </summary>
        private bool AreEqual(ITraceMgrVariable var1, ITraceMgrVariable var2)
        {
            return ((((((((var1.bActivateMaxWarning == var2.bActivateMaxWarning) && (var1.bActivateMinWarning == var2.bActivateMinWarning)) && (this.AreEqual(var1.fMaxWarningArea, var2.fMaxWarningArea) && this.AreEqual(var1.fMinWarningArea, var2.fMinWarningArea))) && (var1.nGraphColor == var2.nGraphColor)) && ((var1.nGraphType == var2.nGraphType) && (var1.nMaxColor == var2.nMaxColor))) && ((var1.nMinColor == var2.nMinColor) && (var1.stVariableName == var2.stVariableName))) && (var1.stVariableName == var2.stVariableName)));
        }
    }
}
