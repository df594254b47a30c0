using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;
using PELTELOR.ElreVia.VisuGenerated;
using System;
using System.Diagnostics;
using System.Reflection;


namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Loads the assemblies that provide the code for a given <see cref="IVisualizationProfile.Name">profile</see>.
    /// </summary>
    public class VisualizationGeneratedAssemblyLoader
    {
        /// <summary>
        /// Lazily created without locking, so concurrent first access from several threads could
        /// create two loaders.
        /// </summary>
        private static VisualizationGeneratedAssemblyLoader s_singleton;


        /// <summary>
        /// Create a new VisualizationGeneratedAssemblyLoader. This constructor is meant for internal use 
        /// (only) and normal consumers do not need it as they can use the <see cref="Singleton"/>.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws <c>InvalidOperationException</c>
        /// if a singleton already exists.</exception>
        public VisualizationGeneratedAssemblyLoader()
        {
            if(s_singleton != null)
            {
                throw new System.InvalidOperationException("This constructor is for internal use only. " + 
                    "Please use the VisualizationGeneratedAssemblyLoader.Singleton property instead.");
            }

            // Registers the resolver for the whole AppDomain; the handler is never removed, so the
            // instance stays registered for the process lifetime.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }


        private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only assembly names starting with "visualelements" are handled; returning null lets
            // other resolvers try.
            if(! args.Name.ToLowerInvariant().StartsWith("visualelements"))
            {
                return null;
            }
            
            IVisualizationProfile profile = APEnvironment.VisualProfileMgr.ActiveProfile;
            if(profile != null)
            {
                // Resolves to the cached assembly of the active profile; if SetAssembly has not
                // been called for it yet, the result is null and the load fails.
                return VisualizationGeneratedAssemblyCache.Singleton.GetAssembly(profile.Name);
            }

            return null;
        }


        /// <summary>
        /// Singleton object of this class.
        /// </summary>
        public static VisualizationGeneratedAssemblyLoader Singleton
        {
            get
            {
                if (s_singleton == null)
                {
                    s_singleton = new VisualizationGeneratedAssemblyLoader();
                }
                return s_singleton;                
            }
        }


        /// <summary>
        /// Loads the assembly for the given profile.
        /// </summary>
        /// <param name="profile">The profile to load the assembly for. Must not be <c>null</c>.</param>
        /// <returns>The loaded assembly.</returns>
        /// <exception cref="GeneratedAssemblyLoadingFailedException">Thrown if <paramref name="profile"/> is null, if the profile
        ///   claims it doesn't have an associated assembly, or if there's a problem while loading the assembly file. This does not include
        ///   deserialization issues that occur on 'normal' use of the assembly as the deserialization may occur at a much later time. Such an issue is much
        ///   more fundamental than just a problem while loading the assembly file.</exception>
        public Assembly LoadGeneratedAssembly(IVisualizationProfile profile)
        {
            // The catch block reports fileName, so it must already have a value before anything
            // can throw.
            string fileName = string.Empty; // Initialized in case we hit the catch block before it gets meaningful.

            try
            {
                if (profile == null)
                {
                    throw new ArgumentNullException("profile");
                }

                IVisualizationProfile2 profileV2 = profile as IVisualizationProfile2;
                // Any input that is not IVisualizationProfile2, including null, fails here, so
                // profileV2 is non-null afterwards.
                if (!(profile is IVisualizationProfile2))
                {
                    throw new ArgumentException("Implementation of IVisualizationProfile2 required", "profile");
                }

                IRepositoryProfile repositoryProfile = profileV2.RepositoryProfile;
                if (repositoryProfile == null)
                {
                    throw new Exception("Invalid profile; no RepositoryProfile returned");
                }
                IRepositoryContent2 repositoryContent = repositoryProfile.Content;
                if (repositoryContent == null)
                {
                    throw new Exception("Invalid profile; no RepositoryContent returned");
                }

                fileName = repositoryContent.ContentAssembly;
                if (fileName == null)
                {
                    // Reset so the wrapping exception reports an empty file name rather than null.
                    fileName = string.Empty;
                    throw new GeneratedAssemblyNotLoadedDueToOldProfileException(profile.Name);
                }

                // Extension assemblies are loaded from a fresh temporary copy, so the original
                // file stays unlocked and each load gets a distinct path.
                if (profile is IVisualizationExtension)
                {
                    fileName = GetEffectiveFileNameForLoading(fileName);
                }
                Trace.WriteLine(string.Format("Loading visualization assembly for profile '{0}' from '{1}'", profile.Name, fileName));
                // LoadFile loads by exact path, so two different copies of the same assembly load
                // as separate assemblies.
                return Assembly.LoadFile(fileName);
            }
            catch (Exception ex)
            {
                // Every failure, including argument errors, is wrapped into
                // GeneratedAssemblyLoadingFailedException.
                throw new GeneratedAssemblyLoadingFailedException(fileName, ex);
            }
        }

        private string GetEffectiveFileNameForLoading(string stPath)
        {
            // A new GUID per call keeps the temporary file names from colliding.
            string stTempfile = APEnvironment.Engine.TemporaryFileService.GetTempFile("visugeneratedassembly_" + Guid.NewGuid().ToString(), "dll");
            Debug.Assert(stTempfile != null, "tempFile != null");
            AuthFile.Copy(stPath, stTempfile, true);
            return stTempfile;
        }

    }
}
