using System;

namespace DeviceBinding.Verifiers
{
    /// <summary>
    /// Atribut pro označení tříd implementujících verifikaci zařízení
    /// </summary>
    public abstract class DeviceVerifierAttribute : Attribute
    {
    }
}
