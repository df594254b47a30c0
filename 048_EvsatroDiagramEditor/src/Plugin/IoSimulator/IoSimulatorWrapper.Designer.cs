namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using Evsatro.DiagramEditor.Plugin.Properties;

    /// <summary>
    ///     Class <c>IoSimulator</c>
    ///     Represents the IO simulator editor.
    /// </summary>
    partial class IoSimulatorWrapper
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public IoSimulatorWrapper()
        {
            this.InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }
}
