/*
 * Stores one boolean flag in local option storage, under a sub-key that is opened if it exists and
 * created otherwise. The key is resolved once, when the class is first used. The property reads
 * false until a boolean has been stored under its value name.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using _3S.ElreVia.Core.Options;
using CodeBase;
using Evsatro.Forms;

namespace Evsatro.DiagramEditor
{
    public static class DontShowAgainMessage
    {

        /// <summary>
        /// Initialised once per process, so later reads and writes go through this same key object.
        /// </summary>
        static IOptionKey dontShowAgainKey = GetDontShowAgainKey();

        public static bool DoNotShowAgainMessageCurrentConsumptionCB
        {
            get
            {
                // HasValue with typeof(bool) guards the cast, so a missing value or one of another
                // type yields false instead of throwing.
                return dontShowAgainKey.HasValue(DontShowAgainLoginValueName, typeof(bool)) ? (bool)dontShowAgainKey[DontShowAgainLoginValueName] : false;
            }
            set
            {
                dontShowAgainKey[DontShowAgainLoginValueName] = value;
            }
        }

        const string DontShowAgainLoginValueName = "DontShowAgainLogin";
        /// <summary>
        /// Checks first so an existing sub-key and its stored values are reused; a new one is
        /// created only when absent.
        /// </summary>
        private static IOptionKey GetDontShowAgainKey()
        {
            var plcRoot = AP.Deps.OptionStorage.GetRootKey(OptionRoot.Local);
            if (plcRoot.HasSubKey("cfe6304d-c0e6-4f36-bd09-b4e9b78db5c2"))
            {
                return plcRoot.OpenSubKey("cfe6304d-c0e6-4f36-bd09-b4e9b78db5c2");
            }
            else
            {
                return plcRoot.CreateSubKey("cfe6304d-c0e6-4f36-bd09-b4e9b78db5c2");
            }
        }
    }
}
