/*
 * Reports an error on the active application's POU named ActivePrg when any variable in its
 * precompiled signature carries the Temp flag. It finds the application, then that POU, then the
 * application's precompile context, and scans the signature's full variable list. Any number of
 * matching variables raises just one error.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Resources;

namespace Evsatro.Devices.Redundancy.Verifiers
{
    internal static class VarTempVerifier
    {
        public static void Verify(IVerifier verifier)
        {
            IMetaObjectStub app = CodeObject.Finder.GetActiveApplication(AP.PrimaryProject);
            IMetaObjectStub activePrgPou = CodeObject.Finder.GetPouFrom(app, "ActivePrg");
            ICompileContextCommon common = AP.Deps.LanguageModelMgr.GetPrecompileContext(app.ObjectGuid);
            IEnumerable<IVariable> activePrgSignature = common.GetSignature(activePrgPou.ObjectGuid).All;
			bool isAnyOtherVariableVarTemp = activePrgSignature.Where(v => v.HasFlag(VarFlag.Temp)).Any();
			if (isAnyOtherVariableVarTemp)
            {
                verifier.NotifyError(activePrgPou.ObjectGuid, Strings.NX4010Data_ActivePrgNoVAR_TEMP);
            }
        }
    }
}
