/*
 * Couples a parameter data model to the editor's connector. A model property change marks the
 * model dirty, and if no writable connector is available the model is reloaded. Parameter changes
 * reported by the editor reload the model unless a save is in progress. Save writes through the
 * writable connector. The _bLoading and _bSaving flags stop a load or save from re-entering
 * through the events it triggers itself.
 */
using System;
using System.ComponentModel;

using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.Parameters
{
	/// <summary>
	/// Basic class for the parameter editor.
	/// During loading a data model (IParameterDataModel) the UpdateHandler class
	/// encapsulates the handling of model-data communication
	/// </summary>
	public class UpdateHandler : IDisposable
	{
		private IConnectorEditor _editor;

		private IParameterDataModel _model;
		private bool _bModelChanged;
		private bool _bEditable;

		private bool _bLoading;		// prevent recursive calls
		private bool _bSaving;

		/// <summary>
		/// The referenced editor (and through it the involved device/connector)
		/// </summary>
		public IConnectorEditor Editor
		{
			get { return _editor; }
		}

		public UpdateHandler(IConnectorEditor editor, IParameterDataModel model)
		{
			_editor = editor;
			_model = model;

			_model.PropertyChanged += OnModelChanged;
		}

		public void OnParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			long param = e.Parameter.Id;
			// A reload is skipped while this handler is saving, so its own write does not reload
			// the model.
			if (!_bSaving && _model.CheckReload(sender, e))
				LoadData();
		}

		private void OnModelChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!_bModelChanged && !_bLoading)
			{
				_bModelChanged = true;
				// Without a writable connector the edit cannot be kept, so the model is reloaded
				// from the read-only connector.
				_bEditable = (GetConnector(true) != null);
				if(!_bEditable)
					LoadData();
			}
		}

		private void LoadData()
		{
			if (!_bLoading)
			{
				_bLoading = true;
				try
				{
					_model.LoadData(GetConnector(false));
				}
				finally
				{
					_bLoading = false;
					// Loading clears the dirty flag even if LoadData throws.
					_bModelChanged = false;
				}
			}
		}

		private void SaveData(bool force)
		{
			// With force set, the model is written even if nothing changed.
			if (_bModelChanged | force)
			{
				_bSaving = true;
				try
				{
					_model.SaveData(GetConnector(true));
				}
				finally
				{
					_bSaving = false;
					_bModelChanged = false;
				}
			}
		}

		/// <summary>
		/// Returns null when there is no editor or the frame has no connector of the requested
		/// kind.
		/// </summary>
		public IConnector GetConnector(bool writable)
		{
			IConnector con = null;
			if (_editor != null)
				con = _editor.ConnectorEditorFrame.GetConnector(_editor.ConnectorId, writable);
			return con;
		}

		public void Dispose()
		{
			// Detaches both handlers so that neither the frame nor the model keeps calling into
			// this object.
			if (_editor != null)
				_editor.ConnectorEditorFrame.ParameterChanged -= this.OnParameterChanged;

			if (_model != null)
				_model.PropertyChanged -= OnModelChanged;
		}

		internal void Reload()
		{
			LoadData();
		}

		internal void Save(bool bCommit)
		{
			// Without commit, nothing is written and the dirty flag is kept.
			if (bCommit)
			{
				SaveData(true);
			}
		}
	}
}
