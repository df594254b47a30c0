using System;
using System.Drawing;
using System.Globalization;

using Evsatro.Resources;
using Evsatro.Utilities;

using _3S.ElreVia.Core.OnlineHelp;

namespace Evsatro.Forms.CRC
{
    /// <summary>
    /// Implementa a Forma de CRC da aplicação, contém sua estrutura(form e controles) e seus métodos.
    /// </summary>
    public partial class CRCForm : System.Windows.Forms.Form, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="CRCForm"/>.
        /// </summary>
        public CRCForm()
        {
            InitializeComponent();

            this.Icon = ProductOEMCustomization.FormIcon;
            this.Text = Strings.CRCForm_Title;

            this.gbCRC.Text = Strings.CRCForm_gpCRC; 
        }

        /// <summary>
        /// Obtém o CPCodeId.
        /// </summary>
        public string CPCodeId
        {
            // Must be set before the form loads; it is read only in the Load handler.
            get;
            set;
        }

        /// <summary>
        /// Obtém o ProjectCodeId.
        /// </summary>
        public string ProjectCodeId
        {
            get;
            set;
        }

        /// <summary>
        /// Get's the online help topic keyword which can be used as online help topic keyword to lookup
        /// the calling object in its online help context.
        /// </summary>
        /// <returns>Returns <see langword="null"/>.</returns>
        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        /// <summary>
        /// Returns the value of the Online Help URI(Uniform Resource Identifier).
        /// </summary>
        /// <returns>Returns Veltebex.CPs.chm::/CPs/CPU_Informations.htm.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.CPs.chm::/CPs/CPU_Informations.htm"; // Endereço da ajuda on-line
        }

        /// <summary>
        /// Função que ocorre no carregamento do Form, atualiza texto e informações dos controles do Form e indica
        /// se o CRC do projeto carregado no CP é igual ao CRC do projeto compilado.
        /// </summary>
        /// <param name="sender">Origem da função.</param>
        /// <param name="e">Informações sobre o evento corrente.</param>
        private void ApplicationCRCForm_Load(object sender, EventArgs e)
        {
            this.lblCpCodeID.Text = string.Format(CultureInfo.InvariantCulture, Strings.CRCForm_CPUCRC);
            this.lblProjectCodeID.Text = string.Format(CultureInfo.InvariantCulture, Strings.CRCForm_ProjectCRC);
            this.tbCpCodeID.Text = this.CPCodeId;
            this.tbProjectCodeID.Text = this.ProjectCodeId;

            // The comparison is ordinal and case-sensitive. Two nulls count as equal, but null and
            // an empty string do not.
            if (this.CPCodeId != this.ProjectCodeId)
            {
                // ProductOEMCustomization.Name fills the placeholder in the resource text. Red
                // marks a mismatch and green marks a match.
                this.lblStatusCRC.Text = string.Format(CultureInfo.InvariantCulture, Strings.CRCForm_StatusCRCDiferente, ProductOEMCustomization.Name);
                this.lblStatusCRC.ForeColor = Color.Red;
            }
            else
            {
                this.lblStatusCRC.Text = string.Format(CultureInfo.InvariantCulture, Strings.CRCForm_StatusCRCIgual, ProductOEMCustomization.Name);
                this.lblStatusCRC.ForeColor = Color.Green;
            }
        }
    }
}
