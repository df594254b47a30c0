using _3S.ElreVia.Core.Components;

namespace License
{
    [TypeGuid("{681307c1-3c94-4d4b-b3cd-0b3ce218c22f}")]
    public class LicenseInfo : ILicenseInfo
    {
        /// <summary>
        /// Whether the licence configuration was already offered in this session, so it is not
        /// offered again. It says nothing about whether a licence is valid.
        /// </summary>
        public static bool AlreadyTryConfigLicense { get; set; }
    }
}
