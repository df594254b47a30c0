/*
 * Before compilation, adds a warning on the task named "MainTask" when any POU it calls has a name
 * other than "MainPrg". The check is skipped when the OEM customization flag is set, when the PLC
 * device is not a device target, or when no such task exists.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Verifications;
using CodeObject;
using Evsatro.Utilities;
using System.Linq;
using static Evsatro.DiagramEditor.AP;
using _3S.ElreVia.Core.Messages;

namespace Evsatro.DiagramEditor.Verifications.MainTask
{
    using IVerifyContext = CdsObjectsHelper.Verifications.IVerifyContext;
    [TypeGuid("{56E817D4-4FE7-46D0-9F4F-54E307737821}")]
    public sealed class MainTaskVerifier : IOnBeforeCompileVerifier
    {
        public void VerifyBeforeCompile(IVerifyContext context)
        {
            bool isBELicense = ProductOEMCustomization.IsWelderaElectronics;

            bool isDeviceTarget = AP.NextoSystem.Looks.Target.IsDevice(context.Finder.PlcDeviceStub);

            if (isBELicense || !isDeviceTarget)
                return;

            ITaskObject mainTask = context.Finder.GetTask("MainTask").To<ITaskObject>();

            if (mainTask == null)
                return;

            VerifyPouCalls(mainTask, context);
        }
        public void VerifyPouCalls(ITaskObject mainTask, IVerifyContext context)
        {
            // An empty POU list raises no warning, and one warning is added however many other
            // POUs are found.
            bool invalidProgramAdded = mainTask.POUs.Cast<IPouObject>().Any(pou => pou.Name != "MainPrg");

            if (invalidProgramAdded)
                context.Messager.Add(ObjectRef.ToObjectRef(mainTask), Severity.Warning, Strings.MainTaskPouCallsError);
        }
    }
}
