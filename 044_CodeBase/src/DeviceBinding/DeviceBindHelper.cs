using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding
{
    public static class DeviceBindHelper
    {
        /// <summary>
        /// Returns the device the object is (of an explicit connector object, the device it belongs
        /// to), or null.
        /// </summary>
        public static IDeviceObject GetDeviceObject(IMetaObject metaObject)
        {
            if (metaObject?.Object is IExplicitConnector)
            {
                return SystemInstances.ObjectMgr.GetObjectToRead(metaObject.ProjectHandle, metaObject.ParentObjectGuid)?.Object as IDeviceObject;
            }

            return metaObject?.Object as IDeviceObject;
        }
    }

    /// <summary>
    /// Hands the device of an editor to the adapter.
    /// </summary>
    public class DeviceEditorWrapper : global::DeviceBinding.IDeviceEditorWrapper
    {
        public DeviceEditorWrapper(IEditor editor)
        {
            Editor = editor;
        }

        public IEditor Editor { get; }

        private IMetaObject _metaObject;

        /// <summary>Wraps a device object taken for modification from the object manager.</summary>
        public DeviceEditorWrapper(IMetaObject metaObject)
        {
            _metaObject = metaObject;
        }

        private IMetaObject MetaObject => _metaObject ?? (_metaObject = Editor.GetObjectToModify());

        public IDeviceObject GetDeviceObject(bool writable) => DeviceBindHelper.GetDeviceObject(MetaObject);

        public bool ContainsDataElement(global::DeviceBinding.ParameterReference reference) => GetDataElement(reference) != null;

        public string GetParameterType(global::DeviceBinding.ParameterReference reference) => GetDataElement(reference)?.BaseType;

        public string GetDataElementValue(global::DeviceBinding.ParameterReference reference) => GetDataElement(reference)?.Value;

        public void SetDataElementValue(string value, global::DeviceBinding.ParameterReference reference)
        {
            GetDataElement(reference).Value = value;
        }

        /// <summary>Hands the modified object back to the object manager.</summary>
        public void Save(bool commit)
        {
            if (MetaObject.IsToModify)
            {
                SystemInstances.ObjectMgr.SetObject(MetaObject, commit, null);
            }
        }

        private IDataElement GetDataElement(global::DeviceBinding.ParameterReference reference)
        {
            return GetDataElement(reference, true);
        }

        /// <summary>The data element the reference names in the editor's device, read or taken for modification; null if it has none.</summary>
        public IDataElement GetDataElement(global::DeviceBinding.ParameterReference reference, bool isToModify)
        {
            IDeviceObject device = isToModify || Editor == null ? GetDeviceObject(true) : DeviceBindHelper.GetDeviceObject(Editor.GetObjectToRead());
            IConnector connector = device?.Connectors.Cast<IConnector>().FirstOrDefault(c => c.ConnectorId == reference.ConnectorId);
            if (connector == null || !connector.HostParameterSet.Contains(reference.ParameterId))
            {
                return null;
            }

            IDataElement element = connector.HostParameterSet.GetParameter(reference.ParameterId);
            if (reference.SubElement != null)
            {
                element = element.SubElements != null && element.SubElements.Contains(reference.SubElement) ? element.SubElements[reference.SubElement] : null;
            }

            return element;
        }
    }

    /// <summary>Makes the wrappers of devices taken for modification from the object manager.</summary>
    [TypeGuid("{8E4B2D17-5A9C-4F36-B0E2-7C1D3A6F9B42}")]
    [SystemInterface("CdsObjectsHelper.Editors.IDeviceEditorWrapperFactory")]
    public class DeviceEditorWrapperFactory : global::CdsObjectsHelper.Editors.IDeviceEditorWrapperFactory
    {
        public global::DeviceBinding.IDeviceEditorWrapper Create(IMetaObject metaObject)
        {
            return Create(metaObject.ProjectHandle, metaObject.ObjectGuid);
        }

        public global::DeviceBinding.IDeviceEditorWrapper Create(int projectHandle, System.Guid objectGuid)
        {
            return new DeviceEditorWrapper(SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, objectGuid));
        }
    }
}
