/*
 * Thirty-two sealed command classes, each with a parameterless constructor that only passes its
 * fixed slot number to AbstractExecuteScript. All of a command's behaviour lies in that base
 * class, which receives the number. Apart from the number, the classes differ only in their
 * TypeGuid attribute. A class copied from one of these needs both a new number and a new guid;
 * otherwise two types share the same TypeGuid or the same slot.
 */
using _3S.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.ScriptEngine
{
    // The configurable script commands: slots 0 to 15 from the program folder's
    // "Script Commands/config.json", 16 to 31 from the one under the common application data.

    [TypeGuid("{5AE7CA63-725E-429E-A682-8D2F30FB32D0}")]
    internal sealed class ExecuteScript0 : AbstractExecuteScript
    {
        /// <summary>
        /// Slot 0, the first slot of the program folder's file. As in every class here, the number
        /// passed to the base equals the number in the class name.
        /// </summary>
        public ExecuteScript0() : base(0)
        {
        }
    }

    [TypeGuid("{4AE0607B-22B3-40DB-91B0-D2888955AA73}")]
    internal sealed class ExecuteScript1 : AbstractExecuteScript
    {
        public ExecuteScript1() : base(1)
        {
        }
    }

    [TypeGuid("{E8169E1E-0ACF-4410-A9CE-88B8DF7C2D0D}")]
    internal sealed class ExecuteScript2 : AbstractExecuteScript
    {
        public ExecuteScript2() : base(2)
        {
        }
    }

    [TypeGuid("{BA628396-D7F3-42CC-8A98-6BB1948096DC}")]
    internal sealed class ExecuteScript3 : AbstractExecuteScript
    {
        public ExecuteScript3() : base(3)
        {
        }
    }

    [TypeGuid("{E8E81ECC-E07F-4ABD-AA0E-05B4A5AF1325}")]
    internal sealed class ExecuteScript4 : AbstractExecuteScript
    {
        public ExecuteScript4() : base(4)
        {
        }
    }

    [TypeGuid("{E526E7B7-A2A4-4FD4-AA8C-2D8218A8E05B}")]
    internal sealed class ExecuteScript5 : AbstractExecuteScript
    {
        public ExecuteScript5() : base(5)
        {
        }
    }

    [TypeGuid("{86F528DA-8E55-4DD1-B28A-F9ECD8F3D69B}")]
    internal sealed class ExecuteScript6 : AbstractExecuteScript
    {
        public ExecuteScript6() : base(6)
        {
        }
    }

    [TypeGuid("{0C782068-93DB-44E5-8A73-923EF9A62CE7}")]
    internal sealed class ExecuteScript7 : AbstractExecuteScript
    {
        public ExecuteScript7() : base(7)
        {
        }
    }

    [TypeGuid("{18B5215A-7B76-47C6-A815-D494284D6B0B}")]
    internal sealed class ExecuteScript8 : AbstractExecuteScript
    {
        public ExecuteScript8() : base(8)
        {
        }
    }

    [TypeGuid("{1410D0F5-6151-4382-943F-A42EBE6AC28A}")]
    internal sealed class ExecuteScript9 : AbstractExecuteScript
    {
        public ExecuteScript9() : base(9)
        {
        }
    }

    /// <summary>
    /// Slot 10. The numbering continues without gaps, so each index from 0 to 31 is served by
    /// exactly one class in this file.
    /// </summary>
    [TypeGuid("{25FFFEF8-023A-420C-9491-B68FBADA7081}")]
    internal sealed class ExecuteScript10 : AbstractExecuteScript
    {
        public ExecuteScript10() : base(10)
        {
        }
    }

    [TypeGuid("{1FCDED82-2555-4D92-8FE6-5F3D5C781515}")]
    internal sealed class ExecuteScript11 : AbstractExecuteScript
    {
        public ExecuteScript11() : base(11)
        {
        }
    }

    [TypeGuid("{2C7D9D1E-B460-4B68-8DE0-9021CC3FAF3F}")]
    internal sealed class ExecuteScript12 : AbstractExecuteScript
    {
        public ExecuteScript12() : base(12)
        {
        }
    }

    [TypeGuid("{FC49A071-43B2-4C07-991C-B41CA133239D}")]
    internal sealed class ExecuteScript13 : AbstractExecuteScript
    {
        public ExecuteScript13() : base(13)
        {
        }
    }

    [TypeGuid("{E1B2CA77-6F0B-421D-99EA-5B7214397F7D}")]
    internal sealed class ExecuteScript14 : AbstractExecuteScript
    {
        public ExecuteScript14() : base(14)
        {
        }
    }

    [TypeGuid("{AD068892-5499-4CB8-B8FC-950B4AA9CB16}")]
    internal sealed class ExecuteScript15 : AbstractExecuteScript
    {
        /// <summary>
        /// Slot 15, the last index that falls in the program folder's range.
        /// </summary>
        public ExecuteScript15() : base(15)
        {
        }
    }

    [TypeGuid("{C2876C48-E105-4E94-A1C9-28F3B81F2FAF}")]
    internal sealed class ExecuteScript16 : AbstractExecuteScript
    {
        /// <summary>
        /// Slot 16, the first index of the range read from the common application data.
        /// </summary>
        public ExecuteScript16() : base(16)
        {
        }
    }

    [TypeGuid("{4D89507C-5BD1-4138-9ACB-A53E61E9BD6C}")]
    internal sealed class ExecuteScript17 : AbstractExecuteScript
    {
        public ExecuteScript17() : base(17)
        {
        }
    }

    [TypeGuid("{0F18E097-8E3C-4A07-8005-7C0740C012FB}")]
    internal sealed class ExecuteScript18 : AbstractExecuteScript
    {
        public ExecuteScript18() : base(18)
        {
        }
    }

    [TypeGuid("{D8D7E7B4-84D3-406A-A407-59E997C4CE62}")]
    internal sealed class ExecuteScript19 : AbstractExecuteScript
    {
        public ExecuteScript19() : base(19)
        {
        }
    }

    [TypeGuid("{68101A8D-8285-4599-80CA-E2A27D4DF993}")]
    internal sealed class ExecuteScript20 : AbstractExecuteScript
    {
        public ExecuteScript20() : base(20)
        {
        }
    }

    [TypeGuid("{FC8A321E-CC93-4282-B8B3-0F9E649B2294}")]
    internal sealed class ExecuteScript21 : AbstractExecuteScript
    {
        public ExecuteScript21() : base(21)
        {
        }
    }

    [TypeGuid("{F1DE84D2-F23B-43A9-AA6B-D2DEE64D6536}")]
    internal sealed class ExecuteScript22 : AbstractExecuteScript
    {
        public ExecuteScript22() : base(22)
        {
        }
    }

    [TypeGuid("{845C1463-C635-47EB-A652-F17E9B8CC3B2}")]
    internal sealed class ExecuteScript23 : AbstractExecuteScript
    {
        public ExecuteScript23() : base(23)
        {
        }
    }

    /// <summary>
    /// Slot 24, within the common application data range. Only the constructor argument links this
    /// class to its slot, so changing that argument moves the command to another slot.
    /// </summary>
    [TypeGuid("{C176106E-88CB-467F-AC3E-69CF7893C603}")]
    internal sealed class ExecuteScript24 : AbstractExecuteScript
    {
        public ExecuteScript24() : base(24)
        {
        }
    }

    [TypeGuid("{A33F6579-B071-4568-ABF1-166DF44A08F1}")]
    internal sealed class ExecuteScript25 : AbstractExecuteScript
    {
        public ExecuteScript25() : base(25)
        {
        }
    }

    [TypeGuid("{B9D8D656-852F-4E30-8D2D-1362B9168018}")]
    internal sealed class ExecuteScript26 : AbstractExecuteScript
    {
        public ExecuteScript26() : base(26)
        {
        }
    }

    [TypeGuid("{59EC602E-66EF-4CCB-B7D7-595B85AC53E0}")]
    internal sealed class ExecuteScript27 : AbstractExecuteScript
    {
        public ExecuteScript27() : base(27)
        {
        }
    }

    [TypeGuid("{3279C0FC-BD65-486A-810B-B25306D42DAE}")]
    internal sealed class ExecuteScript28 : AbstractExecuteScript
    {
        public ExecuteScript28() : base(28)
        {
        }
    }

    [TypeGuid("{1CE38E96-C57A-41E3-A5AD-A2AC7BC54C48}")]
    internal sealed class ExecuteScript29 : AbstractExecuteScript
    {
        public ExecuteScript29() : base(29)
        {
        }
    }

    [TypeGuid("{BF21CA66-C376-4DCB-8269-157B28BAE47E}")]
    internal sealed class ExecuteScript30 : AbstractExecuteScript
    {
        public ExecuteScript30() : base(30)
        {
        }
    }

    [TypeGuid("{36281A59-EA6D-4203-9825-D88A982226EC}")]
    internal sealed class ExecuteScript31 : AbstractExecuteScript
    {
        /// <summary>
        /// Slot 31, the highest index served by any class here.
        /// </summary>
        public ExecuteScript31() : base(31)
        {
        }
    }
}
