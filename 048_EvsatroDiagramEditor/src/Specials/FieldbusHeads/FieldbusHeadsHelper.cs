/*
 * Tells whether a device is set to act as a PLC rather than as a fieldbus head. It reads one
 * device attribute through a shared static cache.
 */
namespace Evsatro.DiagramEditor.Specials.FieldbusHeads
{
    using CodeBase;
    using CodeBase.Extensions;

    using System;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.Redundancy;
    using _3S.ElreVia.TextDocument;
    using System.Xml.XPath;

    using Objects;

    public static class FieldbusHeadsHelper
    {
        private static readonly DeviceAttributeCache DeviceAttributeCache = new DeviceAttributeCache();

        public const string UseFieldbusHeadAsPlcAttributeName = "mastertool:use_fieldbushead_as_plc";
        public const string UseAsPlc = "1";
        public const string UseAsFieldbusHead = "0";

        /// <summary>
        /// MULTI-TARGET. Rename it as IsFieldbusHeadAsPlc.
        /// </summary>
        [Obsolete("MULTI-TARGET. Rename it as IsFieldbusHeadAsPlc.")]
        public static bool HasFieldbusHeadAsPlc(IMetaObjectStub deviceStub)
        {
            // The comparison is plain string equality, so only "1" yields true; "0", null or any
            // other text yields false.
            return DeviceAttributeCache.GetAttributeValue(deviceStub, UseFieldbusHeadAsPlcAttributeName) == UseAsPlc;
        }
    }
}
