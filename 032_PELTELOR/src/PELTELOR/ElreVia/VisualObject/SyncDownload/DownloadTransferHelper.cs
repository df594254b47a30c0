using System;
using Core = PELTELOR.ElreVia.Core;
using DeviceObject = PELTELOR.ElreVia.DeviceObject;
using TargetSettings = PELTELOR.ElreVia.Core.TargetSettings;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject.SyncDownload
{
    internal static class DownloadTransferHelper
    {
        internal const string PATH_PLACEHOLDER_DOLLAR = "$PlcLogic$/$visu$";
        internal static readonly Version RTS_VERSION_3580 = new Version("3.5.8.0");

        internal static bool SupportsSynchronizedFileTransfer(Guid guidDeviceObject)
        {
            return GetRtsVersionFromDevdesc(guidDeviceObject) >= RTS_VERSION_3580;
        }

        /// <summary>
        /// Get the default visu dir. Returns the relocation placeholder "$visu$" if the
        /// synchronized file transfer is supported, otherwise "visu".
        /// </summary>
        /// <param name="guidDeviceObject"></param>
        /// <returns></returns>
        internal static string GetDefaultVisuDir(Guid guidDeviceObject)
        {
            // Both the runtime and the compiler must support synchronized transfer before the
            // relocation placeholder is used.
            if (SupportsSynchronizedFileTransfer(guidDeviceObject) && CompilerVersions.GE_V35_8)
            {
                return "$visu$";
            }
            return "visu";
        }

        /// <summary>
        /// Get the RTS Version <paramref name="guidDeviceObject"/>. If the devdesc does not 
        /// exists, an empty version object is returned.
        /// </summary>
        /// <param name="guidDeviceObject"></param>
        /// <returns></returns>
        internal static Version GetRtsVersionFromDevdesc(Guid guidDeviceObject)
        {
            // This is the fallback result when there is no project, no device or no settings, and
            // when any exception occurs, including an unparsable version string.
            Version result = new Version("0.0.0.0");
            try
            {
                Core.IProject primary = APEnvironment.Engine.Projects.PrimaryProject;
                if (null != primary)
                {
                    Int32 projectHandle = primary.Handle;
                    if (APEnvironment.ObjectMgr.ExistsObject(projectHandle, guidDeviceObject))
                    {
                        DeviceObject.IDeviceObject oDev = APEnvironment.ObjectMgr.GetObjectToRead(projectHandle, guidDeviceObject).Object as DeviceObject.IDeviceObject;
                        if (null != oDev)
                        {
                            Core.TargetSettings.ITargetSettings targetSettings = APEnvironment.TargetSettingsMgr.Settings.GetTargetSettingsById(oDev.DeviceIdentification);
                            result = new Version(LocalTargetSettings.RuntimeVersion.GetStringValue(targetSettings));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
