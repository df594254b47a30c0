/*
 * Loads OEM device and target constraints from an XML file once, on first use of the singleton,
 * and answers whether a PLC compiler version is allowed for the primary project's PLC. The private
 * constructor reads the file through the XML loader, so OemFilePath must be set before Singleton
 * is first read; later changes to the path do not reload anything. The static queries go from the
 * primary project to its PLC stub, then to its device identification, and take the first target
 * constraint that matches it. A null restricted version means no restriction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper.Devices;
using CodeObject;
using DeviceService;

namespace Evsatro.DiagramEditor.DevicesConstraints
{
    public class OemDeviceConstraints
    {
        /// <summary>
        /// Lazy defers the file load until Singleton is first read and builds the instance only
        /// once.
        /// </summary>
        private static readonly Lazy<OemDeviceConstraints> LazySingleton =
            new Lazy<OemDeviceConstraints>(() => new OemDeviceConstraints());

        /// <summary>
        /// Null until the setter assigns it or the getter caches the customization path.
        /// </summary>
        private static string oemFilePath;

        private OemDeviceConstraints()
        {
            LoadFromOemFile();
        }

        public static OemDeviceConstraints Singleton => LazySingleton.Value;
        
        public static string OemFilePath
        {
            // On the first get, falls back to the customization's OEM path and caches it, so later
            // reads keep that value unless the setter replaces it.
            get => oemFilePath ?? (oemFilePath = CodeBase.Customization.Oem.OemFilePath);
            set => oemFilePath = value;
        }

        public IReadOnlyCollection<IDeviceConstraints> DevicesConstraints { get; private set; }

        public IReadOnlyCollection<TargetConstraints> TargetsConstraints { get; private set; }

        public static bool IsPlcCompilerVersionAvailable(string plcCompilerVersion)
        {
            var restrictedPlcCompilerVersion = GetRestrictedPlcCompilerVersion();
            if (restrictedPlcCompilerVersion == null)
            {
                return true;
            }

            return string.Equals(restrictedPlcCompilerVersion, plcCompilerVersion, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasRestrictedPlcCompilerVersion()
        {
            return GetRestrictedPlcCompilerVersion() != null;
        }

        public static string GetRestrictedPlcCompilerVersion()
        {
            var primaryProject = AP.PrimaryProject;

            // Null here means no primary project, which callers cannot tell apart from a PLC that
            // no target constraint matches.
            return primaryProject == null ? null : GetRestrictedPlcCompilerVersion(CodeBase.DeviceHelper.GetPlcDeviceStub(primaryProject.Handle));
        }

        public static string GetRestrictedPlcCompilerVersion(IMetaObjectStub plcStub)
        {
            return GetRestrictedPlcCompilerVersion(CodeBase.DeviceHelper.GetDeviceIdentification(plcStub));
        }

        public static string GetRestrictedPlcCompilerVersion(IDeviceIdentification plcIdent)
        {
            // The first matching constraint wins, so file order decides between overlapping
            // targets; reading Singleton here triggers the file load if it has not happened yet.
            var matchingConstraint = Singleton
                .TargetsConstraints
                .Where(targetConstraint => targetConstraint.MatchTarget(plcIdent))
                .FirstOrDefault();
            
            return matchingConstraint?.RestrictedCompilerVersion;
        }
        
        /// <summary>
        /// Runs only from the constructor, so both collections are set exactly once from what the
        /// loader produced.
        /// </summary>
        private void LoadFromOemFile()
        {
            var oemXmlLoader = new OemDeviceConstraintsXmlLoader();
            oemXmlLoader.LoadFromOemXml(OemFilePath);
            DevicesConstraints = oemXmlLoader.DevicesConstraints;
            TargetsConstraints = oemXmlLoader.TargetsConstraints;
        }
    }

    /// <summary>
    /// Pairs a target matcher with an optional compiler version restriction.
    /// </summary>
    public class TargetConstraints
    {
        public TargetConstraints(MatchDeviceCriteria matchTarget, string restrictedCompilerVersion)
        {
            if (matchTarget == null)
            {
                throw new ArgumentNullException(nameof(matchTarget));
            }

            if (restrictedCompilerVersion != null && !Version.TryParse(restrictedCompilerVersion, out _))
            {
                throw new ArgumentException("If argument is not null, it must be a valid version.",
                    nameof(restrictedCompilerVersion));
            }

            MatchTarget = matchTarget;
            RestrictedCompilerVersion = restrictedCompilerVersion;
        }

        /// <summary>
        /// Leaves RestrictedCompilerVersion null, so a target matched by this constraint is
        /// unrestricted.
        /// </summary>
        public TargetConstraints(MatchDeviceCriteria matchTarget)
        {
            MatchTarget = matchTarget ?? throw new ArgumentNullException(nameof(matchTarget));
        }

        public MatchDeviceCriteria MatchTarget { get; private set; }
        public string RestrictedCompilerVersion { get; private set; }
    }
}
