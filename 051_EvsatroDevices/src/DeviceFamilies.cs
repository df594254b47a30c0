/*
 * Fixed GUIDs that identify device families, held as static readonly values so that all code
 * compares against the same identifiers. The class holds no logic.
 */
using System;

namespace Evsatro.Devices
{
    public static class DeviceFamilies
    {
        public static readonly Guid NextoDataloggerFamilyId = new Guid("{7ca36070-84b4-4513-9211-200346885cc8}");
        public static readonly Guid NextoXpressFamilyId = new Guid("{8cc68720-7732-45a9-bd62-cfff89649048}");
        public static readonly Guid NextoSoftMotionFamilyId = new Guid("{440ca525-e118-4062-befe-cb881f701dd0}");
        public static readonly Guid NextoFamilyId = new Guid("{c4273332-f5e3-4665-9771-265fd0cd912e}");
        public static readonly Guid JetFamilyId = new Guid("{fd32f39a-3b1a-45d8-972f-2585dbcff00e}");
        public static readonly Guid HadronFamilyId = new Guid("{98ccee5d-cf06-44b7-8ebc-5e2d71bcc3e2}");
    }
}
