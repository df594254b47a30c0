namespace Evsatro.Utilities
{
    using System;
    using Resources;
    using Evsatro.Utilities.EnumUtilities;

    /// <summary>
    /// Class to convert a OperationMode defined as an enum into string with proper localization
    /// </summary>
    public static class OperationModesToString
    {
        /// <summary>
        /// Initializes static members of the <see cref="OperationModesToString"/> class.
        /// </summary>
        static OperationModesToString()
        {
            // Runs once before first use of this class, registering the localized formatter for
            // OperationModes.
            Evsatro.Utilities.EnumUtilities.EnumToStringProvider.Set(typeof(OperationModes), new SpecializedToStringDelegate(OperationModesToString.ToString));
        }

        /// <summary>
        /// Return the localized string associated to an OperationMode.
        /// </summary>
        /// <param name="value">Operation mode to be converted into string</param>
        /// <returns>a localized string representation for a given OperationMode enum</returns>
        public static string ToString(object value)
        {
            // The value must already be a string; an enum value itself makes the cast throw
            // InvalidCastException.
            switch ((string)value)
            {
                case "Advanced": return Strings.OperationModes_Advanced;
                case "Lite": return Strings.OperationModes_Lite;
                // Any name other than the two listed throws, so new enum members need a case here.
                default: throw new NotImplementedException();
            }
        }
    }
}
