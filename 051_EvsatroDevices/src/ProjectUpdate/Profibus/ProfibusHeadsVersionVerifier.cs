/*
 * Finds the NX5X10 devices under a stub whose firmware revision is at or below a limit, and asks
 * the user whether to go on. The revision is parsed out of each device identification's Version
 * string with a regex. ShowQuestion builds its Yes/No prompt text from the required firmware
 * version.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using CodeObject;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using System.Globalization;
using System.Linq;

using Evsatro.Resources;

namespace Evsatro.Devices.ProjectUpdate.Profibus
{
    public static class ProfibusHeadsVersionVerifier
    {
        private const string RevisionGroup = "Revision";

        /// <summary>
        /// A new Regex is built on each access; it captures four number groups, each separated by
        /// one character, that follow "Revision =" and come before a comma.
        /// </summary>
        private static Regex ProfibusRevision
        {
            get { return new Regex("Revision\\s*=\\s*(?<Revision>[0-9]+.[0-9]+.[0-9]+.[0-9]+),"); }
        }

        private static Version HeadLimitVersion
        {
            get
            {
                return new Version(0, 0, 0, 27);
            }
        }

        private static Version RequiredFirmwareVersion
        {
            get
            {
                return new Version(1, 14, 0, 0);
            }
        }

        public static bool HasOldVersions(IMetaObjectStub referenceStub)
        {
            var profibusHeads = GetNxProfibusHeads(referenceStub);
            if (profibusHeads.Count <= 0)
            {
                return false;
            }

            return profibusHeads
                                .Select(dev => GetProfibusRevision(dev))
                                .Any(ver => ver != null && ver <= HeadLimitVersion);
        }

        public static PromptResult ShowQuestion()
        {
            var message = string.Format(CultureInfo.InvariantCulture, Strings.ProfibusHeadsVersionVerifier_ProjectUpdate, RequiredFirmwareVersion);
            return AP.Engine.MessageService.Prompt(message, PromptChoice.YesNo, PromptResult.Yes);
        }

        private static List<IDeviceObject> GetNxProfibusHeads(IMetaObjectStub referenceStub)
        {
            return referenceStub
                .GetPlcDevicesFrom()
                .Select(stub => stub.To<IDeviceObject>())
                .Where(dev => dev.DeviceIdentification.IsNX5X10())
                .ToList();
        }

        private static Version GetProfibusRevision(IDeviceObject profibusHead)
        {
            var m = ProfibusRevision.Match(profibusHead.DeviceIdentification.Version);
            // Returns null when the pattern does not match, and HasOldVersions skips such heads.
            return (m.Success) ? new Version(m.Groups[RevisionGroup].ToString()) : null;
        }
    }
}
