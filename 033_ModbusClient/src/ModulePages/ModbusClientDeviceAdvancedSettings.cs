namespace Modbus.Client.ModulePages
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.OnlineHelp;
    using CodeBase.DeviceBinding;
    using CodeBaseUI.Loader;
    using Modbus.Client.Bindings;

    /// <summary>
    /// Classe com a implementação do REP que permite alterar os parâmetros avançados da solução Modbus.
    /// </summary>
    public partial class ModbusClientDeviceAdvancedSettings : Form, IHasAssociatedOnlineHelpTopic
    {
        #region Fields

        /// <summary>
        /// Carregador dos dados do formulário.
        /// </summary>
        private FormParameterLoader _loader;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusClientDeviceAdvancedSettings"/> class.
        /// </summary>
        /// <param name="editor">Editor utilizado para obter o dispositivo sendo editado.</param>
        /// <param name="disablemaxSimultaneousRequestNud">Booleano que indica se as requisições simultaneas são desabilitadas na tela.</param>
        public ModbusClientDeviceAdvancedSettings(IEditor editor, bool disablemaxSimultaneousRequestNud)
        {
            // InitializeComponent must run first because LoadControl binds to the controls and
            // labels it creates.
            this.InitializeComponent();
            DeviceAdapter adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
            adapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));

            // The loader validates through errorProvider and reads and writes the device through
            // the adapter, so only client and NX5100 bindings can be edited.
            this._loader = new FormParameterLoader(adapter, editor, this.errorProvider, 1, true, false);
            this._loader.LoadControl("MaximumSimultaneousRequest", this.maximumSimultaneousRequestNud, this.maximumSimultaneousRequestLabel);
            this._loader.LoadControl("CommunicationTimeOut", this.communicationTimeoutNud, this.communicationTimeoutLabel);
            this._loader.LoadControl("Mode", this.modeCombo, this.modeLabel);
            this._loader.LoadControl("InactiveTime", this.inactiveTimeNud, this.inactiveTimeLabel);

            // Disabling runs after loading so the loaded value stays visible but cannot be
            // changed.
            if (disablemaxSimultaneousRequestNud)
            {
                this.maximumSimultaneousRequestNud.Enabled = false;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Método responsável por salvar as informações definidas pelo usuário no REP, para o dispositivo.
        /// </summary>
        public void Save()
        {
            // Values reach the device only here; closing without Save leaves the device unchanged.
            this._loader.Save(true, false);
        }

        /// <summary>
        /// Método responsável por recarregar as informações salvas no dispositivo no REP.
        /// </summary>
        public void Cancel()
        {
            // Reload discards edits by reading the saved device values back into the controls.
            this._loader.Reload();
        }

        /// <summary>
        /// Método responsável por retornar a referência para a ajuda que contém informações do REP.
        /// </summary>
        /// <returns> Referência para a ajuda que contém as informações do REP.</returns>
        public string GetOnlineHelpKeyword()
        {
            // Null keyword leaves help lookup to the URL below.
            return null;
        }

        /// <summary>
        /// Método responsável por retornar o endereço para a ajuda que contém informações do REP.
        /// </summary>
        /// <returns> endereço para a ajuda que contém as informações do REP.</returns>
        public string GetOnlineHelpUrl()
        {
            string str = string.Format(CultureInfo.InvariantCulture, "{0}::/MODBUS Device/General_Parameters_Advanced.htm", "Veltebex.Hadron.Modbus.Client.chm");
            return str;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Invocado quando ocorre uma mudança no combo de modo.
        /// </summary>
        /// <param name="sender">Objeto que disparou este evento.</param>
        /// <param name="e">Objeto contendo as informações do evento.</param>
        private void OnConnectionCloseModeComboSelectedValueChanged(object sender, EventArgs e)
        {
            // The inactive-time field is editable only when the mode is CloseByTime; a null
            // selection, as before the combo is filled, disables it.
            this.inactiveTimeNud.Enabled = this.modeCombo.SelectedValue != null && Convert.ToInt32(this.modeCombo.SelectedValue, CultureInfo.InvariantCulture) == (int)ConnectionMode.CloseByTime;
        }
        #endregion
    }
}
