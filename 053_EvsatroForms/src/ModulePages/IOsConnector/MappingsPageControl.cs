/*
 * Hosts up to five editable mapping grids for the device object opened in the connector editor
 * frame: digital inputs, digital outputs, analog inputs, analog outputs and RTD inputs. The
 * constructor loads the device's bindings once, using an adapter that knows all eighteen listed
 * binding types. For each category it picks the first matching binding and gives that category its
 * own adapter, restricted to that binding's single type. A category with no binding keeps a null
 * adapter and a hidden group box, and Reload, Save and command routing all skip it. When a name or
 * description cell changes, its validating handler reloads every category's bindings and may call
 * IntegratedIoGvl.Create.
 */
namespace Evsatro.Forms.ModulePages.IOsConnector
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using _3S.ElreVia.Controls.Controls;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.OnlineHelp;
    using _3S.ElreVia.Core.SystemInstances;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.Utilities;

    using CodeBase.DeviceBinding;
    using CodeBase.Grid;

    using CodeBaseUI.OnlineMode;

    using Evsatro.Devices.ModuleBindings;
    using Evsatro.Devices.ModuleBindings.CPUs;

    /// <summary>
    /// A contol to the mapping  configuration page of the IO Connector for the CPUs.
    /// </summary>
    [TypeGuid("7D791844-0F1C-4264-98C1-1011D3909670")]
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1201:ElementsMustAppearInTheCorrectOrder",
        Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1202:ElementsMustBeOrderedByAccess",
        Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1215:InstanceReadonlyElementsMustAppearBeforeInstanceNonReadonlyElements",
        Justification = "TODO: Fix and remove this when possible.")]
    public class MappingsPageControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// An online mode controls manager.
        /// </summary>
        private readonly OnlineControlsManager _onlineControlsMgr = new OnlineControlsManager();

        /// <summary>
        /// The device properties page.
        /// </summary>
        private IConnectorEditorFrame _connectorEditorFrame;

        /// <summary>
        /// Adapter for the digital-input grid, registered with only the one binding type found on
        /// the device. It stays null when the device has none, and every other member tests this
        /// null to skip deviceDataGrid1.
        /// </summary>
        private DeviceAdapter _deviceAdapterDigitalInputs = null;
        /// <summary>
        /// Adapter for the digital-output grid, built the same way from the first of five
        /// digital-output types. Null means deviceDataGrid2 is never set up and its group box stays
        /// hidden.
        /// </summary>
        private DeviceAdapter _deviceAdapterDigitalOutputs = null;

        /// <summary>
        /// Adapter for analog inputs; only three of the listed binding types qualify, so many
        /// devices leave it null.
        /// </summary>
        private DeviceAdapter _deviceAdapterAnalogInputs = null;
        /// <summary>
        /// Adapter for analog outputs; only two of the listed binding types qualify for this
        /// category.
        /// </summary>
        private DeviceAdapter _deviceAdapterAnalogOutputs = null;

        /// <summary>
        /// Adapter for RTD inputs; three listed types qualify. Null keeps mappingRTDInputsGB hidden
        /// and deviceDataGrid5 untouched.
        /// </summary>
        private DeviceAdapter _deviceAdapterRTDInputs = null;

        /// <summary>
        /// Digital-input bindings from the most recent FillDeviceBindings call. They are null until
        /// a validating handler runs, and stay null afterwards if the category has no adapter.
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsDigitalInputs = null;
        /// <summary>
        /// Digital-output bindings last loaded by FillDeviceBindings, passed to IntegratedIoGvl
        /// alongside the other four sets.
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsDigitalOutputs = null;

        /// <summary>
        /// Analog-input bindings last loaded by FillDeviceBindings; null for devices without that
        /// category.
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsAnalogInputs = null;
        /// <summary>
        /// Analog-output bindings last loaded by FillDeviceBindings; null for devices without that
        /// category.
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsAnalogOutputs = null;

        /// <summary>
        /// RTD-input bindings last loaded by FillDeviceBindings; null for devices without that
        /// category.
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsRtdInputs = null;

        /// <summary>
        /// Returns the binding types of the device. 
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = new ReadOnlyCollection<Type>(
            new[]
            {
                typeof(NX3003IoMappingsDigitalInputsBinding),
                typeof(NX3003IoMappingsDigitalOutputsBinding),
                typeof(XP300IoMappingsDigitalInputsBinding),
                typeof(XP300IoMappingsDigitalOutputsBinding),
                typeof(XP315IoMappingsDigitalInputsBinding),
                typeof(XP315IoMappingsDigitalOutputsBinding),
                typeof(XP315IoMappingsAnalogInputsBinding),
                typeof(XP315IoMappingsRtdInputsBinding),
                typeof(XP325IoMappingsDigitalInputsBinding),
                typeof(XP325IoMappingsDigitalOutputsBinding),
                typeof(XP325IoMappingsAnalogInputsBinding),
                typeof(XP325IoMappingsAnalogOutputsBinding),
                typeof(XP325IoMappingsRtdInputsBinding),
                typeof(XP340IoMappingsDigitalInputsBinding),
                typeof(XP340IoMappingsDigitalOutputsBinding),
                typeof(XP340IoMappingsAnalogInputsBinding),
                typeof(XP340IoMappingsAnalogOutputsBinding),
                typeof(XP340IoMappingsRtdInputsBinding)
            });

        /// <summary>
        /// Trimmed column 0 text captured by deviceDataGrid1_CellBeginEdit. The validating handler
        /// uses it as the baseline for detecting a rename, and as the fallback value when the
        /// edited name is left blank.
        /// </summary>
        private string _previousDigitalInputsVariableName;
        /// <summary>
        /// Trimmed column 3 text captured at edit start in the digital-input grid. A description
        /// edit counts as a change only when the trimmed new text differs from it.
        /// </summary>
        private string _previousDigitalInputsDescription;

        /// <summary>
        /// Name snapshot for the digital-output grid, written by deviceDataGrid2_CellBeginEdit and
        /// read by deviceDataGrid2_CellValidating.
        /// </summary>
        private string _previousDigitalOutputsVariableName;
        /// <summary>
        /// Description snapshot for the digital-output grid; same rule as the digital-input pair.
        /// </summary>
        private string _previousDigitalOutputsDescription;

        /// <summary>
        /// Name snapshot for the analog-input grid, owned by the deviceDataGrid3 handler pair.
        /// </summary>
        private string _previousAnalogInputsVariableName;
        /// <summary>
        /// Description snapshot for the analog-input grid.
        /// </summary>
        private string _previousAnalogInputsDescription;

        /// <summary>
        /// Name snapshot for the analog-output grid, owned by the deviceDataGrid4 handler pair.
        /// </summary>
        private string _previousAnalogOutputsVariableName;
        /// <summary>
        /// Description snapshot for the analog-output grid.
        /// </summary>
        private string _previousAnalogOutputsDescription;

        /// <summary>
        /// Name snapshot for the RTD grid, owned by the deviceDataGrid5 handler pair.
        /// </summary>
        private string _previousRtdInputsVariableName;
        /// <summary>
        /// Description snapshot for the RTD grid.
        /// </summary>
        private string _previousRtdInputsDescription;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Single-column table holding the five group boxes in rows 0 to 4: digital inputs, digital
        /// outputs, analog inputs, analog outputs, then RTD inputs.
        /// </summary>
        private TableLayoutPanel mainLayout;
        /// <summary>
        /// Collapsible box around deviceDataGrid1. It starts collapsed with an expanded height of
        /// 392, and the constructor shows it only when a digital-input binding exists.
        /// </summary>
        private ExpandableGroupBox mappingDigitalInputsMappingGB;
        /// <summary>
        /// Collapsible box around deviceDataGrid2, also 392 high when expanded; shown only for
        /// devices with a digital-output binding.
        /// </summary>
        private ExpandableGroupBox mappingDigitalOutputsMappingGB;
        /// <summary>
        /// Collapsible box around deviceDataGrid3, 150 high when expanded; shown only for devices
        /// with an analog-input binding.
        /// </summary>
        private ExpandableGroupBox mappingAnalogInputsGB;
        /// <summary>
        /// Collapsible box around deviceDataGrid4, 128 high when expanded; shown only for devices
        /// with an analog-output binding.
        /// </summary>
        private ExpandableGroupBox mappingAnalogOutputsGB;
        /// <summary>
        /// Collapsible box around deviceDataGrid5, 84 high when expanded; shown only for devices
        /// with an RTD binding.
        /// </summary>
        private ExpandableGroupBox mappingRTDInputsGB;
        /// <summary>
        /// Digital-input grid. InitializeComponent wires its CellBeginEdit and CellValidating
        /// events to the deviceDataGrid1 handlers below.
        /// </summary>
        private DeviceDataGrid deviceDataGrid1;
        /// <summary>
        /// Digital-output grid, wired to the deviceDataGrid2 handlers.
        /// </summary>
        private DeviceDataGrid deviceDataGrid2;
        /// <summary>
        /// Analog-input grid, wired to the deviceDataGrid3 handlers.
        /// </summary>
        private DeviceDataGrid deviceDataGrid3;
        /// <summary>
        /// Analog-output grid, wired to the deviceDataGrid4 handlers.
        /// </summary>
        private DeviceDataGrid deviceDataGrid4;
        /// <summary>
        /// RTD-input grid, wired to the deviceDataGrid5 handlers.
        /// </summary>
        private DeviceDataGrid deviceDataGrid5;

        #region Public Properties

        /// <summary>
        /// Returns the control list excepted of device online mode handlers. 
        /// </summary>
        public IList<Control> OnlineModeExcludeList
        {
            // Exposes the Controls list of _onlineControlsMgr, the same manager the constructor
            // registers each set-up grid with through AddHandler.
            get
            {
                // Returns all controls
                return _onlineControlsMgr.Controls;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the controls according the device mode (Online/Offline).
        /// </summary>
        [SuppressMessage(
            "StyleCop.CSharp.LayoutRules",
            "SA1502:ElementMustNotBeOnSingleLine",
            Justification = "TODO: Fix and remove this when possible.")]
        public void UpdateOnlineMode(bool isOnline)
        {
            // Updates the controls.
            _onlineControlsMgr.UpdateOnlineMode(isOnline);
        }

        #endregion

        #region Initialize 

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingsPageControl"/> class. This is the default construct.
        /// </summary>
        public MappingsPageControl()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingsPageControl"/> class. 
        /// </summary>
        /// <param name="connectorEditorFrame">The device properties page.</param> 
        [SuppressMessage(
          "StyleCop.CSharp.ReadabilityRules",
          "SA1126:PrefixCallsCorrectly",
          Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1612:ElementParameterDocumentationMustMatchElementParameters",
            Justification = "TODO: Fix and remove this when possible.")]
        public MappingsPageControl(IConnectorEditorFrame connectorEditorFrame) : this()
        {
            //Required for Windows.Forms Class Composition Designer support
            this.InitializeComponent();

            // Discovery adapter built from all eighteen binding types. It is used once below to
            // find which categories exist on the edited object, and which concrete binding type
            // each one uses.
            DeviceAdapter deviceAdapter = new DeviceAdapter(BindingsTypes.ToArray());

            // Stored before any loading, because the discovery step, every Setup call and
            // FillDeviceBindings all reach the edited object through this frame's Editor.
            this._connectorEditorFrame = connectorEditorFrame;

            // All five binding sets start null; they are only filled when a changed cell triggers
            // FillDeviceBindings.
            ClearDeviceBindings();

            // Every baseline starts as an empty string. CellBeginEdit overwrites the matching pair
            // each time a name or description cell enters edit mode.
            _previousDigitalInputsVariableName = string.Empty;
            _previousDigitalInputsDescription = string.Empty;

            _previousDigitalOutputsVariableName = string.Empty;
            _previousDigitalOutputsDescription = string.Empty;

            _previousAnalogInputsVariableName = string.Empty;
            _previousAnalogInputsDescription = string.Empty;

            _previousAnalogOutputsVariableName = string.Empty;
            _previousAnalogOutputsDescription = string.Empty;

            _previousRtdInputsVariableName = string.Empty;
            _previousRtdInputsDescription = string.Empty;

            // Reads the edited object once and collects every binding of the listed types. A null
            // result skips the whole discovery block, so all five adapters stay null and every
            // group box ends up hidden.
            var lDeviceBindings = deviceAdapter.LoadDevices(this._connectorEditorFrame.Editor.GetObjectToRead());
            if (lDeviceBindings != null)
            {
                // Reused for each of the five category lookups, each of which overwrites it.
                IDeviceBinding iDeviceBinding = null;

                // DigitalInputsMapping
                iDeviceBinding = lDeviceBindings.Where(
                    db => db.GetType().Equals(typeof(NX3003IoMappingsDigitalInputsBinding)) ||
                    db.GetType().Equals(typeof(XP300IoMappingsDigitalInputsBinding)) ||
                    db.GetType().Equals(typeof(XP315IoMappingsDigitalInputsBinding)) ||
                    db.GetType().Equals(typeof(XP325IoMappingsDigitalInputsBinding)) ||
                    db.GetType().Equals(typeof(XP340IoMappingsDigitalInputsBinding))).FirstOrDefault();
                // Only the first binding whose exact runtime type is one of the five digital-input
                // types is used. Because the filter compares with GetType().Equals, an instance of
                // a subclass of those types would not match.
                if (iDeviceBinding != null)
                {
                    // Starts with no types registered; the branch below adds just the type of the
                    // binding found, so this grid loads only that one kind of digital-input
                    // binding.
                    this._deviceAdapterDigitalInputs = new DeviceAdapter();
                    
                    // The filter above already guarantees one of these five exact types, so
                    // exactly one branch runs and the adapter always ends up with a single type.
                    if(iDeviceBinding is NX3003IoMappingsDigitalInputsBinding)
                    {
                        this._deviceAdapterDigitalInputs.AddDeviceBindType(typeof(NX3003IoMappingsDigitalInputsBinding));
                    }
                    else if(iDeviceBinding is XP300IoMappingsDigitalInputsBinding)
                    {
                        this._deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP300IoMappingsDigitalInputsBinding));
                    }
                    else if (iDeviceBinding is XP315IoMappingsDigitalInputsBinding)
                    {
                        this._deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP315IoMappingsDigitalInputsBinding));
                    }
                    else if (iDeviceBinding is XP325IoMappingsDigitalInputsBinding)
                    {
                        this._deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP325IoMappingsDigitalInputsBinding));
                    }
                    else if (iDeviceBinding is XP340IoMappingsDigitalInputsBinding)
                    {
                        this._deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP340IoMappingsDigitalInputsBinding));
                    }
                }

                // DigitalOutputsMapping
                iDeviceBinding = lDeviceBindings.Where(
                    db => db.GetType().Equals(typeof(NX3003IoMappingsDigitalOutputsBinding)) || 
                    db.GetType().Equals(typeof(XP300IoMappingsDigitalOutputsBinding)) ||
                    db.GetType().Equals(typeof(XP315IoMappingsDigitalOutputsBinding)) ||
                    db.GetType().Equals(typeof(XP325IoMappingsDigitalOutputsBinding)) ||
                    db.GetType().Equals(typeof(XP340IoMappingsDigitalOutputsBinding))).FirstOrDefault();
                // Digital outputs use the same first-match rule over their own five types,
                // independent of what was found for inputs.
                if (iDeviceBinding != null)
                {
                    // Fresh single-type adapter for the digital-output grid.
                    this._deviceAdapterDigitalOutputs = new DeviceAdapter();

                    // Exactly one branch matches, mirroring the five types in the filter.
                    if (iDeviceBinding is NX3003IoMappingsDigitalOutputsBinding)
                    {
                        this._deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(NX3003IoMappingsDigitalOutputsBinding));
                    }
                    else if (iDeviceBinding is XP300IoMappingsDigitalOutputsBinding)
                    {
                        this._deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP300IoMappingsDigitalOutputsBinding));
                    }
                    else if (iDeviceBinding is XP315IoMappingsDigitalOutputsBinding)
                    {
                        this._deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP315IoMappingsDigitalOutputsBinding));
                    }
                    else if (iDeviceBinding is XP325IoMappingsDigitalOutputsBinding)
                    {
                        this._deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP325IoMappingsDigitalOutputsBinding));
                    }
                    else if (iDeviceBinding is XP340IoMappingsDigitalOutputsBinding)
                    {
                        this._deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP340IoMappingsDigitalOutputsBinding));
                    }
                }

                // AnalogInputsMapping
                iDeviceBinding = lDeviceBindings.Where(
                    db => db.GetType().Equals(typeof(XP315IoMappingsAnalogInputsBinding)) ||
                    db.GetType().Equals(typeof(XP325IoMappingsAnalogInputsBinding)) ||
                    db.GetType().Equals(typeof(XP340IoMappingsAnalogInputsBinding))).FirstOrDefault();
                // Only three binding types count as analog inputs. A device with none of them
                // leaves _deviceAdapterAnalogInputs null and its group hidden.
                if (iDeviceBinding != null)
                {
                    // Fresh single-type adapter for the analog-input grid.
                    this._deviceAdapterAnalogInputs = new DeviceAdapter();

                    if(iDeviceBinding is XP315IoMappingsAnalogInputsBinding)
                    {
                        this._deviceAdapterAnalogInputs.AddDeviceBindType(typeof(XP315IoMappingsAnalogInputsBinding));
                    }
                    else if (iDeviceBinding is XP325IoMappingsAnalogInputsBinding)
                    {
                        this._deviceAdapterAnalogInputs.AddDeviceBindType(typeof(XP325IoMappingsAnalogInputsBinding));
                    }
                    else if (iDeviceBinding is XP340IoMappingsAnalogInputsBinding)
                    {
                        this._deviceAdapterAnalogInputs.AddDeviceBindType(typeof(XP340IoMappingsAnalogInputsBinding));
                    }
                }

                // AnalogOutputsMapping
                iDeviceBinding = lDeviceBindings.Where(
                    db => db.GetType().Equals(typeof(XP325IoMappingsAnalogOutputsBinding)) ||
                    db.GetType().Equals(typeof(XP340IoMappingsAnalogOutputsBinding))).FirstOrDefault();
                // Only two binding types count as analog outputs, so this lookup finds nothing for
                // devices whose bindings are of other kinds only.
                if (iDeviceBinding != null)
                {
                    // Fresh single-type adapter for the analog-output grid.
                    this._deviceAdapterAnalogOutputs = new DeviceAdapter();

                    if (iDeviceBinding is XP325IoMappingsAnalogOutputsBinding)
                    {
                        this._deviceAdapterAnalogOutputs.AddDeviceBindType(typeof(XP325IoMappingsAnalogOutputsBinding));
                    }
                    else if (iDeviceBinding is XP340IoMappingsAnalogOutputsBinding)
                    {
                        this._deviceAdapterAnalogOutputs.AddDeviceBindType(typeof(XP340IoMappingsAnalogOutputsBinding));
                    }
                }

                // RtdInputsMapping
                iDeviceBinding = lDeviceBindings.Where(
                    db => db.GetType().Equals(typeof(XP315IoMappingsRtdInputsBinding)) ||
                    db.GetType().Equals(typeof(XP325IoMappingsRtdInputsBinding)) ||
                    db.GetType().Equals(typeof(XP340IoMappingsRtdInputsBinding))).FirstOrDefault();
                // Three binding types count as RTD inputs; the first one found decides the RTD
                // adapter's type.
                if (iDeviceBinding != null)
                {
                    // Fresh single-type adapter for the RTD grid.
                    this._deviceAdapterRTDInputs = new DeviceAdapter();

                    if (iDeviceBinding is XP315IoMappingsRtdInputsBinding)
                    {
                        this._deviceAdapterRTDInputs.AddDeviceBindType(typeof(XP315IoMappingsRtdInputsBinding));
                    }
                    else if (iDeviceBinding is XP325IoMappingsRtdInputsBinding)
                    {
                        this._deviceAdapterRTDInputs.AddDeviceBindType(typeof(XP325IoMappingsRtdInputsBinding));
                    }
                    else if (iDeviceBinding is XP340IoMappingsRtdInputsBinding)
                    {
                        this._deviceAdapterRTDInputs.AddDeviceBindType(typeof(XP340IoMappingsRtdInputsBinding));
                    }
                }
            }

            // Hide all 
            mappingDigitalInputsMappingGB.Visible = false;
            // Every group box is hidden first, so that only categories with an adapter become
            // visible in the steps below.
            mappingDigitalOutputsMappingGB.Visible = false;

            mappingAnalogInputsGB.Visible = false;
            mappingAnalogOutputsGB.Visible = false;

            this.mappingRTDInputsGB.Visible = false;


            // DigitalInputsMapping
            if (this._deviceAdapterDigitalInputs != null)
            {
                // Reached only when discovery found a digital-input binding.
                this.mappingDigitalInputsMappingGB.Visible = true;

                // Binds the grid to its single-type adapter and to the editor's project handle and
                // object GUID. All five grids on this page pass false for the three trailing
                // flags.
                deviceDataGrid1.Setup(
                    this._deviceAdapterDigitalInputs,
                    this._connectorEditorFrame.Editor.ProjectHandle,
                    this._connectorEditorFrame.Editor.ObjectGuid,
                    false,
                    false,
                    false);

                // Adds the online handle of deviceDataGrid1.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid1));
            }

            // DigitalOutputsMapping
            if (this._deviceAdapterDigitalOutputs != null)
            {
                // Reached only when discovery found a digital-output binding.
                this.mappingDigitalOutputsMappingGB.Visible = true;

                // Same Setup call as the digital-input grid, but with the digital-output adapter.
                deviceDataGrid2.Setup(
                    this._deviceAdapterDigitalOutputs,
                    this._connectorEditorFrame.Editor.ProjectHandle,
                    this._connectorEditorFrame.Editor.ObjectGuid,
                    false,
                    false,
                    false);

                // Adds the online handle of deviceDataGrid2.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid2));
            }

            // AnalogInputsMapping
            if (this._deviceAdapterAnalogInputs != null)
            {
                // Reached only when discovery found an analog-input binding.
                this.mappingAnalogInputsGB.Visible = true;

                // Same Setup call, using the analog-input adapter.
                deviceDataGrid3.Setup(
                    this._deviceAdapterAnalogInputs,
                    this._connectorEditorFrame.Editor.ProjectHandle,
                    this._connectorEditorFrame.Editor.ObjectGuid,
                    false,
                    false,
                    false);

                // Adds the online handle of deviceDataGrid3.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid3));
            }

            // AnalogOutputsMapping
            if (this._deviceAdapterAnalogOutputs != null)
            {
                // Reached only when discovery found an analog-output binding.
                this.mappingAnalogOutputsGB.Visible = true;

                // Same Setup call, using the analog-output adapter.
                deviceDataGrid4.Setup(
                    this._deviceAdapterAnalogOutputs,
                    this._connectorEditorFrame.Editor.ProjectHandle,
                    this._connectorEditorFrame.Editor.ObjectGuid,
                    false,
                    false,
                    false);
                
                // Adds the online handle of deviceDataGrid4.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid4));
            }

            // RTDInputsMapping
            if (this._deviceAdapterRTDInputs != null)
            {
                // Reached only when discovery found an RTD binding.
                this.mappingRTDInputsGB.Visible = true;

                // Same Setup call, using the RTD adapter.
                deviceDataGrid5.Setup(
                    this._deviceAdapterRTDInputs,
                    this._connectorEditorFrame.Editor.ProjectHandle,
                    this._connectorEditorFrame.Editor.ObjectGuid,
                    false,
                    false,
                    false);

                // Adds the online handle of deviceDataGrid5.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid5));
            }

            // Setup Focus
            if (this.mappingDigitalInputsMappingGB.Visible)
            {
                // Focus goes to the first visible grid in row order: digital inputs, digital
                // outputs, analog inputs, analog outputs, RTD. For example, a device with only
                // analog-output and RTD bindings focuses deviceDataGrid4; with nothing visible, no
                // grid gets focus.
                this.deviceDataGrid1.Focus();
            }
            else if (this.mappingDigitalOutputsMappingGB.Visible)
            {
                // Reached only when the digital-input box is hidden.
                this.deviceDataGrid2.Focus();
            }
            else if (this.mappingAnalogInputsGB.Visible)
            {
                // Reached only when neither digital box is visible.
                this.deviceDataGrid3.Focus();
            }
            else if (this.mappingAnalogOutputsGB.Visible)
            {
                // Reached only when no earlier box is visible.
                this.deviceDataGrid4.Focus();
            }
            else if (this.mappingRTDInputsGB.Visible)
            {
                // Last fallback; if no binding was found at all, this branch is skipped too.
                this.deviceDataGrid5.Focus();
            }
        }

        #endregion

        /// <summary>
        /// Reload from device node to the Mapping tables.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Reload()
        {
            // DigitalInputsMapping
            if (this._deviceAdapterDigitalInputs != null)
            {
                // Reload is forwarded only to grids whose Setup ran, and the null-adapter test
                // identifies exactly those.
                this.deviceDataGrid1.Reload();
            }

            // DigitalOutputsMapping
            if (this._deviceAdapterDigitalOutputs != null)
            {
                // Same guard for the digital-output grid.
                this.deviceDataGrid2.Reload();
            }

            // AnalogInputsMapping
            if (this._deviceAdapterAnalogInputs != null)
            {
                // Same guard for the analog-input grid.
                this.deviceDataGrid3.Reload();
            }

            // AnalogOutputsMapping
            if (this._deviceAdapterAnalogOutputs != null)
            {
                // Same guard for the analog-output grid.
                this.deviceDataGrid4.Reload();
            }

            // RTDInputsMapping
            if (this._deviceAdapterRTDInputs != null)
            {
                // Same guard for the RTD grid.
                this.deviceDataGrid5.Reload();
            }
        }

        /// <summary>
        /// Save from Mapping tables to device node.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        [SuppressMessage(
             "StyleCop.CSharp.DocumentationRules",
             "SA1612:ElementParameterDocumentationMustMatchElementParameters",
             Justification = "TODO: Fix and remove this when possible.")]
        public void Save()
        {
            // DigitalInputsMapping
            if (this._deviceAdapterDigitalInputs != null)
            {
                // Save writes back only from grids that were set up; categories the device lacks
                // are skipped without any call.
                this.deviceDataGrid1.Save();
            }

            // DigitalOutputsMapping
            if (this._deviceAdapterDigitalOutputs != null)
            {
                // Digital-output grid saves only when its adapter exists.
                this.deviceDataGrid2.Save();
            }

            // AnalogInputsMapping
            if (this._deviceAdapterAnalogInputs != null)
            {
                // Analog-input grid saves only when its adapter exists.
                this.deviceDataGrid3.Save();
            }

            // AnalogOutputsMapping
            if (this._deviceAdapterAnalogOutputs != null)
            {
                // Analog-output grid saves only when its adapter exists.
                this.deviceDataGrid4.Save();
            }

            // RTDInputsMapping
            if (this._deviceAdapterRTDInputs != null)
            {
                // RTD grid saves only when its adapter exists.
                this.deviceDataGrid5.Save();
            }
        }

        #region IHasAssociatedOnlineHelpTopic implementation
        /// <summary>
        /// Returns null on every call, whatever grid or category is active.
        /// </summary>
        public string GetOnlineHelpKeyword()
        {
            return null; // context senstive help is not supported
        }

        /// <summary>
        /// Returns the same fixed help path regardless of which categories are visible or focused.
        /// </summary>
        public string GetOnlineHelpUrl()
        {
            // To get different online help url this can be changed.
            return @"Veltebex.IntegratedIO.chm::/Integrated IO/Integrated_IO_Mapping.htm";
        }
        #endregion

        /// <summary>
        /// Resets all five binding sets to null. It runs in the constructor and at the start of
        /// FillDeviceBindings, so a category without an adapter never keeps an earlier result.
        /// </summary>
        private void ClearDeviceBindings()
        {
            this._deviceBindingsDigitalInputs = null;
            this._deviceBindingsDigitalOutputs = null;

            this._deviceBindingsAnalogInputs = null;
            this._deviceBindingsAnalogOutputs = null;

            this._deviceBindingsRtdInputs = null;
        }

        /// <summary>
        /// Fill Device Bindings.
        /// </summary>
        [SuppressMessage(
          "StyleCop.CSharp.ReadabilityRules",
          "SA1126:PrefixCallsCorrectly",
          Justification = "TODO: Fix and remove this when possible")]
        private void FillDeviceBindings()
        {
            // Clearing first ensures every set later handed to IntegratedIoGvl comes from this
            // call; categories without an adapter are left null.
            ClearDeviceBindings();

            // DigitalInputsMapping
            if (this._deviceAdapterDigitalInputs != null)
            {
                // Each category calls GetObjectToRead again through its own single-type adapter,
                // so one FillDeviceBindings call makes up to five reads of the edited object.
                this._deviceBindingsDigitalInputs = this._deviceAdapterDigitalInputs.LoadDevices(this._connectorEditorFrame.Editor.GetObjectToRead());
            }

            // DigitalOutputsMapping
            if (this._deviceAdapterDigitalOutputs != null)
            {
                // Digital-output bindings, loaded only when that adapter exists.
                this._deviceBindingsDigitalOutputs = this._deviceAdapterDigitalOutputs.LoadDevices(this._connectorEditorFrame.Editor.GetObjectToRead());
            }

            // AnalogInputsMapping
            if (this._deviceAdapterAnalogInputs != null)
            {
                // Analog-input bindings, loaded only when that adapter exists.
                this._deviceBindingsAnalogInputs = this._deviceAdapterAnalogInputs.LoadDevices(this._connectorEditorFrame.Editor.GetObjectToRead());
            }

            // AnalogOutputsMapping
            if (this._deviceAdapterAnalogOutputs != null)
            {
                // Analog-output bindings, loaded only when that adapter exists.
                this._deviceBindingsAnalogOutputs = this._deviceAdapterAnalogOutputs.LoadDevices(this._connectorEditorFrame.Editor.GetObjectToRead());
            }

            // RTDInputsMapping
            if (this._deviceAdapterRTDInputs != null)
            {
                // RTD bindings, loaded only when that adapter exists.
                this._deviceBindingsRtdInputs = this._deviceAdapterRTDInputs.LoadDevices(this._connectorEditorFrame.Editor.GetObjectToRead());
            }
        }

        #region DigitalInputsMapping

        /// <summary>
        /// Handles the CellBeginEdit event of the deviceDataGrid1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // VariableName
            if (e.ColumnIndex == 0)
            {
                // Takes the column 0 name before editing, trimmed so that padding added or removed
                // during the edit never counts as a change.
                this._previousDigitalInputsVariableName = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                // Takes the column 3 description before editing, trimmed the same way. Other
                // columns take no snapshot and are ignored by the validating handler.
                this._previousDigitalInputsDescription = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Handles the CellValidating event of the deviceDataGrid1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1116:SplitParametersMustStartOnLineAfterDeclaration",
           Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
          "StyleCop.CSharp.ReadabilityRules",
          "SA1126:PrefixCallsCorrectly",
          Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // This handler never sets e.Cancel, so validation never rejects an edit. It only
            // decides whether to call IntegratedIoGvl.Create.
            try
            {
                // Runs the checks only when the current cell has uncommitted changes; a cell left
                // unchanged does nothing.
                if (this.deviceDataGrid1.IsCurrentCellDirty)
                {
                    // Set when the trimmed name or description differs from its CellBeginEdit
                    // snapshot.
                    bool lbSetGvl = false;

                    // Stays empty for a description edit, which makes the existing-name test below
                    // skip, so a changed description always reaches Create.
                    var lsValue = string.Empty;


                    // VariableName
                    if (e.ColumnIndex == 0)
                    {
                        // Trimmed edited text of the variable-name column.
                        lsValue = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // A blank name falls back to the snapshot and so equals the baseline;
                        // clearing a name never triggers Create.
                        if (string.IsNullOrEmpty(lsValue))
                        {
                            // Example: the snapshot is Valve1 and the user deletes the text, so
                            // lsValue becomes Valve1 and lbSetGvl stays false.
                            lsValue = this._previousDigitalInputsVariableName;
                        }

                        // Example: the snapshot is Valve1 and the user types " Valve2 ", which
                        // trims to Valve2; that differs from the snapshot, so lbSetGvl becomes
                        // true.
                        if (this._previousDigitalInputsVariableName != lsValue)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        // Trimmed new description text, compared against the description snapshot.
                        var lsDecription = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // A description whose only change is surrounding spaces trims back to the
                        // snapshot and is not a change.
                        if (this._previousDigitalInputsDescription != lsDecription)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Nothing below runs unless the name or description actually changed.
                    if (lbSetGvl)
                    {
                        // Create runs by default and is skipped only by the existing-name test
                        // below.
                        bool lbCreateGvl = true;

                        // Reloads all five binding sets, so the helper sees every category rather
                        // than just the grid being edited.
                        FillDeviceBindings();

                        // Built from the primary project and all five binding sets; categories the
                        // device lacks are passed as null.
                        var helper = new Evsatro.Forms.Util.IntegratedIoGvl(
                            Engine.Projects.PrimaryProject,
                            this._deviceBindingsDigitalInputs,
                            this._deviceBindingsDigitalOutputs,
                            this._deviceBindingsAnalogInputs,
                            this._deviceBindingsAnalogOutputs,
                            this._deviceBindingsRtdInputs);

                        // Names the helper reports, checked below against the edited name.
                        var lcSelectVariableName = helper.GetAllVariables();


                        // Only check IF !!!
                        if ((lcSelectVariableName != null) && (lcSelectVariableName.Count() > 0))
                        {
                            // An empty lsValue, which happens only for description edits, skips
                            // this test. Example: if the list already holds Valve2 and the user
                            // renamed a row to Valve2, lbCreateGvl becomes false and Create is not
                            // called.
                            if ((!string.IsNullOrEmpty(lsValue)) && lcSelectVariableName.Contains(lsValue))
                            {
                                lbCreateGvl = false;
                            }
                        }

                        // Also reached when GetAllVariables returns null or an empty set, because
                        // the existing-name test is then skipped.
                        if (lbCreateGvl)
                        {
                            // Calls Create on the helper built from the freshly loaded bindings.
                            helper.Create();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region DigitalOutputsMapping

        /// <summary>
        /// Handles the CellBeginEdit event of the deviceDataGrid2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid2_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // VariableName
            if (e.ColumnIndex == 0)
            {
                // Digital-output name snapshot; it is trimmed like the digital-input one, so only
                // real text changes count.
                this._previousDigitalOutputsVariableName = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                // Digital-output description snapshot, taken from column 3.
                this._previousDigitalOutputsDescription = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Handles the CellValidating event of the deviceDataGrid2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1116:SplitParametersMustStartOnLineAfterDeclaration",
           Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
          "StyleCop.CSharp.ReadabilityRules",
          "SA1126:PrefixCallsCorrectly",
          Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid2_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Same flow as deviceDataGrid1_CellValidating, but reading deviceDataGrid2 and the
            // digital-output snapshots; e.Cancel is never set here either.
            try
            {
                // Unchanged cells skip all the work.
                if (this.deviceDataGrid2.IsCurrentCellDirty)
                {
                    // Becomes true only on a real name or description change.
                    bool lbSetGvl = false;

                    // Stays empty for description edits, so those always lead to Create.
                    var lsValue = string.Empty;


                    // VariableName
                    if (e.ColumnIndex == 0)
                    {
                        // Trimmed edited name from the digital-output grid.
                        lsValue = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // A blank name reverts to the snapshot, so clearing a name is not a
                        // change.
                        if (string.IsNullOrEmpty(lsValue))
                        {
                            // Fallback value taken from the digital-output snapshot.
                            lsValue = this._previousDigitalOutputsVariableName;
                        }

                        // Compares against the digital-output snapshot, not against any other
                        // grid's.
                        if (this._previousDigitalOutputsVariableName != lsValue)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        // Trimmed new description of the digital-output row.
                        var lsDecription = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // A description change sets the flag even when the name is untouched.
                        if (this._previousDigitalOutputsDescription != lsDecription)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Regeneration is considered only after a detected change.
                    if (lbSetGvl)
                    {
                        // Create runs unless the name is already among the reported variables.
                        bool lbCreateGvl = true;

                        // Even though only digital outputs were edited, all five categories are
                        // reloaded for the helper.
                        FillDeviceBindings();

                        // The helper receives the same five sets, in the same order, as in every
                        // other grid's handler.
                        var helper = new Evsatro.Forms.Util.IntegratedIoGvl(
                            Engine.Projects.PrimaryProject,
                            this._deviceBindingsDigitalInputs,
                            this._deviceBindingsDigitalOutputs,
                            this._deviceBindingsAnalogInputs,
                            this._deviceBindingsAnalogOutputs,
                            this._deviceBindingsRtdInputs);

                        // Name list used for the existing-name test.
                        var lcSelectVariableName = helper.GetAllVariables();


                        // Only check IF !!!
                        if ((lcSelectVariableName != null) && (lcSelectVariableName.Count() > 0))
                        {
                            // An empty lsValue means a description edit, and the test is skipped.
                            if ((!string.IsNullOrEmpty(lsValue)) && lcSelectVariableName.Contains(lsValue))
                            {
                                // The edited name already exists, so Create is skipped.
                                lbCreateGvl = false;
                            }
                        }

                        // Reached for new names and for every description change.
                        if (lbCreateGvl)
                        {
                            // Calls Create with the freshly reloaded bindings.
                            helper.Create();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region AnalogInputsMapping  

        /// <summary>
        /// Handles the CellBeginEdit event of the deviceDataGrid3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid3_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // VariableName
            if (e.ColumnIndex == 0)
            {
                // Analog-input name snapshot from column 0.
                this._previousAnalogInputsVariableName = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                // Analog-input description snapshot from column 3.
                this._previousAnalogInputsDescription = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Handles the CellValidating event of the deviceDataGrid3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1116:SplitParametersMustStartOnLineAfterDeclaration",
           Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
          "StyleCop.CSharp.ReadabilityRules",
          "SA1126:PrefixCallsCorrectly",
          Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid3_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Same flow as the digital handlers, applied to deviceDataGrid3 and the analog-input
            // snapshots.
            try
            {
                // Only a dirty current cell is examined.
                if (this.deviceDataGrid3.IsCurrentCellDirty)
                {
                    // Marks a real change to the name or description.
                    bool lbSetGvl = false;

                    // Empty unless the edited column is the name column.
                    var lsValue = string.Empty;


                    // VariableName
                    if (e.ColumnIndex == 0)
                    {
                        // Trimmed edited name from the analog-input grid.
                        lsValue = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // A blank name reverts to the snapshot and is not counted as a change.
                        if (string.IsNullOrEmpty(lsValue))
                        {
                            // Fallback value taken from the analog-input snapshot.
                            lsValue = this._previousAnalogInputsVariableName;
                        }

                        // Compared against the analog-input snapshot only.
                        if (this._previousAnalogInputsVariableName != lsValue)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        // Trimmed new analog-input description.
                        var lsDecription = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // Any difference after trimming counts as a change.
                        if (this._previousAnalogInputsDescription != lsDecription)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Skips everything when nothing changed.
                    if (lbSetGvl)
                    {
                        // Create stays enabled unless the name is already known.
                        bool lbCreateGvl = true;

                        // Reloads every category's bindings before building the helper.
                        FillDeviceBindings();

                        // Same five binding sets, in the same order, as in the other handlers.
                        var helper = new Evsatro.Forms.Util.IntegratedIoGvl(
                            Engine.Projects.PrimaryProject,
                            this._deviceBindingsDigitalInputs,
                            this._deviceBindingsDigitalOutputs,
                            this._deviceBindingsAnalogInputs,
                            this._deviceBindingsAnalogOutputs,
                            this._deviceBindingsRtdInputs);

                        // Current variable names as reported by the helper.
                        var lcSelectVariableName = helper.GetAllVariables();


                        // Only check IF !!!
                        if ((lcSelectVariableName != null) && (lcSelectVariableName.Count() > 0))
                        {
                            // A description edit leaves lsValue empty, so this test does not apply
                            // to it.
                            if ((!string.IsNullOrEmpty(lsValue)) && lcSelectVariableName.Contains(lsValue))
                            {
                                // The name already exists, so Create is not called.
                                lbCreateGvl = false;
                            }
                        }

                        // New names and description changes end here.
                        if (lbCreateGvl)
                        {
                            // Calls Create using the reloaded bindings.
                            helper.Create();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region AnalogOutputsMapping  

        /// <summary>
        /// Handles the CellBeginEdit event of the deviceDataGrid4 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid4_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // VariableName
            if (e.ColumnIndex == 0)
            {
                // Analog-output name snapshot from column 0.
                this._previousAnalogOutputsVariableName = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                // Analog-output description snapshot from column 3.
                this._previousAnalogOutputsDescription = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Handles the CellValidating event of the deviceDataGrid4 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1116:SplitParametersMustStartOnLineAfterDeclaration",
           Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
          "StyleCop.CSharp.ReadabilityRules",
          "SA1126:PrefixCallsCorrectly",
          Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid4_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Same flow again, for deviceDataGrid4 and the analog-output snapshots.
            try
            {
                // Only a dirty current cell is examined.
                if (this.deviceDataGrid4.IsCurrentCellDirty)
                {
                    // Marks a real change to the name or description.
                    bool lbSetGvl = false;

                    // Empty unless the name column is being validated.
                    var lsValue = string.Empty;


                    // VariableName
                    if (e.ColumnIndex == 0)
                    {
                        // Trimmed edited name from the analog-output grid.
                        lsValue = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // A blank name reverts to the snapshot and never counts as a change.
                        if (string.IsNullOrEmpty(lsValue))
                        {
                            // Fallback value taken from the analog-output snapshot.
                            lsValue = this._previousAnalogOutputsVariableName;
                        }

                        // Compared against the analog-output snapshot only.
                        if (this._previousAnalogOutputsVariableName != lsValue)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        // Trimmed new analog-output description.
                        var lsDecription = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // Any difference after trimming counts as a change.
                        if (this._previousAnalogOutputsDescription != lsDecription)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Skips everything when nothing changed.
                    if (lbSetGvl)
                    {
                        // Create stays enabled unless the name is already known.
                        bool lbCreateGvl = true;

                        // Reloads every category's bindings before building the helper.
                        FillDeviceBindings();

                        // Same five binding sets, in the same order, as in the other handlers.
                        var helper = new Evsatro.Forms.Util.IntegratedIoGvl(
                            Engine.Projects.PrimaryProject,
                            this._deviceBindingsDigitalInputs,
                            this._deviceBindingsDigitalOutputs,
                            this._deviceBindingsAnalogInputs,
                            this._deviceBindingsAnalogOutputs,
                            this._deviceBindingsRtdInputs);

                        // Current variable names as reported by the helper.
                        var lcSelectVariableName = helper.GetAllVariables();


                        // Only check IF !!!
                        if ((lcSelectVariableName != null) && (lcSelectVariableName.Count() > 0))
                        {
                            // Description edits have an empty lsValue and bypass this test.
                            if ((!string.IsNullOrEmpty(lsValue)) && lcSelectVariableName.Contains(lsValue))
                            {
                                // The name already exists, so Create is skipped.
                                lbCreateGvl = false;
                            }
                        }

                        // New names and description changes end here.
                        if (lbCreateGvl)
                        {
                            // Calls Create using the reloaded bindings.
                            helper.Create();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region  RtdInputsMapping  

        /// <summary>
        /// Handles the CellBeginEdit event of the deviceDataGrid5 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid5_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // VariableName
            if (e.ColumnIndex == 0)
            {
                // RTD name snapshot from column 0.
                this._previousRtdInputsVariableName = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                // RTD description snapshot from column 3.
                this._previousRtdInputsDescription = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Handles the CellValidating event of the deviceDataGrid5 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1116:SplitParametersMustStartOnLineAfterDeclaration",
           Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
          "StyleCop.CSharp.ReadabilityRules",
          "SA1126:PrefixCallsCorrectly",
          Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        private void deviceDataGrid5_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Same flow as the other four handlers, for deviceDataGrid5 and the RTD snapshots.
            try
            {
                // Only a dirty current cell is examined.
                if (this.deviceDataGrid5.IsCurrentCellDirty)
                {
                    // Marks a real change to the name or description.
                    bool lbSetGvl = false;

                    // Empty unless the name column is being validated.
                    var lsValue = string.Empty;


                    // VariableName
                    if (e.ColumnIndex == 0)
                    {
                        // Trimmed edited name from the RTD grid.
                        lsValue = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // A blank name reverts to the snapshot and never counts as a change.
                        if (string.IsNullOrEmpty(lsValue))
                        {
                            // Fallback value taken from the RTD snapshot.
                            lsValue = this._previousRtdInputsVariableName;
                        }

                        // Compared against the RTD snapshot only.
                        if (this._previousRtdInputsVariableName != lsValue)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        // Trimmed new RTD description.
                        var lsDecription = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString().Trim();
                        // Any difference after trimming counts as a change.
                        if (this._previousRtdInputsDescription != lsDecription)
                        {
                            lbSetGvl = true;
                        }
                    }

                    // Skips everything when nothing changed.
                    if (lbSetGvl)
                    {
                        // Create stays enabled unless the name is already known.
                        bool lbCreateGvl = true;

                        // Reloads every category's bindings before building the helper.
                        FillDeviceBindings();

                        // Same five binding sets, in the same order, as in the other handlers.
                        var helper = new Evsatro.Forms.Util.IntegratedIoGvl(
                            Engine.Projects.PrimaryProject,
                            this._deviceBindingsDigitalInputs,
                            this._deviceBindingsDigitalOutputs,
                            this._deviceBindingsAnalogInputs,
                            this._deviceBindingsAnalogOutputs,
                            this._deviceBindingsRtdInputs);

                        // Current variable names as reported by the helper.
                        var lcSelectVariableName = helper.GetAllVariables();


                        // Only check IF !!!
                        if ((lcSelectVariableName != null) && (lcSelectVariableName.Count() > 0))
                        {
                            // Description edits have an empty lsValue and bypass this test.
                            if ((!string.IsNullOrEmpty(lsValue)) && lcSelectVariableName.Contains(lsValue))
                            {
                                // The name already exists, so Create is skipped.
                                lbCreateGvl = false;
                            }
                        }

                        // New names and description changes end here.
                        if (lbCreateGvl)
                        {
                            // Calls Create using the reloaded bindings.
                            helper.Create();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion


        #region ICommandHandler Implementation

        /// <summary>
        /// Determines if a command is usable by the hosted view.
        /// </summary>
        /// <param name="commandGuid">The guid of the command.</param>
        /// <returns>True if the devices grid currently has the focus AND it can execute the requested command.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            // DigitalInputsMapping
            if ((this._deviceAdapterDigitalInputs != null) && this.deviceDataGrid1.Focused)
            {
                // A grid answers only if it was set up and has focus itself. At most one control
                // has focus at a time, so the first match is the only one.
                return this.deviceDataGrid1.CanExecuteStandardCommand(commandGuid);
            }

            // DigitalOutputsMapping
            if ((this._deviceAdapterDigitalOutputs != null) && this.deviceDataGrid2.Focused)
            {
                // Digital-output grid answers only when set up and focused.
                return this.deviceDataGrid2.CanExecuteStandardCommand(commandGuid);
            }

            // AnalogInputsMapping
            if ((this._deviceAdapterAnalogInputs != null) && this.deviceDataGrid3.Focused)
            {
                // Analog-input grid answers only when set up and focused.
                return this.deviceDataGrid3.CanExecuteStandardCommand(commandGuid);
            }

            // AnalogOutputsMapping
            if ((this._deviceAdapterAnalogOutputs != null) && this.deviceDataGrid4.Focused)
            {
                // Analog-output grid answers only when set up and focused.
                return this.deviceDataGrid4.CanExecuteStandardCommand(commandGuid);
            }

            // RTDInputsMapping
            if ((this._deviceAdapterRTDInputs != null) && this.deviceDataGrid5.Focused)
            {
                // RTD grid answers only when set up and focused.
                return this.deviceDataGrid5.CanExecuteStandardCommand(commandGuid);
            }

            // With no set-up grid focused, for example while a group box header has focus, every
            // command is reported as unavailable.
            return false;
        }

        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="commandGuid">The guid of the command.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            // DigitalInputsMapping
            if ((this._deviceAdapterDigitalInputs != null) && this.deviceDataGrid1.Focused)
            {
                // Forwarded only to a grid that was set up and has focus; when none is focused,
                // nothing happens. The checks do not return early, but focus allows at most one of
                // them to pass.
                this.deviceDataGrid1.ExecuteStandardCommand(commandGuid);
            }

            // DigitalOutputsMapping
            if ((this._deviceAdapterDigitalOutputs != null) && this.deviceDataGrid2.Focused)
            {
                // Digital-output grid runs the command only when it is set up and focused.
                this.deviceDataGrid2.ExecuteStandardCommand(commandGuid);
            }

            // AnalogInputsMapping
            if ((this._deviceAdapterAnalogInputs != null) && this.deviceDataGrid3.Focused)
            {
                // Analog-input grid runs the command only when it is set up and focused.
                this.deviceDataGrid3.ExecuteStandardCommand(commandGuid);
            }

            // AnalogOutputsMapping
            if ((this._deviceAdapterAnalogOutputs != null) && this.deviceDataGrid4.Focused)
            {
                // Analog-output grid runs the command only when it is set up and focused.
                this.deviceDataGrid4.ExecuteStandardCommand(commandGuid);
            }

            // RTDInputsMapping
            if ((this._deviceAdapterRTDInputs != null) && this.deviceDataGrid5.Focused)
            {
                // RTD grid runs the command only when it is set up and focused.
                this.deviceDataGrid5.ExecuteStandardCommand(commandGuid);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal, with disposing true, touches the components container; the
            // finalizer path skips it.
            if (disposing && (this.components != null))
            {
                // Disposes whatever was placed in the designer container.
                this.components.Dispose();
            }

            // Base disposal always runs, and it disposes the child controls held in Controls,
            // including the layout panel with its group boxes and grids.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MappingsPageControl));
            this.mainLayout = new TableLayoutPanel();
            this.mappingDigitalInputsMappingGB = new ExpandableGroupBox();
            this.deviceDataGrid1 = new DeviceDataGrid();
            this.mappingDigitalOutputsMappingGB = new ExpandableGroupBox();
            this.deviceDataGrid2 = new DeviceDataGrid();
            this.mappingAnalogInputsGB = new ExpandableGroupBox();
            this.deviceDataGrid3 = new DeviceDataGrid();
            this.mappingAnalogOutputsGB = new ExpandableGroupBox();
            this.deviceDataGrid4 = new DeviceDataGrid();
            this.mappingRTDInputsGB = new ExpandableGroupBox();
            this.deviceDataGrid5 = new DeviceDataGrid();
            this.mainLayout.SuspendLayout();
            this.mappingDigitalInputsMappingGB.SuspendLayout();
            ((ISupportInitialize)this.deviceDataGrid1).BeginInit();
            this.mappingDigitalOutputsMappingGB.SuspendLayout();
            ((ISupportInitialize)this.deviceDataGrid2).BeginInit();
            this.mappingAnalogInputsGB.SuspendLayout();
            ((ISupportInitialize)this.deviceDataGrid3).BeginInit();
            this.mappingAnalogOutputsGB.SuspendLayout();
            ((ISupportInitialize)this.deviceDataGrid4).BeginInit();
            this.mappingRTDInputsGB.SuspendLayout();
            ((ISupportInitialize)this.deviceDataGrid5).BeginInit();
            this.SuspendLayout();

            // mainLayout
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.mappingDigitalInputsMappingGB, 0, 0);
            this.mainLayout.Controls.Add(this.mappingDigitalOutputsMappingGB, 0, 1);
            this.mainLayout.Controls.Add(this.mappingAnalogInputsGB, 0, 2);
            this.mainLayout.Controls.Add(this.mappingAnalogOutputsGB, 0, 3);
            this.mainLayout.Controls.Add(this.mappingRTDInputsGB, 0, 4);
            this.mainLayout.Name = "mainLayout";

            // mappingDigitalInputsMappingGB
            resources.ApplyResources(this.mappingDigitalInputsMappingGB, "mappingDigitalInputsMappingGB");
            this.mappingDigitalInputsMappingGB.BackColor = Color.Transparent;
            this.mappingDigitalInputsMappingGB.Collapsed = true;
            this.mappingDigitalInputsMappingGB.Collapsible = true;
            this.mappingDigitalInputsMappingGB.Controls.Add(this.deviceDataGrid1);
            this.mappingDigitalInputsMappingGB.ExpandedHeight = 392;
            this.mappingDigitalInputsMappingGB.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mappingDigitalInputsMappingGB.HeaderTooltip = null;
            this.mappingDigitalInputsMappingGB.Name = "mappingDigitalInputsMappingGB";

            // deviceDataGrid1
            this.deviceDataGrid1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid1, "deviceDataGrid1");
            this.deviceDataGrid1.Name = "deviceDataGrid1";
            this.deviceDataGrid1.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.deviceDataGrid1_CellBeginEdit);
            this.deviceDataGrid1.CellValidating += new DataGridViewCellValidatingEventHandler(this.deviceDataGrid1_CellValidating);

            // mappingDigitalOutputsMappingGB
            resources.ApplyResources(this.mappingDigitalOutputsMappingGB, "mappingDigitalOutputsMappingGB");
            this.mappingDigitalOutputsMappingGB.BackColor = Color.Transparent;
            this.mappingDigitalOutputsMappingGB.Collapsed = true;
            this.mappingDigitalOutputsMappingGB.Collapsible = true;
            this.mappingDigitalOutputsMappingGB.Controls.Add(this.deviceDataGrid2);
            this.mappingDigitalOutputsMappingGB.ExpandedHeight = 392;
            this.mappingDigitalOutputsMappingGB.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mappingDigitalOutputsMappingGB.HeaderTooltip = null;
            this.mappingDigitalOutputsMappingGB.Name = "mappingDigitalOutputsMappingGB";

            // deviceDataGrid2
            this.deviceDataGrid2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid2, "deviceDataGrid2");
            this.deviceDataGrid2.Name = "deviceDataGrid2";
            this.deviceDataGrid2.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.deviceDataGrid2_CellBeginEdit);
            this.deviceDataGrid2.CellValidating += new DataGridViewCellValidatingEventHandler(this.deviceDataGrid2_CellValidating);

            // mappingAnalogInputsGB
            resources.ApplyResources(this.mappingAnalogInputsGB, "mappingAnalogInputsGB");
            this.mappingAnalogInputsGB.BackColor = Color.Transparent;
            this.mappingAnalogInputsGB.Collapsed = true;
            this.mappingAnalogInputsGB.Collapsible = true;
            this.mappingAnalogInputsGB.Controls.Add(this.deviceDataGrid3);
            this.mappingAnalogInputsGB.ExpandedHeight = 150;
            this.mappingAnalogInputsGB.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mappingAnalogInputsGB.HeaderTooltip = null;
            this.mappingAnalogInputsGB.Name = "mappingAnalogInputsGB";

            // deviceDataGrid3
            this.deviceDataGrid3.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid3, "deviceDataGrid3");
            this.deviceDataGrid3.Name = "deviceDataGrid3";
            this.deviceDataGrid3.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.deviceDataGrid3_CellBeginEdit);
            this.deviceDataGrid3.CellValidating += new DataGridViewCellValidatingEventHandler(this.deviceDataGrid3_CellValidating);

            // mappingAnalogOutputsGB
            resources.ApplyResources(this.mappingAnalogOutputsGB, "mappingAnalogOutputsGB");
            this.mappingAnalogOutputsGB.BackColor = Color.Transparent;
            this.mappingAnalogOutputsGB.Collapsed = true;
            this.mappingAnalogOutputsGB.Collapsible = true;
            this.mappingAnalogOutputsGB.Controls.Add(this.deviceDataGrid4);
            this.mappingAnalogOutputsGB.ExpandedHeight = 128;
            this.mappingAnalogOutputsGB.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mappingAnalogOutputsGB.HeaderTooltip = null;
            this.mappingAnalogOutputsGB.Name = "mappingAnalogOutputsGB";

            // deviceDataGrid4
            this.deviceDataGrid4.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid4, "deviceDataGrid4");
            this.deviceDataGrid4.Name = "deviceDataGrid4";
            this.deviceDataGrid4.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.deviceDataGrid4_CellBeginEdit);
            this.deviceDataGrid4.CellValidating += new DataGridViewCellValidatingEventHandler(this.deviceDataGrid4_CellValidating);

            // mappingRTDInputsGB
            resources.ApplyResources(this.mappingRTDInputsGB, "mappingRTDInputsGB");
            this.mappingRTDInputsGB.BackColor = Color.Transparent;
            this.mappingRTDInputsGB.Collapsed = true;
            this.mappingRTDInputsGB.Collapsible = true;
            this.mappingRTDInputsGB.Controls.Add(this.deviceDataGrid5);
            this.mappingRTDInputsGB.ExpandedHeight = 84;
            this.mappingRTDInputsGB.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mappingRTDInputsGB.HeaderTooltip = null;
            this.mappingRTDInputsGB.Name = "mappingRTDInputsGB";

            // deviceDataGrid5
            this.deviceDataGrid5.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid5, "deviceDataGrid5");
            this.deviceDataGrid5.Name = "deviceDataGrid5";
            this.deviceDataGrid5.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.deviceDataGrid5_CellBeginEdit);
            this.deviceDataGrid5.CellValidating += new DataGridViewCellValidatingEventHandler(this.deviceDataGrid5_CellValidating);

            // MappingsPageControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "MappingsPageControl";
            this.mainLayout.ResumeLayout(false);
            this.mappingDigitalInputsMappingGB.ResumeLayout(false);
            ((ISupportInitialize)this.deviceDataGrid1).EndInit();
            this.mappingDigitalOutputsMappingGB.ResumeLayout(false);
            ((ISupportInitialize)this.deviceDataGrid2).EndInit();
            this.mappingAnalogInputsGB.ResumeLayout(false);
            ((ISupportInitialize)this.deviceDataGrid3).EndInit();
            this.mappingAnalogOutputsGB.ResumeLayout(false);
            ((ISupportInitialize)this.deviceDataGrid4).EndInit();
            this.mappingRTDInputsGB.ResumeLayout(false);
            ((ISupportInitialize)this.deviceDataGrid5).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
