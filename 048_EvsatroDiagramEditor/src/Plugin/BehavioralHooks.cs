/*
 * Plugs one shared hooks object into the host IDE's object manager, engine, online manager,
 * breakpoint manager, device repository and event manager. It attaches to each service at
 * construction if the service already exists, or later when the service is created. Object events
 * then set profile task defaults, cache per-device IO mapping, description and rack number
 * snapshots, and clear the download context when any of these change. Before each compile the
 * hooks build diagnostic and tag XML plus an encrypted configuration into an embedded file list,
 * which is written onto the CPU parameters. As views and editor pages open, the hooks reach into
 * private controls by reflection to hide, lock or move them. Static flags such as
 * CancelProjectLoad are read-once: the getter resets them.
 */
using System;
using License;
using Nevron.Diagram;
using CodeBase.Customization;
using CodeBase.Attributes;
using CodeBase.CommonInterfaces;
using CodeBase.DeviceEditorPages;
using CodeBase.Enuns;
using CodeBase.Extensions;
using CodeBase.Guids;
using CodeBase.Helper;
using CodeBase.InfoForm;
using CodeBase.Messages;
using CodeBase.Objects;
using CodeBase.Redundancy;
using Controls.Controls;
using CommonDiagnosticsVariables;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.Configurations.IO.Connectors;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.DeviceData.Modules.MPI;
using Evsatro.Devices.Modbus;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.DPMasters;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.SpecialObjects.CommonInfo;
using Evsatro.Devices.SpecialObjects.Packages;
using Evsatro.Devices.SpecialObjects.POUs;
using WorkspaceEditor;
using WorkspaceEditor.ShapeControllers.Modules;
using Key;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.DiagramEditor.Plugin.Communication;
using Evsatro.DiagramEditor.Plugin.Interface;
using Evsatro.DiagramEditor.Plugin.Specials.SystemGVLs;
using Evsatro.DiagramEditor.Plugin.VisualObject;
using Evsatro.Devices;
using Evsatro.Forms;
using Evsatro.Forms.Wizard;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.ExtensionMethods;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Breakpoints;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ExternalFileObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.Redundancy;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.VersionCompatibilityManager;
using _3S.ElreVia.Controls.Controls;
using Protocols.Diagnostic;
using Protocols.PreventModification;
using Evsatro.DiagramEditor.Plugin.DeviceRepository;
using Evsatro.DiagramEditor.Plugin.VisualObject.Render;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.SdcSoftDevices;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using iECSC;
using Ionic.Zlib;
using Evsatro.Devices.SpecialObjects.POUs.Names;
using License.CoDeSyS_Hooks;
using CodeBase;
using RedundancyObject;
using Evsatro.Devices.SpecialObjects.POUs.Pous;
using WorkspaceEditor.ShapeControllers;
using _3S.ElreVia.ProjectArchive;
using license;
using Newtonsoft.Json;
using System.Runtime.Remoting.Contexts;
using IntegrationTools;
using Evsatro.Devices.DeviceObject.Hooks;
using Evsatro.Devices.DeviceObject.Hooks.UnlockUpdateData;
using Evsatro.Devices.DeviceData.Modules.Profibus;
using Evsatro.Devices.DeviceObject.IPAddressValidation;
using Evsatro.Devices.DeviceObject.VarManager;
using Evsatro.Devices.DeviceObject.VarManager.Base;
using Evsatro.DiagramEditor.Plugin.Specials.Commands;
using Evsatro.Devices.MonitoringAndControlModbus;
using Evsatro.Utilities.GatewayFunctions;
using Evsatro.Utilities.EnumUtilities;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.Redundancy.Editor;
using _3S.ElreVia.SFCObject;
using _3S.ElreVia.DeviceObject.Hooks;
using VisualHelper = Evsatro.DiagramEditor.Plugin.VisualObject.VisualHelper;
using Evsatro.DiagramEditor.Plugin.ViewReflections;
using Evsatro.Utilities.PHClass;

using DiagramEditor.Plugin.Report;
using _3S.ElreVia.Utilities;
using WorkspaceEditor.ShapeControllers.Common;
using CodeBase.Monitoring;
using Nevron.Presentation;
using _3S.ElreVia.BlockLibraryTreeView;
using _3S.ElreVia.FFPluginBase.Library;
using _3S.ElreVia.GenericLibraryAccess.Base;
using _3S.ElreVia.Global;
using Evsatro.DiagramEditor.Plugin.ProductCatalog;

namespace Evsatro.DiagramEditor.Plugin
{
   /// <summary>
   /// Registered with the component system under this type GUID as the IBehavioralHooks
   /// implementation. Each constructed instance overwrites the static singleton, so Singleton and
   /// SavedOptionsInstance always refer to the most recently built one.
   /// </summary>
   [TypeGuid("{2CCE1EAA-77AC-4c84-8911-955DB7A276E5}")]
   [SystemInterface(typeof(IBehavioralHooks))]
   public class BehavioralHooks : IBehavioralHooks
   {
      #region Fields

      /// <summary>
      /// Breakpoint ceiling checked in OnBreakpointSet. CreateMaxDiagnosticObjects also adds this
      /// value, as pixels, to the options panel height.
      /// </summary>
      public const int MaximumBreakpoints = 30;
      private const string MilisecondsUnit = "ms";
      private const string MicrosecondsUnit = "µs";
      /// <summary>
      /// Names of the root elements of the diagnostic and tag XML documents that
      /// UpdateProjectObjects creates before it appends one child per device.
      /// </summary>
      private const string DiagRootNodeName = "nexto";
      private const string TagsRootNodeName = "nexto";
      /// <summary>
      /// Prefix that selects, in UpdateDiagnosticStrings, which of a device's additional-file keys
      /// hold diagnostic XML; the match is ordinal, so it is case-sensitive.
      /// </summary>
      private const string DiagnosticsKeyName = "DSS";
      /// <summary>
      /// Embedded paths under which UpdateProjectObjects appends the diagnostic XML, the tag XML
      /// and the encrypted configuration to the binary file list.
      /// </summary>
      private const string DiagnosticsXmlName = "/codesys/NextoOEM/DSS.xml";
      private const string TagsXmlName = "/codesys/NextoOEM/DTD.xml";
      private const string TagsMcfName = "/codesys/NextoApp/Nexto.mcf";
      private const string TaskPOUCallObjectType = "_3S.CoDeSys.TaskObject.TaskPOUCallObject";
      /// <summary>
      /// Connector id that, on the IO mapping page, marks the connector whose tab is hidden for
      /// Profibus masters and special modules.
      /// </summary>
      private const int ProfibusConnectorId = 2;
      private const int RedundancyConnectorId = 2;
      /// <summary>
      /// Bounds written into the Sync0 and Sync1 cycle time controls. The upper bound equals
      /// Int32.MaxValue, and num1_ValueChanged resets both ranges when a control's Maximum is above
      /// that value or its Minimum is above 1.
      /// </summary>
      private const uint MaxCycleTimeSync = 2147483647u;
      private const uint MinCycleTimeSync = 1u;

      /// <summary>
      /// Type GUID of the task editor view; MakeTaskControlsReadonly acts only on views carrying
      /// this GUID.
      /// </summary>
      private static readonly Guid TaskEditorGuid = new Guid("{E0D2E24A-43E7-4c6d-8852-5CE19906136A}");
      /// <summary>
      /// Device families that select one of the two fallback product names in IsValidProject when
      /// the registry has no product name stored.
      /// </summary>
      private static readonly Guid[] ValidFamiliesForMasterToolIecXe = new Guid[] { DeviceCategories.NextoFamilyId, DeviceCategories.NextoExpressFamilyId };
      /// <summary>
      /// Objects whose modification protection is suspended in OnBeforeCompile and resumed in
      /// OnAfterCompile, but only when cluster redundancy is enabled for the primary project.
      /// </summary>
      private static readonly Guid[] GuidsSpecialVariables = new Guid[]
      {
         IoConnectorCommon.SpecialVariablesGvlGuid,
         IoConnectorCommon.SpecialVariablesGvlCpuRedundancyGuid,
         IoConnectorCommon.SpecialVariablesPouGuid,
         IoConnectorCommon.SpecialVariablesPouCpuRedundancyGuid
      };

      /// <summary>
      /// Set by ObjectMgr_ObjectLoaded when an incompatible device version is found;
      /// CancelProjectLoad hands it out once and then clears it.
      /// </summary>
      private static bool _cancelProjectLoad;
      private static bool _autoSaveProjectOnLoad;
      /// <summary>
      /// Set in IsValidProject when the user agrees to update an older project. Application_Idle
      /// consumes it on the next idle tick and runs the update command.
      /// </summary>
      private static bool _needUpdate = false;
      private static BehavioralHooks _singleInstance;
      /// <summary>
      /// Lazily created by their property getters. Assigning null through a setter is allowed: the
      /// next get creates a fresh empty list.
      /// </summary>
      private static List<INonRedundantArea> _requestNonRedundant;
      private static List<INonRedundantArea> _modifiedNonRedundant;
      /// <summary>
      /// Static so that the static getters and the instance setters of the same selection share one
      /// value across all instances.
      /// </summary>
      private static NetChannelEnum _selectedNetToLogOnCheck = NetChannelEnum.Undefined;
      private static NetChannelEnum _selectedNetToDiagExplorer = NetChannelEnum.Undefined;

      /// <summary>
      /// Stub of the task configuration editor that OnBeforeAppplicationLogout closed;
      /// OnAfterApplicationLogout reopens it once and then clears the stub.
      /// </summary>
      private IMetaObjectStub _taskConfigMetaObjectStub;
      private WizardOptions savedOptions;
      /// <summary>
      /// Captured by reflection in CreateMaxDiagnosticObjects from the EtherCAT master page. Later
      /// value-changed handlers reuse them to find the connector, so they always refer to the
      /// master page shown most recently.
      /// </summary>
      private object parentFrameECAT;
      private object connectorIdECAT;
      private IDeviceRepository7 _deviceRepository;
      private CodeBase.CommonInterfaces.IEventManager _eventManager;
      /// <summary>
      /// Per-device snapshots keyed by object name, taken in OnObjectModificationRequested and
      /// compared in ObjectMgr_ObjectModified; a difference clears the download context. All three
      /// are emptied when the primary project changes.
      /// </summary>
      private Dictionary<string, List<string[]>> _ioMappingList = new Dictionary<string, List<string[]>>();
      private Dictionary<string, string> _deviceDescriptionList = new Dictionary<string, string>();
      private Dictionary<string, string> _rackNumberList = new Dictionary<string, string>();

      #endregion

      /// <summary>
      /// For each service, attaches now if the instance factory already has it; otherwise
      /// subscribes to SystemInstanceCreated. Each of those handlers detaches itself once its own
      /// service appears, so every service is attached exactly once.
      /// </summary>
      public BehavioralHooks()
      {
         // Overwrites the static singleton, so a second construction redirects Singleton and
         // SavedOptionsInstance to the new object.
         _singleInstance = this;

         var instanceFactory = ComponentManager.Singleton.InstanceFactory;

         if (instanceFactory.IsSystemInstanceAvailable(typeof(IObjectManager).FullName))
         {
            AttachToObjectManager();
         }
         else
         {
            instanceFactory.SystemInstanceCreated += OnSystemInstanceCreated_ObjMgr;
         }

         if (instanceFactory.IsSystemInstanceAvailable(typeof(IEngine).FullName))
         {
            AttachToEngine();
         }
         else
         {
            instanceFactory.SystemInstanceCreated += OnSystemInstanceCreated_Engine;
         }

         if (instanceFactory.IsSystemInstanceAvailable(typeof(CodeBase.CommonInterfaces.IEventManager).FullName))
         {
            AttachToEventManager();
         }
         else
         {
            instanceFactory.SystemInstanceCreated += OnSystemInstanceCreated_EventManager;
         }

         if (instanceFactory.IsSystemInstanceAvailable(typeof(IOnlineManager).FullName))
         {
            AttachToOnlineManager();
         }
         else
         {
            instanceFactory.SystemInstanceCreated += OnSystemInstanceCreated_OnlineMgr;
         }

         if (instanceFactory.IsSystemInstanceAvailable(typeof(IOptionStorage).FullName))
         {
            AttachToOptionStorage();
         }
         else
         {
            instanceFactory.SystemInstanceCreated += OnSystemInstanceCreated_OptionStorage;
         }

         if (instanceFactory.IsSystemInstanceAvailable(typeof(IBPManager).FullName))
         {
            AttachToBreakpoint();
         }
         else
         {
            instanceFactory.SystemInstanceCreated += OnSystemInstanceCreated_Breakpoint;
         }

         if (instanceFactory.IsSystemInstanceAvailable(typeof(IDeviceRepository).FullName))
         {
            AttachToDeviceRepository();
         }
         else
         {
            instanceFactory.SystemInstanceCreated += OnSystemInstanceCreated_DeviceRepository;
         }

         // These subscriptions run unconditionally. The OnlineMgr lines therefore require the
         // online manager to exist when the constructor runs, even though AttachToOnlineManager
         // itself is deferred above.
         CustomizedBuildActiveApplicationCommand.BuildCommandExecuting += OnBuildCommandExecuting;
         CustomizedBuildActiveApplicationCommand.BuildCommandExecuted += OnBuildCommandExecuted;

         SystemInstances.OnlineMgr.AfterApplicationLogout += OnAfterApplicationLogout;
         SystemInstances.OnlineMgr.BeforeApplicationLogout += OnBeforeAppplicationLogout;
         MasterToolOEMCustomization.AllowOptionEditor += OnAllowOptionEditor;
   }

      #region Events

      /// <summary>
      /// Raised by HandleDeviceEditorSelection with a null sender. A subscriber that sets Cancel
      /// stops the device editor from opening and supplies the editor factory used to open the
      /// parent object instead.
      /// </summary>
      public static event EventHandler<DeviceEditorSelectionEventArgs> DeviceEditorSelection;
      /// <summary>
      /// Raised from ObjectMgr_ObjectAdded after the built-in data handlers have run and before
      /// default task values are applied.
      /// </summary>
      public static event EventHandler<ObjectEventArgs> LowPriorityObjectAdded;
      public event EventHandler WizardProjectCompleted;
      public event EventHandler BuildCommandExecuting;
      public event EventHandler BuildCommandExecuted;
      #endregion

      #region Properties

      /// <summary>
      /// Read-once: the first read after the flag was set returns true and clears it, so a second
      /// read returns false until another incompatible load sets it again.
      /// </summary>
      public static bool CancelProjectLoad
      {
         get
         {
            if (_cancelProjectLoad)
            {
               _cancelProjectLoad = false;

               return true;
            }
   
            return false;
         }
      }


      public static BehavioralHooks Singleton
      {
         get
         {
            return _singleInstance;
         }
      }

      /// <summary>
      /// The setter may replace the list, or clear it with null; the getter always returns a
      /// non-null list.
      /// </summary>
      public static List<INonRedundantArea> RequestNonRedundant
      {
         get
         {
            if(_requestNonRedundant==null)
            {
               _requestNonRedundant = new List<INonRedundantArea>();
            }

            return _requestNonRedundant;
         }
         set
         {
            _requestNonRedundant = value;
         }
      }

      public static List<INonRedundantArea> ModifiedNonRedundant
      {
         get
         {
            if (_modifiedNonRedundant == null)
            {
               _modifiedNonRedundant = new List<INonRedundantArea>();
            }

            return _modifiedNonRedundant;
         }
         set
         {
            _modifiedNonRedundant = value;
         }
      }

      /// <summary>
      /// Read-only static view of the value that the instance property SelectedNetToLoginCheck
      /// writes.
      /// </summary>
      public static NetChannelEnum SelectedNetLogOnCheck
      {
         get
         {
            return _selectedNetToLogOnCheck;
         }
      }

      public static NetChannelEnum SelectedNetToDiagExplorer
      {
         get
         {

            return _selectedNetToDiagExplorer;
         }
      }

/// <summary>
/// Same read-once pattern as CancelProjectLoad: true is returned at most once per time the flag is
/// set.
/// </summary>
public static bool AutoSaveProjectOnLoad
{
    get
    {
        if (_autoSaveProjectOnLoad)
        {
            _autoSaveProjectOnLoad = false;
            return true;
        }

        return false;
    }

}
#endregion
#region Pro IBehavioralHooks

/// <summary>
/// Outside wizard mode, reading hands the options over and clears them, so a second read returns
/// null. While IsWizard is true the options persist across reads.
/// </summary>
public WizardOptions SavedOptions
{
    get
    {
        WizardOptions tempOptions = savedOptions;

        if (!IsWizard)
        {
            savedOptions = null;
        }

        return tempOptions;
    }
    set
    {
        savedOptions = value;
    }
}

public bool IsWizard
{
    get;
    set;
}

/// <summary>
/// Works on the singleton's field rather than this instance's, and bypasses the clearing logic of
/// SavedOptions.
/// </summary>
public WizardOptions SavedOptionsInstance
{
    get { return _singleInstance.savedOptions; }
    set { _singleInstance.savedOptions = value; }
}

/// <summary>
/// Alias of IsWizard; both names read and write the same auto-property.
/// </summary>
public bool IsWizardPage
{
    get
    {
        return IsWizard;
    }
    set
    {
        IsWizard = value;
    }
}

public NetChannelEnum SelectedNetToLoginCheck
{
    get
    {
        return _selectedNetToLogOnCheck;
    }

    set
    {
        _selectedNetToLogOnCheck = value;
    }
}
public NetChannelEnum SelectedNetToDiagnosticsExplorer
{
    get
    {
        return _selectedNetToDiagExplorer;
    }

    set
    {
        _selectedNetToDiagExplorer = value;
    }
}

public void SuspendDiagramEditor()
{
    DiagramEditorWrapper.DiagramEditorWrapperInstance.SuspendDiagramEditor();
}

public void ResumeDiagramEditor()
{
    DiagramEditorWrapper.DiagramEditorWrapperInstance.ResumeDiagramEditor();
}

/// <summary>
/// Raises WizardProjectCompleted with the caller's sender; with no subscribers nothing happens.
/// </summary>
public void SendWizardProjectCompleted(object sender)
{
    if (WizardProjectCompleted != null)
    {
        WizardProjectCompleted.Invoke(sender, EventArgs.Empty);
    }
}
#endregion
#region Static public methods
/// <summary>
/// Saves every open editor view; views that are not editors are skipped. The argument true is
/// passed to each Save call.
/// </summary>
public static void SaveAllOpendedEditors()
{
    IEnumerable<IView> views = SystemInstances.Engine.Frame.GetViews();

    foreach (var view in views)
    {
        IEditorView editorView = view as IEditorView;

        if (editorView != null)
        {
            editorView.Editor.Save(true);
        }
    }
}

/// <summary>
/// Verifica se o valor de uma tarefa do CoDeSys, por determinado perfil,
/// utilizando o nome das tarefas definidos no OEM e os valores padrões para
/// esta tarefa. Caso exista um nome de tarefa e um valor padrão para esta
/// tarefa e este seja diferente do que está definido no CoDeSys, então este
/// valor será trocado.
/// </summary>
/// <param name="task">Objeto da tarefa a ser modificada</param>
public static bool SetDefaultValuesInTask(ITaskObject task)
{
    // Becomes true only when a profile default actually replaces a task value; the VISU_TASK
    // override further down never sets it.
    bool isChanged = false;

    if (task != null)
    {
        string profile = ProjectInformation.GetProfile(task.MetaObject.ProjectHandle);

        // Lookup cascade: exact task name first, then a regex match on the name, then the
        // profile's default task. The first non-null result is used; if all three are null the
        // task is left as it is.
        BaseTask taskInProfile = Oem.GetTask(profile, task.Name);

        if (taskInProfile == null)
        {
            taskInProfile = Oem.GetRegexTask(profile, task.Name);
        }

        if (taskInProfile == null)
        {
            taskInProfile = Oem.GetDefaultTask(profile);
        }

        if (taskInProfile != null)
        {
            string priority = string.Empty;
            string intervalStringValue = string.Empty;
            string intervalstringUnit = string.Empty;

            NumericTaskValue interval = taskInProfile.GetInterval();

            // O valor do interval esta com valor default
            if (interval.HasValue)
            {
                // Splits the default interval, formatted with invariant culture, into value and
                // unit strings. The task is compared and updated as strings, and a difference in
                // either value or unit rewrites both.
                CodeBase.CommonCode.GetIntervalAndUnit(
                    interval.DefaultValue.ToString(CultureInfo.InvariantCulture),
                    out intervalStringValue,
                    out intervalstringUnit);

                if (task.Interval != intervalStringValue
                    || task.IntervalUnit != intervalstringUnit)
                {
                    isChanged = true;
                    task.Interval = intervalStringValue;
                    task.IntervalUnit = intervalstringUnit;
                }
            }

            // O valor do watchdog esta com valor default
            if (taskInProfile.WatchdogTime.HasValue)
            {
                CodeBase.CommonCode.GetIntervalAndUnit(
                    taskInProfile.WatchdogTime.DefaultValue.ToString(CultureInfo.InvariantCulture),
                    out intervalStringValue,
                    out intervalstringUnit);

                if (task.Watchdog.Time != intervalStringValue
                    || task.Watchdog.TimeUnit != intervalstringUnit)
                {
                    isChanged = true;
                    task.Watchdog.Time = intervalStringValue;
                    task.Watchdog.TimeUnit = intervalstringUnit;
                }
            }

            // O valor da prioridade tem valor default
            if (taskInProfile.Priority.HasValue)
            {
                // Priority is compared as an invariant-culture string, so the write happens only
                // when the texts differ.
                priority = taskInProfile.Priority.DefaultValue.ToString(CultureInfo.InvariantCulture);

                if (task.Priority != priority)
                {
                    isChanged = true;
                    task.Priority = priority;
                }
            }
            if (taskInProfile.ExternalEvent.HasValue)
            {
                if (task.ExternalEvent != taskInProfile.ExternalEvent.DefaultValue)
                {
                    isChanged = true;
                    task.ExternalEvent = taskInProfile.ExternalEvent.DefaultValue;
                }
            }

            // O valor do watchdogSensitivity tem valor default
            if (taskInProfile.WatchdogSensitivity.HasValue)
            {
                // Reuses the priority variable to hold the formatted watchdog sensitivity before
                // the string comparison.
                priority = taskInProfile.WatchdogSensitivity.DefaultValue.ToString(CultureInfo.InvariantCulture);

                if (task.Watchdog.Sensitivity != priority)
                {
                    isChanged = true;
                    task.Watchdog.Sensitivity = priority;
                }
            }

            // O valor do kind of task tem valor default
            if (taskInProfile.KindOfTask.HasValue)
            {
                if (task.KindOf != taskInProfile.KindOfTask.DefaultValue)
                {
                    isChanged = true;
                    task.KindOf = taskInProfile.KindOfTask.DefaultValue;
                }
            }

            // O valor do WatchdogEnable tem valor default
            if (taskInProfile.WatchdogEnable.HasValue)
            {
                if (task.Watchdog.Enabled != taskInProfile.WatchdogEnable.DefaultValue)
                {
                    isChanged = true;
                    task.Watchdog.Enabled = taskInProfile.WatchdogEnable.DefaultValue;
                }
            }
        }

        // Applied after the profile block, so for a task named VISU_TASK these two values win over
        // any profile default. The name match is case-sensitive.
        if (task.Name.Equals("VISU_TASK"))
        {
            task.Watchdog.Enabled = false;
          task.Priority = "31";
        }
    }

    return isChanged;
}

/// <summary>
/// Verifica se a tarefa é do sistema do CoDeSys.
/// Baseado nisso as tarefas do sistema não podem ser deletadas e o nome não pode ser alterado
/// </summary>
/// <param name="taskName">Nome da tarefa a ser verificada</param>
/// <returns>True se a tarefa é uma tarefa do sistema do CoDeSys. False, caso contrário</returns>
public static bool IsSymtemTask(string taskName)
{
   // True for the exact name "Configuration" and for names starting with either prefix; all
   // comparisons are ordinal and case-sensitive. A null name fails the first test and then throws
   // at StartsWith.
   return string.CompareOrdinal(taskName, "Configuration") == 0 || taskName.StartsWith("ATModbus", StringComparison.Ordinal) || taskName.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal);
}

/// <summary>
/// Verifica se o projeto principal é de um projeto do Nexto PLC ou não
/// </summary>
public static bool IsNextoDeviceProject
{
   get
   {
      // Reads the primary project without a null check, so it requires a primary project to be
      // open.
      IProject project = SystemInstances.Engine.Projects.PrimaryProject;
      return CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle);
   }
}

public static bool IsValidProject(IProject project)
{
   // Projeto inexistente (provavelmente não tem projeto principal)
   if( project != null )
   {
      string productName = MasterToolOEMCustomization.ProductName;
      var projectVersion = SoftwareInformation.CurrentVersion.Version.ToString();

      // Reduces to: verify when the assembly stage is "3", or when the NotVerifyProductAndVersion
      // option is off. For stage "3" the check always runs; for other stages the option can switch
      // it off.
      if (AssembliesCommonInfo.AssemblyStage == "3" || (!ConfigurationOptions.NotVerifyProductAndVersion.Value && AssembliesCommonInfo.AssemblyStage != "3"))
      {
         IDeviceObject plcDevice;

         // Se for projeto Nexto ou projeto sem aplicação ativa (projeto vazio)
         if( IsNextoDeviceProject || project.ActiveApplication.Equals(Guid.Empty) )
         {
            plcDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(project.Handle, false);
         }
         else
         {
            plcDevice = DeviceHelper.GetPlcDevice(project.Handle, false);
         }

         if( plcDevice != null )
         {
            IDeviceObject coupler;

            // For device projects of this family the CPU device supplies the identification; for
            // any other project the PLC device itself does.
            if(IsNextoDeviceProject)
            {
               coupler = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            }
            else
            {
               coupler = plcDevice;
            }

            if(coupler != null)
            {
               // Takes the first space-separated token of the identification id. For example,
               // "1026 F002" gives "1026".
               var searchString = coupler.DeviceIdentification.Id.Trim().Split(' ');

               IOccuranceRegistryService occuranceRegistryService =
                   License.Plugin.CreateOccuranceRegistryService();

               IOccuranceRegistry registry = occuranceRegistryService.Load(project.Handle);

               if( registry != null )
               {
                  // A product name is derived only when none is stored yet; an existing name is
                  // kept as it is and compared below.
                  if (string.IsNullOrEmpty(registry.ProductName))
                  {
                     if (searchString[0] == "00CE")
                     {
                        registry.ProductName = "MasterTool IEC XE";
                     }
                     else if (searchString[0] == ProductOEMCustomization.VendorId && !ProductOEMCustomization.IsVeltebex ||
                        searchString[0] != ProductOEMCustomization.VendorId && ProductOEMCustomization.IsVeltebex)
                     {
                        // Reached when exactly one of two tests holds: the token equals the vendor
                        // id, or the IsVeltebex flag is set. If both or neither hold, the family
                        // decides instead.
                        registry.ProductName = "FENRATRA Tools";
                     }
                     else
                     {
                        var family = DeviceBuilder.FindDeviceById(plcDevice.DeviceIdentification.Id) as IHasFamily;
                        // A device that is not found, or has no family, yields Guid.Empty, which
                        // is not in the valid-family list, so the last branch is taken.
                        var familyId = family?.Family ?? Guid.Empty;

                        if (ValidFamiliesForMasterToolIecXe.Contains(familyId))
                        {
                           registry.ProductName = "MasterTool IEC XE";
                        }
                        else
                        {
                           registry.ProductName = "MasterTool Xtorm";
                        }
                     }
                  }

                  // A product mismatch is logged as an occurrence, shown as an error, and makes
                  // the method return false.
                  if (registry.ProductName != productName)
                  {
                     registry.AddOccurance(string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_DifferentProduct, registry.ProductName));

                     return DiferentProdutc(registry.ProductName);
                  }

                  var projectVersionAsVersion = new Version(projectVersion);
                  Version assemblyVersion;

                  if (registry.ProductVersion == null || string.IsNullOrEmpty(registry.ProductVersion))
                  {
                     assemblyVersion = new Version("0.0.0.0");
                  }
                  else
                  {
                     assemblyVersion = new Version(registry.ProductVersion);
                  }

                  MasterToolOEMCustomization.ProjectCreatedInVersion = new SoftwareVersion(assemblyVersion);
                  if (assemblyVersion < projectVersionAsVersion)
                  {
                     var answer = VeltebexMessageBox.ShowQuestion(String.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_OldVersionProduct, MasterToolOEMCustomization.ProjectCreatedInVersion.ToLongVersionString(), productName),
                            MessageBoxButtons.YesNo,
                            MessageBoxDefaultButton.Button2);
                     if (answer == DialogResult.Yes)
                     {
                        registry.AddOccurance(String.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_OldVersionProduct, assemblyVersion, productName));
                        _needUpdate = true;

                        var versionCompatibilityManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IVersionCompatibilityManager4>();

                        versionCompatibilityManager?.SetVersionSelectionMode(VersionSelectionMode.Update);
                     }
                  }
               }
            }
            else
            {
               // With no coupler device, the PLC vendor name is reported as the mismatching
               // product and false is returned.
               return DiferentProdutc(plcDevice.DeviceInfo.Vendor);
            }
         }
      }
   }

   return true;
} 

      /// <summary>
      /// Mostra uma mensagem dizendo que esse arquivo não é de um produto compatível com a versão atual
      /// </summary>
      public static bool DiferentProdutc(string productName)
      {
         // Always returns false, so callers can write "return DiferentProdutc(...)" to show the
         // error and reject in one step.
         VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_DifferentProduct, productName));

         return false;
      }

      /// <summary>
      /// Fecha o projeto atual
      /// </summary>
      public static void ProjectClose()
      {
         // Runs the customized close command in batch mode with no arguments, handing it the
         // original close command looked up by GUID so it can delegate.
         var customizedCloseCommand = new CustomizedCloseCommand();

         var command = SystemInstances.Engine.CommandManager.GetCommand(customizedCloseCommand.OriginalCommandGuid);

         customizedCloseCommand.ExecuteBatch(new string[0], command);
      }

      /// <summary>
      /// Verifica se o meta objeto corresponde a uma variável de diagnóstico que esteja em um GVL do tipo _HardConfig
      /// </summary>
      /// <param name="mos">Meta_object que está sendo checado.</param>
      /// <returns>Verdadeiro se o meta_object atende a especificação. False caso contratrio</returns>
      public static bool IsGvlDiagnosticVariable(IMetaObjectStub mos)
      {
         IStoreDiagnosticVariable storeDiagnosticVariable = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreDiagnosticVariable>();

         // False when the diagnostic variable store service is not registered.
         return storeDiagnosticVariable != null && storeDiagnosticVariable.IsGvlDiagnosticVariable(mos);
      }

      /// <summary>
      /// Adiciona os objetos que não podem ser modificados ao projeto.
      /// </summary>
      /// <param name="projectHandle">Primary project handle.</param>
      public static void SetPreventModifObjectToProject(int projectHandle)
      {
         // Protections are first reset to the base set, so repeated calls do not pile up rules.
         // Only projects whose redundancy info is OldProject get the extra read-only rule for the
         // main program.
         RestoreOriginalPreventModificationObject();

         if (RedundancyHelper.GetRedundancyInfo(projectHandle) == RedundancyInfoEnum.OldProject)
         {
            //Deve impedir que a principal seja modificada APENAS no redundante caso ele tenha esse tipo de projeto
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>().Add(typeof(IPOUObject), ModificationOption.ReadOnly, IsRedundantMainPrg);
         }
      }

      /// <summary>
      /// Verifica se um módulo tem alguma categoria de módulo que ache especial para o sistema
      /// </summary>
      public static bool IsSpecialModule(Int32[] categories)
      {
         // True when any category equals 44000.
         return Array.IndexOf(categories, 44000) != -1;
      }

      #endregion

      #region Private static methods

      private static bool HasActiveApplication(IMetaObjectStub metaObjectStub)
      {
         // False when the stub's project handle resolves to no project, or when that project has
         // no active application.
         IProject project = SystemInstances.Engine.Projects.GetProjectByHandle(metaObjectStub.ProjectHandle);

         return project != null && project.ActiveApplication != Guid.Empty;
      }

      private static bool IsAuxiliarObject<T>(IMetaObjectStub metaObjectStub, params string[] objectsNames)
      {
         // All three tests must hold. The name test is case-insensitive, so "mainprg" matches
         // "MainPrg".
         return typeof(T).IsAssignableFrom(metaObjectStub.ObjectType)
                && HasActiveApplication(metaObjectStub)
                && objectsNames.Contains(metaObjectStub.Name, StringComparer.OrdinalIgnoreCase);
      }

      private static void SetDefaultValuesForNewTasks(ObjectEventArgs e)
      {
         IMetaObjectStub metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

         // System tasks (see IsSymtemTask) keep their values; every other new task object gets
         // profile defaults.
         if (typeof(ITaskObject).IsAssignableFrom(metaObjectStub.ObjectType) && !IsSymtemTask(metaObjectStub.Name))
         {
            // Fetches the object for modification and commits it with SetObject, passing whether a
            // default was actually written.
            ITaskObject task = (ITaskObject)SystemInstances.ObjectMgr.GetObjectToModify(e.ProjectHandle, e.ObjectGuid).Object;

            bool isChanged = SetDefaultValuesInTask(task);

            SystemInstances.ObjectMgr.SetObject(task.MetaObject, isChanged, null);
         }
      }

      private static void MakeTaskControlsReadonly(IView view)
      {
         TypeGuidAttribute typeGuid = TypeGuidAttribute.FromObject(view);

         // Only views whose type GUID is the task editor's are touched. The task window and its
         // editor come from private fields read by reflection.
         if (typeGuid != null && typeGuid.Guid.Equals(TaskEditorGuid))
         {
            UserControl taskWindow = GetField<UserControl>(view, "_taskWindow");
            IMetaObject metaObject = GetField<IEditor>(taskWindow, "_editor").GetObjectToRead();

            if (metaObject != null)
            {
               ITaskObject task = metaObject.Object as ITaskObject;
               string profile = ProjectInformation.GetProfile(metaObject.ProjectHandle);

               BaseTask taskInProfile = Oem.GetTask(profile, metaObject.Name);

               if (taskInProfile == null)
               {
                  taskInProfile = Oem.GetRegexTask(profile, metaObject.Name);
               }

               if (taskInProfile == null)
               {
                  taskInProfile = Oem.GetDefaultTask(profile);
               }

               if (taskInProfile != null)
               {
                  NumericTaskValue interval = taskInProfile.GetInterval();

                  // With the unlock option set, MainTask gets its watchdog fields re-enabled.
                  // Every other task, and MainTask without the option, has all profile-controlled
                  // fields locked.
                  if (metaObject.Name.Equals("MainTask") && ConfigurationOptions.UnlockMainTaskWatchdog.Value)
                  {
                     EnableField<long>(taskWindow, "_tbWatchdogSensitivity", taskInProfile.WatchdogSensitivity, task.Watchdog.Sensitivity);
                     EnableField<long>(taskWindow, "_iecWatchdogTime", taskInProfile.WatchdogTime, task.Watchdog.Time);
                     EnableField<bool>(taskWindow, "_chkEnableWatchdog", taskInProfile.WatchdogEnable, task.Watchdog.Enabled);
                  }
                  else
                  {
                     DisableField<long>(taskWindow, "_tbWatchdogSensitivity", taskInProfile.WatchdogSensitivity, task.Watchdog.Sensitivity);
                     DisableField<long>(taskWindow, "_iecInterval", interval, task.Interval);
                     DisableField<long>(taskWindow, "_iecWatchdogTime", taskInProfile.WatchdogTime, task.Watchdog.Time);
                     DisableField<long>(taskWindow, "tbPriority", taskInProfile.Priority, task.Priority);
                     DisableField<KindOfTask>(taskWindow, "cbType", taskInProfile.KindOfTask, task.KindOf);
                     DisableField<bool>(taskWindow, "_chkEnableWatchdog", taskInProfile.WatchdogEnable, task.Watchdog.Enabled);
                     DisableField<string>(taskWindow, "_cbExternalEvent", taskInProfile.ExternalEvent, task.ExternalEvent);
                  }

                  // The VISU_TASK priority field is locked unconditionally, and
                  // ControlEnabledChanged keeps switching it back off.
                  if (metaObject.Name.Equals("VISU_TASK"))
                  {
                     Control priorityControl = GetField<Control>(taskWindow, "tbPriority");
                     priorityControl.Enabled = false;
                     priorityControl.EnabledChanged += ControlEnabledChanged;
                  }
               }
            }
         }
      }

      private static void DisableField<T>(UserControl taskWindow, string controlName, ITaskValue<T> taskValue, T value)
      {
         // Formats the typed value with ToString and defers to the string overload.
         DisableField<T>(taskWindow, controlName, taskValue, value.ToString());
      }

      private static void DisableField<T>(UserControl taskWindow, string controlName, ITaskValue<T> taskValue, string value)
      {
         // Normalizes time literals first so that the profile validator sees plain numbers.
         value = FormatValue(value);

         Control control = GetField<Control>(taskWindow, controlName);

         // Locks the control only when the profile marks the value read-only and the current value
         // passes the profile's validation. The attached handler reverts any later attempt to
         // enable the control.
         if (taskValue.IsReadOnly && taskValue.ValidadeValue(value))
         {
            control.Enabled = false;
            control.EnabledChanged += ControlEnabledChanged;
            return;
         }

         // Otherwise detaches the locking handler so the control behaves normally; removing a
         // handler that was never attached has no effect.
         control.EnabledChanged -= ControlEnabledChanged;
      }

      private static void EnableField<T>(UserControl taskWindow, string controlName, ITaskValue<T> taskValue, T value)
      {
         EnableField<T>(taskWindow, controlName, taskValue, value.ToString());
      }

      /// <summary>
      /// Sets Enabled to true after removing the handler that DisableField attaches, so the control
      /// stays enabled.
      /// </summary>
      private static void EnableField<T>(UserControl taskWindow, string controlName, ITaskValue<T> taskValue, string value)
      {
         // Same test as DisableField. When it fails only the handler is removed and Enabled is
         // left as it is.
         value = FormatValue(value);

         Control control = GetField<Control>(taskWindow, controlName);

         if (taskValue.IsReadOnly && taskValue.ValidadeValue(value))
         {
            control.EnabledChanged -= ControlEnabledChanged;
            control.Enabled = true;
            return;
         }

         control.EnabledChanged -= ControlEnabledChanged;
      }

      private static string FormatValue(string value)
      {
         // Only values with a case-insensitive "t#" prefix are rewritten. All non-digit characters
         // are dropped and the remaining digit runs are concatenated, so "T#10ms" gives "10" and
         // "t#1s500ms" gives "1500" before ParseInterval runs.
         if (value.StartsWith("t#", StringComparison.OrdinalIgnoreCase))
         {
            value = string.Join(null, Regex.Split(value, "[^\\d]"));
            value = CodeBase.CommonCode.ParseInterval(value).ToString(CultureInfo.InvariantCulture);
         }

         return value;
      }

      /// <summary>
      /// Undoes any enable while attached. This is how a control stays disabled even if the task
      /// editor re-enables it.
      /// </summary>
      private static void ControlEnabledChanged(object sender, EventArgs e)
      {
         Control control = sender as Control;

         if (control.Enabled)
         {
            control.Enabled = false;
         }
      }

      private static T GetField<T>(object parent, string name)
      {
         // Looks only at non-public instance fields declared on the runtime type. A missing name,
         // or a private field declared on a base class, yields default(T), which is null for
         // controls.
         FieldInfo field = parent.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

         if (field == null)
         {
            return default(T);
         }

         return (T)field.GetValue(parent);
      }

      private static void HandleDeviceEditorSelection(ViewCancelEventArgs e)
      {
         // Returns early when nobody subscribes, when the view is not an editor view, or when the
         // edited object is not a device.
         if (DeviceEditorSelection == null)
         {
            return;
         }

         IEditorView editorView = e != null ? e.View as IEditorView : null;

         if (editorView == null)
         {
            return;
         }

         IMetaObjectStub metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(editorView.Editor.ProjectHandle, editorView.Editor.ObjectGuid);

         if (!typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
         {
            return;
         }

         var selectionArgs = new DeviceEditorSelectionEventArgs(editorView, editorView.Editor.GetObjectToRead().Object as IDeviceObject);

         DeviceEditorSelection.Invoke(null, selectionArgs);

         // On cancel, the pending view is refused and the editor of the device's parent object is
         // opened instead, using the factory the subscriber chose.
         if (selectionArgs.Cancel)
         {
            e.Cancel = true;

            SystemInstances.Engine.Frame.OpenEditorView(
               SystemInstances.ObjectMgr.GetMetaObjectStub(metaObjectStub.ProjectHandle, metaObjectStub.ParentObjectGuid),
               selectionArgs.EditorFactory,
               null);
         }
      }

      private static void UpdateTagsStrings(XmlDocument tagsXml, IDeviceObject device)
      {
         // Appends the device's channel node, deep-imported into the tag document; it is called
         // once per device and per Modbus mapping, so the document grows one child per call.
         tagsXml.DocumentElement.AppendChild(tagsXml.ImportNode(new ModuleMappingChannels(device).GetModuleChannels, true));
      }

      private static void UpdateDiagnosticStrings(XmlDocument diagXml, IDeviceObject device)
      {
         // Selects the additional files whose key starts with the diagnostic prefix; a device with
         // no such key adds nothing.
         string[] diagnosticKeys = Array.FindAll(device.DeviceInfo.AdditionalFiles.FileRefKeys,
                                                 key => key.StartsWith(DiagnosticsKeyName, StringComparison.Ordinal));

         foreach (string diagnosticKey in diagnosticKeys)
         {
            try
            {
               IRepositoryFileReference fileReference = device.DeviceInfo.AdditionalFiles[diagnosticKey];

               if (fileReference == null)
               {
                  continue;
               }

               using (Stream stream = fileReference.OpenFileStream())
               {
                  XmlDocument deviceDiagnostics = new XmlDocument();
                  deviceDiagnostics.Load(stream);

                  foreach (XmlNode deviceNode in deviceDiagnostics.DocumentElement.ChildNodes)
                  {
                     string xpath = string.Empty;

                     try
                     {
                        // A node without a type attribute throws here. The exception is swallowed,
                        // the XPath stays empty, and the node is skipped.
                        xpath = string.Format(CultureInfo.InvariantCulture, "//device[@type='{0}']", deviceNode.Attributes["type"].Value);
                     }
                     catch
                     {
                     }

                     if (!string.IsNullOrEmpty(xpath))
                     {
                        XmlNode existingNode = diagXml.SelectSingleNode(xpath);

                        // A node is added when its type is not yet present, or when the first
                        // existing node of that type has a different version. Example: type X
                        // version 2 present, incoming version 2 is skipped; incoming version 3 is
                        // appended beside it.
                        if (existingNode == null || !deviceNode.Attributes["version"].Value.Equals(existingNode.Attributes["version"].Value, StringComparison.Ordinal))
                        {
                           XmlNode importedNode = diagXml.ImportNode(deviceNode, true);
                           diagXml.DocumentElement.AppendChild(importedNode);
                        }
                     }
                  }
               }
            }
            catch
            {
            }
         }
      }

      private static byte[] GetXmlBytes(XmlDocument xml)
      {
         using (MemoryStream stream = new MemoryStream())
         {
            // Indented output. A null encoding makes the text writer produce UTF-8 with no
            // encoding declaration.
            XmlTextWriter writer = new XmlTextWriter(stream, null);
            writer.Formatting = System.Xml.Formatting.Indented;
            xml.Save(writer);

            return stream.ToArray();
         }
      }

      private static void ObjectMgr_ProjectSaving(object sender, ProjectSavingEventArgs e)
      {
         // Saving is refused by throwing, unless a login original command is currently executing.
         // New-project creation is exempt from the block.
         if (!CoDeSysDeviceHelper.CanSaveProject && !CustomizedNewCommand.CreatingNew)
         {
            IEngine3 engine = SystemInstances.Engine as IEngine3;

            if (!Convert.ToBoolean(engine.OEMCustomization.GetValue("IsCommandExecuting", "IsLoginOriginalCommandExecuting")))
            {
               throw new Exception(Strings.BehavioralHooks_NoSaving);
            }
         }
         else
         {
            IOccuranceRegistryService occuranceRegistryService = License.Plugin.CreateOccuranceRegistryService();
            // Loads the project's occurrence registry or creates one, then stamps the current
            // product name and version. IsValidProject later compares against these values.
            IOccuranceRegistry registry = occuranceRegistryService.Load(e.ProjectHandle) ?? occuranceRegistryService.Create();

            registry.ProductName = ProductOEMCustomization.Name;
            registry.ProductVersion = SoftwareInformation.CurrentVersion.Version.ToString();

            occuranceRegistryService.Save(e.ProjectHandle, registry);
         }
      }

      private static IEnumerable<IDeviceObject> GetUniqueDevices(int projectHandle, Guid[] devicesIds)
      {
         // Sorts the caller's array in place. Because this is an iterator, the sort runs only when
         // enumeration starts.
         Array.Sort(devicesIds);

         Guid lastId = Guid.Empty;

         foreach (Guid deviceId in devicesIds)
         {
            // After sorting, duplicates are adjacent and Guid.Empty sorts first, so skipping
            // empties and repeats yields each id once. Example: [B, A, B, Empty] sorts to [Empty,
            // A, B, B] and yields A then B.
            if (!deviceId.Equals(Guid.Empty) && !deviceId.Equals(lastId))
            {
               lastId = deviceId;

               IDeviceObject device = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, deviceId).Object as IDeviceObject;

               if (device != null)
               {
                  yield return device;
               }
            }
         }
      }

      private static IEnumerable<IDeviceObject> GetDevicesSortedByName(int projectHandle, Guid[] devicesIds)
      {
         return GetDevicesSortedByName(GetUniqueDevices(projectHandle, devicesIds));
      }

      private static IEnumerable<IDeviceObject> GetDevicesSortedByName(IEnumerable<IDeviceObject> devices)
      {
         List<IDeviceObject> sortedDevices = new List<IDeviceObject>(devices);

         // Orders by object name with the culture-sensitive string CompareTo.
         sortedDevices.Sort((x, y) => x.MetaObject.Name.CompareTo(y.MetaObject.Name));

         return sortedDevices;
      }

      private static IEnumerable<ModbusMappingData> GetDevicesSortedByName(IEnumerable<ModbusMappingData> devices)
      {
         List<ModbusMappingData> sortedDevices = new List<ModbusMappingData>(devices);

         sortedDevices.Sort((x, y) => x.MetaObject.Name.CompareTo(y.MetaObject.Name));

         return sortedDevices;
      }

      private static void UpdateProjectObjects(Guid applicationGuid)
      {
         // No active application means there is nothing to generate.
         if (applicationGuid == Guid.Empty)
         {
            return;
         }

         Configuration config = FromApplicationId(applicationGuid);

         if (config == null)
         {
            return;
         }

         IProject project = SystemInstances.Engine.Projects.PrimaryProject;
         IDeviceObject5 plcDevice = (IDeviceObject5)CoDeSysDeviceHelper.GetNextoPlcDevice(project, false);

         if (plcDevice == null)
         {
            return;
         }

         ITargetSettings targetSettings = AP.TargetSettingsManager.Settings.GetTargetSettingsById(plcDevice.DeviceIdentificationNoSimulation);
         // The target's byte order setting controls how the binary file list lays out its data.
         bool motorolaByteOrder = AP.TargetSettingsProvider.GetSetting("codegenerator\\Motorola Byte Order").GetBoolValue(targetSettings);

         using (BinaryFileList binaryFiles = new BinaryFileList(motorolaByteOrder))
         {
            XmlDocument diagDevices = new XmlDocument();
            XmlDocument tagDevices = new XmlDocument();

            diagDevices.AppendChild(diagDevices.CreateElement(DiagRootNodeName));
            tagDevices.AppendChild(tagDevices.CreateElement(TagsRootNodeName));

            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            // True when the CPU is a rack module. Otherwise only the CPU device itself is
            // processed below.
            bool isModuleCpu = config.GetDevice(cpuDevice.MetaObject.ObjectGuid) is ModuleDataBase;

            // Rack devices are deduplicated and sorted by name within each rack, and racks keep
            // the order the configuration returns them in.
            IEnumerable<IDeviceObject> rackDevices = config.GetRacks()
                                                           .Cast<RackDataBase>()
                                                           .SelectMany(rack => GetDevicesSortedByName(config.ProjectHandle, rack.GetDeviceList()));

            List<string> diagnosedDevices = new List<string>();

            IEnumerable<IDeviceObject> devices;

            if (!isModuleCpu)
            {
               devices = new IDeviceObject[] { cpuDevice };
            }
            else
            {
               devices = rackDevices;
            }

            foreach (IDeviceObject device in devices)
            {
               DeviceDataBase deviceData = config.GetDevice(device.MetaObject.ObjectGuid);
               ModuleDataBase moduleData = deviceData as ModuleDataBase;

               if (moduleData != null)
               {
                  moduleData.UpdateEthercatAddressAndSave();
                  moduleData.UpdateInstanceIdAndSave();
               }

               GenerateDtd(config, tagDevices, device, deviceData);

               // Tag XML is generated for every device. Diagnostic XML is generated once per
               // device type name, and only when the NotVerifyDisconnectedModules option is off.
               if (!ConfigurationOptions.NotVerifyDisconnectedModules.Value && !diagnosedDevices.Contains(device.DeviceInfo.Name))
               {
                  diagnosedDevices.Add(device.DeviceInfo.Name);
                  GenerateDss(config, diagDevices, device, deviceData);
               }
            }

            // With the option on, diagnostics come instead from every module device in the
            // project, ordered by type name and deduplicated by that name, whether or not it sits
            // in a rack.
            if (ConfigurationOptions.NotVerifyDisconnectedModules.Value)
            {
               List<string> diagnosedModules = new List<string>();

               var allDevices = ObjectMgrHelper.FindAllObjects<IDeviceObject>(project.Handle, null)
                                               .OrderBy(deviceObject => deviceObject.DeviceInfo.Name);

               foreach (IDeviceObject device in allDevices)
               {
                  ModuleDataBase moduleData = config.GetDevice(device.MetaObject.ObjectGuid) as ModuleDataBase;

                  if (moduleData != null && !diagnosedModules.Contains(device.DeviceInfo.Name))
                  {
                     diagnosedModules.Add(device.DeviceInfo.Name);
                     moduleData.UpdateEthercatAddressAndSave();
                     moduleData.UpdateInstanceIdAndSave();
                     GenerateDss(config, diagDevices, device, moduleData);
                  }
               }
            }

            // Each XML file is embedded only when at least one device node was added to it.
            if (diagDevices.DocumentElement.ChildNodes.Count > 0)
            {
               binaryFiles.AppendFile(DiagnosticsXmlName, GetXmlBytes(diagDevices));
            }

            if (tagDevices.DocumentElement.ChildNodes.Count > 0)
            {
               binaryFiles.AppendFile(TagsXmlName, GetXmlBytes(tagDevices));
            }

            // The configuration is bound to the active application and saved before its encrypted
            // data is appended, so that file is always embedded.
            SdcConfiguration sdcConfiguration = SdcConfiguration.Instance(project.Handle);
            sdcConfiguration.SetupToAppication(project.ActiveApplication);
            sdcConfiguration.Save();

            binaryFiles.AppendFile(TagsMcfName, sdcConfiguration.EncryptData());

            // Every device in CPU category 43000 receives the file list's total byte count and its
            // string form as the embedded-files parameter.
            foreach (DeviceDataBase cpuData in config.GetDevicesByCategory(43000))
            {
               CpuDeviceMethods.SetEmbeddedFilesParameter((ICpuDevice)cpuData, binaryFiles.ByteCount, binaryFiles.ToString());
            }
         }

         // Generation may dirty the project. It is saved only when saving is currently allowed.
         if (project.Dirty && CoDeSysDeviceHelper.CanSaveProject)
         {
            project.Save();
         }
      }

      private static void GenerateDtd(Configuration config, XmlDocument tagDevices, IDeviceObject device, DeviceDataBase deviceData)
      {
         UpdateTagsStrings(tagDevices, device);

         // For CPU devices, each connected Modbus device adds its mappings, sorted by name,
         // followed by its own channels.
         if (deviceData is ICpuDevice)
         {
            foreach (IDeviceObject modbusDevice in GetDevicesSortedByName(ModbusHelper.GetCpuConnectedModbusDevices(device)))
            {
               ModbusDataBase modbusData = config.GetDevice(modbusDevice.MetaObject.ObjectGuid) as ModbusDataBase;

               foreach (ModbusMappingData mapping in GetDevicesSortedByName(modbusData.GetMappings(true)))
               {
                  UpdateTagsStrings(tagDevices, mapping.DeviceObject);
               }

               UpdateTagsStrings(tagDevices, modbusData.DeviceObject);
            }
         }
      }

      private static void GenerateDss(Configuration config, XmlDocument diagDevices, IDeviceObject device, DeviceDataBase deviceData)
      {
         UpdateDiagnosticStrings(diagDevices, device);

         // Mirrors GenerateDtd for diagnostics: mappings first, then the Modbus device itself, for
         // each Modbus device connected to the CPU.
         if (deviceData is ICpuDevice)
         {
            foreach (IDeviceObject modbusDevice in GetDevicesSortedByName(ModbusHelper.GetCpuConnectedModbusDevices(device)))
            {
               ModbusDataBase modbusData = config.GetDevice(modbusDevice.MetaObject.ObjectGuid) as ModbusDataBase;

               foreach (ModbusMappingData mapping in GetDevicesSortedByName(modbusData.GetMappings(true)))
               {
                  UpdateDiagnosticStrings(diagDevices, mapping.DeviceObject);
               }

               UpdateDiagnosticStrings(diagDevices, modbusData.DeviceObject);
            }
         }
      }

      private static void UpdateRackSize()
      {
         IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);

         if (cpuDevice != null)
         {
            ModuleDataBase moduleData = Configuration.FindDevice(cpuDevice.MetaObject) as ModuleDataBase;
            // Defaults to "0" slots when the CPU has no module data or no rack.
            string totalSlots = "0";

            if (moduleData != null)
            {
               RackDataBase rack = moduleData.Rack;

               if (rack != null)
               {
                  totalSlots = rack.TotalSlots.ToString(CultureInfo.InvariantCulture);
               }
            }

            var deviceEditor = new CodeBase.Objects.DeviceEditor(cpuDevice.MetaObject.ProjectHandle, cpuDevice.MetaObject.ObjectGuid);
            // Writes the slot count as a string into a CPU device parameter through the indexer,
            // then saves the editor.
            deviceEditor[3, 2147483766L, null, true] = totalSlots;
            deviceEditor.Save(true);
         }
      }

      private static void UpdateSpecialVariablesGvlMainTaskInterval()
      {
         IProject project = SystemInstances.Engine.Projects.PrimaryProject;

         // Only projects that contain a PLC device of this family have the special variables list
         // updated.
         if (CoDeSysDeviceHelper.HasNextoPlcDevice(project))
         {
            SpecialVariablesGvl specialVariablesGvl = new SpecialVariablesGvl(project, false);
            specialVariablesGvl.UpdateMainTaskInterval();
         }
      }

      private static void SetDownloadHashParameter(Guid applicationGuid)
      {
         if (applicationGuid == Guid.Empty)
         {
            return;
         }

         FromApplicationId(applicationGuid);
      }

      private static void SendDownloadHash(Guid applicationGuid)
      {
         // Returns silently when no configuration is found for the application's target device.
         Configuration config = FromApplicationId(applicationGuid);

         if (config == null)
         {
            return;
         }

         // Takes the hash from the first device in CPU category 43000 and sends it to the
         // controller through the communication service.
         long downloadHash = CpuDeviceMethods.GetDownloadHash(config.GetDevicesByCategory(43000)[0] as ICpuDevice);

         CommunicationServices.Instance.ExecuteService(new SetDownloadHashService(downloadHash));
      }

      private static Configuration FromApplicationId(Guid applicationGuid)
      {
         // Resolves the device that targets the given application in the primary project, then the
         // configuration registered for that device.
         IMetaObjectStub targetDevice = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(SystemInstances.Engine.Projects.PrimaryProject.Handle, applicationGuid);

         return Configuration.FindConfigurationForTarget(targetDevice.ProjectHandle, targetDevice.ObjectGuid);
      }

      private static void OnAfterCompile(object sender, CompileEventArgs e)
      {
         IProject project = SystemInstances.Engine.Projects.PrimaryProject;

         // Re-enables protection of the special variable objects that OnBeforeCompile suspended.
         if (project != null && RedundancyHelper.IsClusterRedundantEnabled(project.Handle))
         {
            foreach (Guid specialVariableGuid in GuidsSpecialVariables)
            {
               AP.PreventObjectModification.Resume(specialVariableGuid);
            }
         }
      }

      private static void OnBeforeCompile(object sender, CompileEventArgs e)
      {
         // Generation runs before the special variable objects are unprotected, and OnAfterCompile
         // protects them again.
         SetDownloadHashParameter(e.ApplicationGuid);
         UpdateProjectObjects(e.ApplicationGuid);
         UpdateRackSize();
         UpdateSpecialVariablesGvlMainTaskInterval();

         IProject project = SystemInstances.Engine.Projects.PrimaryProject;

         if (project != null && RedundancyHelper.IsClusterRedundantEnabled(project.Handle))
         {
            foreach (Guid specialVariableGuid in GuidsSpecialVariables)
            {
               AP.PreventObjectModification.Suspend(specialVariableGuid);
            }
         }
      }

      private static void OnlineManager_BeforeApplicationDownload(object sender, OnlineCancelEventArgs e)
      {
         // Clears the application folder first, then sends the download hash for the application
         // being downloaded.
         CommunicationServices.Instance.CleanAppFolder();
         SendDownloadHash(e.ObjectGuid);
      }

      private static void OpenPropertiesBoxOnDoubleClick(object sender, EventArgs e)
      {
         // Walks private members by reflection from the focused tree node to its model, then to
         // the instance provider, the connector editor and its frame editor. It then selects that
         // object in the project tree and opens its properties.
         object focusedNode = sender.GetType().GetProperty("FocusedNode", BindingFlags.Instance | BindingFlags.Public).GetValue(sender, null);
         object modelNode = sender.GetType().GetMethod("GetModelNode", BindingFlags.Instance | BindingFlags.Public).Invoke(sender, new object[] { focusedNode });
         object model = modelNode.GetType().GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(modelNode);
         object instanceProvider = model.GetType().GetField("_fbInstanceProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(model);

         IConnectorEditor connectorEditor = instanceProvider.GetType().GetField("_editor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(instanceProvider) as IConnectorEditor;
         IEditor editor = connectorEditor.ConnectorEditorFrame.Editor;

         IStructuredView structuredView = SystemInstances.ObjectMgr.GetStructuredView(editor.ProjectHandle, editor.ObjectGuid);
         SystemInstances.Engine.Projects.PrimaryProject.SelectSVNode(structuredView.GetNode(editor.ObjectGuid), false);

         DiagramEditorWrapper.ExecutePropertiesCommandForCurrentSelectedObject();
      }

      private static bool IsRedundantMainPrg(IMetaObjectStub mos)
      {
         // The unlock option disables this rule entirely.
         if (ConfigurationOptions.UnlockMainPrg.Value)
         {
            return false;
         }

         return typeof(IPOUObject).IsAssignableFrom(mos.ObjectType) && mos.Name.Equals("MainPrg");
      }

      private static void RestoreOriginalPreventModificationObject()
      {
         IPreventObjectModification preventModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

         // Rebuilds the protection rules from scratch; any rule added by
         // SetPreventModifObjectToProject is dropped until that method runs again.
         preventModification.ResetAllProtections();

         preventModification.Add(typeof(DiagnosticsExplorer.DiagnosticsExplorerObject), ModificationOption.ReadOnly, null);
         preventModification.Add(typeof(BillMaterials.BillMaterialsObject), ModificationOption.Rename | ModificationOption.Delete, null);
         preventModification.Add(typeof(ConfigAndConsumption.ConfigAndConsumptionObject), ModificationOption.ReadOnly, null);
         preventModification.Add(typeof(IGVLObject), ModificationOption.ReadOnly, IsGvlDiagnosticVariable);
         // Only a list named IOQualities, in any letter case, in a project with an active
         // application is made read-only.
         preventModification.Add(typeof(IGVLObject), ModificationOption.ReadOnly, meta => IsAuxiliarObject<IGVLObject>(meta, "IOQualities"));
         preventModification.Add(typeof(_3S.ElreVia.Redundancy.IRedundancyObject), ModificationOption.Rename | ModificationOption.Delete, null);
         preventModification.Add(typeof(ITaskConfigObject), ModificationOption.Rename | ModificationOption.Delete, null);
         preventModification.Add(typeof(ILibManObject2), ModificationOption.Rename | ModificationOption.Delete, null);

         if (!ConfigurationOptions.UnlockObjApplication.Value)
         {
            preventModification.Add(typeof(IApplicationObject), ModificationOption.Delete, null);
         }

         if (MasterToolOEMCustomization.IsMasterToolXtormOem)
         {
            preventModification.Add(typeof(IPOUObject), ModificationOption.Rename | ModificationOption.Delete,
               meta => IsAuxiliarObject<IPOUObject>(meta, "StartPrg", "UserPrg", "ActivePrg", "NonSkippedPrg"));

            // A per-stub rule: MainPrg is read-only, and with UnlockMainPrg the Edit flag is
            // cleared from that option. Every other object gets None.
            preventModification.Add(new Func<IMetaObjectStub, ModificationOption>(stub =>
            {
               if (IsAuxiliarObject<IPOUObject>(stub, "MainPrg"))
               {
                  ModificationOption option = ModificationOption.ReadOnly;

                  if (ConfigurationOptions.UnlockMainPrg.Value)
                  {
                     option &= ~ModificationOption.Edit;
                  }

                  return option;
               }

               return ModificationOption.None;
            }));
         }
      }

      private static void BlockViews(ViewCancelEventArgs e)
      {
         IEditorView editorView = e.View as IEditorView;

         if (editorView != null)
         {
            IDeviceObject device = editorView.Editor.GetObjectToRead().Object as IDeviceObject;

            if (device != null)
            {
               bool isModule = device.DeviceIdentification is IModuleIdentification;
               string deviceId = device.DeviceIdentification.Id;

               bool isBlockedDevice = deviceId == "1026 F002"
                                      || deviceId == "1026 F001"
                                      || deviceId == "1026 F004"
                                      || deviceId == "1026 F003";

               // Cancels opening editors for the four listed identification ids, but only when the
               // device uses a module identification. The OR keeps any cancel set earlier in the
               // same ViewOpening pass.
               e.Cancel |= isBlockedDevice && isModule;
            }
         }
      }

      private static void DisableVisualizationManagerSettingsLanguage(IView view)
      {
         // Matches the visualization manager by the name of its control, then hides the language
         // group and the styles action button.
         if (view != null && view.Control != null && view.Control.Name.Equals("VisualManagerEditor"))
         {
            TabControl tabControl = view.GetType().GetField("_tabControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view) as TabControl;

            if (tabControl != null)
            {
               GroupBox stylesGroup = Util.FindControlByName(tabControl, "_gbStyles") as GroupBox;

               (Util.FindControlByName(tabControl, "_gbLanguage") as GroupBox).Visible = false;
               (Util.FindControlByName(tabControl, "_stylesActions") as Button).Visible = false;

               GroupBox extendedGroup = Util.FindControlByName(tabControl, "_gbExtended") as GroupBox;
               // Closes the gap left by the hidden group: each group moves to 7 pixels below the
               // bottom of the group above. Example: styles at Y 100 with height 50 puts the
               // extended group at Y 157.
               extendedGroup.Location = new Point(extendedGroup.Location.X, stylesGroup.Location.Y + stylesGroup.Height + 7);

               GroupBox memoryGroup = Util.FindControlByName(tabControl, "_gbMemory") as GroupBox;
               GroupBox clientSettingsGroup = Util.FindControlByName(tabControl, "_gbClientSettings") as GroupBox;
               clientSettingsGroup.Location = new Point(clientSettingsGroup.Location.X, memoryGroup.Location.Y + memoryGroup.Height + 7);
            }
         }
      }

      private static void AttachToOnlineManager()
      {
         (SystemInstances.OnlineMgr as IOnlineManager2).BeforeApplicationDownload += OnlineManager_BeforeApplicationDownload;
      }

      private static void AttachToOptionStorage()
      {
      }

      private static List<string[]> GetIoMappings(IDeviceObject deviceObject)
      {
         // One row per parameter: id, first mapped variable or null, and description. A parameter
         // with sub-elements contributes one row per sub-element instead of its own row.
         List<string[]> ioMappings = new List<string[]>();

         if (deviceObject != null)
         {
            foreach (IConnector connector in deviceObject.Connectors)
            {
               foreach (IParameter parameter in connector.HostParameterSet)
               {
                  string parameterId = parameter.Id.ToString(CultureInfo.InvariantCulture);

                  if (parameter.SubElements.Count > 0)
                  {
                     foreach (IDataElement subElement in parameter.SubElements)
                     {
                        IVariableMappingCollection subMappings = subElement.IoMapping.VariableMappings;
                        string subVariable = subMappings.Count > 0 ? subMappings[0].Variable : null;

                        ioMappings.Add(new string[] { parameterId, subVariable, subElement.Description });
                     }

                     continue;
                  }

                  IVariableMappingCollection mappings = parameter.IoMapping.VariableMappings;
                  string variable = mappings.Count > 0 ? mappings[0].Variable : null;

                  ioMappings.Add(new string[] { parameterId, variable, parameter.Description });
               }
            }
         }

         return ioMappings;
      }

      private static string GetDeviceDescription(IDeviceObject deviceObject)
      {
         // Returns an empty string when the device has no connectors. The parameter itself is read
         // from the connector found by GetMasterToolConnector, not from the first connector.
         IConnector firstConnector = deviceObject.Connectors.Count > 0 ? deviceObject.Connectors[0] : null;

         if (firstConnector != null)
         {
            IParameter parameter = ParameterHelper.GetConnectorParameter(2231369732L, ParameterHelper.GetMasterToolConnector(deviceObject));

            if (parameter != null)
            {
               return parameter.Value;
            }
         }

         return string.Empty;
      }

      private static string GetRackNumber(IDeviceObject deviceObject)
      {
         foreach (IConnector connector in deviceObject.Connectors)
         {
            foreach (IParameter parameter in connector.HostParameterSet)
            {
               // Returns the Value sub-element of the first parameter with this id across all
               // connectors, or null when no connector has it. Null keeps the device out of the
               // rack number cache.
               if (parameter.Id == 1627394048L)
               {
                  return parameter["Value"].Value;
               }
            }
         }

         return null;
      }

      private static void DisableStatusbarCancelLink()
      {
         Form frame = SystemInstances.Engine.Frame.Form;

         if (frame != null)
         {
            StatusStrip statusStrip = ViewReflection.FindControlByType<StatusStrip>(frame);

            // Scans from the last item backwards and disables only the first ToolStripLabel found,
            // which is the last one in the strip.
            for (int i = statusStrip.Items.Count - 1; i >= 0; i--)
            {
               ToolStripItem item = statusStrip.Items[i];

               if (item is ToolStripLabel)
               {
                  item.Enabled = false;
                  return;
               }
            }
         }
      }

      #endregion

      #region Private Events

      private void AttachToEventManager()
      {
         // Stores the event manager and hooks compile events; OnBeforeCompile does all the
         // embedded-file generation.
         _eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<CodeBase.CommonInterfaces.IEventManager>();
         _eventManager.OnBeforeCompile += OnBeforeCompile;
         _eventManager.OnAfterCompile += OnAfterCompile;
      }

      private void AttachToDeviceRepository()
      {
         _deviceRepository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository7>();
         // Lets Profibus data react whenever a device description is installed in the repository.
         _deviceRepository.DescriptionInstalled += ProfibusDataBase.DescriptionInstalled;
      }

      /// <summary>
      /// This method is executed before the build command ends (after the code and GVLs are generated)
      /// </summary>
      private void OnBuildCommandExecuting(object sender, EventArgs e)
      {
         // Re-raises the build command event to this object's own subscribers, keeping the
         // original sender.
         if (BuildCommandExecuting != null)
         {
            BuildCommandExecuting.Invoke(sender, e);
         }
      }

      /// <summary>
      /// This method is executed after the build command ends
      /// </summary>
      private void OnBuildCommandExecuted(object sender, EventArgs e)
      {
         if (BuildCommandExecuted != null)
         {
            BuildCommandExecuted.Invoke(sender, e);
         }
      }

      /// <summary>
      /// Evento disparado depois que um log out é efetuado (Desconecta o CoDeSys do device)
      /// </summary>
      private void OnAfterApplicationLogout(object sender, EventArgs e)
      {
         if (LibraryBrowserWrapper.InstanciaLib != null)
         {
            // Unblocks the library bands for all device categories now that the session is
            // offline.
            LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(DeviceCategories.All.ToArray(), false);
         }

         if (DiagramEditorWrapper.DiagramEditorWrapperInstance != null)
         {
            DiagramEditorWrapper.DiagramEditorWrapperInstance.DeselectAllObjects();
         }

         // Reopens the task configuration editor closed before logout, then restores the
         // previously active view so the user's focus is unchanged.
         if (_taskConfigMetaObjectStub != null)
         {
            IView activeView = SystemInstances.Engine.Frame.ActiveView;
            SystemInstances.Engine.Frame.OpenEditorView(_taskConfigMetaObjectStub, 
               EditorGuids.TaskConfigEditorFactoryGuid, null);
            SystemInstances.Engine.Frame.ActiveView = activeView;
            _taskConfigMetaObjectStub = null;
         }
      }

      /// <summary>
      /// Evento disparado antes que um log out é efetuado, mas depois que o utilitário
      /// OnlineCommand disparou o evento para saber se é possivel fazer o log out
      /// </summary>
      private void OnBeforeAppplicationLogout(object sender, OnlineCancelEventArgs e)
      {
         foreach (IEditorView editorView in SystemInstances.Engine.Frame.GetEditorViews())
         {
            IObject objectToRead = editorView.Editor.GetObjectToRead().Object;

            // Every open task configuration editor is closed, but only the stub of the last one
            // closed is kept for reopening.
            if (objectToRead is ITaskConfigObject)
            {
               _taskConfigMetaObjectStub = objectToRead.MetaObject.ToMetaObjectStub();
               SystemInstances.Engine.Frame.CloseView(editorView);
            }
         }
      }

      private void OnSystemInstanceCreated_ObjMgr(object sender, EventArgs e)
      {
         // SystemInstanceCreated fires for every service, so availability is checked again. The
         // handler detaches only after its own service exists.
         if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IObjectManager).FullName))
         {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_ObjMgr;
            AttachToObjectManager();
         }
      }

      private void OnSystemInstanceCreated_Engine(object sender, EventArgs e)
      {
         if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IEngine).FullName))
         {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_Engine;
            AttachToEngine();
         }
      }

      private void OnSystemInstanceCreated_EventManager(object sender, EventArgs e)
      {
         if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(CodeBase.CommonInterfaces.IEventManager).FullName))
         {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_EventManager;
            AttachToEventManager();
         }
      }

      /// <summary>
      /// This method is executed when a CoDeSys System Instance has been added (e.g. is availabe now). 
      /// We filter our interested System Instance.
      /// </summary>
      private void OnSystemInstanceCreated_DeviceRepository(object sender, EventArgs e)
      {
         // Detaches on first success, so the device repository is hooked only once.
         if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IDeviceRepository).FullName))
         {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_DeviceRepository;
            AttachToDeviceRepository();
         }
      }

      private void OnSystemInstanceCreated_OnlineMgr(object sender, EventArgs e)
       {
           if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IOnlineManager).FullName))
           {
               ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_OnlineMgr;
               AttachToOnlineManager();
           }
       }

      private void AttachToObjectManager()
      {
         // Also uses Engine.Projects, so the engine must already be available when this runs.
         SystemInstances.ObjectMgr.ObjectAdded += ObjectMgr_ObjectAdded;
         SystemInstances.ObjectMgr.ObjectLoaded += ObjectMgr_ObjectLoaded;
         SystemInstances.ObjectMgr.ObjectModified += ObjectMgr_ObjectModified;
         SystemInstances.ObjectMgr.ObjectModificationRequested += OnObjectModificationRequested;
         SystemInstances.ObjectMgr.ObjectRenaming += ObjectMgr_ObjectRenaming;
         SystemInstances.ObjectMgr.ProjectSaving += ObjectMgr_ProjectSaving;
         SystemInstances.Engine.Projects.BeforePrimaryProjectSwitched += OnBeforePrimaryProjectSwitched;

         // Lets the Profibus and Modbus data layers register their own object hooks once the
         // object manager is ready.
         ProfibusDataBase.InitProfibusHooks();
         ModbusDataBase.InitModbusHooks();
      }

      private void AttachToCommand()
      {
         (SystemInstances.Engine.CommandManager as ICommandManager7).
         CommandExecuting += OnCommandExecuting;
      }

      private void OnCommandExecuting(object sender, CommandExecutingEventArgs e)
      {
         // Saves all editors before any command runs, except while a device update is running,
         // when the IDE was started with the noUI switch, or when the diagram editor is the active
         // view.
         if(!CoDeSysDeviceHelper.IsUpdateDevice 
            && !new CommandLine().ContainsSwitch("noUI") 
            && !(SystemInstances.Engine.Frame.ActiveView is DiagramEditorWrapper))
         {
            Guid redundancyDeviceCommandGuid = new Guid("{e76b8e0b-9247-41e7-93d5-80fe36af9449}");
            Guid redundancyDeviceCommandGuid2 = new Guid("{73a7678b-2707-44f6-963b-8a4b3c05a331}");

            // The two redundancy device commands are exempt and run without the automatic save.
            if (e.CommandGuid != redundancyDeviceCommandGuid &&
                e.CommandGuid != redundancyDeviceCommandGuid2)
            {
               SystemInstances.Engine.EditorManager.SaveAllEditors(true);
            }
         }
      }

      private void AttachToEngine()
      {
         // UI-dependent setup is deferred until the frame exists: view hooks, page appearance
         // hook, fastest project compression, two batch commands run by GUID, and disabling the
         // status bar label.
         SystemInstances.Engine.UIReady += () =>
         {
            SystemInstances.Engine.Frame.ViewOpening += Frame_ViewOpening;

            MasterToolOEMCustomization.EditorPageAppearance += MasterToolOEMCustomization_EditorPageAppearance;

            CoDeSysProjectOption.ProjectCompressionLevel = ProjectCompressionLevel.Fastest;

            SystemInstances.Engine.CommandManager.GetCommand(new Guid("{954125ec-3a22-4054-84fb-10609b9f1f5c}")).ExecuteBatch(new string[0]);

            SystemInstances.Engine.CommandManager.GetCommand(new Guid("{ac4e98fe-8ff9-4055-8002-93a451800bac}")).ExecuteBatch(new string[0]);

            DisableStatusbarCancelLink();
         };

         SystemInstances.Engine.Projects.PrimaryProjectSwitched += OnPrimaryProjectSwitched;
         Application.Idle += Application_Idle;

         AttachToCommand();
      }

      private void Application_Idle(object sender, EventArgs e)
      {
         // The flag is cleared before building, so a build runs once per request, and only after
         // any pending Profibus remap is done.
         if (CoDeSysDeviceHelper.IsGenerateCode &&
             !ProfibusHelper.IsNeedRemapProfibusNetwork)
         {
            CoDeSysDeviceHelper.IsGenerateCode = false;

            if (!ConfigurationOptions.NotGenerateCodeAfterOpenProjectRegistry.Value && !ProjectInformation.IsNeedUpdateProject())
            {
               Form frame = Control.FromHandle(SystemInstances.FrameForm.Handle) as Form;

               // The close button is disabled around the build. Exceptions become an error entry
               // in the compile messages, so the close button is re-enabled in every case.
               CodeBase.CommonCode.DisableCloseButton(frame);

               try
               {
                  string[] emptyBatch = new string[0];
                  SystemInstances.Engine.CommandManager.GetCommand(CommandGuids.BuildCommandGuid).ExecuteBatch(emptyBatch);
               }
               catch (Exception ex)
               {
                  CompilationMessageStore.AddMessage(-1,
                      Guid.Empty,
                      Severity.Error,
                      @"Internal Error: {0}: {1}: {2}",
                      ex.GetType().FullName,
                      ex.Message,
                      ex.StackTrace);
               }

               CodeBase.CommonCode.EnableCloseButton(frame);
            }
         }

         // Runs the project update that IsValidProject requested, exactly once.
         if (_needUpdate)
         {
            _needUpdate = false;
            string[] batch = AP.CommandManager.CreateStandardCommandBatchArguments(CustomizedUpdateProject.CommandGuid, false);
            if (batch != null)
            {
               AP.CommandManager.ExecuteCommand(CustomizedUpdateProject.CommandGuid, batch);
            }

            // Volta a configuração para o parão, pois estava em modo atualização automatica e é presiso para fazer a atualização
            var versionCompatibilityManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IVersionCompatibilityManager4>();
            (versionCompatibilityManager as IVersionCompatibilityManager)?.SetVersionSelectionMode(VersionSelectionMode.Disable);

            if (versionCompatibilityManager == null)
            {
               return;
            }

            // Verifica se possui algum plugin que precise fazer alteração na versão dos plugins dentro do projeto.
            versionCompatibilityManager.CheckVersioning(SystemInstances.Engine.Projects.PrimaryProject.Handle);
         }
      }

      private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
      {
         // Protection rules are applied only to projects containing a PLC device of this family.
         if (CoDeSysDeviceHelper.HasNextoPlcDevice(newProject))
         {
            SetPreventModifObjectToProject(newProject.Handle);
         }
      }

      private void MasterToolOEMCustomization_EditorPageAppearance(object sender, EditorPageAppearanceArguments e)
      {
         // The sender must be the device's meta object; a non-device object leaves device null.
         IDeviceObject device = ((IMetaObject)sender).Object as IDeviceObject;

         IEditorPageAppearance editorPageAppearance = e.Page as IEditorPageAppearance;

         // On IO mapping pages the device is taken again from the connector editor's frame, which
         // can differ from the sender's object.
         if (editorPageAppearance != null && editorPageAppearance.PageIdentifier.Equals("IOMappingEditor", StringComparison.Ordinal))
         {
            // 2 é o identificador do profibus
            IConnectorEditor connectorEditor = e.Editor as IConnectorEditor;

            device = connectorEditor.ConnectorEditorFrame.Editor.GetObjectToRead().Object as IDeviceObject;
    

            if (device != null)
            {
               if (ProfibusHelper.IsProfibusMaster(device.DeviceInfo.Categories) &&
                   connectorEditor.ConnectorId == ProfibusConnectorId)
               {
                  // Esconde a aba depois que o editor de pagina foi criado
                  e.Visible = false;
                  return;
               }

               if (BehavioralHooks.IsSpecialModule(device.DeviceInfo.Categories)
                   && connectorEditor.ConnectorId == ProfibusConnectorId)
               {
                  // Esconde a aba depois que o editor de pagina foi criado
                  e.Visible = false;
                  return;
               }

               // Identification type 64 hooks the bus cycle combo box so the EtherCAT helper runs
               // when the box gets focus.
               if(device.DeviceIdentification.Type == 64)
               {
                  Control masterTemplate = e.Page as Control;

                  if(masterTemplate != null)
                  {
                     ComboBox comboCycleTime = Util.FindControlByName(masterTemplate, "_cbBusCycle") as ComboBox;
                     comboCycleTime.Enter += EthercatHelper.CBBusCycle_Enter;
                  }
               }
            }

            // Adds, by reflection, a NodeActivate handler to the private instance tree so that
            // activating a node opens its properties. The handler is added each time the page
            // appearance event fires.
            object ioMappingTree = e.Page.GetType().GetField("_instancesTreeTableView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.Page);
            ioMappingTree.GetType().GetEvent("NodeActivate", BindingFlags.Public | BindingFlags.Instance).GetAddMethod().Invoke(ioMappingTree, new object[] { new EventHandler(OpenPropertiesBoxOnDoubleClick) });

            // For EtherNet/IP devices the update-variables combo box and its label are hidden.
            // Each lookup is null-checked, so a missing control is skipped.
            if(device != null && EthernetIPHelper.IsEthernetIP(device))
            {
               Control template = e.Page as Control;

               if(template != null)
               {
                  Panel pnlChannels = Util.FindControlByName(template, "panel2") as Panel;
                  
                  if(pnlChannels != null)
                  {
                     //Esconde label do combo BusCycle
                     pnlChannels = Util.FindControlByName(pnlChannels, "_panelChannels") as Panel;
                     if(pnlChannels != null)
                     {
                        Label lblBusCycle = Util.FindControlByName(pnlChannels, "label5") as Label;

                        if (lblBusCycle != null)
                        {
                           lblBusCycle.Visible = false;
                        }

                        ComboBox cmBox = Util.FindControlByName(pnlChannels, "_comboUpdateVariables") as ComboBox;

                        if (cmBox != null)
                        {
                           cmBox.Visible = false;
                        }
                     }
                  }
               }
            }
         }
         else if (editorPageAppearance != null && editorPageAppearance.PageIdentifier.Equals("StatusPage", StringComparison.Ordinal))
         {
            // Status pages are hidden for Profibus slaves and Profibus modules.
            if (device != null && (ProfibusHelper.IsProfibusSlave(device.DeviceInfo.Categories) || ProfibusHelper.IsProfibusModule(device.DeviceInfo.Categories)))
            {
               e.Visible = false;
               return;
            }
         }
         else if (editorPageAppearance != null && e.Page.Control.Name.Equals("DPMasterParametersPage", StringComparison.Ordinal))
         {
             if (device != null && ProfibusHelper.IsProfibusMaster(device.DeviceInfo.Categories))
             {
                 // The DP master parameters page is hidden when this parameter of the first
                 // connector is anything other than "0".
                 IParameter remoteMaster = ParameterHelper.GetConnectorParameter(2147483658L, device.Connectors[0]);

                 if (remoteMaster != null && remoteMaster.Value != "0")
                 {
                     e.Visible = false;
                     return;
                 }

             }
         }
         else if (editorPageAppearance != null && editorPageAppearance.PageIdentifier.Equals("EthercatSlaveEditorPage", StringComparison.Ordinal))
         {
            // Only devices whose first category is 65 get the slave sync controls adjusted and the
            // page forced visible.
            if (device != null && device.DeviceInfo.Categories[0] == 65)
            {
               UpdateSlaveEthercatEditorPage(e);
               e.Visible = true;
               return;
            }
         }
         else if (editorPageAppearance != null && editorPageAppearance.PageIdentifier.Equals("EthercatMasterEditorPage", StringComparison.Ordinal))
         {
            // The call order matters: CreateMaxDiagnosticObjects stores the frame and connector id
            // that ChangeValueChangenumericUpDonw1 then reads.
            Panel panelMac = e.Page.GetType().GetField("_panelMacAddress", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.Page) as Panel;
            panelMac.Visible = false;
            CreateMaxDiagnosticObjects(sender, e);
            ChangeValueChangenumericUpDonw1(sender, e);
            ChangeMaxValueImageAddress(sender, e);
         }
         else if(editorPageAppearance != null && (editorPageAppearance.PageIdentifier.Equals("TargetEditorPage", StringComparison.Ordinal) || 
             editorPageAppearance.PageIdentifier.Equals("AssemblyEditorPage", StringComparison.Ordinal) || editorPageAppearance.PageIdentifier.Equals("ConnectionEditorPage", StringComparison.Ordinal)))
         {
            // While one of these pages has a window handle, ObjectModified also runs the helper
            // that keeps the old IO mapping IEC address; handle destruction removes it again.
            if (EthernetIPHelper.IsEthernetIPAdapter(device.DeviceInfo.Categories) || EthernetIPHelper.IsEthernetIPScannerSubmodule(device.DeviceInfo.Categories))
            {
               var page = e.Page as Control;
               page.HandleCreated += Page_HandleCreated;
               page.HandleDestroyed += Page_HandleDestroyed;
            }
         }
      }

      private void Page_HandleDestroyed(object sender, EventArgs e)
      {
         SystemInstances.ObjectMgr.ObjectModified -= EthernetIPHelper.SetOldIoMappingIECAddress;
      }

      private void Page_HandleCreated(object sender, EventArgs e)
      {
         SystemInstances.ObjectMgr.ObjectModified += EthernetIPHelper.SetOldIoMappingIECAddress;
      }

      private void UpdateSlaveEthercatEditorPage(EditorPageAppearanceArguments e)
      {
         Control grpSync1 = e.Page.GetType().GetField("_grpSync1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.Page) as Control;
         Control grpSync0 = e.Page.GetType().GetField("_grpSync0", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.Page) as Control;

         RadioButton rbSync0UserDefined = Util.FindControlByName(grpSync0, "_rbSync0UserDefined") as RadioButton;
         RadioButton rbSync1UserDefined = Util.FindControlByName(grpSync1, "_rbSync1UserDefined") as RadioButton;

         rbSync0UserDefined.CheckedChanged += new EventHandler(this.rbSync0UserDefined_CheckedChanged);
         rbSync1UserDefined.CheckedChanged += new EventHandler(this.rbSync1UserDefined_CheckedChanged);

         NumericUpDown num1 = Util.FindControlByName(grpSync1, "_numCycleTimeSync1") as NumericUpDown;
         NumericUpDown num0 = Util.FindControlByName(grpSync0, "_numCycleTimeSync0") as NumericUpDown;

         num1.ValueChanged += new EventHandler(num1_ValueChanged);
         // Sync0's range is set to 1 through Int32.MaxValue by reflection.
         num0.GetType().GetProperty("Minimum").SetValue(num0, Convert.ToDecimal(MinCycleTimeSync), null);
         num0.GetType().GetProperty("Maximum").SetValue(num0, Convert.ToDecimal(MaxCycleTimeSync), null);

         int numericUD0 = Convert.ToInt32(num0.Value);
         int numericUD1 = Convert.ToInt32(num1.Value);

         // Example: Sync0 4 and Sync1 10 gives 10 % 4 = 2, so the condition is true; Sync0 5 and
         // Sync1 5 gives false; a Sync1 of 0 is always true. With Sync0 equal to 1 only the zero
         // case applies.
         if((numericUD1 % numericUD0 > 1) || ((numericUD1 > numericUD0) && (numericUD0 != 1) || numericUD1 == 0))
         {
            // Nudges Sync1 with UpButton and DownButton so that ValueChanged fires, which runs
            // num1_ValueChanged (attached above) and writes the value to the device parameter.
            num1.UpButton();

            if(num1.Value.Equals(numericUD1))
            {
               num1.DownButton();
               num1.UpButton();
            }
            else
            {
               num1.DownButton();
            }
         }

         CheckBox ckB0 = Util.FindControlByName(grpSync0, "_ckBSync0") as CheckBox;
         CheckBox ckB1 = Util.FindControlByName(grpSync1, "_ckbSync1") as CheckBox;

         ckB0.CheckedChanged += new EventHandler(this.ckBSync0_CheckedChanged);
         ckB1.CheckedChanged += new EventHandler(this.ckbSync1_CheckedChanged);
      }

      private void rbSync0UserDefined_CheckedChanged(object sender, EventArgs e)
      {
         NumericUpDown cycleTimeSync0 = Util.FindControlByName((sender as Control).Parent, "_numCycleTimeSync0") as NumericUpDown;
         // Selecting user-defined resets the Sync0 range to the class bounds.
         cycleTimeSync0.GetType().GetProperty("Minimum").SetValue(cycleTimeSync0, Convert.ToDecimal(MinCycleTimeSync), null);
         cycleTimeSync0.GetType().GetProperty("Maximum").SetValue(cycleTimeSync0, Convert.ToDecimal(MaxCycleTimeSync), null);
      }

      private void ckBSync0_CheckedChanged(object sender, EventArgs e)
      {
         Control radio = sender as Control;

         NumericUpDown numeric = Util.FindControlByName(radio.Parent, "_numCycleTimeSync0") as NumericUpDown;

         // The numeric field is enabled only when the sync checkbox is checked and the
         // user-defined option is selected; any other combination disables it.
         if ((sender as CheckBox).Checked)
         {
            var rbSync0Userdefined = Util.FindControlByName(radio.Parent, "_rbSync0UserDefined") as RadioButton;
            if (rbSync0Userdefined.Checked)
            {
               numeric.Enabled = true;
            }
            else
            {
               numeric.Enabled = false;
            }
         }
         else
         {
            numeric.Enabled = false;
         }
      }

      private void ckbSync1_CheckedChanged(object sender, EventArgs e)
      {
         Control radio = sender as Control;

         NumericUpDown numeric = Util.FindControlByName(radio.Parent, "_numCycleTimeSync1") as NumericUpDown;

         if((sender as CheckBox).Checked)
         {
            var rbSync1Userdefined = Util.FindControlByName(radio.Parent, "_rbSync1UserDefined") as RadioButton;
            if (rbSync1Userdefined.Checked)
            {
               numeric.Enabled = true;
            }
            else
            {
               numeric.Enabled = false;
            }
         }
         else
         {
            numeric.Enabled = false;
         }
      }

      private void rbSync1UserDefined_CheckedChanged(object sender, EventArgs e)
      {
         NumericUpDown cycleTimeSync1 = Util.FindControlByName((sender as Control).Parent, "_numCycleTimeSync1") as NumericUpDown;
         cycleTimeSync1.GetType().GetProperty("Minimum").SetValue(cycleTimeSync1, Convert.ToDecimal(MinCycleTimeSync), null);
         cycleTimeSync1.GetType().GetProperty("Maximum").SetValue(cycleTimeSync1, Convert.ToDecimal(MaxCycleTimeSync), null);
      }

      /// <summary>
      /// Widens both sync limits when they drift, then copies Sync1 into the parameter of the
      /// active device. The editor variable stays null when no view is active, and nothing is
      /// copied then.
      /// </summary>
      private void num1_ValueChanged(object sender, EventArgs e)
      {
         Control nud = sender as Control;
         NumericUpDown numeric = nud as NumericUpDown;

         // Both groups are looked up two levels above the control, and both sync ranges are reset
         // to the class bounds.
         if(numeric.Maximum > Int32.MaxValue || numeric.Minimum > 1)
         {
            Control grpSync1 = Util.FindControlByName(nud.Parent.Parent, "_grpSync1");
            Control grpSync0 = Util.FindControlByName(nud.Parent.Parent, "_grpSync0");
            NumericUpDown cycleTimeSync1 = Util.FindControlByName(grpSync1, "_numCycleTimeSync1") as NumericUpDown;
            NumericUpDown cycleTimeSync0 = Util.FindControlByName(grpSync0, "_numCycleTimeSync0") as NumericUpDown;
            cycleTimeSync0.GetType().GetProperty("Minimum").SetValue(cycleTimeSync0, Convert.ToDecimal(MinCycleTimeSync), null);
            cycleTimeSync0.GetType().GetProperty("Maximum").SetValue(cycleTimeSync0, Convert.ToDecimal(MaxCycleTimeSync), null);
            cycleTimeSync1.GetType().GetProperty("Minimum").SetValue(cycleTimeSync1, Convert.ToDecimal(MinCycleTimeSync), null);
            cycleTimeSync1.GetType().GetProperty("Maximum").SetValue(cycleTimeSync1, Convert.ToDecimal(MaxCycleTimeSync), null);
         }

         IEditorView editor = null;
         IFrame11 framenew = SystemInstances.Engine.Frame as IFrame11;
         // Uses the first editor view that the frame reports as Active.
         foreach(var view in framenew.GetEditorViews())
         {
            if(framenew.GetVisibility(view).Equals(ViewVisibility.Active))
            {
               editor = view;
               break;
            }
         }

         if(editor != null && editor.Editor != null)
         {
            IMetaObject metaObject = editor.Editor.GetObjectToRead();

            if(metaObject != null)
            {
               IDeviceObject device = metaObject.Object as IDeviceObject;

               if(device != null)
               {
                  foreach(IConnector connector in device.Connectors)
                  {
                     // Every connector that carries parameter 1610764288 receives the Sync1 value
                     // as an invariant-culture string.
                     if(connector.HostParameterSet.Contains(1610764288L))
                     {
                        ((IDataElement)connector.HostParameterSet.GetParameter(1610764288L)).Value = 
                           ((NumericUpDown)sender).Value.ToString(CultureInfo.InvariantCulture);
                     }
                  }
               }
            }
         }


      }

      private void ChangeMaxValueImageAddress(object sender, EditorPageAppearanceArguments e)
      {
         CheckBox checkAutoconfig = e.Page.GetType().GetField("_checkAutoconfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(e.Page) as CheckBox;

         // With autoconfiguration off, both address fields get their minimum from one connector
         // parameter and their maximum from the other.
         if (checkAutoconfig.Checked == false)
         {
            IConnector connector = ParameterHelper.GetConnector((sender as IMetaObject).Object as IDeviceObject, 64);
            if (connector != null)
            {
               decimal minOut = Convert.ToDecimal(connector.HostParameterSet.GetParameter(2147484714L).Value, CultureInfo.InvariantCulture);
               decimal minin = Convert.ToDecimal(connector.HostParameterSet.GetParameter(2147484715L).Value, CultureInfo.InvariantCulture);
               GroupBox grpOutInAddress = e.Page.GetType().GetField("groupBox2", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(e.Page) as GroupBox;

               NumericUpDown imageAdress = Util.FindControlByName(grpOutInAddress, "_OutAdress") as NumericUpDown;

               if (imageAdress != null)
               {
                  imageAdress.GetType().GetProperty("Minimum").SetValue(imageAdress, minOut, null);
                  imageAdress.GetType().GetProperty("Maximum").SetValue(imageAdress, minin, null);
               }
               NumericUpDown imageAdressIn = Util.FindControlByName(grpOutInAddress, "_InAdress") as NumericUpDown;

               if (imageAdressIn != null)
               {
                  imageAdressIn.GetType().GetProperty("Minimum").SetValue(imageAdressIn, minOut, null);
                  imageAdressIn.GetType().GetProperty("Maximum").SetValue(imageAdressIn, minin, null);
               }
            }
         }

         // The checkbox handler is attached whether or not the bounds were applied, so unchecking
         // later applies them.
         checkAutoconfig.CheckStateChanged += ImageAddressNUD_ValueChanged;
      }
      /// <summary>
      /// Cria os campos para Max Diagnostic Objects.
      /// </summary>
      private void CreateMaxDiagnosticObjects(object sender, EditorPageAppearanceArguments e)
      {
         // Reads the parameter from the connector with id 64 of the sender's device. A device
         // without that connector fails here.
         IParameter parameter = ParameterHelper.GetConnector((sender as IMetaObject).Object as IDeviceObject, 64)
                                .HostParameterSet.GetParameter(2147484713L);

         connectorIdECAT = e.Page.GetType().GetField("_ConnectorId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.Page);
         parentFrameECAT = e.Page.GetType().GetField("_ParentFrame", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.Page);

         NumericUpDown numeric = new NumericUpDown();

         numeric.Name = "_MaxDiagnosticNumericUD";
         // Maximum comes from the parameter's default value and Value from its current value. The
         // handler is attached first, so setting a value that differs from the starting value
         // writes it straight back.
         numeric.Maximum = Convert.ToInt32(parameter.DefaultValue, CultureInfo.InvariantCulture);
         numeric.Tag = sender;
         numeric.ValueChanged += this.NumericUDInPanel_ValueChanged;
         numeric.Value = Convert.ToInt32(parameter.Value, CultureInfo.InvariantCulture);

         Label label = new Label();
         label.Name = "_MaxDiagnosticLabel";
         label.Text = parameter.Description;

         GroupBox groupBox = e.Page.GetType().GetField("_grpOptions", BindingFlags.NonPublic | BindingFlags.Instance).
                             GetValue(e.Page) as GroupBox;
         if (groupBox != null)
         {
            groupBox.Controls.Add(label);
            groupBox.Controls.Add(numeric);

            Control panel = groupBox.Parent;

            Control numericMaxField = Util.FindControlByName(panel, "_MaxDiagnosticNumericUD");
            Control labelMaxField = Util.FindControlByName(panel, "_MaxDiagnosticLabel");

            // Layout example: with the parent at X 0 and a label 120 pixels wide, the label sits
            // at 13,90, the numeric at 138,89, and the parent widens to 138 + 80 + 13 = 231.
            Size sA = TextRenderer.MeasureText(parameter.Description, labelMaxField.Font);

            numericMaxField.Size = new Size(80, 20);

            // Ajusta o tamanho da label em função do tamanho do label, com 1 pixels de folga.
            labelMaxField.Size = new Size(sA.Width + 1, 20);

            labelMaxField.Location = new Point(groupBox.Parent.Location.X + 13, 90);

            // Ajusta a posição da foto, deve ter o valor da posição x do label + a largura do label + 5 de espaçamento.
            numericMaxField.Location = new Point(labelMaxField.Location.X + labelMaxField.Width + 5, labelMaxField.Location.Y - 1);

            numericMaxField.Parent.Size = new Size(numericMaxField.Location.X + numericMaxField.Size.Width + 13, numericMaxField.Parent.Size.Height);

            groupBox.Size = new Size(groupBox.Size.Width, groupBox.Size.Height + 25);
            groupBox.Parent.Size = new Size(groupBox.Parent.Size.Width, groupBox.Parent.Size.Height + 20);
         }
         else
         {
            // When the options container is a Panel rather than a GroupBox, the same controls are
            // added there and the layout also grows taller.
            Panel statusPage = e.Page.GetType().GetField("_grpOptions", BindingFlags.NonPublic | BindingFlags.Instance).
                GetValue(e.Page) as Panel;

            statusPage.Controls.Add(label);
            statusPage.Controls.Add(numeric);

            statusPage.Size = new Size(statusPage.Size.Width, statusPage.Size.Height + BehavioralHooks.MaximumBreakpoints);

            Control panel = statusPage.Parent;

            Control numericMaxField = Util.FindControlByName(panel, "_MaxDiagnosticNumericUD");
            Control labelMaxField = Util.FindControlByName(panel, "_MaxDiagnosticLabel");

            Size sA = TextRenderer.MeasureText(parameter.Description, labelMaxField.Font);

            numericMaxField.Size = new Size(80, 20);

            // Ajusta o tamanho da label em função do tamanho do label, com 1 pixels de folga.
            labelMaxField.Size = new Size(sA.Width + 1, 20);

            labelMaxField.Location = new Point(statusPage.Parent.Location.X + 13, 90);

            // Ajusta a posição da foto, deve ter o valor da posição x do label + a largura do label + 5 de espaçamento.
            numericMaxField.Location = new Point(labelMaxField.Location.X + labelMaxField.Width + 5, labelMaxField.Location.Y - 1);

            numericMaxField.Parent.Size = new Size(numericMaxField.Location.X + numericMaxField.Size.Width + 13, numericMaxField.Parent.Size.Height + 91);
         }
      }

      /// <summary>
      /// Altera o valor do numericUpDown1 de acordo com o Realtime Cycle time dos módulos de debug
      /// </summary>
      /// <param name="sender">Objeto que disparou o evento</param>
      private void ChangeValueChangenumericUpDonw1(object sender, EditorPageAppearanceArguments e)
      {
         int realtimeCycleTimeValue = 0;

         IConnectorEditorFrame connectorEditorFrame = parentFrameECAT as IConnectorEditorFrame;

         if (connectorEditorFrame != null)
         {
            // Unboxes the stored connector id; the frame itself is type-checked before use.
            var connectorIdentification = (int)connectorIdECAT;

            IConnector connector = connectorEditorFrame.GetConnector(connectorIdentification, true);

            if (connector != null)
            {
               // Parsed as a 16-bit integer with invariant culture. A zero, or an unavailable
               // connector, leaves the 2000 fallback below.
               realtimeCycleTimeValue = Convert.ToInt16(connector.HostParameterSet.GetParameter(2147484716L).Value, CultureInfo.InvariantCulture);
            }
         }

         Panel panel = e.Page.GetType().GetField("panel7", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(e.Page) as Panel;
         if (panel != null)
         {
            NumericUpDown cycleTimeField = Util.FindControlByName(panel, "numericUpDown1") as NumericUpDown;
            cycleTimeField.Minimum = realtimeCycleTimeValue != 0 ? realtimeCycleTimeValue : 2000;
            cycleTimeField.ValueChanged += this.CycleTime_ValueChanged;
         }
      }

      private void ImageAddressNUD_ValueChanged(object sender, EventArgs e)
      {
         CheckBox check = sender as CheckBox;

         if (check != null && check.Checked == false)
         {
            Control pageControl = check.Parent;

            // Climbs parents to the editor page, then to the editor view. It stops silently if
            // either is not found.
            while (!(pageControl is IEditorPage))
            {
               pageControl = pageControl.Parent;

               if (pageControl == null)
               {
                  return;
               }
            }

            // Reads the page's private address group by reflection and reapplies the same bounds
            // as ChangeMaxValueImageAddress, taken from the device's connector 64.
            object groupBox = pageControl.GetType().GetField("groupBox2", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pageControl);

            if (groupBox != null)
            {
               Control frame = pageControl.Parent;

               while (!(frame is IEditorView))
               {
                  frame = frame.Parent;

                  if (frame == null)
                  {
                     return;
                  }
               }

               IEditorView editor = frame as IEditorView;

               if (editor.Editor != null)
               {
                  IMetaObject metaobject = SystemInstances.ObjectMgr.GetObjectToRead(editor.Editor.ProjectHandle, editor.Editor.ObjectGuid);

                  if (metaobject != null)
                  {
                     IDeviceObject device = metaobject.Object as IDeviceObject;

                     if (device != null)
                     {
                        IConnector connector = ParameterHelper.GetConnector(device, 64);

                        if (connector != null)
                        {
                           decimal minOut = Convert.ToDecimal(connector.HostParameterSet.GetParameter(2147484714L).Value, CultureInfo.InvariantCulture);
                           decimal minin = Convert.ToDecimal(connector.HostParameterSet.GetParameter(2147484715L).Value, CultureInfo.InvariantCulture);

                           _3S.ElreVia.Controls.Controls.ExpandableGroupBox groupImageAddress = groupBox as _3S.ElreVia.Controls.Controls.ExpandableGroupBox;

                           NumericUpDown imageAdress = Util.FindControlByName(groupImageAddress, "_OutAdress") as NumericUpDown;

                           if (imageAdress != null)
                           {
                              imageAdress.GetType().GetProperty("Minimum").SetValue(imageAdress, minOut, null);
                              imageAdress.GetType().GetProperty("Maximum").SetValue(imageAdress, minin, null);
                           }

                           NumericUpDown imageAdressIn = Util.FindControlByName(groupImageAddress, "_InAdress") as NumericUpDown;

                           if (imageAdressIn != null)
                           {
                              imageAdressIn.GetType().GetProperty("Minimum").SetValue(imageAdressIn, minOut, null);
                              imageAdressIn.GetType().GetProperty("Maximum").SetValue(imageAdressIn, minin, null);
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Troca o valor mínimo do CycleTime de acordo com o Realtime Cycle Time dos módulos de debug
      /// </summary>
      private void CycleTime_ValueChanged(object sender, EventArgs e)
      {
         NumericUpDown numericRealtime = sender as NumericUpDown;

         // Reapplies the minimum on every change, so a changed realtime cycle parameter takes
         // effect the next time the value changes.
         if (numericRealtime != null)
         {
            int realtimecycletimeValue = 0;

            IConnectorEditorFrame frame = parentFrameECAT as IConnectorEditorFrame;

            if (frame != null)
            {
               var connectorID = (int)connectorIdECAT;

               IConnector connector = frame.GetConnector(connectorID, true);

               if (connector != null)
               {
                  realtimecycletimeValue = Convert.ToInt16(connector.HostParameterSet.GetParameter(2147484716L).Value, CultureInfo.InvariantCulture);
               }
            }

            numericRealtime.Minimum = realtimecycletimeValue != 0 ? realtimecycletimeValue : 2000;
         }
      }

      private void NumericUDInPanel_ValueChanged(object sender, EventArgs e)
      {
         // Writes the diagnostic maximum to the connector of the most recently opened master page,
         // not necessarily the page that owns this control.
         IConnectorEditorFrame frame = parentFrameECAT as IConnectorEditorFrame;

         if (frame != null)
         {
            var connectorID = (int)connectorIdECAT;

            IConnector connector = frame.GetConnector(connectorID, true);

            if (connector != null)
            {

               connector.HostParameterSet.GetParameter(2147484713L).
                         Value = ((NumericUpDown)sender).Value.ToString(CultureInfo.InvariantCulture);
            }
         }
      }

      private void AttachToBreakpoint()
      {
         IBPManager bpmgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IBPManager>();
         bpmgr.BreakpointSet += OnBreakpointSet;
      }

      private void OnBreakpointSet(object sender,BPEventArgs e)
      {
         IBPManager bpmgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IBPManager>();

         Guid app = SystemInstances.Engine.Projects.PrimaryProject.ActiveApplication;

         // The count already includes the new breakpoint. Example: 30 existing plus the new one
         // gives 31, so the new one is cleared and CancelException reports the limit.
         if (bpmgr.GetBreakpoints(app).Length >= BehavioralHooks.MaximumBreakpoints + 1)
         {
            bpmgr.ClearBreakpoint(e.Breakpoint);

            throw new CancelException("Breakpoint limit was reached. Maximum breakpoints is {0}.", BehavioralHooks.MaximumBreakpoints);
         }
      }

      private void OnSystemInstanceCreated_OptionStorage(object sender, EventArgs e)
      {
         if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IOptionStorage).FullName))
         {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_OptionStorage;
            AttachToOptionStorage();
         }
      }

      private void OnSystemInstanceCreated_Breakpoint(object sender, EventArgs e)
      {
         if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IBPManager).FullName))
         {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_Breakpoint;
            AttachToBreakpoint();
         }
      }

      private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
      {
         // Data-layer handlers run first, then LowPriorityObjectAdded subscribers, then task
         // defaults and device-specific adjustments.
         DiagramEditorWrapper.ObjectMgr_ObjectAdded(sender, e);
         ModbusDataBase.OnObjectAdded(sender, e);
        ProfibusDataBase.OnObjectAdded(sender, e);
        AllocationChannel.OnObjectAdded(sender,e);
        GlobalDiagnosticsVariables.Instance.OnObjectAdded(sender, e);
        CoDeSysDeviceHelper.SetAlwaysUpdateVariablesForCYTATRO(e.ProjectHandle, e.ObjectGuid);

         if(LowPriorityObjectAdded != null)
         {
            LowPriorityObjectAdded.Invoke(sender, e);
         }
         SetDefaultValuesForNewTasks(e);

         IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);

         IDeviceObject deviceObject = metaObject.Object as IDeviceObject;

         if(deviceObject != null && ProfibusHelper.IsProfibusMaster(deviceObject.DeviceInfo.Categories))
         {
            ProfibusHelper.SetProfibusIdentification(deviceObject);
         }

         if (deviceObject != null)
         {
            // Bus expansion devices recompute their rack number as soon as they are added.
            IBusExpansion busExpansionMEM = Configuration.FindDevice(deviceObject.MetaObject) as IBusExpansion;
            if (busExpansionMEM != null)
               busExpansionMEM.SetRackNumber();
         }

         if (metaObject.Object is IExternalFileObject)
         {
            // Adding an external file object opens the POU view.
            SystemInstances.Engine.Frame.OpenView(CodesysGuids.GUID_POU_VIEW, null);
         }
      }

      private void OnObjectModificationRequested(object sender, ObjectCancelEventArgs e)
      {
         IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);

         if( metaObject != null )
         {
            IDeviceObject deviceObject = metaObject.Object as IDeviceObject;

            if( deviceObject != null )
            {
               // Snapshots are taken only once per object name, before the first modification, and
               // remain until a project switch or a detected change refreshes them.
               if(!_ioMappingList.ContainsKey(metaObject.Name))
               {
                  var ioMappingInfo = GetIoMappings(deviceObject);
                  _ioMappingList.Add(metaObject.Name, ioMappingInfo);
               }

               if (!_deviceDescriptionList.ContainsKey(metaObject.Name))
               {
                  var deviceDescription = GetDeviceDescription(deviceObject);
                  _deviceDescriptionList.Add(metaObject.Name, deviceDescription);
               }

               if (!_rackNumberList.ContainsKey(metaObject.Name))
               {
                  var rackNumber = GetRackNumber(deviceObject);
                  if(rackNumber != null)
                     _rackNumberList.Add(metaObject.Name, rackNumber);
               }
            }

         }
      }

      private void OnBeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
      {
         _ioMappingList.Clear();
         _deviceDescriptionList.Clear();
         _rackNumberList.Clear();
      }

      private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
      {
         // Skipped entirely while a project update is running.
         if( !Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating )
         {
            IDeviceObject deviceObject = CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid);

            if( deviceObject != null )
            {
               //Caso seja um objeto que seja IDeviceObject poderá ser feito
               if( typeof(IDeviceObject).IsAssignableFrom(deviceObject.GetType()) )
               {
                  bool hasAlteration = false;

                  Editor editor = new Editor(deviceObject.MetaObject);

                  // Altera o valor do RackNumber do dispositivo.
                  foreach(IConnector connector in deviceObject.Connectors)
                  {
                     IParameter parameter = ParameterHelper.GetConnectorParameter(1627394048, connector);
                     // Rack number normalization applies only to NX4000 devices whose parameter
                     // has a Value sub-element.
                     if (parameter != null &&
                         deviceObject.DeviceIdentification.Id == NX4000.DeviceIdentificationId && parameter.SubElements.Contains("Value"))
                     {
                        int result = 0;
                        string resultValue = parameter.SubElements["Value"].Value;
                        string oldResultValue = resultValue;

                        // Dots and underscores are stripped and flagged. Example: "1.2" becomes
                        // "12" and shows the error.
                        if (resultValue.Contains(".") || resultValue.Contains("_"))
                        {
                           hasAlteration = true;
                           resultValue = resultValue.Replace(".", String.Empty).Replace("_", String.Empty);
                        }

                        // Valor digitado na faixa correta
                        if (Int32.TryParse(resultValue, out result))
                        {
                           // Negative values are mirrored and capped at 31, and also flagged:
                           // "-40" becomes "31". A value above 31 is capped without an error: "35"
                           // becomes "31".
                           if (result < 0)
                           {
                              hasAlteration = true;
                              result *= -1;
                              if (result > 31)
                              {
                                 result = 31;
                              }
                              resultValue = result.ToString(CultureInfo.InvariantCulture);
                           }
                           else if (result > 31)
                           {
                              result = 31;
                              resultValue = result.ToString(CultureInfo.InvariantCulture);
                           }
                        }
                        else
                        {
                           // Text that does not parse is replaced with "0" and flagged.
                           hasAlteration = true;
                           resultValue = "0";
                        }

                        if (hasAlteration)
                        {
                           hasAlteration = false;
                           VeltebexMessageBox.ShowError(Strings.BehavioralHooks_InvalidRacknumberValue);
                        }

                        // The parameter is written only when normalization changed its text, so
                        // saving an unchanged value does not loop through this handler.
                        if (!resultValue.Equals(oldResultValue, StringComparison.Ordinal))
                        {
                           ParameterHelper.SetParameter(resultValue, editor, parameter, "Value");
                        }
                     }

                     // Same normalization without the upper cap, applied to two more connector
                     // parameters, each with its own error message.
                     parameter = ParameterHelper.GetConnectorParameter(2147483650L, connector);

                     if(parameter != null )
                     {
                        int result = 0;
                        string resultValue = parameter.Value;
                        string oldResultValue = resultValue;

                        if (resultValue.Contains(".") || resultValue.Contains("_"))
                        {
                           hasAlteration = true;
                           resultValue = resultValue.Replace(".", String.Empty).Replace("_", String.Empty);
                        }

                           // Valor digitado na faixa correta
                        if (Int32.TryParse(resultValue, out result))
                        {
                           if (result < 0)
                           {
                              hasAlteration = true;
                              if (result < 0)
                              {
                                 result *= -1;
                              }
                              resultValue = result.ToString(CultureInfo.InvariantCulture);
                           }
                        }
                        else
                        {
                           hasAlteration = true;
                           resultValue = "0";
                        }

                        if (hasAlteration)
                        {
                           hasAlteration = false;
                           VeltebexMessageBox.ShowError(Strings.BehavioralHooks_InvalidInitialAddressDiagnosticValues);
                        }

                        if (!resultValue.Equals(oldResultValue, StringComparison.Ordinal))
                        {
                           ParameterHelper.SetParameter(resultValue, editor, parameter);
                        }
                     }

                     parameter = ParameterHelper.GetConnectorParameter(2147483653L, connector);

                     if (parameter != null)
                     {
                        int result = 0;
                        string resultValue = parameter.Value;
                        string oldResultValue = resultValue;

                        if (resultValue.Contains(".") || resultValue.Contains("_"))
                        {
                           hasAlteration = true;
                           resultValue = parameter.Value.Replace(".", String.Empty).Replace("_", String.Empty);
                        }

                        // Valor digitado na faixa correta
                        if (Int32.TryParse(resultValue, out result))
                        {
                           if (result < 0)
                           {
                              hasAlteration = true;
                              if (result < 0)
                              {
                                 result *= -1;
                              }
                              resultValue = result.ToString(CultureInfo.InvariantCulture);
                           }
                        }
                        else
                        {
                           hasAlteration = true;
                           resultValue = "0";
                        }

                        if (hasAlteration)
                        {
                           hasAlteration = false;
                           VeltebexMessageBox.ShowError(Strings.BehavioralHooks_InvalidStartAddressSlaveDiagnostic);
                        }

                        if (!resultValue.Equals(oldResultValue, StringComparison.Ordinal))
                        {
                           ParameterHelper.SetParameter(resultValue, editor, parameter);
                        }
                     }
                  }

                  // Saves the editor even when nothing was written.
                  editor.Save(true);

                  string moduleName = deviceObject.MetaObject.Name;

                  if(_ioMappingList.ContainsKey(moduleName))
                  {
                     var oldIoMapping = _ioMappingList[deviceObject.MetaObject.Name];
                     var newIoMapping = GetIoMappings(deviceObject);
                     // Rows are compared by index up to the shorter list. Example: 5 old rows
                     // against 6 new rows compares 5, and the sixth row is neither checked nor
                     // stored.
                     for(int i = 0; i < oldIoMapping.Count && 
                                    i < newIoMapping.Count; i++)
                     {
                        if(!oldIoMapping[i].SequenceEqual(newIoMapping[i]))
                        {
                           // Any differing row clears the download context of the project's active
                           // application and refreshes that row of the snapshot.
                           var project = SystemInstances.Engine.Projects.GetProjectByHandle(e.ProjectHandle);
                           SystemInstances.LanguageModelMgr.ClearDownloadContext(project.ActiveApplication);
                           oldIoMapping[i] = newIoMapping[i];
                        }
                     }
                  }

                  if (_deviceDescriptionList.ContainsKey(moduleName))
                  {
                     var oldValue = _deviceDescriptionList[deviceObject.MetaObject.Name];
                     var newValue = GetDeviceDescription(deviceObject);
                     // Description and rack number changes likewise clear the download context and
                     // then update the stored value.
                     if(!String.Equals(oldValue, newValue))
                     {
                        var project = SystemInstances.Engine.Projects.GetProjectByHandle(e.ProjectHandle);
                        SystemInstances.LanguageModelMgr.ClearDownloadContext(project.ActiveApplication);
                        _deviceDescriptionList[deviceObject.MetaObject.Name] = newValue;
                     }
                  }

                  if (_rackNumberList.ContainsKey(moduleName))
                  {
                     var oldValue = _rackNumberList[deviceObject.MetaObject.Name];
                     var newValue = GetRackNumber(deviceObject);
                     if (!String.Equals(oldValue, newValue))
                     {
                        var project = SystemInstances.Engine.Projects.GetProjectByHandle(e.ProjectHandle);
                        SystemInstances.LanguageModelMgr.ClearDownloadContext(project.ActiveApplication);
                        _rackNumberList[deviceObject.MetaObject.Name] = newValue;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// A Evsatro device whose version does not match shows an error and flags the load for
      /// cancelling, except for device 160E 0001.
      /// </summary>
      private void ObjectMgr_ObjectLoaded(object sender, ObjectEventArgs e)
      {
         IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

         // Only device objects are checked; a flagged load is later reported once through
         // CancelProjectLoad.
         if( typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType) )
         {
            IDeviceObject deviceObject = SystemInstances.ObjectMgr.GetObjectToRead(metaObject.ProjectHandle, metaObject.ObjectGuid).Object as IDeviceObject;

            if (CoDeSysDeviceHelper.IsDeviceFromEVSATRO(deviceObject.DeviceIdentification) &&
                !CoDeSysDeviceHelper.IsDeviceVersionCompatible(deviceObject, false))
            {
               // Enquanto for na versão 160E 0001 Beta esta mensagem não será mostrada
               if (deviceObject.DeviceIdentification != null && deviceObject.DeviceIdentification.Id == "160E 0001")
               {
                  return;
               }
               VeltebexMessageBox.ShowError(String.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_ProjectLoadedIncompatibleVersion, deviceObject.DeviceIdentification.Id, SoftwareInformation.CurrentVersion.Version));
               _cancelProjectLoad = true;
            }
         }
      }

      private void ObjectMgr_ObjectRenaming(object sender, ObjectRenamingEventArgs e)
      {
         string newName = e.NewName;

         // Names longer than 255 characters are rejected only for objects that already exist.
         if(newName.Length > 255 && SystemInstances.ObjectMgr.ExistsObject(e.ProjectHandle, e.ObjectGuid))
         {
            e.Cancel(new Exception(string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_InvalidModuleName, 255)));
         }

         if(newName == "NonSkippedPrg")
         {
            IPOUObject pou = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object as IPOUObject;

            // Renaming an SFC program to NonSkippedPrg is rejected; SFC is detected by the
            // implementation's full type name.
            if(pou != null && pou.Implementation.GetType().FullName == "_3S.CoDeSys.SFCObject.SFCImplementationObject")
            {
               e.Cancel(new Exception(string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_NoCreateSFCNonSkippedPrg, pou.MetaObject.Name)));
            }
         }
      }

      private void Frame_ViewOpening(object sender, ViewCancelEventArgs e)
      {
         // Runs in a fixed order. HandleDeviceEditorSelection may cancel and redirect, and
         // BlockViews ORs its own cancel onto that result.
         UpdateStartPage(e.View);

         MakeTaskControlsReadonly(e.View);

         HandleDeviceEditorSelection(e);

         DisableVisualizationManagerSettingsLanguage(e.View);

         BlockViews(e);
      }

      private void UpdateStartPage(IView view)
      {
         string startPageViewName = "StartPageView";

         Type type = view.GetType();
         UserControl control = view as UserControl;

         // Matches the start page by type name and requires it to be a UserControl.
         if(startPageViewName == type.Name && control != null)
         {
            Control pictureBox9 = GetControl(control, "pictureBox9");
            Control basicConceptsLinkLabel = GetControl(control, "_basicConceptsLinkLabel");

            Control pictureBox10 = GetControl(control, "pictureBox10");
            Control visitHomepageLinkLabel = GetControl(control, "_visitHomepageLinkLabel");

            // The browser control is cast and used without a null check, so this view must contain
            // it.
            WebBrowser webBrowser = (WebBrowser)GetControl(control, "_webBrowser");
            webBrowser.ScriptErrorsSuppressed = true;
            
            if (basicConceptsLinkLabel != null && pictureBox9 != null)
            {
               basicConceptsLinkLabel.Visible = false;
               pictureBox9.Visible = false;

               // Moves the homepage link and its picture into the slot left by the hidden
               // basic-concepts pair.
               if (visitHomepageLinkLabel != null && pictureBox10 != null)
               {
                  visitHomepageLinkLabel.Location = basicConceptsLinkLabel.Location;
                  pictureBox10.Location = pictureBox9.Location;
               }
            }

            Control groupBox3 = GetControl(control, "groupBox3");

            if (groupBox3 != null)
            {
               groupBox3.Visible = false;
            }

            CoDeSysProjectOption.HomePage = MasterToolOEMCustomization.Options.StartPage;
         }
      }

      private Control GetControl(Control control, string controlName)
      {
         // Depth-first search, root included; the first control whose name matches is returned,
         // otherwise null.
         if( control.Name == controlName )
         {
            return control;
         }

         foreach(Control child in control.Controls)
         {
            Control res = GetControl(child, controlName);
            if( res != null )
            {
               return res;
            }
         }

         return null;
      }

      private void OnAllowOptionEditor(object sender, CancelEventArgs e)
      {
         // Cancels opening the two library option editors. The sender is compared to each GUID, so
         // a sender that is not a boxed GUID never cancels.
         e.Cancel = EditorGuids.LibraryOptionEditorGuid.Equals(sender) ||
                    EditorGuids.LibraryDownloadOptionEditorGuid.Equals(sender);
      }

      #endregion
   }
}
