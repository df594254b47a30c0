using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;

namespace CodeBase.Helper
{
    /// <summary>
    /// The project options of one object of a project (its application or PLC device): a sub key of
    /// the host's project options (those of the project that is open) named after the object's guid.
    /// </summary>
    public class OptionStorageHelper
    {
        private const string IgnoreOutdatedDevdescsValue = "IgnoreOutdatedDevdescsInTheFuture";
        private const string AddressesValue = "DiagnosticAddresses";
        private const string SelectedAddressValue = "SelectedDiagnosticAddress";

        private readonly Guid _objectGuid;

        public OptionStorageHelper(int projectHandle, Guid objectGuid)
        {
            _objectGuid = objectGuid;
        }

        /// <summary>
        /// Whether outdated device descriptions of the object are no longer reported; off until set.
        /// </summary>
        public bool IgnoreOutdatedDevdescsInTheFuture
        {
            get
            {
                IOptionKey key = ObjectKey;
                return key.HasValue(IgnoreOutdatedDevdescsValue, typeof(bool)) && (bool)key[IgnoreOutdatedDevdescsValue];
            }

            set => ObjectKey[IgnoreOutdatedDevdescsValue] = value;
        }

        /// <summary>
        /// The diagnostic addresses stored for the object; the first is the active device's, empty
        /// while none was stored.
        /// </summary>
        public string[] LoadAddresses()
        {
            IOptionKey key = ObjectKey;
            return key.HasValue(AddressesValue, typeof(string[])) ? (string[])((string[])key[AddressesValue]).Clone() : new[] { string.Empty };
        }

        /// <summary>Stores the diagnostic addresses of the object and which of them is selected.</summary>
        public void StoreAddresses(string[] addresses, int selectedIndex)
        {
            IOptionKey key = ObjectKey;
            key[AddressesValue] = (string[])addresses.Clone();
            key[SelectedAddressValue] = selectedIndex;
        }

        private IOptionKey ObjectKey
        {
            get
            {
                IOptionKey root = SystemInstances.OptionStorage.GetRootKey(OptionRoot.Project);
                string keyName = _objectGuid.ToString();
                return root.HasSubKey(keyName) ? root.OpenSubKey(keyName) : root.CreateSubKey(keyName);
            }
        }
    }
}
