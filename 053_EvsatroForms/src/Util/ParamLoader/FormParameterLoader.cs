namespace Evsatro.Forms.Util.ParamLoader
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Evsatro.Forms.Util.ParamLoader.Interfaces;

    /// <summary>
    /// Class <see cref="FormParameterLoader"/>.
    /// </summary>
    public class FormParameterLoader
    {
        private bool _isLoading;
        private Control _parentForm;
        private List<ParameterArgs> _parameters;
        private List<IDisposable> _usedRanges;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormParameterLoader"/> class.
        /// </summary>
        /// <param name="parentForm">Parent form.</param>
        public FormParameterLoader(Control parentForm)
        {
            this._parameters = new List<ParameterArgs>();
            this._usedRanges = new List<IDisposable>();

            this.IsAutoUpdateParameters = true;

            this._parentForm = parentForm;
            // Running Reset when the parent is disposed releases the controls' handlers and the
            // used-range labels.
            this._parentForm.Disposed += new EventHandler(this.OnParentFormDisposed);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the visibility of all controls that are added to this
        /// class should be forced to visible on reload.
        /// </summary>
        public bool IsForcedToVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter should be updated automatically or not.
        /// </summary>
        public bool IsAutoUpdateParameters { get; set; }

        /// <summary>
        /// Gets a value indicating whether the parameters are loading or not.
        /// </summary>
        public bool IsLoading
        {
            get { return this._isLoading; }
        }

        /// <summary>
        /// Gets a param config.
        /// </summary>
        public IParameterConfig New
        {
            // Every read of New adds another parameter, so read it exactly once per parameter. The
            // current IsAutoUpdateParameters value is captured at that moment, so set it before
            // reading New.
            get
            {
                var param = new ParameterArgs(this.IsAutoUpdateParameters);
                this._parameters.Add(param);
                return param;
            }
        }

        /// <summary>
        /// The reset method should be called when the owner form is being loaded to clean the configurations.
        /// </summary>
        public void Reset()
        {
            // Restores the flags to their constructor defaults before releasing everything.
            this.IsForcedToVisible = false;
            this.IsAutoUpdateParameters = true;

            foreach (var paramConfig in this._parameters)
            {
                paramConfig.Release();
            }

            foreach (var usedRange in this._usedRanges)
            {
                usedRange.Dispose();
            }

            this._usedRanges.Clear();
            this._parameters.Clear();
        }

        /// <summary>
        /// The reload method should be called when the owner form is being shown to load all parameter values dynamically.
        /// </summary>
        /// <param name="connectorProvider">Provides the connector that holds the parameters.</param>
        public void Reload(IConnectorProvider connectorProvider)
        {
            try
            {
                // IsLoading covers the whole loop and is cleared even if a parameter throws.
                this._isLoading = true;
                foreach (var paramConfig in this._parameters)
                {
                    paramConfig.Reload(connectorProvider, this.IsForcedToVisible);
                }
            }
            finally
            {
                this._isLoading = false;
            }
        }

        /// <summary>
        /// Save the connector but not the parameters.
        /// </summary>
        public void Save()
        {
            foreach (var paramConfig in this._parameters)
            {
                paramConfig.SaveConnector();
            }
        }

        /// <summary>
        /// Save the parameters and connector.
        /// </summary>
        public void SaveAllParameters()
        {
            foreach (var paramConfig in this._parameters)
            {
                // Stops at the first parameter that cannot be written, and Save is skipped in that
                // case. Parameters already written before it keep their new values.
                if (!paramConfig.SaveParameter())
                {
                    return;
                }
            }

            this.Save();
        }

        /// <summary>
        /// Create used range labels.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="size">The size.</param>
        /// <param name="usedRangeLabel">The used range label.</param>
        /// <param name="locationType">Type of the location.</param>
        /// <param name="sizeType">Type of the size.</param>
        public void CreateUsedRange(
            System.Windows.Forms.NumericUpDown startAddress,
            System.Windows.Forms.NumericUpDown size,
            System.Windows.Forms.Label usedRangeLabel,
            char locationType,
            char sizeType)
        {
            // Owned by this loader and disposed in Reset.
            this._usedRanges.Add(new IecAddressUsedRange(startAddress, size, usedRangeLabel, locationType, sizeType));
        }

        private void OnParentFormDisposed(object sender, EventArgs e)
        {
            // Unhook first, so this instance is no longer referenced by the disposed form, then
            // release.
            this._parentForm.Disposed -= new EventHandler(this.OnParentFormDisposed);
            this.Reset();
        }
    }
}
