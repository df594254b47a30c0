/*
 * Cable choices numbered implicitly from 0: NotConnected 0, NX9202_2m 1, NX9205_5m 2, NX9210_10m
 * 3, Custom 4. Inserting or reordering members changes these numbers and with them any stored
 * value. The attribute pairs only silence analyzer rules on underscores and casing.
 */
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{   
    /// <summary>
    /// The cable size types available
    /// </summary>
    public enum CableTypeEnum
    {
        NotConnected,
        
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "m", Justification = "This is the way the users want to see the word")]
        NX9202_2m,
        
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "m", Justification = "This is the way the users want to see the word")]
        NX9205_5m,
        
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "m", Justification = "This is the way the users want to see the word")]
        NX9210_10m,
        
        /// <summary>
        /// Last member, 4; a cable added before it would move Custom to 5.
        /// </summary>
        Custom
    }
}
