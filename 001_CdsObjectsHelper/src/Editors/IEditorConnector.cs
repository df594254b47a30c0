using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Editors
{
    /// <summary>One connector of a device editor: its parameters are changed on the device the editor modifies.</summary>
    public interface IEditorConnector
    {
        /// <summary>The connector of the device as read, or as modified.</summary>
        IConnector GetConnector(bool isToModify);

        /// <summary>Sets the parameter (or its sub-element of the name) to the value's text; false if it is missing.</summary>
        bool TryUpdateValue(object value, long parameterId, string subElementName = null);

        /// <summary>Sets the parameter's value text as it is given; false if the parameter is missing.</summary>
        bool TryUpdateRawValue(string value, long parameterId);

        /// <summary>Sets the parameter's value text as it is given; the parameter must exist.</summary>
        void UpdateRawValue(string value, long parameterId);

        /// <summary>The parameter's data element at the path of sub-element names joined by "/"; null if it is missing.</summary>
        IDataElement GetDataElement(long parameterId, string path, bool isToModify);

        /// <summary>
        /// Gets the connector's parameter with the given id, or null when the connector or the
        /// parameter is missing.
        /// </summary>
        IParameter GetParameter(long parameterId, bool isToModify);
    }
}
