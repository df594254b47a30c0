/*
 * Builds the export dialog's controls and wires the Load, Select All, Deselect All and Export
 * button clicks to handlers in the other half of this partial class. Texts, sizes and positions
 * come from the form's resources through ApplyResources. Cancel closes the dialog through its
 * DialogResult alone, with no handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables.Forms
{
   public partial class ExportOnlineVariableForm
   {
      /// <summary>
      /// clbObjsExport uses CheckOnClick, so a single click changes an item's check state and
      /// raises the ItemCheck handler that the constructor attaches after this method returns.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportOnlineVariableForm));
          this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
          this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
          this.panel2 = new System.Windows.Forms.Panel();
          this.bntCancel = new System.Windows.Forms.Button();
          this.panel3 = new System.Windows.Forms.Panel();
          this.bntExport = new System.Windows.Forms.Button();
          this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
          this.gbLoadedVars = new System.Windows.Forms.GroupBox();
          this.lblStatusVarsExport = new System.Windows.Forms.Label();
          this.lVariablesLoaded = new System.Windows.Forms.Label();
          this.lbLoadedVariables = new System.Windows.Forms.ListBox();
          this.gbSelectObj = new System.Windows.Forms.GroupBox();
          this.bntDeselectAll = new System.Windows.Forms.Button();
          this.bntSelectAll = new System.Windows.Forms.Button();
          this.lblObjectsToBeExport = new System.Windows.Forms.Label();
          this.clbObjsExport = new System.Windows.Forms.CheckedListBox();
          this.panel1 = new System.Windows.Forms.Panel();
          this.bntLoadVars = new System.Windows.Forms.Button();
          this.tableLayoutPanel1.SuspendLayout();
          this.tableLayoutPanel2.SuspendLayout();
          this.panel2.SuspendLayout();
          this.panel3.SuspendLayout();
          this.tableLayoutPanel3.SuspendLayout();
          this.gbLoadedVars.SuspendLayout();
          this.gbSelectObj.SuspendLayout();
          this.panel1.SuspendLayout();
          this.SuspendLayout();
          // 
          // tableLayoutPanel1
          // 
          resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
          this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
          this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 0);
          this.tableLayoutPanel1.Name = "tableLayoutPanel1";
          // 
          // tableLayoutPanel2
          // 
          resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
          this.tableLayoutPanel2.Controls.Add(this.panel2, 2, 0);
          this.tableLayoutPanel2.Controls.Add(this.panel3, 1, 0);
          this.tableLayoutPanel2.Name = "tableLayoutPanel2";
          // 
          // panel2
          // 
          resources.ApplyResources(this.panel2, "panel2");
          this.panel2.Controls.Add(this.bntCancel);
          this.panel2.Name = "panel2";
          // 
          // bntCancel
          // 
          resources.ApplyResources(this.bntCancel, "bntCancel");
          this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.bntCancel.Name = "bntCancel";
          this.bntCancel.UseVisualStyleBackColor = true;
          // 
          // panel3
          // 
          resources.ApplyResources(this.panel3, "panel3");
          this.panel3.Controls.Add(this.bntExport);
          this.panel3.Name = "panel3";
          // 
          // bntExport
          // 
          resources.ApplyResources(this.bntExport, "bntExport");
          this.bntExport.Name = "bntExport";
          this.bntExport.UseVisualStyleBackColor = true;
          this.bntExport.Click += new System.EventHandler(this.BntExport_Click);
          // 
          // tableLayoutPanel3
          // 
          resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
          this.tableLayoutPanel3.Controls.Add(this.gbLoadedVars, 2, 0);
          this.tableLayoutPanel3.Controls.Add(this.gbSelectObj, 0, 0);
          this.tableLayoutPanel3.Controls.Add(this.panel1, 1, 0);
          this.tableLayoutPanel3.Name = "tableLayoutPanel3";
          // 
          // gbLoadedVars
          // 
          resources.ApplyResources(this.gbLoadedVars, "gbLoadedVars");
          this.gbLoadedVars.Controls.Add(this.lblStatusVarsExport);
          this.gbLoadedVars.Controls.Add(this.lVariablesLoaded);
          this.gbLoadedVars.Controls.Add(this.lbLoadedVariables);
          this.gbLoadedVars.Name = "gbLoadedVars";
          this.gbLoadedVars.TabStop = false;
          // 
          // lblStatusVarsExport
          // 
          resources.ApplyResources(this.lblStatusVarsExport, "lblStatusVarsExport");
          this.lblStatusVarsExport.Name = "lblStatusVarsExport";
          // 
          // lVariablesLoaded
          // 
          resources.ApplyResources(this.lVariablesLoaded, "lVariablesLoaded");
          this.lVariablesLoaded.Name = "lVariablesLoaded";
          // 
          // lbLoadedVariables
          // 
          resources.ApplyResources(this.lbLoadedVariables, "lbLoadedVariables");
          this.lbLoadedVariables.FormattingEnabled = true;
          this.lbLoadedVariables.Name = "lbLoadedVariables";
          // 
          // gbSelectObj
          // 
          resources.ApplyResources(this.gbSelectObj, "gbSelectObj");
          this.gbSelectObj.Controls.Add(this.bntDeselectAll);
          this.gbSelectObj.Controls.Add(this.bntSelectAll);
          this.gbSelectObj.Controls.Add(this.lblObjectsToBeExport);
          this.gbSelectObj.Controls.Add(this.clbObjsExport);
          this.gbSelectObj.Name = "gbSelectObj";
          this.gbSelectObj.TabStop = false;
          // 
          // bntDeselectAll
          // 
          resources.ApplyResources(this.bntDeselectAll, "bntDeselectAll");
          this.bntDeselectAll.Name = "bntDeselectAll";
          this.bntDeselectAll.UseVisualStyleBackColor = true;
          this.bntDeselectAll.Click += new System.EventHandler(this.BntDeselectAll_Click);
          // 
          // bntSelectAll
          // 
          resources.ApplyResources(this.bntSelectAll, "bntSelectAll");
          this.bntSelectAll.Name = "bntSelectAll";
          this.bntSelectAll.UseVisualStyleBackColor = true;
          this.bntSelectAll.Click += new System.EventHandler(this.BntSelectAll_Click);
          // 
          // lblObjectsToBeExport
          // 
          resources.ApplyResources(this.lblObjectsToBeExport, "lblObjectsToBeExport");
          this.lblObjectsToBeExport.Name = "lblObjectsToBeExport";
          // 
          // clbObjsExport
          // 
          resources.ApplyResources(this.clbObjsExport, "clbObjsExport");
          this.clbObjsExport.CheckOnClick = true;
          this.clbObjsExport.FormattingEnabled = true;
          this.clbObjsExport.Name = "clbObjsExport";
          // 
          // panel1
          // 
          resources.ApplyResources(this.panel1, "panel1");
          this.panel1.Controls.Add(this.bntLoadVars);
          this.panel1.Name = "panel1";
          // 
          // bntLoadVars
          // 
          resources.ApplyResources(this.bntLoadVars, "bntLoadVars");
          this.bntLoadVars.Name = "bntLoadVars";
          this.bntLoadVars.UseVisualStyleBackColor = true;
          this.bntLoadVars.Click += new System.EventHandler(this.BntLoadVars_Click);
          // 
          // ExportOnlineVariableForm
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.tableLayoutPanel1);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.KeyPreview = true;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "ExportOnlineVariableForm";
          this.ShowIcon = false;
          this.ShowInTaskbar = false;
          this.tableLayoutPanel1.ResumeLayout(false);
          this.tableLayoutPanel1.PerformLayout();
          this.tableLayoutPanel2.ResumeLayout(false);
          this.tableLayoutPanel2.PerformLayout();
          this.panel2.ResumeLayout(false);
          this.panel2.PerformLayout();
          this.panel3.ResumeLayout(false);
          this.panel3.PerformLayout();
          this.tableLayoutPanel3.ResumeLayout(false);
          this.tableLayoutPanel3.PerformLayout();
          this.gbLoadedVars.ResumeLayout(false);
          this.gbLoadedVars.PerformLayout();
          this.gbSelectObj.ResumeLayout(false);
          this.gbSelectObj.PerformLayout();
          this.panel1.ResumeLayout(false);
          this.ResumeLayout(false);
          this.PerformLayout();

      }

      /// <summary>
      /// The Dispose override disposes this container only when it is not null.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
      private System.Windows.Forms.GroupBox gbLoadedVars;
      private System.Windows.Forms.ListBox lbLoadedVariables;
      private System.Windows.Forms.GroupBox gbSelectObj;
      private System.Windows.Forms.Button bntDeselectAll;
      private System.Windows.Forms.Button bntSelectAll;
      private System.Windows.Forms.Label lblObjectsToBeExport;
      private System.Windows.Forms.CheckedListBox clbObjsExport;
      private System.Windows.Forms.Panel panel2;
      private System.Windows.Forms.Button bntCancel;
      private System.Windows.Forms.Panel panel3;
      private System.Windows.Forms.Button bntExport;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Button bntLoadVars;
      private System.Windows.Forms.Label lblStatusVarsExport;
      private System.Windows.Forms.Label lVariablesLoaded;
   }
}
