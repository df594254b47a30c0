/*
 * Hosts the CPU's SOE settings control and keeps the project in step with the control's enable
 * checkbox. Reload and Save pass through to the control, and Save shows an error if the user
 * cancels because a compare view is open. When the checkbox changes outside loading, the handler
 * first updates the persistent variable list. It then loads the SOE binding and either points it
 * at the queue variable or clears it and writes "0" to the device's enable sub-element. The static
 * helpers that edit the persistent list use the service that the constructor stores in a static
 * field.
 */
#region Using directives

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.VarDeclObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.Constants;
using Evsatro.Devices.ModuleBindings.CPUs.SOE;
using Evsatro.Resources;
using Protocols.PreventModification;
using Evsatro.Utilities;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Forms.Util.ParamLoader;
using Evsatro.DiagramEditor.Plugin.Bindings;

#endregion Using directives

namespace Evsatro.DiagramEditor.Plugin.ModulePages.CPU
{
	/// <summary>
	/// Classe que invoca tela de configuração de SOE.
	/// </summary>
	[TypeGuid("{6cb9a08b-be27-4817-a4f5-56d6db2bbda9}")]
	public class CpuSoeConfigurationPage : IEditorPage, IEditorPageAppearance
	{
		#region Fields and Properties

		public static readonly string SoePersistentVariableListName = "PersistentVars";
		public static readonly string SoePersistentVariableName = "IEC_SOE_QUEUE_INFO";
		private readonly string SoePresistentVariableDeclaration = "\t" + SoePersistentVariableName + " : " + SoePersistentVariableType + ";" + "\n";
		private const string SoePersistentVariableType = "SOE_QUEUE_INFO_T";
		/// <summary>
		/// This qualified name must equal the list name, a dot and the variable name declared
		/// above. The binding is pointed at it, and the list of that name is where the variable
		/// gets declared.
		/// </summary>
		private const string SoeVariableName = "PersistentVars.IEC_SOE_QUEUE_INFO";
		/// <summary>
		/// The field is static but is set in the instance constructor, so a page must have been
		/// constructed before AddSoeQueueVariable or RemoveSoeQueueVariable run.
		/// </summary>
		private static IPreventObjectModification _preventModification;
		private CpuSoeConfigurationControl _control;
		private int _moduleType;

		private IDeviceEditorFrame _editorFrame;

		private bool _isSoeEnabled;

		#endregion Fields and Properties

		#region IEditorPage Members

		/// <summary>
		/// Retorna o usercontrol.
		/// </summary>
		public Control Control
		{
			get { return _control; }
		}

		public Icon Icon
		{
			get { return null; }
		}

		public string PageName
		{
			get { return Strings.CpuSoeConfigurationPage_Name; }
		}

		public string PageIdentifier
		{
			get { return "SoeServiceEditorPage"; }
		}

		/// <summary>
		/// Construtor da página.
		/// </summary>
		/// <param name="editorFrame">Editor.</param>
		/// <param name="moduleType">tipo de rede.</param>
		public CpuSoeConfigurationPage(IDeviceEditorFrame editorFrame, int moduleType)
		{
			var devEditor = editorFrame.Editor;
			_editorFrame = editorFrame;
			_moduleType = moduleType;
			_control = new CpuSoeConfigurationControl();
			_control.SoeEnabledChange += OnControlSoeEnabledChange;
			_preventModification =
				ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();
		}

		public void Reload()
		{
			// A new ConnectorProvider is built on each reload, so the control reads the current
			// device object through the stored frame and module type.
			_control.Reload(new ConnectorProvider(_editorFrame, _moduleType));
		}

		/// <summary>
		/// Salva os dados da página.
		/// </summary>
		/// <param name="isCommit">True se deseja efetivar alterações.</param>
		public void Save(bool isCommit)
		{
			try
			{
				CompareDiffHelper.LookingForCompareDiffView();
				_control.Save();
			}
			catch (CancelledByUserException e)
			{
				if (e != null)
				{
					VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
				}

			}

		}

		#endregion IEditorPage Members

		/// <summary>
		/// The variable is removed before it is declared, so repeated enables leave one declaration
		/// and not duplicates. The GVL is then written back to the object manager.
		/// </summary>
		private static void AddSoeQueueVariable(IMetaObject persistentVarMeta)
		{
			try
			{
				RemoveSoeQueueVariable(persistentVarMeta);

				var persistentGvlObj = ObjectMgrHelper.GetObjectToModify(persistentVarMeta) as IPersistentGVLObject;
				(persistentGvlObj.Interface as IVarDeclObject2).Declare(new SoeQueueVarDeclaration());

				SystemInstances.ObjectMgr.SetObject(persistentGvlObj.MetaObject, true, null);
			}
			finally
			{
				// Resume is in finally, so it runs even when getting, declaring or writing the
				// object throws. The nested remove call resumes once on its own as well.
				_preventModification.Resume(persistentVarMeta.ObjectGuid);
			}
		}

		/// <summary>
		/// The function drops the declaration, then rewrites the text to squeeze blank lines, and
		/// then writes the object back.
		/// </summary>
		private static void RemoveSoeQueueVariable(IMetaObject persistentVarMeta)
		{
			try
			{
				var persistentGvlObj = ObjectMgrHelper.GetObjectToModify(persistentVarMeta) as IPersistentGVLObject;
				(persistentGvlObj.Interface as IVarDeclObject2).RemoveDeclaration(SoePersistentVariableName);

				var textVarDecl = persistentGvlObj.Interface as ITextVarDeclObject;
				var textReader = new System.IO.StringReader(textVarDecl.TextDocument.Text);
				var builder = new System.Text.StringBuilder(string.Empty);
				string prevLine = null;

				// The first line is always kept. After that, a line that is empty or a lone tab is
				// kept only when the line before it in the source was not blank, so each run of
				// blanks collapses to one. For example, "VAR_GLOBAL", "", "\t", "x : INT;" becomes
				// "VAR_GLOBAL\n\nx : INT;\n". Every kept line ends in "\n".
				while (true)
				{
					string line = textReader.ReadLine();
					if (line == null)
					{
						break;
					}

					if (prevLine == null)
					{
						builder.Append(line + "\n");
					}
					else
					{
						if (!string.IsNullOrEmpty(line) && !line.Equals("\t"))
						{
							builder.Append(line + "\n");
						}
						else
						{
							if (!string.IsNullOrEmpty(prevLine) && !prevLine.Equals("\t"))
							{
								builder.Append(line + "\n");
							}
						}
					}
					prevLine = line;
				}

				textVarDecl.TextDocument.Text = builder.ToString();


				SystemInstances.ObjectMgr.SetObject(persistentGvlObj.MetaObject, true, null);
			}
			finally
			{
				_preventModification.Resume(persistentVarMeta.ObjectGuid);
			}
		}

		private static T CreateAndAddObjectToProject<T>(IProject project, Guid factoryGuid, string objectName) where T : class
		{
			var obj = CoDeSysDeviceHelper.CreateAndAddObjectToProject(factoryGuid, new string[0], project.Handle,
				project.ActiveApplication, objectName, null);
			return (obj as T);
		}

		/// <summary>
		/// The persistent list is created under the fixed list name only when SOE is enabled and no
		/// list exists. When SOE is disabled and no list exists, nothing is done.
		/// </summary>
		private static void UpdateSoePersistentVars(CpuSoeConfigurationControl cpuSoeConfigControl)
		{
			var project = SystemInstances.Engine.Projects.PrimaryProject;
			int projectHandle = project.Handle;
			var persistentGvlObj = ObjectMgrHelper.FindObject<IPersistentGVLObject>(projectHandle, null);
			if (cpuSoeConfigControl.IsSoeEnabled)
			{

				if (persistentGvlObj == null)
				{
					persistentGvlObj = CreateAndAddObjectToProject<IPersistentGVLObject>(project,
						CodesysGuids.VarPersistentObjectFactoryGuid, SoePersistentVariableListName);
				}

				// The library is added before the queue variable is declared, on every enable.
				LibraryHelper.AddLibraryToProject(projectHandle, "NextoSOE", "EVSATRO");
				AddSoeQueueVariable(persistentGvlObj.MetaObject);

			}
			else
			{
				if (persistentGvlObj != null)
				{
					RemoveSoeQueueVariable(persistentGvlObj.MetaObject);
				}
			}
		}

		/// <summary>
		/// Evento de mudança de Checkbox para ativar o SOE.
		/// </summary>
		/// <param name="sender">Quem chamou o método.</param>
		/// <param name="e">Argumento do evento.</param>
		private void OnControlSoeEnabledChange(object sender, EventArgs e)
		{

			var soeConfigPage = (CpuSoeConfigurationControl)sender;

			// Changes that happen while the control is loading are ignored, so a reload does not
			// edit the project.
			if (!soeConfigPage.IsLoading)
			{
				var deviceAdapter = new DeviceAdapter();

				deviceAdapter.AddDeviceBindType(typeof(SoeVariableVeltebexForNX3020));
				deviceAdapter.AddDeviceBindType(typeof(SoeVariableVeltebexForNX3030));
				deviceAdapter.AddDeviceBindType(typeof(SoeVariableWelderaForNX3020));
				deviceAdapter.AddDeviceBindType(typeof(SoeVariableWelderaForNX3030));

				var project = SystemInstances.Engine.Projects.PrimaryProject;
				CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
				// First takes the first loaded device and throws InvalidOperationException if none
				// are loaded. The result is then cast to SoeBinding.
				var soeBinding = deviceAdapter.LoadDevices(project.Handle, true, true).First() as SoeBinding;

				UpdateSoePersistentVars(soeConfigPage);
				_isSoeEnabled = soeConfigPage.IsSoeEnabled;
				// The enabled state is stored from the control after the persistent list has been
				// updated.
				if (!_isSoeEnabled)
				{
					int projHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
					var persistentGvlObj = ObjectMgrHelper.FindObject<IPersistentGVLObject>(projHandle, null);
					if (persistentGvlObj != null)
					{
						RemoveSoeQueueVariable(persistentGvlObj.MetaObject);
					}

					// The variable name is cleared and then force-saved. After that, the CPU
					// device is opened for modification, its enable sub-element is set to "0", and
					// the device is written back.
					soeBinding.SoeVariableName = string.Empty;

					deviceAdapter.SaveDevice(soeBinding, SaveMode.Force);

					var deviceObject = ObjectMgrHelper.GetObjectToModify(CoDeSysDeviceHelper.GetCpuDevice(projHandle).MetaObject) as IDeviceObject;

					var subElements = ParameterHelper.GetParameter(2147484930L, deviceObject, _moduleType) as IDataElement;
					subElements.SubElements["SOE_SERVICE_ENABLE_DISABLE"].Value = "0";

					SystemInstances.ObjectMgr.SetObject(deviceObject.MetaObject, true, null);
				}
				else
				{
					// Enabling binds the qualified queue variable and saves it with
					// SaveMode.Create.
					soeBinding.SoeVariableName = SoeVariableName;

					deviceAdapter.SaveDevice(soeBinding, SaveMode.Create);

				}
			}
		}

		/// <summary>
		/// Declaração da variável persistente da fila de SOE.
		/// </summary>
		private class SoeQueueVarDeclaration : IVarDeclaration
		{
			public string Address
			{
				get { return string.Empty; }
			}

			public string Comment
			{
				get { return string.Empty; }
			}

			/// <summary>
			/// The queue variable is declared as global, retain and persistent, with no address,
			/// initial value or comment.
			/// </summary>
			public VarDeclarationFlags Flags
			{
				get { return VarDeclarationFlags.Retain | VarDeclarationFlags.Persistent; }
			}

			public string InitValue
			{
				get { return string.Empty; }
			}

			public string Name
			{
				get { return CpuSoeConfigurationPage.SoePersistentVariableName; }
			}

			public VarDeclarationScope Scope
			{
				get { return VarDeclarationScope.Global; }
			}

			public string Type
			{
				get { return SoePersistentVariableType; }
			}
		}
	}
}
