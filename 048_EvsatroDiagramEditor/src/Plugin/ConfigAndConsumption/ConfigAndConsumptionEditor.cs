/*
 * Binds an editor to one object by project handle and GUID, and keeps a single cached meta object
 * fetched through the object manager. SetObject must run first; the read and modify accessors then
 * fill the cache on demand, and Reload or Save clear it so the next call fetches again. Two lazy
 * queries list the project's rack products and the devices of one category for the printing view.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Products;

namespace Evsatro.DiagramEditor.Plugin.ConfigAndConsumption
{
    [TypeGuid("{F7B7C7A2-F319-427C-B331-FCD5561006BE}")]
    public class ConfigAndConsumptionEditor : IEditor
    {
        #region Fields
        private int _projectHandle;
        private Guid _objectGuid;
        private IMetaObject _metaObject;
        #endregion

        #region Properties
        public Guid ObjectGuid
        {
            get { return _objectGuid; }
        }

        public int ProjectHandle
        {
            get { return _projectHandle; }
        }

        /// <summary>
        /// Because this is an iterator, the GUID check runs when enumeration starts, so enumerating
        /// before SetObject yields an empty sequence. Each product returned is cast to Rack, and
        /// the cast throws if one is not.
        /// </summary>
        public IEnumerable<Rack> RacksProducts
        {
            get
            {
                if (ObjectGuid != Guid.Empty)
                    foreach (var rack in ProductHelper.GetProducts(ProjectHandle, false, false, false, false))
                        yield return (Rack)rack;
            }
        }
        #endregion

        #region From IEditor
        /// <summary>
        /// A cached read-only object is not enough here and is replaced by a modifiable one.
        /// GetObjectToRead, by contrast, reuses whatever is cached, modifiable or not.
        /// </summary>
        public IMetaObject GetObjectToModify()
        {
            if (_metaObject == null || !_metaObject.IsToModify)
                _metaObject = SystemInstances.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid);
            return _metaObject;
        }

        public IMetaObject GetObjectToRead()
        {
            if (_metaObject == null)
                _metaObject = SystemInstances.ObjectMgr.GetObjectToRead(_projectHandle, _objectGuid);
            return _metaObject;
        }

        public void Reload()
        {
            _metaObject = null;
        }

        public void Save(bool bCommit)
        {
            if (_metaObject != null && _metaObject.IsToModify)
            {
                _metaObject = null;
            }
        }

        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            _projectHandle = nProjectHandle;
            _objectGuid = objectGuid;
        }

        public IEnumerable<IDeviceObject> ProfibusMastersProducts
        {
            get
            {
                if (ObjectGuid != Guid.Empty)
                    foreach (IDeviceObject device in CoDeSysDeviceHelper.GetDevicesByCategory(ProjectHandle, 32))
                        yield return device;
            }
        }
        #endregion

        #region From Object
        /// <summary>
        /// Identity is the pair of project handle and object GUID. The exact-type test means an
        /// instance of a subclass never equals this one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var editor = obj as ConfigAndConsumptionEditor;
            return _projectHandle == editor._projectHandle && _objectGuid.Equals(editor._objectGuid);
        }

        /// <summary>
        /// Uses only the fields Equals compares, so the cached meta object plays no part.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int result = 17;
                result = result * 23 + _objectGuid.GetHashCode();
                result = result * 23 + _projectHandle.GetHashCode();
                return result;
            }
        }
        #endregion
    }
}
