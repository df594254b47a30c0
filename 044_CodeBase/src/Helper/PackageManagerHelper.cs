using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;

namespace CodeBase.Helper
{
    /// <summary>
    /// Settings of the host's package manager.
    /// </summary>
    public static class PackageManagerHelper
    {
        private const string PackageManagerKey = "PackageManager";
        private const string ShowProductRatingValue = "ShowProductRating";

        /// <summary>
        /// Turns off the window in which the package manager asks to rate the product.
        /// </summary>
        public static void SuppressProductRatingWindow()
        {
            SystemInstances.OptionStorage.GetRootKey(OptionRoot.User).CreateSubKey(PackageManagerKey)[ShowProductRatingValue] = false;
        }
    }
}
