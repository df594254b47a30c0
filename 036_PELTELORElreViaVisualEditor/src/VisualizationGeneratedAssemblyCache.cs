using PELTELOR.ElreVia.ConvertedIECCode;
using PELTELOR.ElreVia.VisuGenerated;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;


namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Caches the assemblies that provide the code for a given <see cref="IVisualizationProfile.Name">profile</see>. 
    /// Plus, this class caches instances of the assembly's <see cref="IGeneratedAssemblyAccess"/> definition for 
    /// that profile.
    /// </summary>
    /// <remarks>
    /// As an extension point (<see cref="IVisualizationProfile2.IsExtensionPoint"/>) actually is a kind of implicit 
    /// profile only, this class treats extension points just like normal profiles. Thus, there's only one assembly
    /// or one <see cref="IGeneratedAssemblyAccess">GeneratedAssemblyAccess</see> returned for a given extension
    /// point (or the information there is missing if the assembly is missing). In contrast, an implementation of
    /// the extension point has its own caching as of HandlerManager caching.
    /// </remarks>
    public class VisualizationGeneratedAssemblyCache
    {
        /// <summary>
        /// Lazily created without locking, same as the loader.
        /// </summary>
        private static VisualizationGeneratedAssemblyCache s_singleton;

        /// <summary>
        /// Keys are a pair of an empty string and the lower-cased profile name, so lookups ignore
        /// case.
        /// </summary>
        private Dictionary<KeyValuePair<string, string>, Assembly> _dictAssemblyCache = 
            new Dictionary<KeyValuePair<String, String>, Assembly>();

        private Dictionary<KeyValuePair<string, string>, IGeneratedAssemblyAccess> _dictProfileAccessCache =
            new Dictionary<KeyValuePair<string, string>, IGeneratedAssemblyAccess>();

        /// <summary>
        /// Extension entries are keyed by the base profile assembly's CodeBase and the extension
        /// name, not by the profile name.
        /// </summary>
        private Dictionary<ExtensionKey, IGeneratedAssemblyAccess> _dictExtensionAccessCache =
            new Dictionary<ExtensionKey, IGeneratedAssemblyAccess>();

        /// <summary>
        /// Create a new VisualizationGeneratedAssemblyCache. This constructor is meant for internal use 
        /// (only) and normal consumers do not need it as they can use the <see cref="Singleton"/>.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws <c>InvalidOperationException</c>
        /// if a singleton already exists.</exception>
        private VisualizationGeneratedAssemblyCache()
        {
            if(s_singleton != null)
            {
                throw new System.InvalidOperationException("This constructor is for internal use only. " + 
                    "Please use the VisualizationGeneratedAssemblyCache.Singleton property instead.");
            }
        }


        /// <summary>
        /// Singleton object of this class.
        /// </summary>
        public static VisualizationGeneratedAssemblyCache Singleton
        {
            get
            {
                if (s_singleton == null)
                {
                    s_singleton = new VisualizationGeneratedAssemblyCache();
                }
                return s_singleton;                
            }
        }

 
        /// <summary>
        /// Returns the <see cref="IGeneratedAssemblyAccess">assembly access</see> for the profile 
        /// being passed in, if applicable.
        /// </summary>
        /// <param name="stProfile">The name of the profile. Must not be <c>null</c>.</param>
        /// <returns>A reference to the assembly access, or <c>null</c> if it doesn't exist in 
        /// cache.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="stProfile"/> is <c>null</c>.</exception>
        public IGeneratedAssemblyAccess GetAssemblyAccess(string stProfile)
        {
            if (stProfile == null)
            {
                throw new System.ArgumentNullException("stProfile");
            }

            IGeneratedAssemblyAccess assemblyAccess;
            _dictProfileAccessCache.TryGetValue(GetProfileKey(stProfile), out assemblyAccess);
            return assemblyAccess;
        }


        /// <summary>
        /// Returns the <see cref="IGeneratedAssemblyAccess">assembly access</see> for the specified 
        /// extension to the specified profile, if applicable.
        /// </summary>
        /// <param name="extensionProfileName">The name of the extension profile. Must not be <c>null</c>.</param>
        /// <param name="profileName">The name of the profile. Must not be <c>null</c>.</param>
        /// <returns>A reference to the assembly access, or <c>null</c> if it doesn't exist in 
        /// cache.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="profileName"/> is <c>null</c>.</exception>
        public IGeneratedAssemblyAccess GetExtensionAssemblyAccess(string extensionProfileName, string profileName)
        {
            if (GetAssembly(profileName) == null)
            {
                return null;
            }
            IGeneratedAssemblyAccess assemblyAccess;
            _dictExtensionAccessCache.TryGetValue(GetExtensionKey(extensionProfileName, profileName), out assemblyAccess);
            return assemblyAccess;
        }

        
        /// <summary>
        /// Returns the specified assembly.
        /// </summary>
        /// <param name="stProfile">The name of the profile. Must not be <c>null</c>.</param>
        /// <returns>A reference to the assembly, or <c>null</c> if it doesn't exist.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="stProfile"/> is <c>null</c>.</exception>
        public Assembly GetAssembly(string stProfile)
        {
            if (stProfile == null)
            {
                throw new System.ArgumentNullException("stProfile");
            }

            Assembly assembly;
            _dictAssemblyCache.TryGetValue(GetProfileKey(stProfile), out assembly);
            return assembly;
        }


        /// <summary>
        /// Loads an assembly file and returns its <see cref="IGeneratedAssemblyAccess">assembly access</see>.
        /// </summary>
        /// <param name="stProfile">The name of the profile.  Must not be <c>null</c>.</param>
        /// <param name="assembly">The assembly to set.</param>
        /// <param name="profileNameIfExtension">Non-<c>null</c> iff specified <paramref name="assembly"/>
        /// contains an extended version of the specified <paramref name="stProfile">base profile</paramref>.</param>
        /// <returns>A reference to the new assembly access or <c>null</c> if the assembly is
        /// <c>null</c> or does not contain a valid <see cref="IGeneratedAssemblyAccess">assembly 
        /// access</see>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="stProfile"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="assembly"/> is <c>null</c>.</exception>
        /// <exception cref="GeneratedAssemblyLoadingFailedException">Thrown if there's a problem 
        ///		with loading the assembly; see exception details for more information.</exception>
        public IGeneratedAssemblyAccess SetAssembly(string stProfile, Assembly assembly, string profileNameIfExtension)
        {
            try
            {
                if (stProfile == null)
                {
                    throw new ArgumentNullException("stProfile");
                }
                if (assembly == null)
                {
                    throw new ArgumentNullException("assembly");
                }
                // With an extension, the access type name ends with the extension name, e.g.
                // "…AssemblyAccessMyExt"; without one there is no suffix.
                string profileSuffix = string.Empty;
                if (profileNameIfExtension != null)
                {
                    profileSuffix = stProfile; // In this case, the parameter contains the extension profile name
                }

                Type accessType = assembly.GetType("PELTELOR.ElreVia.VisuGenerated.AssemblyAccess" + profileSuffix, false);
                if (accessType == null)
                {
                    throw new GeneratedAssemblyLoadingFailedException(assembly.CodeBase, Strings.IntegratedVisu_AccessTypeMissing);
                }
                
                ConstructorInfo accessConstructor = accessType.GetConstructor(new Type[0]);
                if (accessConstructor == null)
                {
                    throw new GeneratedAssemblyLoadingFailedException(assembly.CodeBase, Strings.IntegratedVisu_AccessTypeNoEmptyConstructor);
                }

                // The access type must implement IGeneratedAssemblyAccess; otherwise the
                // InvalidCastException is rewrapped below.
                IGeneratedAssemblyAccess result = (IGeneratedAssemblyAccess)accessConstructor.Invoke(new object[0]);

                KeyValuePair<string, string> profileKey = GetProfileKey(stProfile);
                // The assembly is cached under stProfile even for extensions, where stProfile
                // holds the extension name, so GetAssembly also finds extension assemblies.
                _dictAssemblyCache[profileKey] = assembly;
                if (profileNameIfExtension != null)
                {
                    // GetExtensionKey needs the base profile's assembly already in the cache, so
                    // the base profile must be set before its extensions.
                    _dictExtensionAccessCache[GetExtensionKey(stProfile, profileNameIfExtension)] = result;
                }
                else
                {
                    _dictProfileAccessCache[profileKey] = result;
                }
                return result;
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (GeneratedAssemblyLoadingFailedException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new GeneratedAssemblyLoadingFailedException(assembly.CodeBase, e.Message);
            }
        }

        private KeyValuePair<string, string> GetProfileKey(string stProfile)
        {
            Debug.Assert(stProfile != null);
            return new KeyValuePair<string, string>("", stProfile.ToLowerInvariant());
        }


        private ExtensionKey GetExtensionKey(string extensionName, string profileName)
        {
            Debug.Assert(extensionName != null, "extensionName != null");
            Debug.Assert(profileName != null, "profileName != null");
            Assembly profileAssembly = GetAssembly(profileName);
            Debug.Assert(profileName != null, "profileName != null");
            // Keying by CodeBase means a reloaded base assembly from a new path starts a new set
            // of extension entries.
            return new ExtensionKey(profileName, profileAssembly.CodeBase, extensionName);
        }


        [DebuggerDisplay("Profile {_profileNameForDebugging}, Extension {_extensionName}")]
        private class ExtensionKey
        {
            private string _profileCodeBase;
            private string _extensionName;
            private string _profileNameForDebugging;


            internal ExtensionKey(string profileName, string profileCodeBase, string extensionName)
            {
                Debug.Assert(profileName != null, "profileName != null");
                Debug.Assert(profileCodeBase != null, "profileCodeBase != null");
                Debug.Assert(extensionName != null, "extensionName != null");
                _profileNameForDebugging = profileName;
                _profileCodeBase = profileCodeBase;
                _extensionName = extensionName;
            }

            /// <summary>
            /// Case-insensitive value.
            /// </summary>
            internal string ProfileCodeBase
            {
                get
                {
                    return _profileCodeBase;
                }
            }

            /// <summary>
            /// Lower-cases both parts before hashing so the hash agrees with the case-insensitive
            /// Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return _profileCodeBase.ToLowerInvariant().GetHashCode() ^ _extensionName.ToLowerInvariant().GetHashCode();
            }


            public override bool Equals(object obj)
            {
                ExtensionKey other = obj as ExtensionKey;
                if(other == null)
                {
                    return false;
                }

                // Only CodeBase and extension name are compared; the profile name is kept only for
                // debugging output.
                return _profileCodeBase.Equals(other._profileCodeBase, StringComparison.OrdinalIgnoreCase) &&
            		_extensionName.Equals(other._extensionName, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
