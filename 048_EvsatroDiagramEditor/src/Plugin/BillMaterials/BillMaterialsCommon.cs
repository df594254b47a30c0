using System;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Enuns;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Devices.Products;
using CodeBase.Contract.BaseData.Pouourous;

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    internal static class BillMaterialsCommon
    {
        public static string DefaultName
        {
            get { return _defaultName; }
        } private static string _defaultName = "Bill of Materials";

        public static readonly Guid DefaultNameSpace = new Guid("{B830610C-8B50-4231-A4B2-CD48AF882CEC}");

        public static readonly Type Type = typeof(BillMaterialsObject);

        #region Relation meta data

        /// <summary>
        /// Accepted only under an application object, only when HasNextoPlcDevice holds for the
        /// project, and only while the project contains no BillMaterialsObject other than the one
        /// given, whose own place is being checked. This allows at most one per project.
        /// </summary>
        public static bool AcceptsParentObject(IObject parentObject, IObject billMaterials = null)
        {
            if (parentObject == null)
                return false;

            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(parentObject.MetaObject.ProjectHandle))
                return false;

            int total = ObjectMgrHelper.CountObjectsByStub<BillMaterialsObject>(parentObject.MetaObject.ProjectHandle, stub => stub.ObjectGuid != billMaterials?.MetaObject?.ObjectGuid);
            return typeof(IApplicationObject).IsAssignableFrom(parentObject.GetType())
                && total == 0;
        }

        /// <summary>
        /// Bill of Materials objects never take children.
        /// </summary>
        public static bool AcceptsChildObject(Type childObjectType)
        {
            return false;
        }

        /// <summary>
        /// embeddedObjectTypes must not be null. Any embedded type makes the object unacceptable.
        /// </summary>
        public static bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return BillMaterialsCommon.Type.IsAssignableFrom(objectType)
                && embeddedObjectTypes.Length == 0;
        }

        #endregion
    }
}
