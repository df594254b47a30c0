/*
 * Holds the shared rules for configuration-and-consumption objects: which object type a factory or
 * editor accepts, and whether a parent may receive a new one. The parent check reads the project
 * through the parent's meta object and counts the objects already created there, so a new one is
 * refused once the project holds one.
 */
using System;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.ConfigAndConsumption
{
    internal static class ConfigAndConsumptionCommon
    {
        #region Static Fields
        public static readonly Guid DefaultNameSpace = new Guid("{708C6312-7BF8-44DB-815E-0650F214B263}");
        public static readonly Type Type = typeof (ConfigAndConsumptionObject);
        private static string _defaultName = "Configuration and Consumption";
        #endregion

        #region Static Properties
        public static string DefaultName
        {
            get { return _defaultName; }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Three gates, in order. A null parent is refused before its meta object is read. The
        /// project must pass the device-helper check. Then the parent must be an application object
        /// and the project must hold no such object yet. Example: a second attempt finds a count of
        /// 1 and returns false.
        /// </summary>
        public static bool AcceptsParentObject(IObject parentObject)
        {
            if (parentObject == null)
                return false;

            if (!Devices.CoDeSysDeviceHelper.HasNextoPlcDevice(parentObject.MetaObject.ProjectHandle))
                return false;

            var count = ObjectMgrHelper.CountObjectsByStub<ConfigAndConsumptionObject>(parentObject.MetaObject.ProjectHandle, null);

            return typeof (IApplicationObject).IsAssignableFrom(parentObject.GetType()) && count == 0;
            }

        public static bool AcceptsChildObject(Type childObjectType)
        {
            return false;
        }

        public static bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return Type.IsAssignableFrom(objectType) && embeddedObjectTypes.Length == 0;
        }
        #endregion
    }
}
