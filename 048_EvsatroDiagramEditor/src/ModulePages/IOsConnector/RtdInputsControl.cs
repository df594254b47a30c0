/*
 * Sets up the RTD inputs page's controls through a parameter loader whose adapter covers four RTD
 * binding types. The constructor binds the temperature unit combo, then builds input type and
 * filter rows for the channel count ChannelsCount gives the loader's binding type. Reload and Save
 * forward to the loader.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    [TypeGuid("BF65C51A-A0A3-4369-AA3E-FFB03808ED30")]
    public partial class RtdInputsControl : UserControl
    {
        #region Data member
        /// <summary>
        /// Channel count per supported binding; the keys also become BindingsTypes, which the
        /// editor and factory use to decide where the page appears.
        /// </summary>
        private static readonly Dictionary<Type, int> ChannelsCount = new Dictionary<Type, int>
        {
            {typeof(XP315IoRtdInputsBinding),	  2},
            {typeof(XP325IoRtdInputsBinding),   2},
            {typeof(XP340IoRtdInputsBinding),   2},
            {typeof(XP35xIoRtdInputsBinding),   2},
        };

        public static readonly ReadOnlyCollection<Type> BindingsTypes = new ReadOnlyCollection<Type>(ChannelsCount.Keys.Cast<Type>().ToArray());
        #endregion

        #region Construction / Destruction / Initialization
        public RtdInputsControl() =>
            InitializeComponent();

        /// <summary>
        /// Only this constructor sets _loader, so Reload and Save need an instance made here.
        /// </summary>
        public RtdInputsControl(IConnectorEditorFrame deviceEditorFrame)
            : this()
        {
            // this() has run InitializeComponent already, so errorProvider and the controls used
            // below exist.
            _loader = new CodeBaseUI.Loader.FormParameterLoader(
                AP.Deps.DeviceAdapterFactory.Create(BindingsTypes.ToArray()), deviceEditorFrame.Editor, this.errorProvider);

            if (this._loader.DeviceBinding is XP315IoRtdInputsBinding)
            {
                _loader.LoadControl(
                    nameof(XP315IoRtdInputsBinding.TemperatureUnit), temperatureUnitCombo,
                    temperatureUnitLabel, null);
            }
            else if (this._loader.DeviceBinding is XP340IoRtdInputsBinding)
            {
                _loader.LoadControl(
                    nameof(XP340IoRtdInputsBinding.TemperatureUnit), temperatureUnitCombo,
                    temperatureUnitLabel, null);
            }
            else if (this._loader.DeviceBinding is XP35xIoRtdInputsBinding)
            {
                _loader.LoadControl(
                    nameof(XP35xIoRtdInputsBinding.TemperatureUnit), temperatureUnitCombo,
                    temperatureUnitLabel, null);
            }
            else
            {
                // Every branch passes the same name, as nameof yields just "TemperatureUnit"; this
                // branch also takes XP325 and any other binding.
                _loader.LoadControl(
                    nameof(XP325IoRtdInputsBinding.TemperatureUnit), temperatureUnitCombo,
                    temperatureUnitLabel, null);
            }

            // The count lookup throws KeyNotFoundException for a binding type missing from
            // ChannelsCount; {0:D2} pads an index to two digits, so 1 gives InputTypeR01.
            Helper.BuildTable(
                ChannelsCount[(Type)this._loader.DeviceBindingType],
                this._loader,
                this.rtdInputParametersLayout,
                "InputTypeR{0:D2}",
                "InputFilterR{0:D2}"
            );
        }
        #endregion

        #region Methods
        public void Reload() =>
            _loader.Reload();

        public void Save(IConnector connector) =>
            _loader.Save();
        #endregion

    }
}
