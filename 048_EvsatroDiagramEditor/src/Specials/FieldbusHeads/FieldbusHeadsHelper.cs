namespace Evsatro.DiagramEditor.Specials.FieldbusHeads
{
    using CODESYS.Core.ProductIntegration.VariableInstrumentation;

    using CodeBase;
    using CodeBase.Extensions;

    using Specials.GeneratedCode;

    using System;

    using _3S.ElreVia.Actions;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Exceptions;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Projects;
    using _3S.ElreVia.Core.Workspace;
    using _3S.ElreVia.Core.Workspace.Text;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.GlobalVariableObject;
    using _3S.ElreVia.Redundancy;
    using _3S.ElreVia.RedundancyObject;
    using _3S.ElreVia.TextDocument;
    using _3S.ElreVia.TextIntelligence;
    using _3S.ElreVia.XmlObject;
    using System.Xml.XPath;

    using Objects;
    using Evsatro.Devices.DeviceModuleSymbol;
    using Evsatro.Devices.Services;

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
            // Only the exact attribute value "1" counts as running as a controller; a missing or
            // other value, including "0", gives false.
            return DeviceAttributeCache.GetAttributeValue(deviceStub, UseFieldbusHeadAsPlcAttributeName) == UseAsPlc;
        }
    }
}
