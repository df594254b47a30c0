// Stand-in for the host platform: the flags of a signature the compiler reads from the signature
// flag attribute, and of a compiled POU. The stand-in compiles no code, so no number is read.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    [Flags]
    public enum SignatureFlag : long
    {
        None = 0,
        SignatureFlag_pou_internal = 1,
        // The number was chosen.
        FlagStructIoPoint = 2
    }

    [Flags]
    public enum CompiledPOUFlags : long
    {
        None = 0,
        CompiledPOUFlag_hideall = 1
    }
}
