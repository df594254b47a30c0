/*
 * Lets the user pick one rack module as the source of eight event settings, and writes those
 * settings back into that module's connector parameters. Reload rebuilds the module list from the
 * primary project whenever the control is entered, changes visibility or changes tab index. It
 * lists only devices on the CPU's rack whose connector flag is true, and preselects a module whose
 * parameter 2147483660 is not "0". Choosing a module fills the eight event combos from its
 * parameters and resets those same parameters to "0" on every other listed module. Save stores one
 * combo's choice and then recomputes a bit mask over all eight event parameters. The loading and
 * loadFromCBIO flags stop these handlers from re-entering each other and stop Dirty from firing
 * while combos are filled by code.
 */
namespace Evsatro.Forms.ModulePages.CPU
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.UserManagement;
    using CodeBase.Extensions;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Forms.Util;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// Defines the <see cref="CpuBusEventConfigurationControl"/> class.
    /// </summary>
    public partial class CpuBusEventConfigurationControl : UserControl
    {
        /// <summary>
        /// Static state shared by all instances: the flag and the instance field both record only
        /// the most recently constructed control, and IsInstantiated and GetInstance read them.
        /// </summary>
        private static bool intantiated = false;
        /// <summary>
        /// Defines the instance.
        /// </summary>
        private static CpuBusEventConfigurationControl instance;
        /// <summary>
        /// Defines the _cc.
        /// </summary>
        private ControlConfig _cc;
        /// <summary>
        /// Defines the loadFromCBIO.
        /// </summary>
        private bool loadFromCBIO = false;
        /// <summary>
        /// Defines the loading.
        /// </summary>
        private bool loading = false;
        /// <summary>
        /// Defines the none.
        /// </summary>
        private readonly string none = Strings.CpuBusEventConfiguration_NoModule;
        /// <summary>
        /// Defines the guidCbNone.
        /// </summary>
        private Guid guidCbNone = new Guid("03ED32B1-C2E7-488B-A24F-F1B2FB8F06B9");

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuBusEventConfigurationControl"/> class.
        /// </summary>
        public CpuBusEventConfigurationControl()
        {
            // The designer code must run first, because every field used below (toolTip1,
            // mainLayout, groupBoxEventLayout) is created there.
            InitializeComponent();
            intantiated = true;
            instance = this;
            _cc = new ControlConfig(toolTip1);
            // Clicking the control's background or its layout panel moves focus to mainLayout,
            // which pulls focus away from any open combo.
            Click += CpuBusEventConfigurationControl_Click;
            mainLayout.Click += CpuBusEventConfigurationControl_Click;
            mainLayout.Focus();
            // Every combo inside groupBoxEventLayout reports value changes through OnValueChanged;
            // CbModulesIO lives in a different panel, so it is not included here.
            foreach(ComboBox combo in groupBoxEventLayout.Controls.OfType<ComboBox>())
            {
                combo.SelectedValueChanged += OnValueChanged;
            }
        }

        /// <summary>
        /// Defines the Dirty.
        /// </summary>
        public event EventHandler Dirty;

        /// <summary>
        /// Gets the GetInstance.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public static CpuBusEventConfigurationControl GetInstance => instance;

        /// <summary>
        /// The IsInstantiated.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static bool IsInstantiated()
        {
            // Stays true for the rest of the process once any instance has been constructed,
            // because nothing in this class resets it.
            return intantiated;
        }

        /// <summary>
        /// The Reload.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1115:ParameterMustFollowComma", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        public void Reload()
        {
            // Guards against re-entry. Setting SelectedIndex or focus below can raise
            // SelectedIndexChanged or Enter, which would call Reload again while the list is still
            // half built.
            if(!loading)
            {
                loading = true;
                // Skipped while CbModulesIO_SelectedIndexChanged is running, so the module list is
                // not cleared in the middle of that handler.
                if(AP.Deps.Engine.Projects.PrimaryProject != null && !loadFromCBIO)
                {
                    var project = AP.Deps.Engine.Projects.PrimaryProject;
                    var temp = Guid.Empty;

                    SuspendLayout();

                    // Clearing the items also drops the current selection, so the list always
                    // starts with the "no module" entry at index 0, followed by the qualifying
                    // modules.
                    CbModulesIO.Items.Clear();
                    CbModulesIO.Items.Add(new ComboItems(guidCbNone, none));
                    // Collects device objects of one identification type and drops any that carry
                    // category 43000; the numbers are used as the code gives them.
                    var whsbs = ObjectMgrHelper.FindAllObjects<IDeviceObject>(project.Handle, match => match.DeviceIdentification.Type == 0x9c81 && !DeviceCategories.HasCategory(match.DeviceInfo.Categories, 43000));
                    ICpuDevice cpuData = null;
                    var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                    if(cpuDevice != null)
                    {
                        // cpuData stays null when the project has no CPU device. The rack check
                        // below then fails, so no module is listed.
                        cpuData = (ICpuDevice)Configuration.FindDevice(cpuDevice.MetaObject);
                    }

                    // temp holds the previous object's guid, so only consecutive repeats of the
                    // same object are skipped; an object whose guid is empty is skipped entirely.
                    foreach(var cytatro in whsbs)
                    {
                        if(cytatro.MetaObject.ObjectGuid.Equals(Guid.Empty) == false)
                        {
                            if(!cytatro.MetaObject.ObjectGuid.Equals(temp))
                            {
                                temp = cytatro.MetaObject.ObjectGuid;

                                foreach(var connector in cytatro.Connectors)
                                {
                                    if(connector.Interface == "Nexto.CYTATRO")
                                    {
                                        // A module is offered only if this connector parameter
                                        // exists and its Value parses as the boolean true; a value
                                        // such as "1" fails bool.TryParse and excludes the module.
                                        var param = ParameterHelper.GetConnectorParameter(2147483658L, connector);
                                        if(param != null)
                                        {
                                            var result = false;
                                            if(bool.TryParse(param.Value, out result) && result)
                                            {
                                                var module = (ModuleDataBase)Configuration.FindDevice(cytatro.MetaObject.ObjectGuid, project.Handle);
                                                var rackable = cpuData as CpuDataBase;
                                                // A module must resolve to ModuleDataBase and share
                                                // the CPU's Rack object; modules on other racks
                                                // never appear in the list.
                                                if((rackable != null) && (module != null) && (module.Rack == rackable.Rack))
                                                {
                                                    // For a module whose meta object is not open for
                                                    // modification, the address and instance id update
                                                    // methods run and the module is saved before it is
                                                    // listed.
                                                    if(!module.MetaObject.IsToModify)
                                                    {
                                                        module.UpdateEthercatAddressAndSave();
                                                        module.UpdateInstanceIdAndSave();
                                                        module.Save();
                                                    }

                                                    // Builds the display prefix from zero-padded rack
                                                    // and slot numbers. For rack 3, slot 7 and name "M",
                                                    // the entry reads "R03S07:M"; a module with no rack
                                                    // gets "R00".
                                                    var rack = module.Rack == null ? "R00" : "R" + module.Rack.Number.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                                                    var slot = "S" + module.RackSlot.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0') + ":";

                                                    CbModulesIO.Items.Add(new ComboItems(cytatro.MetaObject.ObjectGuid, rack + slot + cytatro.MetaObject.Name));

                                                    // This parameter also serves as the summed bit mask
                                                    // that Save writes. A non-zero Value here marks the
                                                    // module that currently owns the event settings.
                                                    var moduleState = ParameterHelper.GetConnectorParameter(2147483660L, connector);

                                                    if(moduleState != null && moduleState.SubElements.Contains("Value"))
                                                    {
                                                        if(moduleState.SubElements["Value"].Value != "0")
                                                        {
                                                            ActiveControl = CbModulesIO;
                                                            CbModulesIO.Focus();
                                                            // FindStringExact matches the text returned by
                                                            // ComboItems.ToString. If several modules have a
                                                            // non-zero value, each one overwrites the selection,
                                                            // so the last one wins.
                                                            CbModulesIO.SelectedIndex = CbModulesIO.FindStringExact(rack + slot + cytatro.MetaObject.Name, 0);
                                                        }
                                                    };
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // When no module was preselected, or the "no module" entry is selected, the
                    // event combos are emptied so they show no stale choices from an earlier
                    // module.
                    var cbio = CbModulesIO.SelectedItem as ComboItems;
                    if(cbio == null || cbio.DeviceId == guidCbNone)
                    {
                        foreach(var item in groupBoxEventLayout.Controls)
                        {
                            var combo = item as ComboBox;
                            if(combo != null)
                            {
                                combo.Items.Clear();
                            }
                        }
                    }

                    ResumeLayout(true);
                }

                // Reset outside the project check, so a Reload that finds no primary project does
                // not leave the guard set and block later calls.
                loading = false;
            }
        }

        /// <summary>
        /// The Save.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        public void Save(object sender, EventArgs e)
        {
            if(AP.Deps.Engine.Projects.PrimaryProject != null)
            {
                var project = AP.Deps.Engine.Projects.PrimaryProject;
                // Does nothing when no module entry is selected. Choosing the "no module" entry
                // still passes this check, and its guid then goes to GetDeviceObject.
                var cbio = CbModulesIO.SelectedItem as ComboItems;

                if(cbio != null)
                {
                    // sender must be a ComboBox whose Tag holds a parameter id as
                    // invariant-culture digits; the event combos are set up that way.
                    var combo = (ComboBox)sender;
                    var id = long.Parse(combo.Tag.ToString(), CultureInfo.InvariantCulture);
                    // One slot per event parameter. Each slot holds either 0 or that parameter's
                    // power of two, so summing the slots later gives the mask.
                    int[] bitValues = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

                    // Opens the object for modification. A PermissionNotGrantedException becomes
                    // null here, which leads to the Reload branch below.
                    var deviceObject = GetDeviceObject(project.Handle, cbio.DeviceId, true);
                    if(deviceObject != null)
                    {
                        var connector = ParameterHelper.GetMasterToolConnector(deviceObject);
                        if(connector != null)
                        {
                            // Both the changed enumeration value and the mask parameters are
                            // written against this editor, and it is saved once at the end.
                            var editor = new Editor(deviceObject.MetaObject);

                            var parameter = ParameterHelper.GetConnectorParameter(id, connector);
                            if(parameter != null && parameter.SubElements.Contains("Value"))
                            {
                                var item = parameter.SubElements["Value"];
                                var itemEnum = item as IEnumerationDataElement;
                                if(item.IsEnumeration && itemEnum != null)
                                {
                                    // A combo with no selection (index -1) leaves the stored value
                                    // unchanged. Otherwise the combo's index picks the enumeration
                                    // value at the same position, so the combo items must be in
                                    // the same order as EnumerationValues.
                                    if(combo.SelectedIndex >= 0)
                                    {
                                        item.EnumerationValue = itemEnum.EnumerationValues[combo.SelectedIndex];
                                    }
                                }
                            }

                            // The mask is recomputed only when both of these parameters exist on
                            // the connector; otherwise only the single value above is saved.
                            var sra = ParameterHelper.GetConnectorParameter(2147483660L, connector);
                            var removal = ParameterHelper.GetConnectorParameter(2147483661L, connector);
                            if(sra != null && removal != null)
                            {
                                // Reads the eight event parameters, whose ids run consecutively
                                // from 2147483662L, straight from the connector. The value just
                                // assigned above is among those read.
                                for(var i = 0; i < 8; i++)
                                {
                                    var bitParameter = ParameterHelper.GetConnectorParameter(2147483662L + i, connector);
                                    if(bitParameter != null && bitParameter.SubElements.Contains("Value"))
                                    {
                                        // Any Value other than "0" counts as set. Missing
                                        // parameters, and those without a Value sub-element, leave
                                        // their slot at 0.
                                        if(bitParameter.SubElements["Value"].Value == "0")
                                        {
                                            if(i == 0)
                                            {
                                                bitValues[i] = 0;
                                            }

                                            if(i == 1)
                                            {
                                                bitValues[i] = 0;
                                            }

                                            if(i == 2)
                                            {
                                                bitValues[i] = 0;
                                            }

                                            if(i == 3)
                                            {
                                                bitValues[i] = 0;
                                            }

                                            if(i == 4)
                                            {
                                                bitValues[i] = 0;
                                            }

                                            if(i == 5)
                                            {
                                                bitValues[i] = 0;
                                            }

                                            if(i == 6)
                                            {
                                                bitValues[i] = 0;
                                            }

                                            if(i == 7)
                                            {
                                                bitValues[i] = 0;
                                            }
                                        }
                                        else
                                        {
                                            if(i == 0)
                                            {
                                                bitValues[i] = 1;
                                            }

                                            if(i == 1)
                                            {
                                                bitValues[i] = 2;
                                            }

                                            if(i == 2)
                                            {
                                                bitValues[i] = 4;
                                            }

                                            if(i == 3)
                                            {
                                                bitValues[i] = 8;
                                            }

                                            if(i == 4)
                                            {
                                                bitValues[i] = 16;
                                            }

                                            if(i == 5)
                                            {
                                                bitValues[i] = 32;
                                            }

                                            if(i == 6)
                                            {
                                                bitValues[i] = 64;
                                            }

                                            if(i == 7)
                                            {
                                                bitValues[i] = 128;
                                            }
                                        }
                                    }
                                }

                                // Example: if only the first and third event parameters are
                                // non-zero, the slots hold 1 and 4, so finalResult is 5.
                                var finalResult = 0;
                                for(var i = 0; i < 8; i++)
                                {
                                    finalResult += bitValues[i];
                                }

                                if(sra.SubElements.Contains("Value"))
                                {
                                    // The sum is written as invariant-culture digits into the
                                    // parameter that Reload reads to pick the selected module.
                                    ParameterHelper.SetParameter(string.Format(CultureInfo.InvariantCulture, "{0}", finalResult), editor, sra, "Value");
                                }

                                if(removal.SubElements.Contains("Value"))
                                {
                                    // The second parameter is always written as "0" whenever the
                                    // mask is recomputed.
                                    ParameterHelper.SetParameter(string.Format(CultureInfo.InvariantCulture, "{0}", 0), editor, removal, "Value");
                                }
                            }

                            // Saving happens only on this path. When the connector lookup returns
                            // null, the method ends without saving or reloading.
                            editor.Save(true);
                            return;
                        }
                    }
                    else
                    {
                        // Reached when the device object could not be opened, for example when
                        // permission is refused; the list is rebuilt from the project.
                        Reload();
                    }
                }
            }
        }

        /// <summary>
        /// The GetDeviceObject.
        /// </summary>
        /// <param name="projectHandle">The projectHandle<see cref="int"/>.</param>
        /// <param name="deviceObjectGuid">The deviceObjectGuid<see cref="Guid"/>.</param>
        /// <param name="isToModify">The isToModify<see cref="bool"/>.</param>
        /// <returns>The <see cref="IDeviceObject"/>.</returns>
        private static IDeviceObject GetDeviceObject(int projectHandle, Guid deviceObjectGuid, bool isToModify = false)
        {
            try
            {
                // Read access is the default; Save asks for the modifiable object because it
                // writes parameters.
                var metaObject = isToModify == false ?
                    AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, deviceObjectGuid) :
                    AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, deviceObjectGuid);
                return metaObject.Object as IDeviceObject;
            }
            catch(PermissionNotGrantedException)
            {
                // Only a permission refusal becomes null; any other exception, such as from a
                // missing object, reaches the caller.
                return null;
            }
        }

        /// <summary>
        /// The SetParameter.
        /// </summary>
        /// <param name="newValue">The newValue<see cref="string"/>.</param>
        /// <param name="metaObject">The metaObject<see cref="IMetaObject"/>.</param>
        /// <param name="connector">The connector<see cref="IConnector"/>.</param>
        /// <param name="parameterId">The parameterId<see cref="long"/>.</param>
        /// <param name="subElementName">The subElementName<see cref="string"/>.</param>
        private static void SetParameter(string newValue, ref IMetaObject metaObject, IConnector connector, long parameterId, string subElementName)
        {
            // A connector without this parameter id is left untouched, so the caller can pass ids
            // that exist only on some modules.
            if(!connector.HostParameterSet.Contains(parameterId))
            {
                return;
            }

            var parameter = connector.HostParameterSet.GetParameter(parameterId)[subElementName];

            if(newValue != null)
            {
                var value = newValue;
                // Writing only when the ordinal text differs means a module whose values are
                // already "0" is never opened for modification and so is never saved.
                if(!string.Equals(parameter.Value, value, StringComparison.Ordinal))
                {
                    // The caller's reference is replaced through ref, so after the first real
                    // change the caller holds the modifiable object and later calls reuse it.
                    if(!metaObject.IsToModify)
                    {
                        metaObject = AP.Deps.ObjectMgr.GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid);
                    }

                    // The connector passed in belongs to the read-only object, so the value is
                    // written through a connector fetched again from the modifiable one.
                    var modifiableConnector = ParameterHelper.GetMasterToolConnector(metaObject.Object as IDeviceObject);
                    modifiableConnector.HostParameterSet.GetParameter(parameterId)[subElementName].Value = value;
                }
            }
        }

        /// <summary>
        /// The CpuBusEventConfigurationControl_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void CpuBusEventConfigurationControl_Click(object sender, EventArgs e)
        {
            mainLayout.Focus();
        }

        /// <summary>
        /// The UpdateToDefaultSourcesOthersIO.
        /// </summary>
        /// <param name="projectHandle">The projectHandle<see cref="int"/>.</param>
        /// <param name="deviceID">The deviceID<see cref="Guid"/>.</param>
        private void UpdateToDefaultSourcesOthersIO(int projectHandle, Guid deviceID)
        {
            // Declared outside the try so that the finally block can still save an object left
            // open when an exception interrupts the loop.
            IMetaObject mo = null;
            try
            {
                foreach(var item in CbModulesIO.Items.Cast<ComboItems>())
                {
                    // Resets only the other real modules, so at most one listed module keeps
                    // non-zero event settings after a selection change.
                    if(item.DeviceId != deviceID && item.DeviceId != guidCbNone)
                    {
                        mo = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, item.DeviceId);

                        foreach(var controlCombo in groupBoxEventLayout.Controls)
                        {
                            var combo = controlCombo as ComboBox;
                            if(combo != null)
                            {
                                // mo depends only on the outer item, so each pass of this inner
                                // loop fetches the same connector again.
                                var connector = ParameterHelper.GetMasterToolConnector(mo.Object as IDeviceObject);
                                if(connector != null)
                                {
                                    var comboId = long.Parse(combo.Tag.ToString(), CultureInfo.InvariantCulture);
                                    // Sets the event parameter named by this combo's Tag to "0" on
                                    // the other module.
                                    SetParameter("0", ref mo, connector, comboId, "Value");

                                    // These two are reset only when both exist, which matches the
                                    // pair that Save requires before it writes the mask.
                                    if(connector.HostParameterSet.Contains(2147483660L) && connector.HostParameterSet.Contains(2147483661L))
                                    {
                                        SetParameter("0", ref mo, connector, 2147483660L, "Value");
                                        SetParameter("0", ref mo, connector, 2147483661L, "Value");
                                    }
                                }
                            }
                        }

                        // Saved only if at least one SetParameter call actually changed a value
                        // and so switched mo to the modifiable object.
                        if(mo != null && mo.IsToModify)
                        {
                            mo.Save(true, null);
                        }

                        // Cleared after a normal save so the finally block does not save this
                        // object a second time.
                        mo = null;
                    }
                    else if(deviceID == guidCbNone)
                    {
                        // Runs for each list item that matches the selected guid or is the "no
                        // module" entry, while "no module" is selected; in effect it empties the
                        // event combos.
                        foreach(var controlCombo in groupBoxEventLayout.Controls)
                        {
                            var combo = controlCombo as ComboBox;
                            if(combo != null)
                            {
                                combo.Items.Clear();
                            }
                        }
                    }
                }
            }
            finally
            {
                // Reached with a modifiable object only if an exception left one unsaved; this
                // save uses false instead of the true used above.
                if(mo != null && mo.IsToModify)
                {
                    mo.Save(false, null);
                }
            }
        }

        /// <summary>
        /// The OnValueChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void OnValueChanged(object sender, EventArgs e)
        {
            // Combo changes made by CbModulesIO_SelectedIndexChanged are not reported, because
            // that handler only loads values and edits nothing.
            if(Dirty != null && !loadFromCBIO)
            {
                Dirty(sender, e);
            }
        }

        /// <summary>
        /// The CbModulesIO_SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void CbModulesIO_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Set when resetting the other modules is refused, so the list can be rebuilt once
            // loadFromCBIO has been cleared again.
            bool reload = false;

            // Must be set before the combos are refilled. It silences Dirty in OnValueChanged and
            // makes Reload and the TabIndexChanged handler do nothing until it is cleared below.
            loadFromCBIO = true;
            if(AP.Deps.Engine.Projects.PrimaryProject != null)
            {
                var project = AP.Deps.Engine.Projects.PrimaryProject;
                var cbio = CbModulesIO.SelectedItem as ComboItems;
                // cbio is dereferenced without a null check, so this handler expects an item to be
                // selected whenever the index changes.
                var cytatro = Configuration.FindDevice(cbio.DeviceId, project.Handle);

                SuspendLayout();
                if(cbio.DeviceId != guidCbNone)
                {
                    // Every id from 2147483662L to 2147483669L is tried, and each parameter fills
                    // the combo whose Tag text equals the parameter's Identifier.
                    for(var i = 0; i < 8; i++)
                    {
                        var connector = ParameterHelper.GetMasterToolConnector((IDeviceObject)cytatro.DeviceObject);
                        if(connector != null)
                        {
                            var parameter = ParameterHelper.GetConnectorParameter(2147483662L + i, connector);
                            if(parameter != null)
                            {
                                foreach(Control item in groupBoxEventLayout.Controls)
                                {
                                    // Every control in the panel is compared, labels included, so
                                    // each child of groupBoxEventLayout needs a non-null Tag for
                                    // ToString to succeed.
                                    if(item.Tag.ToString() == parameter.Identifier)
                                    {
                                        var combo = (ComboBox)item;
                                        combo.Items.Clear();
                                        // The combo is cleared first so that _cc.SetComboBox
                                        // starts from an empty list and the item order follows the
                                        // parameter's values.
                                        _cc.SetComboBox(combo, parameter, true);
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs for "no module" too; in that case the method clears the event combos and
                // resets no module.
                try
                {
                    UpdateToDefaultSourcesOthersIO(project.Handle, cbio.DeviceId);
                }
                catch(PermissionNotGrantedException)
                {
                    reload = true;
                }

                ResumeLayout(true);
            }

            // Cleared before Reload is called, because Reload skips its work while this flag is
            // set.
            loadFromCBIO = false;
            if(reload)
            {
                Reload();
            }
        }

        /// <summary>
        /// The CpuBusEventConfigurationControl_VisibleChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void CpuBusEventConfigurationControl_VisibleChanged(object sender, EventArgs e)
        {
            // The list is rebuilt on both hide and show, since VisibleChanged fires in either
            // direction.
            Reload();
        }

        /// <summary>
        /// The CpuBusEventConfigurationControl_TabIndexChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void CpuBusEventConfigurationControl_TabIndexChanged(object sender, EventArgs e)
        {
            // Ignored while a module selection is being applied; Reload would skip its work then
            // anyway.
            if(!loadFromCBIO)
            {
                Reload();
            }
        }

        /// <summary>
        /// The CpuBusEventConfigurationControl_Enter.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void CpuBusEventConfigurationControl_Enter(object sender, EventArgs e)
        {
            // Entering the control refreshes the list; the loading guard in Reload absorbs the
            // nested Enter that can come from CbModulesIO.Focus.
            Reload();
        }

        /// <summary>
        /// Defines the <see cref="ComboItems"/>.
        /// </summary>
        private class ComboItems
        {
            /// <summary>
            /// Defines the _deviceGuid.
            /// </summary>
            private Guid _deviceGuid;
            /// <summary>
            /// Defines the _deviceName.
            /// </summary>
            private string _deviceName;

            /// <summary>
            /// Initializes a new instance of the <see cref="ComboItems"/> class.
            /// </summary>
            /// <param name="deviceGuid">The deviceGuid<see cref="Guid"/>.</param>
            /// <param name="deviceName">The deviceName<see cref="string"/>.</param>
            public ComboItems(Guid deviceGuid, string deviceName)
            {
                // Pairs a device guid with the text shown in CbModulesIO; the fixed guidCbNone
                // marks the "no module" entry.
                _deviceGuid = deviceGuid;
                _deviceName = deviceName;
            }

            /// <summary>
            /// Gets the DeviceId.
            /// </summary>
            public Guid DeviceId => _deviceGuid;

            /// <summary>
            /// Gets the DeviceName.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
            public string DeviceName => _deviceName;

            /// <summary>
            /// The ToString.
            /// </summary>
            /// <returns>The <see cref="string"/>.</returns>
            public override string ToString()
            {
                // The ComboBox shows, and FindStringExact matches against, this text; a null name
                // shows as an empty entry.
                if(_deviceName == null)
                {
                    return string.Empty;
                }

                return _deviceName;
            }
        }
    }

}
