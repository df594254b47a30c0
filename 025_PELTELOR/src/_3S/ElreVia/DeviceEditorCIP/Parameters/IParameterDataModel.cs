using System.ComponentModel;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.Parameters
{
    /// <summary>
    /// The data model of a parameter editor page: loaded from the edited connector, saved back to
    /// it, and telling of its own changes.
    /// </summary>
    public interface IParameterDataModel : INotifyPropertyChanged
    {
        void LoadData(IConnector con);

        void SaveData(IConnector con);

        /// <summary>True when the parameter change means the model must be loaded again.</summary>
        bool CheckReload(object sender, ParameterChangedEventArgs e);
    }
}
