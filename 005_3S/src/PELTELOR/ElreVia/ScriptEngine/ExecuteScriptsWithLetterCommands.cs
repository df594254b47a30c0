/*
 * Twenty-seven sealed command classes, one for each upper-case letter from A to Z and one more for
 * all other first characters. Each has a parameterless constructor that only passes a single
 * character to ExecuteScriptsWithLetter, where all of the command's behaviour lies. Apart from
 * that character, the classes differ only in their TypeGuid attribute. A class copied from one of
 * these needs both a new character and a new guid, so that no two commands share a TypeGuid or a
 * letter. Every class here is public.
 */
using _3S.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.ScriptEngine
{
    // The menu commands that run the scripts of the ScriptDir folders by their first letter, one per
    // letter, and "#" for the names that begin with anything else.

    [TypeGuid("{60511880-E4AB-45C9-BEDF-C00B9D04EC7B}")]
    public sealed class ExecuteScriptsWithLetterA : ExecuteScriptsWithLetter
    {
        /// <summary>
        /// The letter is passed upper-case, as it is in every class here.
        /// </summary>
        public ExecuteScriptsWithLetterA() : base('A')
        {
        }
    }

    [TypeGuid("{DE86F3A3-D1DC-4ABB-8037-B86CD5A6B5A1}")]
    public sealed class ExecuteScriptsWithLetterB : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterB() : base('B')
        {
        }
    }

    [TypeGuid("{161000AE-05F3-4A36-AB28-94BC8989FBB1}")]
    public sealed class ExecuteScriptsWithLetterC : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterC() : base('C')
        {
        }
    }

    [TypeGuid("{7BB0FF79-74E2-484E-A497-20E07878AD60}")]
    public sealed class ExecuteScriptsWithLetterD : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterD() : base('D')
        {
        }
    }

    [TypeGuid("{17564787-3168-4182-B289-CCBDE1F65061}")]
    public sealed class ExecuteScriptsWithLetterE : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterE() : base('E')
        {
        }
    }

    [TypeGuid("{3825A861-F9D0-4331-9AD6-43A595B0AFBB}")]
    public sealed class ExecuteScriptsWithLetterF : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterF() : base('F')
        {
        }
    }

    [TypeGuid("{2143BBF8-F55A-49C0-98E5-3FE778941129}")]
    public sealed class ExecuteScriptsWithLetterG : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterG() : base('G')
        {
        }
    }

    [TypeGuid("{249B3ED3-27F7-4496-AB39-12B016FEC8D8}")]
    public sealed class ExecuteScriptsWithLetterH : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterH() : base('H')
        {
        }
    }

    [TypeGuid("{73582C06-194A-4B08-8619-959262F9A300}")]
    public sealed class ExecuteScriptsWithLetterI : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterI() : base('I')
        {
        }
    }

    [TypeGuid("{A06777C6-89B2-4D6D-811E-451DE294C05A}")]
    public sealed class ExecuteScriptsWithLetterJ : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterJ() : base('J')
        {
        }
    }

    [TypeGuid("{A99D50BF-6251-42D8-9F89-D4943B1E3FC3}")]
    public sealed class ExecuteScriptsWithLetterK : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterK() : base('K')
        {
        }
    }

    [TypeGuid("{0DCC2441-C9E7-4B8A-B587-A28C61FCE62C}")]
    public sealed class ExecuteScriptsWithLetterL : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterL() : base('L')
        {
        }
    }

    [TypeGuid("{3AA57E5F-512F-4326-9870-F8F6B96B614A}")]
    public sealed class ExecuteScriptsWithLetterM : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterM() : base('M')
        {
        }
    }

    [TypeGuid("{91F0712A-BDCF-4FDC-83C5-1EB1D30D9F67}")]
    public sealed class ExecuteScriptsWithLetterN : ExecuteScriptsWithLetter
    {
        /// <summary>
        /// The character passed equals the letter at the end of the class name, in the same way for
        /// every class from A to Z.
        /// </summary>
        public ExecuteScriptsWithLetterN() : base('N')
        {
        }
    }

    [TypeGuid("{302EED2B-8B6B-450B-A8C1-AAD687D5DEB7}")]
    public sealed class ExecuteScriptsWithLetterO : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterO() : base('O')
        {
        }
    }

    [TypeGuid("{C949B815-8B2F-482D-82AF-E694F1C903CF}")]
    public sealed class ExecuteScriptsWithLetterP : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterP() : base('P')
        {
        }
    }

    [TypeGuid("{CB0283CE-18B6-490D-A3B0-E388D1764433}")]
    public sealed class ExecuteScriptsWithLetterQ : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterQ() : base('Q')
        {
        }
    }

    [TypeGuid("{64F7EB08-D9BF-4A70-8A71-121CFCA78A4E}")]
    public sealed class ExecuteScriptsWithLetterR : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterR() : base('R')
        {
        }
    }

    [TypeGuid("{0DAF23A7-BF7B-42BA-BAD8-DF4FF9D18A47}")]
    public sealed class ExecuteScriptsWithLetterS : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterS() : base('S')
        {
        }
    }

    [TypeGuid("{E866085F-4F63-4A17-A24B-03C0ECA1A377}")]
    public sealed class ExecuteScriptsWithLetterT : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterT() : base('T')
        {
        }
    }

    [TypeGuid("{4D8B48E0-5271-4F9F-A4C4-320E09E72BA3}")]
    public sealed class ExecuteScriptsWithLetterU : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterU() : base('U')
        {
        }
    }

    [TypeGuid("{7E5FE1F4-9FAC-4279-9652-643EF2CDF4F7}")]
    public sealed class ExecuteScriptsWithLetterV : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterV() : base('V')
        {
        }
    }

    [TypeGuid("{42D8047D-6171-4F97-975B-0AE0C0EBD005}")]
    public sealed class ExecuteScriptsWithLetterW : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterW() : base('W')
        {
        }
    }

    [TypeGuid("{C245A5AC-AE20-409E-99A1-88520E42D06C}")]
    public sealed class ExecuteScriptsWithLetterX : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterX() : base('X')
        {
        }
    }

    [TypeGuid("{00269903-B2F4-4C74-9516-C59E842CFD04}")]
    public sealed class ExecuteScriptsWithLetterY : ExecuteScriptsWithLetter
    {
        public ExecuteScriptsWithLetterY() : base('Y')
        {
        }
    }

    [TypeGuid("{69FB32FB-62CB-4CE6-9B54-4600C847123A}")]
    public sealed class ExecuteScriptsWithLetterZ : ExecuteScriptsWithLetter
    {
        /// <summary>
        /// Z is the last letter; together with the class below, this gives 27 commands.
        /// </summary>
        public ExecuteScriptsWithLetterZ() : base('Z')
        {
        }
    }

    /// <summary>
    /// This class takes the names that begin with anything other than the letters A to Z.
    /// </summary>
    [TypeGuid("{13B1812B-F8F4-4DC3-9F9E-029A582167AA}")]
    public sealed class ExecuteScriptsWithLetterHash : ExecuteScriptsWithLetter
    {
        /// <summary>
        /// The NUL character, which equals no letter, is what this command hands to the base class,
        /// rather than the "#" sign itself.
        /// </summary>
        public ExecuteScriptsWithLetterHash() : base('\0')
        {
        }
    }
}
