/*
 * Runs when an object is added to a project. If the new object is a redundancy object, it rebuilds
 * that object's default non-redundant areas from the owning PLC device's custom item named
 * "Redundancy". That item's XML lists non-redundant-area elements with type and name attributes.
 * All previous defaults are unregistered first, and then only the POU and GVL entries are
 * registered. Modification prevention for the object is suspended around the update so that
 * registration can change it.
 */
namespace Evsatro.Devices
{
    using System.Linq;
    using System.Xml.Linq;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.Redundancy;
    using CodeObject;

    [TypeGuid("{6e85ab42-5136-4e72-b39d-e3d2b7f5de20}")]
    public static class UpdateRedundancyObject
    {
        private const string NonRedundantAreaName = "non-redundant-area";

        private const string RedundancyAreaName = "Redundancy";

        public static void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            var retrievedMetaObject = e.ProjectHandle.ToStub(e.ObjectGuid);
            // The PLC stub is looked up before the type check and is used only for redundancy
            // objects.
            var plcStub = retrievedMetaObject.GetPlcDeviceFrom();
            if (retrievedMetaObject.IsType<IRedundancyObject>())
            {
                var redundancyObject = retrievedMetaObject.To<IRedundancyObject>();
                AP.Deps.PreventObjectModification.Suspend(retrievedMetaObject.ObjectGuid);
                UpdateRedundantArea(plcStub, redundancyObject);
                AP.Deps.PreventObjectModification.Resume(retrievedMetaObject.ObjectGuid);
            }
        }

        private static void UpdateRedundantArea(IMetaObjectStub plcStub, IRedundancyObject redundancyObject)
        {
            // Without a device this returns before unregistering anything, so the existing
            // defaults remain.
            var device = plcStub?.To<IDeviceObject>();
            if (device == null)
            {
                return;
            }

            // Clearing first makes the result match the current XML only. A device with no
            // Redundancy item ends up with no defaults.
            redundancyObject.UnregisterAllDefaultNonRedundantAreas();

            foreach (ICustomItem item in device.CustomItems)
            {
                if (item.Name == RedundancyAreaName)
                {
                    var document = XDocument.Parse(item.Data);
                    // Qualifying names with the root's default namespace lets the lookup match
                    // when the XML declares an xmlns; bare names would find nothing.
                    var ns = document.Root.GetDefaultNamespace();
                    // Missing attributes give null, and entries with a null or empty type or name
                    // are dropped.
                    var redundantObjects = document.Descendants(ns + NonRedundantAreaName)
                        .Select(element =>
                            new { Type = element.Attribute("type")?.Value, Name = element.Attribute("name")?.Value })
                        .Where(attr => !string.IsNullOrEmpty(attr.Type) && !string.IsNullOrEmpty(attr.Name)).ToList();

                    foreach (var redundantObject in redundantObjects)
                    {
                        ObjectType type = ObjectType.Unknown;
                        // The type is compared case-sensitively, so "pou" is skipped, as is any
                        // type other than POU or GVL.
                        if (redundantObject.Type == "POU")
                        {
                            type = ObjectType.POU;
                        }
                        else if (redundantObject.Type == "GVL")
                        {
                            type = ObjectType.GVL;
                        }
                        else
                        {
                            continue;
                        }

                        redundancyObject.RegisterDefaultNonRedundantArea(redundantObject.Name, type);
                    }
                }
            }
        }
    }
}
