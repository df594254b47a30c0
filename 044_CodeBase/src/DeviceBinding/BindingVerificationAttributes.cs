using System;

namespace DeviceBinding.Verifiers
{
    /// <summary>
    /// Marks a binding class whose values the adapter does not verify as a whole (no verifier of
    /// the class or its properties runs on load, save or compile); a single property's check
    /// still runs where it is asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class NoVerifyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a binding class that is read with all its bound parameters or not at all: a device
    /// that lacks one of them has no binding of the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class EverythingOrNothingAttribute : Attribute
    {
    }
}
