using CodeBase.DeviceBinding;

namespace CodeUtil
{
    /// <summary>
    /// A binding that leaves some of its properties out of the device adapter's verification.
    /// </summary>
    public interface IAllowVerifier
    {
        bool AllowVerify(PropertyDescription propertyDescription);
    }
}
