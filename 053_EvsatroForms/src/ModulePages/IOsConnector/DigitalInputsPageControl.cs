/*
 * Binds the digital-input filter settings of a device's integrated I/O connector to a page of
 * combo boxes plus a filter-time field. The editor-frame constructor hides every input row,
 * creates a FormParameterLoader over the frame's editor, and picks which rows to load by testing
 * the runtime type of the loader's device binding. The loader is the one piece of state the later
 * calls share: Reload, Save, CanSelectPosition and SelectPosition all forward to it. Each binding
 * family uses its own property-name scheme: InputFilterNN with InputFilterFINN, or InputFilterINN.
 */
namespace Evsatro.Forms.ModulePages.IOsConnector
{
    using System.Collections.ObjectModel;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.OnlineHelp;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;
    using CodeBase.DeviceBinding;
    using CodeBaseUI.Loader;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using UtilityUI.Controls;
    using Evsatro.Devices.ModuleBindings.CPUs;
    using Evsatro.Resources;

    [TypeGuid("EE789B52-5231-4C0E-92FE-DFFF3EDEE2B2")]
    public partial class DigitalInputsPageControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Device binding types this page accepts; the array is handed to the DeviceAdapter that
        /// the loader is built on.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = new ReadOnlyCollection<Type>(new Type[]
        {
            typeof(NX3003IoDigitalInputsOutputsBinding),
            typeof(NX5101IoDigitalInputsOutputsBinding),
            typeof(XP300IoDigitalInputsOutputsBinding),
            typeof(XP315IoDigitalInputsOutputsBinding),
            typeof(XP325IoDigitalInputsOutputsBinding),
            typeof(XP340IoDigitalInputsOutputsBinding),
        });
        /// <summary>
        /// Assigned only by the editor-frame constructor, so Reload, Save and the selection methods
        /// need that constructor to have run.
        /// </summary>
        private FormParameterLoader _loader;

        /// <summary>
        /// Builds the designer layout; the editor-frame constructor chains here before doing any
        /// loading.
        /// </summary>
        public DigitalInputsPageControl()
        {
            this.InitializeComponent();

            // Set after InitializeComponent, so these strings replace whatever text the resource
            // file applied to the two note labels.
            this.filterNote0Label.Text = Strings.DigitalInputsPageControl_FilterNote0;
            this.filterNote1Label.Text = Strings.DigitalInputsPageControl_FilterNote1;
        }

        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1000:KeywordsMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public DigitalInputsPageControl(IConnectorEditorFrame deviceEditorFrame)
            : this()
        {
            // The sixteen digital-input rows and four fast-input rows as label/combo pairs, forty
            // controls in total, collected so they can all be hidden in one pass.
            var allControls = new System.Windows.Forms.Control[]
                {
                    this.digitalInput00Label,
                    this.digitalInput01Label,
                    this.digitalInput02Label,
                    this.digitalInput03Label,
                    this.digitalInput04Label,
                    this.digitalInput05Label,
                    this.digitalInput06Label,
                    this.digitalInput07Label,

                    this.digitalInput08Label,
                    this.digitalInput09Label,
                    this.digitalInput10Label,
                    this.digitalInput11Label,
                    this.digitalInput12Label,
                    this.digitalInput13Label,
                    this.digitalInput14Label,
                    this.digitalInput15Label,

                    this.digitalInput00Control,
                    this.digitalInput01Control,
                    this.digitalInput02Control,
                    this.digitalInput03Control,
                    this.digitalInput04Control,
                    this.digitalInput05Control,
                    this.digitalInput06Control,
                    this.digitalInput07Control,

                    this.digitalInput08Control,
                    this.digitalInput09Control,
                    this.digitalInput10Control,
                    this.digitalInput11Control,
                    this.digitalInput12Control,
                    this.digitalInput13Control,
                    this.digitalInput14Control,
                    this.digitalInput15Control,

                    this.fastInput00Label,
                    this.fastInput01Label,
                    this.fastInput02Label,
                    this.fastInput03Label,
                    this.fastInput00Control,
                    this.fastInput01Control,
                    this.fastInput02Control,
                    this.fastInput03Control,
                };

            // Every row starts hidden before any property is loaded; the switch below decides
            // which label/combo pairs are then handed to the loader.
            allControls.ToList().ForEach(control => control.Visible = false);

            // Reads this._loader when called rather than when declared, so it may only be called
            // after the loader is assigned. For example, offset 3 becomes InputFilterI03 and
            // offset 12 becomes InputFilterI12.
            void LoadDigitalInput(int inputOffset, Control control, Label label)
            {
                string propertyName = string.Format(CultureInfo.InvariantCulture, "InputFilterI{0:D2}", inputOffset);
                this._loader.LoadControl(propertyName, control, label);
            }

            // BindingsTypes is copied to an array because the adapter takes the binding types as
            // an array.
            var deviceAdapter = new DeviceAdapter(BindingsTypes.ToArray());
            this._loader = new FormParameterLoader(deviceAdapter, deviceEditorFrame.Editor, this.errorProvider);
            // The filter time constant is loaded for any binding, including null, before the
            // per-input rows are chosen.
            this._loader.LoadControl("InputFilterTimeConstant", this.filterTimeControl, this.filterTimeLabel);

            // Cases are tested from top to bottom and the first type pattern that matches wins. A
            // binding that matched both the common case and one of the XP cases would therefore
            // take the common branch.
            switch (this._loader.DeviceBinding)
            {
                // With no binding, only the filter time control is loaded.
                case null:
                    break;
                case CommonIoDigitalInputsOutputsBinding _:
                    // Ten InputFilterNN properties (00 to 09) and four InputFilterFINN properties
                    // (00 to 03) are bound to the digital-input rows in the order written here.
                    // The row a property lands on is fixed by these lines, not by the number in
                    // its name; for example, InputFilter07 goes to digitalInput08Control.
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(0), this.digitalInput00Control, this.digitalInput00Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(1), this.digitalInput01Control, this.digitalInput01Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(2), this.digitalInput02Control, this.digitalInput02Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(3), this.digitalInput03Control, this.digitalInput03Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(4), this.digitalInput04Control, this.digitalInput04Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(5), this.digitalInput05Control, this.digitalInput05Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(6), this.digitalInput06Control, this.digitalInput06Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(7), this.digitalInput08Control, this.digitalInput08Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(8), this.digitalInput09Control, this.digitalInput09Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatInputPropertyName(9), this.digitalInput10Control, this.digitalInput10Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatFastInputPropertyName(0), this.digitalInput11Control, this.digitalInput11Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatFastInputPropertyName(1), this.digitalInput12Control, this.digitalInput12Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatFastInputPropertyName(2), this.digitalInput13Control, this.digitalInput13Label);
                    this._loader.LoadControl(DigitalInputsPageControl.FormatFastInputPropertyName(3), this.digitalInput14Control, this.digitalInput14Label);
                    break;
                case XP300IoDigitalInputsOutputsBinding _:
                case XP315IoDigitalInputsOutputsBinding _:
                case XP325IoDigitalInputsOutputsBinding _:
                case XP340IoDigitalInputsOutputsBinding _:
                    // The post-increment passes the current value and then advances, so the first
                    // eight calls request offsets 0 through 7.
                    int i = 0;
                    LoadDigitalInput(i++, this.digitalInput00Control, this.digitalInput00Label);
                    LoadDigitalInput(i++, this.digitalInput01Control, this.digitalInput01Label);
                    LoadDigitalInput(i++, this.digitalInput02Control, this.digitalInput02Label);
                    LoadDigitalInput(i++, this.digitalInput03Control, this.digitalInput03Label);
                    LoadDigitalInput(i++, this.digitalInput04Control, this.digitalInput04Label);
                    LoadDigitalInput(i++, this.digitalInput05Control, this.digitalInput05Label);
                    LoadDigitalInput(i++, this.digitalInput06Control, this.digitalInput06Label);
                    LoadDigitalInput(i++, this.digitalInput07Control, this.digitalInput07Label);
                    // The offset jumps to 10, so offsets 8 and 9 are never requested. The second
                    // group of eight rows maps to InputFilterI10 through InputFilterI17; for
                    // example, digitalInput08Control gets InputFilterI10.
                    i = 10;
                    LoadDigitalInput(i++, this.digitalInput08Control, this.digitalInput08Label);
                    LoadDigitalInput(i++, this.digitalInput09Control, this.digitalInput09Label);
                    LoadDigitalInput(i++, this.digitalInput10Control, this.digitalInput10Label);
                    LoadDigitalInput(i++, this.digitalInput11Control, this.digitalInput11Label);
                    LoadDigitalInput(i++, this.digitalInput12Control, this.digitalInput12Label);
                    LoadDigitalInput(i++, this.digitalInput13Control, this.digitalInput13Label);
                    LoadDigitalInput(i++, this.digitalInput14Control, this.digitalInput14Label);
                    LoadDigitalInput(i++, this.digitalInput15Control, this.digitalInput15Label);
                    break;
                // Any other binding type leaves every input row hidden, and only the filter time
                // is loaded.
                default:
                    break;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Reload()
        {
            // Refreshes every control the loader bound during construction from the current
            // parameter values.
            this._loader.Reload();
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Save(IConnector connector)
        {
            // Writes the page's values back through the loader, passing false for both of its
            // flags; the connector argument is not forwarded.
            this._loader.Save(false, false);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            // Only the position is forwarded to the loader; the loader decides whether it maps to
            // a control on this page.
            return this._loader.CanSelect(position);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            // Forwards only the position to the loader to select the matching control.
            this._loader.Select(position);
        }

        public string GetOnlineHelpKeyword()
        {
            // No keyword is supplied; the help topic comes from the path returned by
            // GetOnlineHelpUrl.
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            // Names a topic inside a compiled help file, using the file::/topic form.
            return "Veltebex.IntegratedIO.chm::/Integrated IO/Digital_Input_Integrated_IO.htm";
        }

        private static string FormatInputPropertyName(long inputOffset)
        {
            // Builds names for the common binding's regular inputs, with at least two digits; for
            // example, 7 becomes InputFilter07.
            return string.Format(CultureInfo.InvariantCulture, "InputFilter{0:D2}", inputOffset);
        }

        private static string FormatFastInputPropertyName(long fastInputOffset)
        {
            // Builds names for the common binding's fast inputs; for example, 2 becomes
            // InputFilterFI02.
            return string.Format(CultureInfo.InvariantCulture, "InputFilterFI{0:D2}", fastInputOffset);
        }
    }
}
