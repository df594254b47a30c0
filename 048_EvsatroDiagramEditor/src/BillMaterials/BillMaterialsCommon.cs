#region

using System;
using _3S.ElreVia.Core.Objects;
using CodeObject;

#endregion

namespace Evsatro.DiagramEditor.BillMaterials
{
    // Common code for all bill of materials object related stuff
    internal static class BillMaterialsCommon
    {
        public static readonly Guid DefaultNameSpace = new Guid("{B830610C-8B50-4231-A4B2-CD48AF882CEC}");
        public static readonly Type Type = typeof(BillMaterialsObject);
        private static string _defaultName = "Bill of Materials";

        public static string DefaultName
        {
            get { return _defaultName; }
        }

        /// <summary>
        /// Allows the object only under an application object of a PLC device that does not already
        /// hold a bill of materials other than the one given, whose own place is being checked.
        /// </summary>
        public static bool AcceptsParentObject(IObject parentObject, IObject billMaterials = null)
        {
            if (!(parentObject is _3S.ElreVia.ApplicationObject.IApplicationObject)) return false;
            // With multidevices, only one per device allowed
            IMetaObjectStub device = Finder.GetPlcDeviceFrom(Stubber.ToStub(parentObject));
            if (!AP.NextoSystem.Looks.Target.IsDevice(device)) return false;
            if (Finder.GetApplicationChildFrom<BillMaterialsObject>(device) is IMetaObjectStub existing && existing.ObjectGuid != billMaterials?.MetaObject?.ObjectGuid) return false;
            return true;
        }

        /// <summary>
        /// A bill of materials never accepts children.
        /// </summary>
        public static bool AcceptsChildObject(Type childObjectType)
        {
            return false;
        }

        /// <summary>
        /// Matches this type or subclasses, and only when nothing is embedded.
        /// </summary>
        public static bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return Type.IsAssignableFrom(objectType) && embeddedObjectTypes.Length == 0;
        }
    }
}
