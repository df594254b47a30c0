namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// Device types of the product lines' controllers, as a PLC device's identification gives them (written from
    /// its caller, 048's CanConstraintsVerifier, which compares a PLC device's type and id with them).
    /// </summary>
    public static class ProductCategory
    {
        /// <summary>The controllers whose targets are "160E A0xx" (NX3008 among them): the target type.</summary>
        public const int CCX = DeviceHelper.TargetType;
    }
}
