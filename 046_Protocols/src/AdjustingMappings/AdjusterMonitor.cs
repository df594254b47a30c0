/*
 * Before each compile, creates the generated mapping code for the application being compiled.
 * OnAllSystemInstancesAvailable hooks the BeforeCompile event, and each event rebuilds the
 * providers. A pass finds the application's PLC device and asks every registered mapping adjuster
 * factory for an adjuster. For each stub from GetPlcDevicesFrom, it registers an AdjusterProvider
 * when some adjuster returns arguments for that stub. The fragment guids of each device are kept
 * between passes.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using CdsObjectsHelper;
using CodeObject;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;

namespace Protocols.AdjustingMappings
{
    [TypeGuid("{05589308-300e-4467-9fbd-f9588c75bed9}")]
    [SystemInterface("Protocols.AdjustingMappings.AdjusterMonitor")]
    internal sealed class AdjusterMonitor : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Maps a device object guid to the guids of its generated function and global variable
        /// list. A device that is compiled again gets the same guids. The whole map is replaced at
        /// the end of each pass, so devices that no longer produce arguments drop out.
        /// </summary>
        private Dictionary<System.Guid, Dictionary<Operator, System.Guid>> languageModelGuids = new Dictionary<System.Guid, Dictionary<Operator, System.Guid>>();

        #region ISystemInstanceRequiresInitialization Members

        public void OnAllSystemInstancesAvailable()
        {
            // Nothing is generated before this subscription exists.
            AP.Deps.EventMgr.BeforeCompile += OnLanguageModelMgrBeforeCompile;
        }

        #endregion

        private void OnLanguageModelMgrBeforeCompile(object sender, CompileEventArgs e)
        {
            AddLanguageModelProvider(e.ApplicationGuid);
        }

        private void AddLanguageModelProvider(System.Guid applicationGuid)
        {
            var applicationStub = AP.PrimaryProject.ToStub(applicationGuid);
            var plcStub = applicationStub.GetPlcDeviceFrom();

            // Factories that return null for this PLC are dropped.
            var adjusters = AP.Deps.MappingAdjusterFactories.Select(f => f.CreateFromReference(plcStub)).Where(f => f != null).ToArray();

            var newLanguageModelGuids = new Dictionary<System.Guid, Dictionary<Operator, System.Guid>>();

            foreach (var stub in plcStub.GetPlcDevicesFrom())
            {
                // The first adjuster with non-null arguments wins, so factory order decides.
                // FirstOrDefault stops the lazy Select early, so later adjusters are not asked.
                var arguments = adjusters.Select(a => a.CreatesMappingAdjustArguments(stub)).Where(r => r != null).FirstOrDefault();
                if (arguments != null)
                {
                    var stubGuid = stub.ObjectGuid;
                    Dictionary<Operator, System.Guid> guids;
                    // A fresh pair of guids is made only for a device not seen in the previous
                    // pass.
                    if (!languageModelGuids.TryGetValue(stubGuid, out guids))
                    {
                        guids = new Dictionary<Operator, System.Guid>
                        {
                            { Operator.FunctionDeclarationVariableMapperFragment, System.Guid.NewGuid() },
                            { Operator.GlobalVariableListMapperFragment, System.Guid.NewGuid() },
                        };
                    }

                    var lmProvider = new AdjusterProvider(plcStub, applicationGuid, stub, arguments, guids);
                    AP.Deps.LanguageModelMgr.PutLanguageModel(lmProvider, true);
                    newLanguageModelGuids[stubGuid] = guids;
                }
            }

            // Devices not visited in this pass are forgotten here.
            languageModelGuids = newLanguageModelGuids;
        }
    }
}
