/*
 * Stores a user's choice to suppress a message as a boolean in per-user option storage. The subkey
 * holding it is resolved once and shared by the property's getter and setter.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Provides Properties to store the Dont Show Again Messages in the user option storage.
    /// </summary>
    public static class DontShowAgainMessage
    {
        private const string DontShowAgainLoginValueName = "DontShowAgainLogin";
        private const string DontShowAgainCurrentConsumptionValueName = "DontShowAgainCurrentConsumption";

        public static bool DoNotShowAgainMessageCurrentConsumptionCB
        {
            get
            {
                // A missing or non-bool value reads as false, so the message shows until the user
                // opts out.
                return (dontShowAgainKey.HasValue(DontShowAgainLoginValueName, typeof(bool)) && ((bool)dontShowAgainKey[DontShowAgainLoginValueName]));
            }
            set
            {
                dontShowAgainKey[DontShowAgainLoginValueName] = value;
            }
        }

        #region Common

        private static IOptionKey GetDontShowAgainKey()
        {
            const string waemOptionsKeyGUIDString = "cfe6304d-c0e6-4f36-bd09-b4e9b78db5c2";

            IOptionKey rootKey = SystemInstances.OptionStorage.GetRootKey(OptionRoot.User);
            // Reusing an existing subkey keeps earlier choices; it is created only when missing.
            if (rootKey.HasSubKey(waemOptionsKeyGUIDString))
            {
                return rootKey.OpenSubKey(waemOptionsKeyGUIDString);
            }
            else
            {
                return rootKey.CreateSubKey(waemOptionsKeyGUIDString);
            }
        }

        /// <summary>
        /// Set by the static initializer before the property first reads it.
        /// </summary>
        private static IOptionKey dontShowAgainKey = GetDontShowAgainKey();

        #endregion
    }
}
