/*
 * Turns the update command's arguments into an IUpdateContext. The constructor parses device id,
 * version, profile and the no-UI flag, finds a matching device description, and creates a finder
 * and a CacheManager from the active application. Create reuses that state on each call.
 * CreateWithUpdatedFinder builds a new finder first but keeps the cache made at construction.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.DeviceObject;
using CommunityToolkit.Diagnostics;

namespace ProjectUpdate
{
    public class UpdateContextFactory
    {
        private class ParsedUpdateArgs
        {
            public string DeviceId
            {
                get;
                set;
            }

            public string DeviceVersion
            {
                get;
                set;
            }

            public string Profile
            {
                get;
                set;
            }

            public bool IsNoUI
            {
                get;
                set;
            }
        }
        private ParsedUpdateArgs parsedArgs;
        private IDeviceDescription newPlcDescription;
        private CacheManager cacheManager;
        private CdsObjectsHelper.Objects.IFinder finder;

        public UpdateContextFactory(string[] args)
        {
            Guard.IsNotNull(args, nameof(args));
            ParseAndSetupContext(args);
        }
        public IUpdateContext Create()
        {
            return new UpdateContext(parsedArgs.IsNoUI, newPlcDescription, parsedArgs.Profile, finder, cacheManager);
        }

        public IUpdateContext CreateWithUpdatedFinder()
        {
            // Only the finder is rebuilt; the cache still holds objects from the devices found
            // when the factory was built.
            finder = AP.Deps.FinderFactory.CreateFromActiveApplication();
            return Create();
        }

        private void ParseAndSetupContext(string[] args)
        {
            parsedArgs = ParseArgs(args);
            newPlcDescription = GetDeviceDescription();
            finder = AP.Deps.FinderFactory.CreateFromActiveApplication();
            cacheManager = new CacheManager(finder.GetAllDevicesAndConnectors(), AP.Deps.ObjectMgr);
        }

        private ParsedUpdateArgs ParseArgs(string[] args)
        {
            // At least three arguments are required. For example {"ID1", "1.0", "ProfileA",
            // "NOUI"} gives DeviceId ID1, version 1.0, profile ProfileA and IsNoUI true. "noui" is
            // matched in any position and in any case.
            if (args == null || args.Length < 3)
            {
                throw new BatchTooFewArgumentsException(args, 0, 2);
            }

            return new ParsedUpdateArgs
            {
                DeviceId = args[0],
                DeviceVersion = args[1],
                Profile = args[2],
                IsNoUI = args.Contains("noui", StringComparer.OrdinalIgnoreCase)
            };
        }

        private IDeviceDescription GetDeviceDescription()
        {
            var id = parsedArgs.DeviceId;
            var version = parsedArgs.DeviceVersion;
            // The first device whose id matches wins. A null version matches any version. When no
            // device matches, the result is null and Create passes that null into the context.
            return AP.Deps.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>().FirstOrDefault(d => d.DeviceIdentification.Id == id && (version == null || d.DeviceIdentification.Version == version));
        }
    }
}
