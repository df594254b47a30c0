using System;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>
    /// Base of the script views of project objects. The object is read from the object manager on
    /// every access; changes are made on the object taken for modification and then stored.
    /// </summary>
    public abstract class ScriptCommonBaseGeneric<T> where T : class
    {
        protected ScriptCommonBaseGeneric(IScriptObject baseObject)
        {
            BaseObject = baseObject;
        }

        public IScriptObject BaseObject { get; }

        internal T GetReadable()
        {
            return (T)APEnvironment.ObjectMgr.GetObjectToRead(BaseObject.handle, BaseObject.guid).Object;
        }

        internal void PerformWithWriteableCopy(Action<T> action)
        {
            IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToModify(BaseObject.handle, BaseObject.guid);
            action((T)metaObject.Object);
            APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
        }

        /// <summary>The identification of the device type, or null for objects that have none.</summary>
        protected abstract IDeviceIdentification GetInternalDeviceId();

        public IDeviceId device_id
        {
            get
            {
                IDeviceIdentification id = GetInternalDeviceId();
                return id == null ? null : new ScriptDeviceId(id.Type, id.Id, id.Version);
            }
        }
    }

    /// <summary>A device type's identification as scripts pass and get it.</summary>
    public class ScriptDeviceId : IDeviceId
    {
        public ScriptDeviceId(int type, string id, string version)
        {
            this.type = type;
            this.id = id;
            this.version = version;
        }

        public int type { get; }

        public string id { get; }

        public string version { get; }
    }
}
