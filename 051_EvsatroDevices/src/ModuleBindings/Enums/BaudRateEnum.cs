/*
 * Two enums list the same speeds with matching numbers, so a cast between them keeps the speed:
 * Bd31_25 and Baudrate31250 are both 10. The numbers do not follow speed order and 5 is taken by
 * neither, so any change must be made in both enums. The suppressions only let analyzers accept
 * the underscores.
 */
using System.Diagnostics.CodeAnalysis;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum BaudRateEnum
    {
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        Bd9_6 = 0,
        
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        Bd19_2 = 1,
        
        /// <summary>
        /// Takes 10, above Bd12000's 9, yet is declared between 1 and 2; sorting by value gives
        /// another order than this listing.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        Bd31_25 = 10,
        
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        Bd45_45 = 11,
        
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        Bd93_75 = 2,
        
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        Bd187_5 = 3,
        
        /// <summary>
        /// Bd500 is 4 and Bd1500 is 6; no member of either enum takes 5.
        /// </summary>
        Bd500 = 4,
        
        Bd1500 = 6,

        Bd3000 = 7,
        
        Bd6000 = 8,
        
        Bd12000 = 9
    }

    public enum BaudRateIdentifierEnum
    {
        Baudrate9600 = 0,       //velocidade = 9.6Kbps
        
        Baudrate19200 = 1,      //velocidade = 19.2Kbps
        
        Baudrate31250 = 10,     //velocidade = 31.25Kbps

        Baudrate45450 = 11,     //velocidade = 45.45Kbps

        Baudrate93750 = 2,      //velocidade = 93.75Kbps

        Baudrate187500 = 3,     //velocidade = 187.5Kbps

        Baudrate500000 = 4,     //velocidade = 500Kbps

        Baudrate1500000 = 6,    //velocidade = 1500Kbps

        Baudrate3000000 = 7,    //velocidade = 3000Kbps

        Baudrate6000000 = 8,    //velocidade = 6000Kbps

        Baudrate12000000 = 9    //velocidade = 12000Kbps
    }
}
