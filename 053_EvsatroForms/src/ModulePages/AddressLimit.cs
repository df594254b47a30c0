namespace Evsatro.Forms.ModulePages
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Keeps an area given by an offset and a length inside the addresses 0 to a maximum: each
    /// control's maximum follows the other's value. PrepareReload lets go of the controls before
    /// they are filled from the parameters, Reload takes them and the maximum afterwards.
    /// </summary>
    public class AddressLimit
    {
        private NumericUpDown _offset;
        private NumericUpDown _length;
        private decimal _maximum;

        public void PrepareReload()
        {
            if (_offset != null)
            {
                _offset.ValueChanged -= OnValueChanged;
                _length.ValueChanged -= OnValueChanged;
            }

            _offset = null;
            _length = null;
        }

        public void Reload(NumericUpDown offset, NumericUpDown length, decimal maximum)
        {
            PrepareReload();
            _offset = offset;
            _length = length;
            _maximum = maximum;
            _offset.ValueChanged += OnValueChanged;
            _length.ValueChanged += OnValueChanged;
            OnValueChanged(this, EventArgs.Empty);
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            // The last address of the area, offset + length - 1, stays at or below the maximum.
            _offset.Maximum = Math.Max(_offset.Minimum, _maximum - _length.Value + 1);
            _length.Maximum = Math.Max(_length.Minimum, _maximum - _offset.Value + 1);
        }
    }
}
