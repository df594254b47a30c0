// Stand-in for the host platform: the application a PLC device holds, with its boot application settings.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.ApplicationObject
{
    [TypeGuid("{639b491f-5557-464c-af91-1471bac9f549}")]
    public class ApplicationObject : IApplicationObject, Core.Online.IOnlineApplicationObject5
    {
        public IMetaObject MetaObject { get; set; }

        /// <summary>The application is the object itself.</summary>
        public System.Guid ApplicationGuid => MetaObject.ObjectGuid;

        public Core.Online.IBootApplicationSettings BootApplicationSettings { get; } = new Core.Online.BootApplicationSettings();

        /// <summary>The device the application runs on: the nearest device above it.</summary>
        public System.Guid DeviceGuid
        {
            get
            {
                var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
                for (System.Guid guid = MetaObject.ParentObjectGuid; guid != System.Guid.Empty; guid = objects.GetMetaObjectStub(MetaObject.ProjectHandle, guid).ParentObjectGuid)
                {
                    if (objects.GetObjectToRead(MetaObject.ProjectHandle, guid).Object is DeviceObject.IDeviceObject)
                    {
                        return guid;
                    }
                }
                return System.Guid.Empty;
            }
        }
    }
}
