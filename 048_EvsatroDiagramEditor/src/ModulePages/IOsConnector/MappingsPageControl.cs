/*
 * Builds a page of up to five collapsible device data grids (digital inputs, digital outputs,
 * analog inputs, analog outputs, RTD inputs) for one connector object, each fed by its own device
 * adapter. The constructor loads the object once with every type in BindingsTypes, picks for each
 * group the concrete type of its first matching binding, and creates an adapter for just that
 * type. A null adapter field marks an absent group: its box stays hidden, and Reload, Save and the
 * command methods skip its grid. A changed name or description in any grid rebuilds the integrated
 * I/O variable list from all five groups.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using CodeBase.Grid;
using CodeBaseUI.OnlineMode;
using DeviceBinding;
using CodeBase.DeviceBinding;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Forms.Util;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    [TypeGuid("7D791844-0F1C-4264-98C1-1011D3909670")]
    public partial class MappingsPageControl : UserControl
    {

        #region Fields

        /// <summary>
        /// The connectorEditorFrame of the current project.
        /// </summary>
        private IConnectorEditorFrame _connectorEditorFrame = null;


        /// <summary>
        /// Gets all allowed bind types for this device.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = new ReadOnlyCollection<Type>(new Type[]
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
             typeof(XP340IoMappingsRtdInputsBinding),
             typeof(XP35xIoMappingsDigitalInputsBinding),
             typeof(XP35xIoMappingsDigitalOutputsBinding),
             typeof(XP35xIoMappingsAnalogInputsBinding),
             typeof(XP35xIoMappingsRtdInputsBinding),
             typeof(NL717IoMappingsDigitalInputsBinding),
             typeof(NL717IoMappingsAnalogInputsBinding),
        });

        /// <summary>
        /// The IDeviceAdapter instance is mandatory to find and add the type binding needed for the current device.
        /// </summary>
        private IDeviceAdapter _deviceAdapterDigitalInputs = null;

        /// <summary>
        /// The IDeviceAdapter instance is mandatory to find and add the type binding needed for the current device.
        /// </summary>
        private IDeviceAdapter _deviceAdapterDigitalOutputs = null;

        /// <summary>
        /// The IDeviceAdapter instance is mandatory to find and add the type binding needed for the current device.
        /// </summary>
        private IDeviceAdapter _deviceAdapterAnalogInputs = null;

        /// <summary>
        /// The IDeviceAdapter instance is mandatory to find and add the type binding needed for the current device.
        /// </summary>
        private IDeviceAdapter _deviceAdapterAnalogOutputs = null;

        /// <summary>
        /// The IDeviceAdapter instance is mandatory to find and add the type binding needed for the current device.
        /// </summary>
        private IDeviceAdapter _deviceAdapterRTDInputs = null;

        /// <summary>
        /// IDeviceBinding type change list
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsDigitalInputs = null;

        /// <summary>
        /// IDeviceBinding type change list
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsDigitalOutputs = null;

        /// <summary>
        /// IDeviceBinding type change list
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsAnalogInputs = null;

        /// <summary>
        /// IDeviceBinding type change list
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsAnalogOutputs = null;

        /// <summary>
        /// IDeviceBinding type change list
        /// </summary>
        private IEnumerable<IDeviceBinding> _deviceBindingsRtdInputs = null;


        /// <summary>
        /// Trimmed column 0 text of the digital inputs grid, captured when its edit began.
        /// DeviceDataGrid1_CellValidating compares the new text with it, and uses it in place of an
        /// empty new text, so clearing a name counts as no change.
        /// </summary>
        private string _previousDigitalInputsVariableName = null;
        /// <summary>
        /// Trimmed column 3 text of the digital inputs grid at begin-edit. On validation any
        /// differing text, an empty one included, counts as a change.
        /// </summary>
        private string _previousDigitalInputsDescription = null;

        /// <summary>
        /// Digital outputs counterpart of _previousDigitalInputsVariableName, written by
        /// DeviceDataGrid2_CellBeginEdit and read by DeviceDataGrid2_CellValidating.
        /// </summary>
        private string _previousDigitalOutputsVariableName = null;
        /// <summary>
        /// Column 3 text of deviceDataGrid2 at begin-edit; compared as is, so an emptied
        /// description differs from a non-empty one.
        /// </summary>
        private string _previousDigitalOutputsDescription = null;

        /// <summary>
        /// Column 0 text of deviceDataGrid3 at begin-edit; it also replaces an empty new name
        /// during validation.
        /// </summary>
        private string _previousAnalogInputsVariableName = null;
        /// <summary>
        /// Column 3 text of deviceDataGrid3 at begin-edit, for the analog inputs change test.
        /// </summary>
        private string _previousAnalogInputsDescription = null;

        /// <summary>
        /// Column 0 text of deviceDataGrid4 at begin-edit; it also replaces an empty new name
        /// during validation.
        /// </summary>
        private string _previousAnalogOutputsVariableName = null;
        /// <summary>
        /// Column 3 text of deviceDataGrid4 at begin-edit, for the analog outputs change test.
        /// </summary>
        private string _previousAnalogOutputsDescription = null;

        /// <summary>
        /// Column 0 text of deviceDataGrid5 at begin-edit; it also replaces an empty new name
        /// during validation.
        /// </summary>
        private string _previousRtdInputsVariableName = null;
        /// <summary>
        /// Column 3 text of deviceDataGrid5 at begin-edit, for the RTD inputs change test.
        /// </summary>
        private string _previousRtdInputsDescription = null;

        #endregion

        /// <summary>
        /// Gets the list of the controls that will be disabled when the editor is in the online
        /// mode. A device can remove or add controls to this list in its constructor.
        /// </summary>
        public IList<Control> OnlineModeExcludeList
        {
            // Hands back the Controls collection of _onlineControlsMgr; the page keeps no list of
            // its own for this.
            get { return _onlineControlsMgr.Controls; }
        }

        #region Online mode stuff

        /// <summary>
        /// Manages the enabled states of all registered controls (added to the OnlineModeExcludeList property)
        /// </summary>
        private readonly OnlineControlsManager _onlineControlsMgr = new OnlineControlsManager();

        /// <summary>
        /// Update the control elements to the current online mode.
        /// </summary>
        /// <param name="isOnline">True if the application is in online mode.</param>
        public void UpdateOnlineMode(bool isOnline)
        {
            // Delegates entirely to the manager. The grids it switches are those given an
            // OnlineDeviceDataGridHandler in the constructor, one per group whose adapter exists,
            // so a hidden group's grid is never registered.
            _onlineControlsMgr.UpdateOnlineMode(isOnline);
        }

        #endregion

        /// <summary>
        /// This constructor builds no controls. InitializeComponent runs only in the constructor
        /// that takes an IConnectorEditorFrame, which chains to this one first.
        /// </summary>
        public MappingsPageControl()
        {
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public MappingsPageControl(IConnectorEditorFrame connectorEditorFrame) : this()
        {
            // The designer controls must exist before anything below sets Visible, calls Setup or
            // wraps a grid in an online handler, so this comes first.
            InitializeComponent();
            // Probing adapter that knows all 24 types in BindingsTypes. It is used once, just
            // below, to find which binding kinds the edited object holds, and is not kept in a
            // field.
            var deviceAdapter = AP.Deps.DeviceAdapterFactory.Create(BindingsTypes.ToArray());

            // Stored before loading because its Editor supplies the object to read here and,
            // later, the project handle and object GUID for every grid's Setup.
            _connectorEditorFrame = connectorEditorFrame;
            // All five binding lists start out null and stay so until the first changed cell calls
            // FillDeviceBindings.
            ClearDeviceBindings();

            // Starting values for the ten previous-text fields. Each grid's CellBeginEdit
            // overwrites its own pair for columns 0 and 3 before a validation of those columns
            // compares against them.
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

            // Reads all bindings of the edited object in one pass. If this yields null, no group
            // adapter is created: every box stays hidden, and Reload, Save and the command methods
            // do nothing.
            var bindings = deviceAdapter.LoadDevices(_connectorEditorFrame.Editor.GetObjectToRead());
            if (bindings != null)
            {
                // Reused for each of the five groups; each query below overwrites it.
                IDeviceBinding firstBinding = null;

                // Digital Inputs
                // ---------------
                firstBinding = bindings
                    .Where(db =>
                        db.GetType() == typeof(NX3003IoMappingsDigitalInputsBinding) ||
                        db.GetType() == typeof(XP300IoMappingsDigitalInputsBinding) ||
                        db.GetType() == typeof(XP315IoMappingsDigitalInputsBinding) ||
                        db.GetType() == typeof(XP325IoMappingsDigitalInputsBinding) ||
                        db.GetType() == typeof(XP340IoMappingsDigitalInputsBinding) ||
                        db.GetType() == typeof(XP35xIoMappingsDigitalInputsBinding) ||
                        db.GetType() == typeof(NL717IoMappingsDigitalInputsBinding))
                    .FirstOrDefault();

                // The filter uses exact GetType matches, so a subclass of a listed type is not
                // picked. When several bindings match, only the first in load order decides the
                // group's type. With no match the adapter stays null and the box is later hidden.
                if (firstBinding != null)
                {
                    // A fresh adapter without types. The branch below adds just the concrete type
                    // of firstBinding. For example, an object holding XP325 bindings gets an
                    // adapter for XP325IoMappingsDigitalInputsBinding only.
                    _deviceAdapterDigitalInputs = AP.Deps.DeviceAdapterFactory.Create();

                    // The seven branches mirror the seven types in the filter. Since
                    // firstBinding's type is one of them, one branch always matches and the
                    // adapter never stays empty.
                    if (firstBinding is NX3003IoMappingsDigitalInputsBinding)
                    {
                        _deviceAdapterDigitalInputs.AddDeviceBindType(typeof(NX3003IoMappingsDigitalInputsBinding));
                    }
                    else if (firstBinding is XP300IoMappingsDigitalInputsBinding)
                    {
                        _deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP300IoMappingsDigitalInputsBinding));
                    }
                    else if (firstBinding is XP315IoMappingsDigitalInputsBinding)
                    {
                        _deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP315IoMappingsDigitalInputsBinding));
                    }
                    else if (firstBinding is XP325IoMappingsDigitalInputsBinding)
                    {
                        _deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP325IoMappingsDigitalInputsBinding));
                    }
                    else if (firstBinding is XP340IoMappingsDigitalInputsBinding)
                    {
                        _deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP340IoMappingsDigitalInputsBinding));
                    }
                    else if (firstBinding is XP35xIoMappingsDigitalInputsBinding)
                    {
                        _deviceAdapterDigitalInputs.AddDeviceBindType(typeof(XP35xIoMappingsDigitalInputsBinding));
                    }
                    else if (firstBinding is NL717IoMappingsDigitalInputsBinding)
                    {
                        _deviceAdapterDigitalInputs.AddDeviceBindType(typeof(NL717IoMappingsDigitalInputsBinding));
                    }
                }


                // Digital Outputs
                // ---------------
                firstBinding = bindings
                    .Where(db =>
                        db.GetType() == typeof(NX3003IoMappingsDigitalOutputsBinding) ||
                        db.GetType() == typeof(XP300IoMappingsDigitalOutputsBinding) ||
                        db.GetType() == typeof(XP315IoMappingsDigitalOutputsBinding) ||
                        db.GetType() == typeof(XP325IoMappingsDigitalOutputsBinding) ||
                        db.GetType() == typeof(XP35xIoMappingsDigitalOutputsBinding) ||
                        db.GetType() == typeof(XP340IoMappingsDigitalOutputsBinding))
                     .FirstOrDefault();

                // Same selection over six types. BindingsTypes has no NL717 digital-outputs type,
                // so an object with only NL717 bindings leaves this adapter null and its box
                // hidden.
                if (firstBinding != null)
                {
                    // Fresh adapter that receives one of the six types tested below, matching the
                    // filter above.
                    _deviceAdapterDigitalOutputs = AP.Deps.DeviceAdapterFactory.Create();

                    if (firstBinding is NX3003IoMappingsDigitalOutputsBinding)
                    {
                        _deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(NX3003IoMappingsDigitalOutputsBinding));
                    }
                    else if (firstBinding is XP300IoMappingsDigitalOutputsBinding)
                    {
                        _deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP300IoMappingsDigitalOutputsBinding));
                    }
                    else if (firstBinding is XP315IoMappingsDigitalOutputsBinding)
                    {
                        _deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP315IoMappingsDigitalOutputsBinding));
                    }
                    else if (firstBinding is XP325IoMappingsDigitalOutputsBinding)
                    {
                        _deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP325IoMappingsDigitalOutputsBinding));
                    }
                    else if (firstBinding is XP340IoMappingsDigitalOutputsBinding)
                    {
                        _deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP340IoMappingsDigitalOutputsBinding));
                    }
                    else if (firstBinding is XP35xIoMappingsDigitalOutputsBinding)
                    {
                        _deviceAdapterDigitalOutputs.AddDeviceBindType(typeof(XP35xIoMappingsDigitalOutputsBinding));
                    }
                }


                // Analog Inputs
                // ---------------
                firstBinding = bindings
                    .Where(db =>
                        db.GetType() == typeof(XP315IoMappingsAnalogInputsBinding) ||
                        db.GetType() == typeof(XP325IoMappingsAnalogInputsBinding) ||
                        db.GetType() == typeof(XP340IoMappingsAnalogInputsBinding) ||
                        db.GetType() == typeof(XP35xIoMappingsAnalogInputsBinding) ||
                        db.GetType() == typeof(NL717IoMappingsAnalogInputsBinding))
                    .FirstOrDefault();

                // Five analog-input types are recognised. NX3003 and XP300 have none in
                // BindingsTypes, so for them this group stays null.
                if (firstBinding != null)
                {
                    // Fresh adapter restricted to the single analog-input type found for this
                    // object.
                    _deviceAdapterAnalogInputs = AP.Deps.DeviceAdapterFactory.Create();

                    if (firstBinding is XP315IoMappingsAnalogInputsBinding)
                    {
                        _deviceAdapterAnalogInputs.AddDeviceBindType(typeof(XP315IoMappingsAnalogInputsBinding));
                    }
                    else if (firstBinding is XP325IoMappingsAnalogInputsBinding)
                    {
                        _deviceAdapterAnalogInputs.AddDeviceBindType(typeof(XP325IoMappingsAnalogInputsBinding));
                    }
                    else if (firstBinding is XP340IoMappingsAnalogInputsBinding)
                    {
                        _deviceAdapterAnalogInputs.AddDeviceBindType(typeof(XP340IoMappingsAnalogInputsBinding));
                    }
                    else if (firstBinding is XP35xIoMappingsAnalogInputsBinding)
                    {
                        _deviceAdapterAnalogInputs.AddDeviceBindType(typeof(XP35xIoMappingsAnalogInputsBinding));
                    }
                    else if (firstBinding is NL717IoMappingsAnalogInputsBinding)
                    {
                        _deviceAdapterAnalogInputs.AddDeviceBindType(typeof(NL717IoMappingsAnalogInputsBinding));
                    }
                }


                // Analog Outputs
                // ---------------
                firstBinding = bindings
                    .Where(db =>
                        db.GetType() == typeof(XP325IoMappingsAnalogOutputsBinding) ||
                        db.GetType() == typeof(XP340IoMappingsAnalogOutputsBinding))
                     .FirstOrDefault();

                // Only XP325 and XP340 analog-output types are looked for, so for any other device
                // this adapter stays null.
                if (firstBinding != null)
                {
                    // Fresh adapter that ends up holding one of the two analog-output types.
                    _deviceAdapterAnalogOutputs = AP.Deps.DeviceAdapterFactory.Create();

                    if (firstBinding is XP325IoMappingsAnalogOutputsBinding)
                    {
                        _deviceAdapterAnalogOutputs.AddDeviceBindType(typeof(XP325IoMappingsAnalogOutputsBinding));
                    }
                    else if (firstBinding is XP340IoMappingsAnalogOutputsBinding)
                    {
                        _deviceAdapterAnalogOutputs.AddDeviceBindType(typeof(XP340IoMappingsAnalogOutputsBinding));
                    }
                }


                // RTD Inputs
                // ---------------
                firstBinding = bindings
                    .Where(db =>
                        db.GetType() == typeof(XP315IoMappingsRtdInputsBinding) ||
                        db.GetType() == typeof(XP325IoMappingsRtdInputsBinding) ||
                        db.GetType() == typeof(XP340IoMappingsRtdInputsBinding) ||
                        db.GetType() == typeof(XP35xIoMappingsRtdInputsBinding))
                    .FirstOrDefault();

                // RTD types are sought for XP315, XP325, XP340 and XP35x. NX3003, XP300 and NL717
                // have none here, so their RTD box stays hidden.
                if (firstBinding != null)
                {
                    // Fresh adapter that ends up holding one RTD type, chosen like the groups
                    // above.
                    _deviceAdapterRTDInputs = AP.Deps.DeviceAdapterFactory.Create();

                    if (firstBinding is XP315IoMappingsRtdInputsBinding)
                    {
                        _deviceAdapterRTDInputs.AddDeviceBindType(typeof(XP315IoMappingsRtdInputsBinding));
                    }
                    else if (firstBinding is XP325IoMappingsRtdInputsBinding)
                    {
                        _deviceAdapterRTDInputs.AddDeviceBindType(typeof(XP325IoMappingsRtdInputsBinding));
                    }
                    else if (firstBinding is XP340IoMappingsRtdInputsBinding)
                    {
                        _deviceAdapterRTDInputs.AddDeviceBindType(typeof(XP340IoMappingsRtdInputsBinding));
                    }
                    else if (firstBinding is XP35xIoMappingsRtdInputsBinding)
                    {
                        _deviceAdapterRTDInputs.AddDeviceBindType(typeof(XP35xIoMappingsRtdInputsBinding));
                    }
                }

            }

            // Hide the mapping groupboxes by default, only show if they are required
            mappingDigitalInputsMappingGB.Visible = false;
            // Like the line above, every box is hidden whatever the designer set, so a box becomes
            // visible below only when its adapter was created.
            mappingDigitalOutputsMappingGB.Visible = false;
            mappingAnalogInputsGB.Visible = false;
            mappingAnalogOutputsGB.Visible = false;
            mappingRTDInputsGB.Visible = false;

            // Digital Inputs
            // --------------------
            if (_deviceAdapterDigitalInputs != null)
            {
                // Visible is set here because the focus choice at the end of the constructor reads
                // these flags.
                mappingDigitalInputsMappingGB.Visible = true;

                // Binds the grid to its single-type adapter plus the editor's project handle and
                // object GUID. Every group passes false for the three trailing flags.
                deviceDataGrid1.Setup(_deviceAdapterDigitalInputs, _connectorEditorFrame.Editor.ProjectHandle,
                    _connectorEditorFrame.Editor.ObjectGuid, false, false, false);

                // Only present groups get an online handler, so UpdateOnlineMode never touches an
                // unused grid.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid1));
            }

            // Digital Outputs
            // --------------------
            if (_deviceAdapterDigitalOutputs != null)
            {
                // Shown only when a digital-outputs binding type was found.
                mappingDigitalOutputsMappingGB.Visible = true;

                // Same Setup call as for digital inputs, with the digital-outputs adapter.
                deviceDataGrid2.Setup(_deviceAdapterDigitalOutputs, _connectorEditorFrame.Editor.ProjectHandle,
                 _connectorEditorFrame.Editor.ObjectGuid, false, false, false);

                // Registers deviceDataGrid2 with the online manager.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid2));
            }


            // Analog Inputs
            // --------------------
            if (_deviceAdapterAnalogInputs != null)
            {
                // Shown only when an analog-inputs binding type was found.
                mappingAnalogInputsGB.Visible = true;

                // Same Setup call, with the analog-inputs adapter.
                deviceDataGrid3.Setup(_deviceAdapterAnalogInputs, _connectorEditorFrame.Editor.ProjectHandle,
                 _connectorEditorFrame.Editor.ObjectGuid, false, false, false);

                // Registers deviceDataGrid3 with the online manager.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid3));
            }


            // Analog Outputs
            // --------------------
            if (_deviceAdapterAnalogOutputs != null)
            {
                // Shown only for objects holding XP325 or XP340 analog-output bindings.
                mappingAnalogOutputsGB.Visible = true;

                // Same Setup call, with the analog-outputs adapter.
                deviceDataGrid4.Setup(_deviceAdapterAnalogOutputs, _connectorEditorFrame.Editor.ProjectHandle,
                 _connectorEditorFrame.Editor.ObjectGuid, false, false, false);

                // Registers deviceDataGrid4 with the online manager.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid4));
            }


            // RTD Inputs
            // --------------------
            if (_deviceAdapterRTDInputs != null)
            {
                // Shown only when an RTD binding type was found.
                mappingRTDInputsGB.Visible = true;

                // Same Setup call, with the RTD adapter.
                deviceDataGrid5.Setup(_deviceAdapterRTDInputs, _connectorEditorFrame.Editor.ProjectHandle,
                 _connectorEditorFrame.Editor.ObjectGuid, false, false, false);

                // Registers deviceDataGrid5 with the online manager.
                _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(deviceDataGrid5));
            }


            // Requests focus for the first visible grid in layout order: digital inputs, digital
            // outputs, analog inputs, analog outputs, RTD. Focus decides which grid the
            // standard-command methods consult. For example, with only analog inputs and RTD
            // present, deviceDataGrid3 is asked. With no group present, no grid is focused.
            if (mappingDigitalInputsMappingGB.Visible) deviceDataGrid1.Focus();
            else if (mappingDigitalOutputsMappingGB.Visible) deviceDataGrid2.Focus();
            else if (mappingAnalogInputsGB.Visible) deviceDataGrid3.Focus();
            else if (mappingAnalogOutputsGB.Visible) deviceDataGrid4.Focus();
            else if (mappingRTDInputsGB.Visible) deviceDataGrid5.Focus();
        }


        /// <summary>
        /// Reload all device datagrids.
        /// </summary>
        public void Reload()
        {
            // Only grids that received an adapter through Setup in the constructor are reloaded.
            // The null test matches the one that kept a box hidden.
            if (_deviceAdapterDigitalInputs != null)
            {
                deviceDataGrid1.Reload();
            }

            // Digital outputs grid, under the same rule.
            if (_deviceAdapterDigitalOutputs != null)
            {
                deviceDataGrid2.Reload();
            }

            // Analog inputs grid, under the same rule.
            if (_deviceAdapterAnalogInputs != null)
            {
                deviceDataGrid3.Reload();
            }

            // Analog outputs grid, under the same rule.
            if (_deviceAdapterAnalogOutputs != null)
            {
                deviceDataGrid4.Reload();
            }

            // RTD grid, under the same rule.
            if (_deviceAdapterRTDInputs != null)
            {
                deviceDataGrid5.Reload();
            }
        }


        /// <summary>
        /// Save all data from the device datagrids.
        /// </summary>
        public void Save()
        {
            // Saves in the same fixed order and under the same null-adapter test as Reload, so
            // hidden groups are skipped.
            if (_deviceAdapterDigitalInputs != null)
            {
                deviceDataGrid1.Save();
            }

            // Digital outputs grid is saved only if it was set up.
            if (_deviceAdapterDigitalOutputs != null)
            {
                deviceDataGrid2.Save();
            }

            // Analog inputs grid is saved only if it was set up.
            if (_deviceAdapterAnalogInputs != null)
            {
                deviceDataGrid3.Save();
            }

            // Analog outputs grid is saved only if it was set up.
            if (_deviceAdapterAnalogOutputs != null)
            {
                deviceDataGrid4.Save();
            }

            // RTD grid is saved only if it was set up.
            if (_deviceAdapterRTDInputs != null)
            {
                deviceDataGrid5.Save();
            }
        }


        /// <summary>
        /// Removes the bindings of the device adapters
        /// </summary>
        private void ClearDeviceBindings()
        {
            // A group left null here stays null after FillDeviceBindings when it has no adapter,
            // and IntegratedIoGvl then receives null for that group.
            _deviceBindingsDigitalInputs = null;
            _deviceBindingsDigitalOutputs = null;
            _deviceBindingsAnalogInputs = null;
            _deviceBindingsAnalogOutputs = null;
            _deviceBindingsRtdInputs = null;
        }


        /// <summary>
        /// Fills the device adapters
        /// </summary>
        private void FillDeviceBindings()
        {
            // Clears first so a group whose adapter is null cannot keep a list from an earlier
            // call.
            ClearDeviceBindings();

            if (_deviceAdapterDigitalInputs != null)
            {
                // Reads the object again through the group's single-type adapter, so the list
                // holds only that group's bindings. The four blocks below do the same, giving five
                // separate lists or nulls.
                _deviceBindingsDigitalInputs = _deviceAdapterDigitalInputs.LoadDevices(
                                                                                _connectorEditorFrame.Editor.GetObjectToRead());
            }

            // Digital outputs list, loaded only when the group exists.
            if (_deviceAdapterDigitalOutputs != null)
            {
                _deviceBindingsDigitalOutputs = _deviceAdapterDigitalOutputs.LoadDevices(
                                                                                _connectorEditorFrame.Editor.GetObjectToRead());
            }

            // Analog inputs list, loaded only when the group exists.
            if (_deviceAdapterAnalogInputs != null)
            {
                _deviceBindingsAnalogInputs = _deviceAdapterAnalogInputs.LoadDevices(
                                                                                _connectorEditorFrame.Editor.GetObjectToRead());
            }

            // Analog outputs list, loaded only when the group exists.
            if (_deviceAdapterAnalogOutputs != null)
            {
                _deviceBindingsAnalogOutputs = _deviceAdapterAnalogOutputs.LoadDevices(
                                                                                _connectorEditorFrame.Editor.GetObjectToRead());
            }

            // RTD list, loaded only when the group exists.
            if (_deviceAdapterRTDInputs != null)
            {
                _deviceBindingsRtdInputs = _deviceAdapterRTDInputs.LoadDevices(
                                                                                _connectorEditorFrame.Editor.GetObjectToRead());
            }
        }


        #region Digital Inputs

        /// <summary>
        /// Records the trimmed text of column 0 (variable name) or column 3 (description) as
        /// editing starts; other columns are ignored. DeviceDataGrid1_CellValidating compares
        /// against these values.
        /// </summary>
        private void DeviceDataGrid1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Variable Name
            if (e.ColumnIndex == 0)
            {
                // Read before the user types, so this is the text the edit starts from.
                _previousDigitalInputsVariableName = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                // Same capture for the description column.
                _previousDigitalInputsDescription = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Never sets e.Cancel, so the new value is always accepted. A detected change regenerates
        /// the integrated variable list from all five groups, not just this grid.
        /// </summary>
        private void DeviceDataGrid1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Any exception from reading cells, loading bindings or creating the list is caught
            // below and goes no further, so the edit proceeds.
            try
            {
                // Only edits that altered the cell are examined; entering and leaving a cell
                // without typing does nothing.
                if (deviceDataGrid1.IsCurrentCellDirty)
                {
                    // Becomes true only through a column 0 or column 3 difference, so edits in
                    // other columns never trigger generation.
                    bool change = false;

                    // Variable Name
                    var variableName = string.Empty;

                    // Example: begin-edit stored "DI_00" and the user types "  Pump1 ". Trimmed to
                    // "Pump1", it differs, so change is true. If the user clears the cell, the
                    // name falls back to "DI_00" and no change is seen.
                    if (e.ColumnIndex == 0) // Var
                    {
                        variableName = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex]
                                            .EditedFormattedValue.ToString().Trim();

                        if (string.IsNullOrEmpty(variableName))
                        {
                            variableName = _previousDigitalInputsVariableName;
                        }

                        if (_previousDigitalInputsVariableName != variableName)
                        {
                            change = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        // Unlike the name, an emptied description is used as is, so clearing a
                        // non-empty description counts as a change.
                        var description = this.deviceDataGrid1[e.ColumnIndex, e.RowIndex]
                                               .EditedFormattedValue.ToString().Trim();
                        if (_previousDigitalInputsDescription != description)
                        {
                            change = true;
                        }
                    }

                    if (change)
                    {
                        // Starts true, so a description edit, where variableName stays empty,
                        // always leads to Create.
                        bool createDescription = true;

                        // Reloads the five binding lists from the object just before the list is
                        // built, so IntegratedIoGvl sees every present group.
                        FillDeviceBindings();
                        // Built from the primary project and all five lists; absent groups are
                        // passed as null.
                        var gvl = new IntegratedIoGvl(AP.Deps.Engine.Projects.PrimaryProject,
                            _deviceBindingsDigitalInputs, _deviceBindingsDigitalOutputs,
                            _deviceBindingsAnalogInputs, _deviceBindingsAnalogOutputs,
                            _deviceBindingsRtdInputs);
                        var variableList = gvl.GetAllVariables();
                        // Create is skipped only when the new trimmed name is non-empty and
                        // already among the variables. Example: renaming to "Pump1" when
                        // GetAllVariables contains "Pump1" makes no call, while any other name, or
                        // any description change, calls Create.
                        if (variableList != null &&
                            variableList.Any() &&
                            !string.IsNullOrEmpty(variableName) &&
                            variableList.Contains(variableName))
                        {
                            createDescription = false;
                        }

                        if (createDescription)
                        {
                            // Called at most once per validated edit.
                            gvl.Create();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        #endregion  Digital Inputs



        #region Digital Outputs

        /// <summary>
        /// Same capture as DeviceDataGrid1_CellBeginEdit, stored in the digital-outputs pair of
        /// fields.
        /// </summary>
        private void DeviceDataGrid2_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Variable Name
            if (e.ColumnIndex == 0)
            {
                _previousDigitalOutputsVariableName = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                _previousDigitalOutputsDescription = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Mirrors DeviceDataGrid1_CellValidating, reading deviceDataGrid2 and its own previous
        /// values; the generated list still covers all five groups.
        /// </summary>
        private void DeviceDataGrid2_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (deviceDataGrid2.IsCurrentCellDirty)
                {
                    bool change = false;

                    // Variable Name
                    var variableName = string.Empty;

                    if (e.ColumnIndex == 0)     // Var
                    {
                        variableName = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex]
                                            .EditedFormattedValue.ToString().Trim();

                        // An emptied name falls back to the stored one, so it compares equal and
                        // sets no change.
                        if (string.IsNullOrEmpty(variableName))
                        {
                            variableName = _previousDigitalOutputsVariableName;
                        }

                        if (_previousDigitalOutputsVariableName != variableName)
                        {
                            change = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        var description = this.deviceDataGrid2[e.ColumnIndex, e.RowIndex]
                                               .EditedFormattedValue.ToString().Trim();
                        // Any difference in the trimmed description, including clearing it, marks
                        // a change.
                        if (_previousDigitalOutputsDescription != description)
                        {
                            change = true;
                        }
                    }

                    if (change)
                    {
                        bool createDescription = true;

                        // Rebuilds every group's list, not only digital outputs, before building
                        // the list.
                        FillDeviceBindings();
                        var gvl = new IntegratedIoGvl(AP.Deps.Engine.Projects.PrimaryProject,
                            _deviceBindingsDigitalInputs, _deviceBindingsDigitalOutputs,
                            _deviceBindingsAnalogInputs, _deviceBindingsAnalogOutputs,
                            _deviceBindingsRtdInputs);
                        var variableList = gvl.GetAllVariables();
                        // Same rule as for digital inputs: skip Create only for a non-empty name
                        // already among the variables.
                        if (variableList != null &&
                            variableList.Any() &&
                            !string.IsNullOrEmpty(variableName) &&
                            variableList.Contains(variableName))
                        {
                            createDescription = false;
                        }

                        if (createDescription)
                        {
                            gvl.Create();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        #endregion  Digital Outputs



        #region Analog Inputs

        /// <summary>
        /// Same capture as DeviceDataGrid1_CellBeginEdit, stored in the analog-inputs pair of
        /// fields.
        /// </summary>
        private void DeviceDataGrid3_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Variable Name
            if (e.ColumnIndex == 0)
            {
                _previousAnalogInputsVariableName = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                _previousAnalogInputsDescription = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Mirrors DeviceDataGrid1_CellValidating for deviceDataGrid3; only columns 0 and 3 can
        /// cause generation.
        /// </summary>
        private void DeviceDataGrid3_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (deviceDataGrid3.IsCurrentCellDirty)
                {
                    bool change = false;

                    // Variable Name
                    var variableName = string.Empty;

                    if (e.ColumnIndex == 0)     // Var
                    {
                        variableName = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex]
                                            .EditedFormattedValue.ToString().Trim();

                        // An emptied name falls back to the stored one, so it compares equal and
                        // sets no change.
                        if (string.IsNullOrEmpty(variableName))
                        {
                            variableName = _previousAnalogInputsVariableName;
                        }

                        if (_previousAnalogInputsVariableName != variableName)
                        {
                            change = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        var description = this.deviceDataGrid3[e.ColumnIndex, e.RowIndex]
                                               .EditedFormattedValue.ToString().Trim();
                        if (_previousAnalogInputsDescription != description)
                        {
                            change = true;
                        }
                    }

                    if (change)
                    {
                        bool createDescription = true;

                        // Rebuilds all five lists before IntegratedIoGvl is built.
                        FillDeviceBindings();
                        var gvl = new IntegratedIoGvl(AP.Deps.Engine.Projects.PrimaryProject,
                            _deviceBindingsDigitalInputs, _deviceBindingsDigitalOutputs,
                            _deviceBindingsAnalogInputs, _deviceBindingsAnalogOutputs,
                            _deviceBindingsRtdInputs);
                        var variableList = gvl.GetAllVariables();
                        // Create is skipped only for a non-empty name already present; description
                        // changes always create.
                        if (variableList != null &&
                            variableList.Any() &&
                            !string.IsNullOrEmpty(variableName) &&
                            variableList.Contains(variableName))
                        {
                            createDescription = false;
                        }

                        if (createDescription)
                        {
                            gvl.Create();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        #endregion  Analog Inputs



        #region Analog Outputs

        /// <summary>
        /// Same capture as DeviceDataGrid1_CellBeginEdit, stored in the analog-outputs pair of
        /// fields.
        /// </summary>
        private void DeviceDataGrid4_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Variable Name
            if (e.ColumnIndex == 0)
            {
                _previousAnalogOutputsVariableName = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                _previousAnalogOutputsDescription = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Mirrors DeviceDataGrid1_CellValidating for deviceDataGrid4; only columns 0 and 3 can
        /// cause generation.
        /// </summary>
        private void DeviceDataGrid4_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (deviceDataGrid4.IsCurrentCellDirty)
                {
                    bool change = false;

                    // Variable Name
                    var variableName = string.Empty;

                    if (e.ColumnIndex == 0)     // Var
                    {
                        variableName = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex]
                                            .EditedFormattedValue.ToString().Trim();

                        // An emptied name falls back to the stored one, so it compares equal and
                        // sets no change.
                        if (string.IsNullOrEmpty(variableName))
                        {
                            variableName = _previousAnalogOutputsVariableName;
                        }

                        if (_previousAnalogOutputsVariableName != variableName)
                        {
                            change = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        var description = this.deviceDataGrid4[e.ColumnIndex, e.RowIndex]
                                               .EditedFormattedValue.ToString().Trim();
                        if (_previousAnalogOutputsDescription != description)
                        {
                            change = true;
                        }
                    }

                    if (change)
                    {
                        bool createDescription = true;

                        // Rebuilds all five lists before IntegratedIoGvl is built.
                        FillDeviceBindings();
                        var gvl = new IntegratedIoGvl(AP.Deps.Engine.Projects.PrimaryProject,
                            _deviceBindingsDigitalInputs, _deviceBindingsDigitalOutputs,
                            _deviceBindingsAnalogInputs, _deviceBindingsAnalogOutputs,
                            _deviceBindingsRtdInputs);
                        var variableList = gvl.GetAllVariables();
                        // Create is skipped only for a non-empty name already present; description
                        // changes always create.
                        if (variableList != null &&
                            variableList.Any() &&
                            !string.IsNullOrEmpty(variableName) &&
                            variableList.Contains(variableName))
                        {
                            createDescription = false;
                        }

                        if (createDescription)
                        {
                            gvl.Create();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        #endregion  Analog Outputs



        #region RTD Inputs

        /// <summary>
        /// Same capture as DeviceDataGrid1_CellBeginEdit, stored in the RTD pair of fields.
        /// </summary>
        private void DeviceDataGrid5_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Variable Name
            if (e.ColumnIndex == 0)
            {
                _previousRtdInputsVariableName = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }

            // Description
            if (e.ColumnIndex == 3)
            {
                _previousRtdInputsDescription = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex]
                                    .EditedFormattedValue.ToString().Trim();
            }
        }

        /// <summary>
        /// Mirrors DeviceDataGrid1_CellValidating for deviceDataGrid5; only columns 0 and 3 can
        /// cause generation.
        /// </summary>
        private void DeviceDataGrid5_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (deviceDataGrid5.IsCurrentCellDirty)
                {
                    bool change = false;

                    // Variable Name
                    var variableName = string.Empty;

                    if (e.ColumnIndex == 0)     // Var
                    {
                        variableName = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex]
                                            .EditedFormattedValue.ToString().Trim();

                        // An emptied name falls back to the stored one, so it compares equal and
                        // sets no change.
                        if (string.IsNullOrEmpty(variableName))
                        {
                            variableName = _previousRtdInputsVariableName;
                        }

                        if (_previousRtdInputsVariableName != variableName)
                        {
                            change = true;
                        }
                    }

                    // Description
                    if (e.ColumnIndex == 3)
                    {
                        var description = this.deviceDataGrid5[e.ColumnIndex, e.RowIndex]
                                               .EditedFormattedValue.ToString().Trim();
                        if (_previousRtdInputsDescription != description)
                        {
                            change = true;
                        }
                    }

                    if (change)
                    {
                        bool createDescription = true;

                        // Rebuilds all five lists before IntegratedIoGvl is built.
                        FillDeviceBindings();
                        var gvl = new IntegratedIoGvl(AP.Deps.Engine.Projects.PrimaryProject,
                            _deviceBindingsDigitalInputs, _deviceBindingsDigitalOutputs,
                            _deviceBindingsAnalogInputs, _deviceBindingsAnalogOutputs,
                            _deviceBindingsRtdInputs);
                        var variableList = gvl.GetAllVariables();
                        // Create is skipped only for a non-empty name already present; description
                        // changes always create.
                        if (variableList != null &&
                            variableList.Any() &&
                            !string.IsNullOrEmpty(variableName) &&
                            variableList.Contains(variableName))
                        {
                            createDescription = false;
                        }

                        if (createDescription)
                        {
                            gvl.Create();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        #endregion  RTD Inputs



        #region IStandardCommand Interface

        /// <summary>
        /// Checks if a command can be executed according to the focus of all sections.
        /// </summary>
        /// <param name="commandGuid">Guid of the command.</param>
        /// <returns>True if a command can be executed.</returns>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
           
            // Asks only a focused grid of a present group, checking groups in layout order; the
            // first such grid answers.
            if (_deviceAdapterDigitalInputs != null && deviceDataGrid1.Focused)
            {
                return deviceDataGrid1.CanExecuteStandardCommand(commandGuid);
            }

            if (_deviceAdapterDigitalOutputs != null && deviceDataGrid2.Focused)
            {
                return deviceDataGrid2.CanExecuteStandardCommand(commandGuid);
            }

            if (_deviceAdapterAnalogInputs != null && deviceDataGrid3.Focused)
            {
                return deviceDataGrid3.CanExecuteStandardCommand(commandGuid);
            }

            if (_deviceAdapterAnalogOutputs != null && deviceDataGrid4.Focused)
            {
                return deviceDataGrid4.CanExecuteStandardCommand(commandGuid);
            }

            if (_deviceAdapterRTDInputs != null && deviceDataGrid5.Focused)
            {
                return deviceDataGrid5.CanExecuteStandardCommand(commandGuid);
            }

            // Reached when no present grid has focus, so no command is offered.
            return false;
        }


        /// <summary>
        /// Executes a standard command.
        /// </summary>
        /// <param name="commandGuid">Standard command.</param>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
           
            // Unlike CanExecuteStandardCommand there is no early return: each present grid
            // reporting Focused receives the command, and with none focused nothing happens.
            if (_deviceAdapterDigitalInputs != null && deviceDataGrid1.Focused)
            {
                deviceDataGrid1.ExecuteStandardCommand(commandGuid);
            }

            // Digital outputs grid, under the same adapter and focus test.
            if (_deviceAdapterDigitalOutputs != null && deviceDataGrid2.Focused)
            {
                deviceDataGrid2.ExecuteStandardCommand(commandGuid);
            }

            // Analog inputs grid, under the same adapter and focus test.
            if (_deviceAdapterAnalogInputs != null && deviceDataGrid3.Focused)
            {
                deviceDataGrid3.ExecuteStandardCommand(commandGuid);
            }

            // Analog outputs grid, under the same adapter and focus test.
            if (_deviceAdapterAnalogOutputs != null && deviceDataGrid4.Focused)
            {
                deviceDataGrid4.ExecuteStandardCommand(commandGuid);
            }

            // RTD grid, under the same adapter and focus test.
            if (_deviceAdapterRTDInputs != null && deviceDataGrid5.Focused)
            {
                deviceDataGrid5.ExecuteStandardCommand(commandGuid);
            }
        }
        #endregion  IStandardCommand Interface
    }
}
