/*
 * Binds a NumericUpDown to a device parameter. LoadValue sets decimal places, limits and value
 * from the parameter's data element, taking limits from its declared range or, without one, from
 * its base type. Value changes go to the base class handler, which saves or raises events. For
 * non-REAL types an extra handler truncates fractional input. Release detaches both handlers, and
 * LoadValue removes the integer handler before adding it again so repeated loads do not stack
 * subscriptions.
 */
namespace Evsatro.Forms.Util.ParamLoader
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Forms;
    using _3S.ElreVia.DeviceObject;
    using static Evsatro.Forms.AP;
    using Evsatro.Forms.Controls;
    using Evsatro.Resources;

    internal class NumericUpDownControl : HandleControl
    {
        public NumericUpDownControl(NumericUpDown nud) : base(nud)
        {
            // With the default None, LoadValue also sets the control's value; other channel types
            // leave the value untouched.
            this.ChannelType = ChannelType.None;

            this.Nud.ValueChanged += new EventHandler(this.OnValueChanged);
        }

        /// <summary>
        /// When set, Maximum is lowered by this offset minus one after the limits are chosen.
        /// </summary>
        public decimal? MaximumOffset { get; set; }

        public ChannelType ChannelType { get; set; }

        private NumericUpDown Nud
        {
            get { return (NumericUpDown)this.Control; }
        }

        /// <summary>
        /// Parses with invariant culture, so "." works as the decimal separator in any user locale.
        /// Unparsable or null input yields zero instead of an exception.
        /// </summary>
        public static decimal ConvertParamStringToDecimal(string value, NumberStyles numberStyles)
        {
            decimal decimalValue;

            if (!decimal.TryParse(value, numberStyles, CultureInfo.InvariantCulture, out decimalValue))
            {
                return decimal.Zero;
            }

            return decimalValue;
        }

        /// <summary>
        /// Detaches both handlers; removing Nud_ValueChanged does nothing if it was never added.
        /// </summary>
        public override void Release()
        {
            base.Release();

            this.Nud.ValueChanged -= new EventHandler(this.OnValueChanged);
            this.Nud.ValueChanged -= new EventHandler(this.Nud_ValueChanged);
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA1806:DoNotIgnoreMethodResults",
            Justification = "Can be safely ignored")]
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        protected override void LoadValue()
        {
            var dataElementToRead = this.DataElementProvider.GetDataElementToRead();

            // REAL parameters accept float notation and all other base types parse as integers, so
            // "1.5" for an integer type converts to zero.
            bool isReal = dataElementToRead.BaseType == "REAL";
            NumberStyles numberStyles = isReal ? NumberStyles.Float : NumberStyles.Integer;

            if (dataElementToRead.IsRangeType)
            {
                string defaultValue = dataElementToRead.DefaultValue;
                // Decimal places follow the default value's text. "2.50" has its separator at
                // index 1 and length 4, giving 2 places; no separator gives 0.
                var separatorIndex = defaultValue.IndexOf(".", StringComparison.OrdinalIgnoreCase);
                var decimalPlaces = separatorIndex > -1 ? defaultValue.Length - separatorIndex - 1 : 0;

                decimal minimum = ConvertParamStringToDecimal(dataElementToRead.MinValue, numberStyles);
                decimal maximum = ConvertParamStringToDecimal(dataElementToRead.MaxValue, numberStyles);

                this.Nud.DecimalPlaces = decimalPlaces;
                this.Nud.Minimum = minimum;
                this.Nud.Maximum = maximum;
                // The value is clamped into [minimum, maximum] because assigning a NumericUpDown
                // value outside its limits throws ArgumentOutOfRangeException.
                if (decimal.Parse(defaultValue, CultureInfo.InvariantCulture) > maximum)
                {
                    this.Nud.Value = maximum;
                }
                else if (decimal.Parse(defaultValue, CultureInfo.InvariantCulture) < minimum)
                {
                    this.Nud.Value = minimum;
                }
                else
                {
                    this.Nud.Value = decimal.Parse(defaultValue, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // Without a declared range, limits come from the base type, always starting at
                // zero: DWORD goes up to int.MaxValue, BYTE up to 255, and anything else up to
                // 32767.
                this.Nud.DecimalPlaces = 0;
                this.Nud.Minimum = decimal.Zero;

                switch (dataElementToRead.BaseType)
                {
                    case "DWORD":
                        {
                            this.Nud.Maximum = int.MaxValue;
                            break;
                        }

                    case "BYTE":
                        {
                            this.Nud.Maximum = byte.MaxValue;
                            break;
                        }

                    default:
                        {
                            this.Nud.Maximum = short.MaxValue;
                            break;
                        }
                }
            }

            // Example: Maximum 100 with MaximumOffset 4 becomes 97, and without an offset it stays
            // 100. The Math.Max keeps Maximum from dropping below Minimum.
            var maximumOffsetFix = this.Nud.Maximum - (this.MaximumOffset.HasValue ? this.MaximumOffset.Value - decimal.One : decimal.Zero);
            this.Nud.Maximum = Math.Max(maximumOffsetFix, this.Nud.Minimum);

            if (this.Control is NumericUpDownExtended)
            {
                new NudUserEdit(dataElementToRead.VisibleName, this.Control as NumericUpDownExtended);
            }

            // Removing first keeps exactly one subscription after repeated loads. REAL values may
            // keep fractions, so they skip the integer check.
            this.Nud.ValueChanged -= new EventHandler(this.Nud_ValueChanged);
            if (!isReal)
            {
                this.Nud.ValueChanged += new EventHandler(this.Nud_ValueChanged);
            }

            // Values at or above Maximum are shown as Maximum, and values below Minimum as Minimum.
            if (this.ChannelType == ChannelType.None)
            {
                if (ConvertParamStringToDecimal(dataElementToRead.Value, numberStyles) < this.Nud.Maximum)
                {
                    this.Nud.Value = Math.Max(ConvertParamStringToDecimal(dataElementToRead.Value, numberStyles), this.Nud.Minimum);
                }
                else
                {
                    this.Nud.Value = this.Nud.Maximum;
                }
            }
        }

        protected override string GetValue()
        {
            // Invariant culture writes "." as the separator, matching how values are parsed back.
            return this.Nud.Value.ToString(CultureInfo.InvariantCulture);
        }

        private void Nud_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            // Truncates toward zero (3.7 becomes 3) and then reports an error. The assignment
            // raises ValueChanged again, but the value is now whole, so it stops there.
            if (nud.Value != (int)nud.Value)
            {
                nud.Value = (int)nud.Value;
                MessageService.Error(Strings.ControlConfig_InvalidNumber);
            }
        }

        /// <summary>
        /// Holds the name and control only until the control is disposed, then drops both
        /// references.
        /// </summary>
        internal class NudUserEdit
        {
            private string visibleName;
            private NumericUpDownExtended nud;

            /// <summary>
            /// Throws on a null control or an empty name, so LoadValue needs a data element with a
            /// visible name when the control is a NumericUpDownExtended.
            /// </summary>
            public NudUserEdit(string visibleName, NumericUpDownExtended nud)
            {
                if (nud == null)
                {
                    throw new ArgumentNullException("nud");
                }

                if (string.IsNullOrEmpty(visibleName))
                {
                    throw new ArgumentException("The parameter cannot be null or empty.", "visibleName");
                }

                this.nud = nud;
                this.visibleName = visibleName;

                this.nud.Disposed += new EventHandler(this.OnDispose);
            }

            private void OnDispose(object sender, EventArgs e)
            {
                this.nud.Disposed -= new EventHandler(this.OnDispose);
                this.nud = null;
                this.visibleName = null;
            }
        }
    }
}
