// Stand-in for the diagram library (Nevron): its licence. The key the program passes is kept as
// given; the stand-in draws the same with or without one.
namespace Nevron
{
    public class NLicense
    {
        public NLicense(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    public class NLicenseManager
    {
        public static NLicenseManager Instance { get; } = new NLicenseManager();

        public NLicense License { get; private set; }

        public bool LockLicense { get; set; }

        public void SetLicense(NLicense license)
        {
            if (!LockLicense)
            {
                License = license;
            }
        }
    }
}
