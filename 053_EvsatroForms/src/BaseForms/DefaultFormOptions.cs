using System.Windows.Forms;

namespace Evsatro.Forms.BaseForms
{
    /// <summary>
    /// Define algumas constantes que serão utilizadas como propriedades
    /// de form para criação de janelas modais com um padrão padronizado.
    /// </summary>
    public static class DefaultFormOptions
    {
        /// <summary>
        /// Padding is a struct, so each getter returns a copy and callers cannot change these
        /// shared values.
        /// </summary>
        private static Padding _formPadding = new Padding(12, 12, 12, 12);

        public static Padding FormPadding 
        { 
            get
            {
                return _formPadding;
            }
        }

        private static Padding _userControlPadding = new Padding(3, 3, 3, 3);

        public static Padding UserControlPadding
        {
            get
            {
                return _userControlPadding;
            }
        }

        /// <summary>
        /// Only the top edge gets 3 px; left, right and bottom stay at 0.
        /// </summary>
        private static Padding _buttonFlowLayoutPadding = new Padding(0, 3, 0, 0);

        public static Padding ButtonFlowLayoutPadding
        {
            get
            {
                return _buttonFlowLayoutPadding;
            }
        }
    }
}
