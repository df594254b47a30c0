/*
 * Provides the SOE service tab of the CPU device editor and keeps the project in step with its
 * enable switch. Reload and Save pass data through to the UI control, and the project changes
 * start in OnControlSoeEnabledChange. That handler loads the SOE device binding, then adds or
 * removes the IEC_SOE_QUEUE_INFO declaration in the project's persistent variable list and sets
 * the binding's variable name to match. Enabling may create a list named PersistentVars and adds
 * the NextoSOE library. Disabling also writes "0" to the SOE_SERVICE_ENABLE_DISABLE sub-element of
 * a CPU parameter.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.VarDeclObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Protocols.PreventModification;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.CPUs.SOE;
using Evsatro.DiagramEditor.Bindings;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Forms.Util.ParamLoader;
using Evsatro.Resources;
using Evsatro.Utilities;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ModulePages.CPU
{
    /// <summary>
    /// Editor page registered under this type GUID, with the page identifier SoeServiceEditorPage.
    /// </summary>
    [TypeGuid("{6cb9a08b-be27-4817-a4f5-56d6db2bbda9}")]
    public class CpuSoeConfigurationPage : IEditorPage, IEditorPageAppearance
    {
        /// <summary>
        /// Name given to a newly created persistent variable list; SoeVariableName below is this
        /// name joined to SoePersistentVariableName with a dot.
        /// </summary>
        public static readonly string SoePersistentVariableListName = "PersistentVars";
        /// <summary>
        /// Name of the queue variable; both the declaration and its removal by name key on it.
        /// </summary>
        public static readonly string SoePersistentVariableName = "IEC_SOE_QUEUE_INFO";
        private const string SoePersistentVariableType = "SOE_QUEUE_INFO_T";
        private const string SoeVariableName = "PersistentVars.IEC_SOE_QUEUE_INFO";

        readonly string SoePresistentVariableDeclaration = "\t" + SoePersistentVariableName + " : SOE_QUEUE_INFO_T;" + "\n";
        /// <summary>
        /// Static, so all instances share it and each new page overwrites it; the static add and
        /// remove helpers call Resume on it for the list they edited.
        /// </summary>
        private static IPreventObjectModification _preventModification;
        private CpuSoeConfigurationControl _control;
        private readonly int _moduleType;
        private readonly IDeviceEditorFrame _editorFrame;
        private bool _isSoeEnabled;

        public CpuSoeConfigurationPage(IDeviceEditorFrame editorFrame, int moduleType)
        {
            _ = editorFrame.Editor;

            _editorFrame = editorFrame;
            _moduleType = moduleType;

            // build the UI control
            _control = new CpuSoeConfigurationControl();
            // Only the enable switch is wired here; saving the rest of the control goes through
            // Save, which CpuDeviceEditor calls.
            _control.SoeEnabledChange += OnControlSoeEnabledChange;
            _preventModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();
        }

        public System.Windows.Forms.Control Control
        {
            get { return _control; }
        }

        public System.Drawing.Icon Icon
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

        public void Reload()
        {
            // A new ConnectorProvider is built from the frame and module type on each reload.
            _control.Reload(new ConnectorProvider(_editorFrame, _moduleType));
        }

        public void Save(bool isCommit)
        {
            try
            {
                // Runs before the control saves; if it or the save throws
                // CancelledByUserException, the save stops and an error message is shown instead.
                CompareDiffHelper.LookingForCompareDiffView();
                _control.Save();
            }
            catch (CancelledByUserException ex)
            {
                if (ex != null)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        /// <summary>
        /// Removes any existing declaration first, so enabling twice leaves a single
        /// IEC_SOE_QUEUE_INFO rather than two.
        /// </summary>
        private static void AddSoeQueueVariable(IMetaObject persistentVarMeta)
        {
            try
            {
                RemoveSoeQueueVariable(persistentVarMeta);

                IPersistentGVLObject persistentVars = ObjectMgrHelper.GetObjectToModify(persistentVarMeta) as IPersistentGVLObject;

                (persistentVars.Interface as IVarDeclObject2).Declare(new SoeQueueVarDeclaration());
                
                AP.Deps.ObjectMgr.SetObject(persistentVars.MetaObject, true, null);
            }
            finally
            {
                // Placed in finally, so Resume runs even when fetching, declaring or committing
                // throws.
                _preventModification.Resume(persistentVarMeta.ObjectGuid);
            }
        }

        private static void RemoveSoeQueueVariable(IMetaObject persistentVarMeta)
        {
            try
            {
                IPersistentGVLObject persistentVars = ObjectMgrHelper.GetObjectToModify(persistentVarMeta) as IPersistentGVLObject;
                var varDeclObject = persistentVars.Interface as IVarDeclObject2;
                // Drops the declaration by name; the text pass below then collapses runs of blank
                // lines in the declaration text.
                varDeclObject.RemoveDeclaration(SoePersistentVariableName);
                var textVarDecl = persistentVars.Interface as ITextVarDeclObject;
                StringReader sr = new StringReader(textVarDecl.TextDocument.Text);
                StringBuilder sb = new StringBuilder(string.Empty);
                string prevLine = null;

                // Reads line by line until ReadLine returns null at the end of the text.
                while (true)
                {
                    string line = sr.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    //Remove duplicate newlines
                    if (prevLine == null)
                    {
                        // The first line is always kept, even when it is blank.
                        sb.Append(line + "\n");
                    }
                    else if (!string.IsNullOrEmpty(line) && !line.Equals("\t")) 
                    {
                        // A line that is neither empty nor a lone tab counts as content and is
                        // always kept.
                        sb.Append(line + "\n");
                    }
                    else if (!string.IsNullOrEmpty(prevLine) && !prevLine.Equals("\t")) 
                    {
                        // A blank line survives only right after a content line, so runs of blanks
                        // shrink to one: the lines "VAR", "", "", "X;" become VAR, one empty line,
                        // X;.
                        sb.Append(line + "\n");
                    }

                    prevLine = line;
                }
                
                // Line endings come out as \n whatever the source used, since ReadLine also splits
                // on \r\n and \r.
                textVarDecl.TextDocument.Text = sb.ToString();

                // Commits the edited list back through the object manager.
                AP.Deps.ObjectMgr.SetObject(persistentVars.MetaObject, true, null);
            }
            finally
            {
                _preventModification.Resume(persistentVarMeta.ObjectGuid);
            }
        }

        /// <summary>
        /// Creates the object in the project's active application. The result is cast with as, so a
        /// created object that is not a T comes back as null.
        /// </summary>
        private static T CreateAndAddObjectToProject<T>(IProject project, Guid factoryGuid, string objectName) where T : class
        {
            return Evsatro.Devices.CoDeSysDeviceHelper.CreateAndAddObjectToProject(
                factoryGuid,
                new string[0],
                project.Handle,
                project.ActiveApplication,
                objectName,
                null) as T;
        }

        /// <summary>
        /// Works on whatever persistent variable list FindObject returns for the primary project.
        /// </summary>
        private static void UpdateSoePersistentVars(CpuSoeConfigurationControl cpuSoeConfigControl)
        {
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            int projectHandle = project.Handle;
            IPersistentGVLObject persistentVars = ObjectMgrHelper.FindObject<IPersistentGVLObject>(projectHandle, null);
            if (cpuSoeConfigControl.IsSoeEnabled)
            {
                // With no list in the project, one named PersistentVars is created before the
                // variable is added.
                if (persistentVars == null)
                {
                    persistentVars =
                        CreateAndAddObjectToProject<IPersistentGVLObject>(project, CodesysGuids.VarPersistentObjectFactoryGuid,
                                                                          SoePersistentVariableListName);
                }
                
                // The library and the variable are added on every enable, not only when the list
                // is new.
                LibraryHelper.AddLibraryToProject(projectHandle, "NextoSOE", "EVSATRO");
                AddSoeQueueVariable(persistentVars.MetaObject);
            }
            else
            {
                // Disabling with no list present changes nothing here.
                if (persistentVars != null)
                {
                    RemoveSoeQueueVariable(persistentVars.MetaObject);
                }
            }
        }

        private void OnControlSoeEnabledChange(object sender, EventArgs e)
        {
            CpuSoeConfigurationControl cpuSoeConfigControl = (CpuSoeConfigurationControl)sender;
            // Changes raised while the control is loading are ignored, so reloading the page does
            // not rewrite the project.
            if (!cpuSoeConfigControl.IsLoading)
            {
                // The four SOE binding types are registered on the adapter before devices are
                // loaded.
                IDeviceAdapter helper = AP.Deps.DeviceAdapterFactory.Create();

                helper.AddDeviceBindType(typeof(SoeVariableVeltebexForNX3020));
                helper.AddDeviceBindType(typeof(SoeVariableVeltebexForNX3030));
                helper.AddDeviceBindType(typeof(SoeVariableWelderaForNX3020));
                helper.AddDeviceBindType(typeof(SoeVariableWelderaForNX3030));

                IProject project = AP.Deps.Engine.Projects.PrimaryProject;
                CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                // Takes the first loaded binding; First throws on an empty result, and as gives
                // null if it is not a SoeBinding.
                SoeBinding binding = helper.LoadDevices(project.Handle, true, true).First() as SoeBinding;

                // The persistent variable list is updated before the binding, so the variable
                // exists when its name is set below.
                UpdateSoePersistentVars(cpuSoeConfigControl);
                _isSoeEnabled = cpuSoeConfigControl.IsSoeEnabled;
                // The stored flag decides which branch runs: disabling clears everything, and
                // enabling points the binding at the variable.
                if (!_isSoeEnabled)
                {
                    int projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
                    IPersistentGVLObject persistentVars = ObjectMgrHelper.FindObject<IPersistentGVLObject>(projectHandle, null);
                    if (persistentVars != null)
                    {
                        RemoveSoeQueueVariable(persistentVars.MetaObject);
                    }
                    // Clears the bound variable name and saves in Binding mode.
                    binding.SoeVariableName = String.Empty;
                    helper.SaveDevice(binding, SaveMode.Binding, null);
                    IDeviceObject modifiableCpuObject =
                        ObjectMgrHelper.GetObjectToModify(
                        CoDeSysDeviceHelper.GetCpuDevice(projectHandle).MetaObject) as IDeviceObject;
                    // Switches the CPU's SOE enable sub-element to "0" on the object
                    // GetObjectToModify returns; SetObject then commits it.
                    ParameterHelper.GetParameter(2147484930L,
                                             modifiableCpuObject, _moduleType).SubElements["SOE_SERVICE_ENABLE_DISABLE"].Value = "0";
                    AP.Deps.ObjectMgr.SetObject(modifiableCpuObject.MetaObject, true, null);
                }
                else
                {
                    // The qualified name of the variable just declared,
                    // PersistentVars.IEC_SOE_QUEUE_INFO; the binding is saved in Download mode.
                    binding.SoeVariableName = SoeVariableName;
                    helper.SaveDevice(binding, SaveMode.Download, null);
                }
            }
        }

        /// <summary>
        /// Describes the declaration IEC_SOE_QUEUE_INFO : SOE_QUEUE_INFO_T that AddSoeQueueVariable
        /// passes to Declare, with no address, comment or initial value.
        /// </summary>
        private class SoeQueueVarDeclaration : IVarDeclaration
        {
            /// <summary>
            /// Gets the variable declaration address.
            /// </summary>
            public string Address
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Gets the variable declaration comment.
            /// </summary>
            public string Comment
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Gets the variable declaration flags.
            /// </summary>
            public VarDeclarationFlags Flags
            {
                get
                {
                    // Both persistent flags are set together on the declaration.
                    return
                        VarDeclarationFlags.Persistent |
                        VarDeclarationFlags.PersistentSet;
                }
            }

            /// <summary>
            /// Gets the variable declaration initial value.
            /// </summary>
            public string InitValue
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Gets the variable declaration name.
            /// </summary>
            public string Name
            {
                get
                {
                    return SoePersistentVariableName;
                }
            }

            /// <summary>
            /// Gets the variable declaration scope.
            /// </summary>
            public VarDeclarationScope Scope
            {
                get
                {
                    // The scope combines the application, library and global flags.
                    return
                        VarDeclarationScope.Application |
                        VarDeclarationScope.Library |
                        VarDeclarationScope.Global;
                }
            }

            /// <summary>
            /// Gets the variable declaration type.
            /// </summary>
            public string Type
            {
                get
                {
                    return SoePersistentVariableType;
                }
            }
        }
    }
}
