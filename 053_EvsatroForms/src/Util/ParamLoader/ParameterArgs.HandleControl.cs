/*
 * Base for controls bound to a data element. LoadValue stores the provider and lets the subclass
 * fill the control. SaveValue writes the control's text back, or reloads the control when no
 * writable element is available. OnValueChanged, which subclasses wire to the control's change
 * event, decides whether a change is saved and whether subscribers hear of it, and uses
 * _isReloading to ignore changes it causes itself.
 */
namespace Evsatro.Forms.Util.ParamLoader
{
    using System;
    using System.Windows.Forms;
    using _3S.ElreVia.DeviceObject;

    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1201:ElementsMustAppearInTheCorrectOrder",
        Justification = "TODO: Fix and remove this when possible.")]
    internal abstract class HandleControl
    {
        /// <summary>
        /// True while SaveValue reloads the control, so any load or change handling triggered by
        /// that reload is skipped.
        /// </summary>
        private bool _isReloading;

        public HandleControl(Control control)
        {
            this.Control = control;
        }

        public event EventHandler ValueChanged;

        protected Control Control { get; set; }

        protected bool IsAlreadyLoaded { get; set; }

        protected IDataElementProvider DataElementProvider { get; set; }

        public void LoadValue(IDataElementProvider dataElementProvider, bool isForceToVisible)
        {
            if (this._isReloading)
            {
                return;
            }

            if (isForceToVisible)
            {
                this.Control.Visible = true;
            }

            this.DataElementProvider = dataElementProvider;
            this.LoadValue();
            // Set only after the subclass load, so value changes during the first load count as
            // not yet loaded.
            this.IsAlreadyLoaded = true;
        }

        public bool SaveValue()
        {
            // A null writable element means the change cannot be stored, so the control reverts to
            // the readable value and the method returns false.
            IDataElement dataElementToModify = this.DataElementProvider.GetDataElementToModify();
            if (dataElementToModify != null)
            {
                dataElementToModify.Value = this.GetValue();

                this.DataElementProvider.SaveConnector();

                return true;
            }

            try
            {
                this._isReloading = true;
                this.LoadValue();
            }
            finally
            {
                this._isReloading = false;
            }

            return false;
        }

        public virtual void Release()
        {
            this.ValueChanged = null;
        }

        protected void OnValueChanged(object sender, EventArgs e)
        {
            if (this._isReloading)
            {
                return;
            }

            var isEventRaised = false;
            // If loaded with auto-update on, the event is raised only when the save succeeds. If
            // not yet loaded, it is raised without saving. If loaded with auto-update off, nothing
            // is saved or raised.
            if (this.IsAlreadyLoaded && this.DataElementProvider.IsAutoUpdateParameters)
            {
                if (this.SaveValue())
                {
                    isEventRaised = true;
                }
            }
            else if (!this.IsAlreadyLoaded)
            {
                isEventRaised = true;
            }

            if (isEventRaised && this.ValueChanged != null)
            {
                this.ValueChanged.Invoke(sender, e);
            }
        }

        protected abstract void LoadValue();

        protected abstract string GetValue();
    }
}
