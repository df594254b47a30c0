using System.ComponentModel;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.Base.Controls
{
    partial class DiagramEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;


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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramEditor));
            this.nDrawingView1 = new Evsatro.DiagramEditor.Base.Workaround.WorkaroundDrawingView();
            this.nDrawingDocument1 = new Evsatro.DiagramEditor.Base.Workaround.WorkaroundDrawingDocument();
            this.contextMenuImageList = new System.Windows.Forms.ImageList(this.components);
            this.menuExtender = new Evsatro.DiagramEditor.Base.ContextMenu.MenuExtender(this.components);
            this.SuspendLayout();
            // 
            // nDrawingView1
            // 
            this.nDrawingView1.AllowDrop = true;
            resources.ApplyResources(this.nDrawingView1, "nDrawingView1");
            this.nDrawingView1.Document = this.nDrawingDocument1;
            this.nDrawingView1.Name = "nDrawingView1";
            // 
            // contextMenuImageList
            // 
            this.contextMenuImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("contextMenuImageList.ImageStream")));
            this.contextMenuImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.contextMenuImageList.Images.SetKeyName(0, "Arrowheads");
            this.contextMenuImageList.Images.SetKeyName(1, "Copy");
            this.contextMenuImageList.Images.SetKeyName(2, "Cut");
            this.contextMenuImageList.Images.SetKeyName(3, "Delete");
            this.contextMenuImageList.Images.SetKeyName(4, "Grid");
            this.contextMenuImageList.Images.SetKeyName(5, "Paste");
            this.contextMenuImageList.Images.SetKeyName(6, "Ports");
            this.contextMenuImageList.Images.SetKeyName(7, "Properties");
            this.contextMenuImageList.Images.SetKeyName(8, "Rulers");
            this.contextMenuImageList.Images.SetKeyName(9, "Shadows");
            this.contextMenuImageList.Images.SetKeyName(10, "SnapToGrid");
            this.contextMenuImageList.Images.SetKeyName(11, "ZoomIn");
            this.contextMenuImageList.Images.SetKeyName(12, "ZoomOut");
            // 
            // menuExtender
            // 
            this.menuExtender.Font = null;
            this.menuExtender.ImageList = this.contextMenuImageList;
            this.menuExtender.SystemFont = true;
            // 
            // DiagramEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nDrawingView1);
            this.Name = "DiagramEditor";
            this.Load += new System.EventHandler(this.DiagramEditor_Load);
            this.ResumeLayout(false);

        }

        #endregion
        public Workaround.WorkaroundDrawingView nDrawingView1;
        private Workaround.WorkaroundDrawingDocument nDrawingDocument1;
        private ContextMenu.MenuExtender menuExtender;
        private System.Windows.Forms.ImageList contextMenuImageList;


    }
}
