using System;
using System.ComponentModel;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorProfibusSlave
{
	/// <summary>
	/// Base of the editor pages' view models: loads from and saves to a connector's parameters
	/// and tells bound controls of changed properties.
	/// </summary>
	abstract class AbstractViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>True when the changed parameter means the view must load its data again.</summary>
		public abstract bool CheckReload(Object sender, ParameterChangedEventArgs e);

		public abstract void LoadData(IConnector con);

		public abstract void SaveData(IConnector con);

		protected void NotifyPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
