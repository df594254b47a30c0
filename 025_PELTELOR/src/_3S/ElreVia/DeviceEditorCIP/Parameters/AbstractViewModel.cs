using System.ComponentModel;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.Parameters
{
    /// <summary>
    /// Base of the editor pages' view models: it loads its data from a connector's parameters,
    /// saves it back, and tells its views of changed properties.
    /// </summary>
    public abstract class AbstractViewModel : IParameterDataModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract void LoadData(IConnector con);

        public abstract void SaveData(IConnector con);

        /// <summary>Every change of a parameter of the edited connector loads the model again.</summary>
        public virtual bool CheckReload(object sender, ParameterChangedEventArgs e)
        {
            return true;
        }

        protected void NotifyPropertyChanged(string stPropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(stPropertyName));
        }
    }
}
