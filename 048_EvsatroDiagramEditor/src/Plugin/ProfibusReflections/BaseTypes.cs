/*
 * Holds IEC elementary type names as shared string fields so that callers use one spelling. The
 * class is abstract with a protected constructor, so it only serves as a holder for these static
 * fields and is never instantiated directly.
 */
#region Using Directives

using System;

using _3S.ElreVia.Core.LanguageModel;

using CoreConstants = _3S.ElreVia.Core.Constants;
using _3S.ElreVia.Core;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal abstract class BaseTypes
    {
        protected BaseTypes()
        { }

        public static readonly string Array = "ARRAY";
        public static readonly string Bit = "BIT";
        public static readonly string Bool = "BOOL";
        public static readonly string Byte = "BYTE";
        public static readonly string DInt = "DINT";
        public static readonly string DWord = "DWORD";
        public static readonly string Int = "INT";
        public static readonly string Real = "REAL";
        public static readonly string SInt = "SINT";
        public static readonly string String = "STRING";
        public static readonly string UDInt = "UDINT";
        public static readonly string UInt = "UINT";
        public static readonly string USInt = "USINT";
        public static readonly string Word = "WORD";
    }
}
