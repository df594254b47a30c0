/*
 * Prepares the primary project for the newest compiler. It keeps the active visualization profile
 * or picks one, then switches to the highest compiler version in the filtered list. It then clears
 * a language model and copies the serialized global options into the project's workspace object.
 * The options are copied after the version switch, so the stored bytes reflect the new setting.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.VisualElemRepository.Profiles;
using CodeBase.Extensions;
using CodeBase.Guids;
using System;
using System.IO;
using System.Linq;

namespace Evsatro.Devices
{
    /// <summary>
    /// Helper for update compiler version and visualization profile.
    /// </summary>
    public static class CompilerVersionHelper
    {
        /// <summary>
        /// Update the compiler version and visualization profile.
        /// </summary>
        [Obsolete("MULTI-TARGET. Don't use. A new method will be needed. RESOLVER NA HORA.")]
        public static void UpdateCompilerVersionAndVisualizationProfile(IProject project)
        {
            IVisualizationProfileManager visProfManager = AP.VisualizationProfileMgr;
            // With no available profiles the profile manager is left untouched.
            if (visProfManager.AvailableProfiles.Any())
            {
                // An existing active profile is kept; only a missing one is replaced by the first
                // available profile.
                visProfManager.ActiveProfile = (visProfManager.ActiveProfile != null) ? visProfManager.ActiveProfile : visProfManager.AvailableProfiles.FirstOrDefault();
            }

            Version compilerVersion = AP.CompilerVersionMgr.AvailableCompilerVersionsOEMFilteredNotReplaced.Max();          
            AP.CompilerVersionMgr.SetCompilerVersion(compilerVersion);
            CodeBase.Helper.CodesysHelper.ClearLanguageModel();
            using (MemoryStream ms = new MemoryStream())
            {
                // The whole option tree is written into the memory stream, which then holds the
                // bytes copied into the workspace.
                AP.OptionStorage.Save(_3S.ElreVia.Core.Options.OptionRoot.ForSerialization_DoNotUseInProgramCode, ms);
                var workspace = (_3S.ElreVia.WorkspaceObject.IWorkspaceObject)AP.ObjectMgr.GetObjectToModify(project.Handle, ObjectGuids.WorkspaceObjectGuid).Object;
                workspace.OptionData = ms.ToArray();
                // Saves the workspace object after its option bytes are replaced.
                workspace.MetaObject.Save(true, null);
            }
        }
    }
}
