/*
 * Brings a project's visualization profile and compiler version into line with the host's lists,
 * then writes the current option storage into the project's workspace object. The options are
 * serialized only after the profile, compiler and language-model steps have run.
 */
using System;
using System.Linq;
using System.IO;
using _3S.ElreVia.Core;
using CodeBase.Helper;

namespace Evsatro.Devices
{
    using CodeBase.Guids;
    using CodeBase.Extensions;

    public static class CompilerVersionHelper
    {
        [Obsolete("MULTI-TARGET. Don't use. A new method will be needed. RESOLVER NA HORA.")]
        public static void UpdateCompilerVersionAndVisualizationProfile(IProject project)
        {
            var visualizationProfileManager = AP.Deps.VisualizationProfileMgr;

            if (visualizationProfileManager.AvailableProfiles.Any())
            {
                // An existing active profile is kept. The first available profile becomes active
                // only when none is set, and with no available profiles the active profile is left
                // alone.
                visualizationProfileManager.ActiveProfile = visualizationProfileManager.ActiveProfile != null
                    ? visualizationProfileManager.ActiveProfile
                    : visualizationProfileManager.AvailableProfiles.FirstOrDefault();
            }

            Version version = AP.Deps.CompilerVersionMgr.AvailableCompilerVersionsOEMFilteredNotReplaced.Max();
            AP.Deps.CompilerVersionMgr.SetCompilerVersion(version);

            CodesysHelper.ClearLanguageModel();
                
            // Update OptionSettings in WorkspaceObject          
            using (var memoryStream = new MemoryStream())
            {
                AP.Deps.OptionStorage.Save((_3S.ElreVia.Core.Options.OptionRoot)0, memoryStream);
                var wso = (IWorkspaceObject)AP.Deps.ObjectMgr.GetObjectToModify(project.Handle, ObjectGuids.WorkspaceObjectGuid).Object;
                wso.OptionData = memoryStream.ToArray();
                wso.MetaObject.Save(true);
            }
        }
    }
}
