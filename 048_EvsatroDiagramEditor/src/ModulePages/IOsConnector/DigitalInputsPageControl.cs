/*
 * Builds the digital-input filter page of the IO connector editor. The designer layout holds
 * sixteen input rows, four fast-input rows and a filter-time field. The editor-frame constructor
 * hides every input row, then shows and binds only the rows that the current device binding needs.
 * A FormParameterLoader, built from a device adapter and the frame's editor, does all the binding:
 * each shown control is registered with it under a device property name, and Reload, Save,
 * CanSelectPosition and SelectPosition only forward to it. Those four methods need the
 * editor-frame constructor to have run, because only that constructor sets the loader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using CodeBaseUI.Loader;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    /// <summary>Represents the digital inputs page.</summary>
    [TypeGuid("EE789B52-5231-4C0E-92FE-DFFF3EDEE2B2")]
    public partial class DigitalInputsPageControl : UserControl
    {
        /// <summary>The bindings within this module.</summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes
            = new ReadOnlyCollection<Type>(
                                           new List<Type>
                                               {
                                                   typeof(NX3003IoDigitalInputsOutputsBinding),
                                                   typeof(NX5101IoDigitalInputsOutputsBinding),
                                                   typeof(XP300IoDigitalInputsOutputsBinding),
                                                   typeof(XP315IoDigitalInputsOutputsBinding),
                                                   typeof(XP325IoDigitalInputsOutputsBinding),
                                                   typeof(XP340IoDigitalInputsOutputsBinding),
                                                   typeof(XP35xIoDigitalInputsOutputsBinding),
                                                   typeof(NL717IoDigitalInputsOutputsBinding),
                                                   typeof(XF3xxIoDigitalInputsOutputsBinding)
                                               });

        /// <summary>The <see cref="FormParameterLoader" />.</summary>
        private FormParameterLoader _loader;

        /// <summary>Initializes a new instance of the <see cref="DigitalInputsPageControl" /> class.</summary>
        public DigitalInputsPageControl()
        {
            // The designer code builds the layout and applies resource text first. The note texts
            // are then set from the shared string resources, so they replace whatever the designer
            // resources gave those two labels.
            InitializeComponent();
            filterNote0Label.Text = Evsatro.Resources.Strings.DigitalInputsPageControl_FilterNote0;
            filterNote1Label.Text = Evsatro.Resources.Strings.DigitalInputsPageControl_FilterNote1;
        }

        /// <summary>Initializes a new instance of the <see cref="DigitalInputsPageControl" /> class.</summary>
        /// <param name="deviceEditorFrame">The device editor frame.</param>
        public DigitalInputsPageControl(IConnectorEditorFrame deviceEditorFrame) : this()
        {
            #region Hide all controls

            // Hides all forty input-row controls: sixteen digital labels, sixteen digital combo
            // boxes, four fast labels and four fast combo boxes. The filter-time field and the
            // note labels are not in the list and stay visible. The rows come back one by one only
            // through LoadInputControl, so any row that the switch below does not load stays
            // hidden.
            new Control[]
                {
                    digitalInput00Label,
                    digitalInput01Label,
                    digitalInput02Label,
                    digitalInput03Label,
                    digitalInput04Label,
                    digitalInput05Label,
                    digitalInput06Label,
                    digitalInput07Label,
                    digitalInput08Label,
                    digitalInput09Label,
                    digitalInput10Label,
                    digitalInput11Label,
                    digitalInput12Label,
                    digitalInput13Label,
                    digitalInput14Label,
                    digitalInput15Label,
                    digitalInput00Control,
                    digitalInput01Control,
                    digitalInput02Control,
                    digitalInput03Control,
                    digitalInput04Control,
                    digitalInput05Control,
                    digitalInput06Control,
                    digitalInput07Control,
                    digitalInput08Control,
                    digitalInput09Control,
                    digitalInput10Control,
                    digitalInput11Control,
                    digitalInput12Control,
                    digitalInput13Control,
                    digitalInput14Control,
                    digitalInput15Control,
                    fastInput00Label,
                    fastInput01Label,
                    fastInput02Label,
                    fastInput03Label,
                    fastInput00Control,
                    fastInput01Control,
                    fastInput02Control,
                    fastInput03Control,
                }.ToList().ForEach(control => control.Visible = false);

            #endregion

            // The adapter is built from every type in BindingsTypes. The loader gets the adapter,
            // the frame's editor and this page's error provider, and exposes the DeviceBinding
            // that the switch below tests.
            IDeviceAdapter da = AP.Deps.DeviceAdapterFactory.Create(BindingsTypes.ToArray());
            _loader = new FormParameterLoader(da, deviceEditorFrame.Editor, errorProvider);
            // The filter time is loaded before the switch, so it is bound for every device. That
            // includes a binding that matches no case, where it is the only bound field and every
            // input row stays hidden.
            _loader.LoadControl("InputFilterTimeConstant", filterTimeControl, filterTimeLabel);

            // The cases are tested from top to bottom, and only the first case whose type matches
            // runs.
            switch (_loader.DeviceBinding)
            {
                // Long literals select the long overload, so the names have no "I": 0L gives
                // "InputFilter00". Inputs 0 to 6 go to rows 00 to 06, and inputs 7 to 9 go to rows
                // 08 to 10.
                case CommonIoDigitalInputsOutputsBinding _:
                    {
                        LoadInputControl(FormatInputPropertyName(0L), digitalInput00Control, digitalInput00Label);
                        LoadInputControl(FormatInputPropertyName(1L), digitalInput01Control, digitalInput01Label);
                        LoadInputControl(FormatInputPropertyName(2L), digitalInput02Control, digitalInput02Label);
                        LoadInputControl(FormatInputPropertyName(3L), digitalInput03Control, digitalInput03Label);
                        LoadInputControl(FormatInputPropertyName(4L), digitalInput04Control, digitalInput04Label);
                        LoadInputControl(FormatInputPropertyName(5L), digitalInput05Control, digitalInput05Label);
                        LoadInputControl(FormatInputPropertyName(6L), digitalInput06Control, digitalInput06Label);
                        LoadInputControl(FormatInputPropertyName(7L), digitalInput08Control, digitalInput08Label);
                        LoadInputControl(FormatInputPropertyName(8L), digitalInput09Control, digitalInput09Label);
                        LoadInputControl(FormatInputPropertyName(9L), digitalInput10Control, digitalInput10Label);
                        // Fast-input names such as "InputFilterFI00" are shown in the digital rows
                        // 11 to 14. The fastInput rows are never loaded in any case, so they stay
                        // hidden.
                        LoadInputControl(FormatFastInputPropertyName(0L), digitalInput11Control, digitalInput11Label);
                        LoadInputControl(FormatFastInputPropertyName(1L), digitalInput12Control, digitalInput12Label);
                        LoadInputControl(FormatFastInputPropertyName(2L), digitalInput13Control, digitalInput13Label);
                        LoadInputControl(FormatFastInputPropertyName(3L), digitalInput14Control, digitalInput14Label);
                        break;
                    }

                // These six bindings share one layout: eight inputs in the left column and eight
                // in the right column.
                case XP300IoDigitalInputsOutputsBinding _:
                case XP315IoDigitalInputsOutputsBinding _:
                case XP325IoDigitalInputsOutputsBinding _:
                case XP340IoDigitalInputsOutputsBinding _:
                case NL717IoDigitalInputsOutputsBinding _:
                case XP35xIoDigitalInputsOutputsBinding _:
                    {
                        // Because i is an int, the int overload is chosen and the names carry an
                        // "I". The first call gets "InputFilterI00", and the post-increment leaves
                        // i at 1 for the next row.
                        int i = 0;
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput00Control, digitalInput00Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput01Control, digitalInput01Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput02Control, digitalInput02Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput03Control, digitalInput03Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput04Control, digitalInput04Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput05Control, digitalInput05Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput06Control, digitalInput06Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput07Control, digitalInput07Label);

                        // Skips offsets 8 and 9. After row 07 has used I07, rows 08 to 15 get
                        // "InputFilterI10" through "InputFilterI17".
                        i = 10;
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput08Control, digitalInput08Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput09Control, digitalInput09Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput10Control, digitalInput10Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput11Control, digitalInput11Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput12Control, digitalInput12Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput13Control, digitalInput13Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput14Control, digitalInput14Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput15Control, digitalInput15Label);
                        break;
                    }

                // Sixteen contiguous offsets, so rows 00 to 15 get "InputFilterI00" through
                // "InputFilterI15".
                case XF3xxIoDigitalInputsOutputsBinding _:
                    {
                        // The type is int on purpose: it selects the "InputFilterI" overload, just
                        // as in the case above.
                        int i = 0;
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput00Control, digitalInput00Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput01Control, digitalInput01Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput02Control, digitalInput02Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput03Control, digitalInput03Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput04Control, digitalInput04Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput05Control, digitalInput05Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput06Control, digitalInput06Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput07Control, digitalInput07Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput08Control, digitalInput08Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput09Control, digitalInput09Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput10Control, digitalInput10Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput11Control, digitalInput11Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput12Control, digitalInput12Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput13Control, digitalInput13Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput14Control, digitalInput14Label);
                        LoadInputControl(FormatInputPropertyName(i++), digitalInput15Control, digitalInput15Label);
                        break;
                    }
            }
        }

        /// <summary>Loads all values.</summary>
        public void Reload()
        {
            // Rereads the values of every control that was registered with the loader, including
            // the filter time.
            _loader.Reload();
        }

        /// <summary>Bind or save all controls.</summary>
        /// <param name="connector">IConnector - Not currently used.</param>
        public void Save(IConnector connector)
        {
            // The connector argument is ignored. The loader writes back every control that was
            // registered with it.
            _loader.Save();
        }

        /// <summary>Determines whether [can select CanSelectPosition] [the specified start position].</summary>
        /// <param name="position">The <see cref="long" /> position.</param>
        /// <param name="length">The length.</param>
        /// <returns>
        ///     <see langword="true" /> if this instance can select CanSelectPosition the specified position; otherwise,
        ///     <see langword="false" />.
        /// </returns>
        public bool CanSelectPosition(long position, int length)
        {
            // The length argument is ignored. Only the position is passed to the loader.
            return _loader.CanSelect(position);
        }

        /// <summary>Selects the <see cref="long" /> with the given position.</summary>
        /// <param name="position">The <see cref="long" /> position value.</param>
        /// <param name="length">The length.</param>
        public void SelectPosition(long position, int length)
        {
            // Forwards the position to the loader and ignores the length. CanSelectPosition asks
            // the loader about the same position.
            _loader.Select(position);
        }

        /// <summary>Formats the input offset in the device specific string format.</summary>
        /// <param name="inputOffset">
        ///     The input offset.
        /// </param>
        /// <returns>
        ///     A specific input offset string.
        /// </returns>
        private static string FormatInputPropertyName(long inputOffset)
        {
            // Chosen for long arguments. The format D2 pads the value to at least two digits with
            // the invariant culture, so 7L gives "InputFilter07". A value of 100 or more gives
            // three digits.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "InputFilter{0:D2}", inputOffset);
        }

        /// <summary>Formats the fast input offset in the device specific string format.</summary>
        /// <param name="fastInputOffset">
        ///     The fast input offset.
        /// </param>
        /// <returns>
        ///     A specific fast input offset string.
        /// </returns>
        private static string FormatFastInputPropertyName(long fastInputOffset)
        {
            // Used only with the long literals of the first case. 3L gives "InputFilterFI03".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "InputFilterFI{0:D2}", fastInputOffset);
        }

        /// <summary>Formats the input offset in the device specific string format.</summary>
        /// <param name="inputOffset">
        ///     The input offset.
        /// </param>
        /// <returns>
        ///     A specific input offset string.
        /// </returns>
        private static string FormatInputPropertyName(int inputOffset)
        {
            // This overload differs from the long one only in the "I" in the prefix, so the static
            // type of the argument decides the property name. Passing 5 gives "InputFilterI05",
            // while 5L gives "InputFilter05". Changing a variable's type from int to long would
            // therefore silently bind a different property.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "InputFilterI{0:D2}", inputOffset);
        }

        /// <summary>Loads the input control.</summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="control">The control.</param>
        /// <param name="label">The label.</param>
        private void LoadInputControl(string propertyName, Control control, Label label)
        {
            // Shows the label and the control before the loader binds them. This is the only place
            // where input rows become visible again after the constructor hid them.
            label.Visible = true;
            control.Visible = true;
            _loader.LoadControl(propertyName, control, label);
        }
    }
}
