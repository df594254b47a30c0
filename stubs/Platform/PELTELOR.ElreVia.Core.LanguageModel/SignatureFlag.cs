// Stand-in for the host platform: the flags of a compiled signature that its attribute 'signatureflag' sets.
using System;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    [Flags]
    public enum SignatureFlag : long
    {
        /// <summary>Code a visualisation runs.</summary>
        VisuExecute = 0x100,
        /// <summary>Code of a visualisation generated implicitly.</summary>
        ImplicitVisu = 0x200,
        /// <summary>An online change does not count the signature where it did not exist before.</summary>
        InvisibleToOnlineChangeIfNotExists = 0x40000000
    }
}
