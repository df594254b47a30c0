/*
 * Decides where a Configuration and Consumption object may be created: only under an application
 * of a target PLC device that has none yet, and never with children or embedded objects.
 */
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using System;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
    internal static class ConfigAndConsumptionCommon
    {
        private static string _defaultName = @"Configuration and Consumption";
        public static string DefaultName { get { return _defaultName; } }
        public static readonly Guid DefaultNameSpace = new Guid("{708C6312-7BF8-44DB-815E-0650F214B263}");
        public static readonly Type Type = typeof(ConfigAndConsumptionObject);

        // Compatibility methods
        public static bool AcceptsParentObject(IObject parentObject)
        {
            if (!(parentObject is IApplicationObject))
                return false;

            // The test is made on the PLC device that owns the application, which is found through
            // the parent's stub.
            var plcDevice = Finder.GetPlcDeviceFrom(Stubber.ToStub(parentObject));
            if (!(AP.NextoSystem.Looks.Target.IsDevice(plcDevice)))
                return false;

            // A found object means the device already has one, so the parent is refused.
            return Finder.GetApplicationChildFrom<ConfigAndConsumptionObject>(plcDevice) == null ? true : false;
        }

        public static bool AcceptsChildObject(Type childObjectType)
        {
            return false;
        }

        public static bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return (Type.IsAssignableFrom(objectType) && embeddedObjectTypes.Length == 0);
        }
    }
}
