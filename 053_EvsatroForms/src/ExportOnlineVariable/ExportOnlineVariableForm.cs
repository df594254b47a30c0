/*
 * Lets the user pick project objects whose variables are to be exported, and lists the variables
 * loaded for them. The constructor fills a checked list with objects that pass its filters, each
 * paired with its variable count. It also lists the entries already held in
 * ExportOnlineVarsHelper.OnlineVarExportList. Checking items keeps a running selected total in
 * static fields shared by every instance of the form. Load Variables passes the checked object
 * names to ExportOnlineVarsHelper, whose OnAdd event feeds each new variable back into the list,
 * and Export calls ExportVarsLoaded once the list is non-empty.
 */
namespace Evsatro.Forms.ExportOnlineVariable
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Evsatro.Devices;
    using Evsatro.Resources;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.GVLObject;
    using _3S.ElreVia.NavigatorControl;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.Core.Components;
    using System.Diagnostics.CodeAnalysis;
    using Protocols.PreventModification;

    /// <summary>
    /// Export online variable form class
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    public class ExportOnlineVariableForm : Form
    {
        /// <summary>
        /// The objects number of vars
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "TODO: Fix and remove this when possible.")]
        public static Dictionary<String, int> ObjectsNumberOfVars = new Dictionary<string, int>();

        /// <summary>
        /// The total of variables
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "TODO: Fix and remove this when possible.")]
        public static int TotalOfVariables = 0;

        /// <summary>
        /// The total of variable selected
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "TODO: Fix and remove this when possible.")]
        public static int TotalOfVarSelected = 0;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private GroupBox gbLoadedVars;
        private ListBox lbLoadedVariables;
        private GroupBox gbSelectObj;
        private Button bntDeselectAll;
        private Button bntSelectAll;
        private Label lblObjectsToBeExport;
        private CheckedListBox clbObjsExport;
        private Panel panel2;
        private Button bntCancel;
        private Panel panel3;
        private Button bntExport;
        private Panel panel1;
        private Button bntLoadVars;
        private Label lblStatusVarsExport;
        private Label lVariablesLoaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportOnlineVariableForm"/> class.
        /// </summary>
        public ExportOnlineVariableForm()
        {
            // Must run first: every following step writes to labels and list boxes that
            // InitializeComponent creates.
            this.InitializeComponent();

            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            
            // A null list and an empty list both show the failure status; only a list with entries
            // shows success and fills lbLoadedVariables.
            if (ExportOnlineVarsHelper.OnlineVarExportList != null)
            {
                if (ExportOnlineVarsHelper.OnlineVarExportList.Count > 0)
                {
                    this.lblStatusVarsExport.Text = Strings.ExportOnlineVariableForm_lblStatusVarsExportTextSuccess;
                    foreach (OnlineVarExportType item in ExportOnlineVarsHelper.OnlineVarExportList)
                    {
                        string varRemovedSignature = item.NameVar;
                        // Every occurrence of Signature followed by a dot is removed, wherever it
                        // sits in the name, and the loop repeats in case a removal leaves a new
                        // occurrence. For example, Signature "Main" and NameVar "Main.Main.x"
                        // become "x" and then "Main.x".
                        if (varRemovedSignature.Contains(item.Signature + "."))
                        {
                            while (varRemovedSignature.Contains(item.Signature + "."))
                            {
                                varRemovedSignature = varRemovedSignature.Replace(item.Signature + ".", string.Empty);
                            }
                        }

                        // Exactly one Signature prefix is put back. Names added later through
                        // Event_OnAdd are listed as NameVar without this step.
                        varRemovedSignature = item.Signature + "." + varRemovedSignature;
                        this.lbLoadedVariables.Items.Add(varRemovedSignature);
                    }
                }
                else
                {
                    this.lblStatusVarsExport.Text = Strings.ExportOnlineVariableForm_lblStatusVarsExportTextFailure;
                }
            }
            else
            {
                this.lblStatusVarsExport.Text = Strings.ExportOnlineVariableForm_lblStatusVarsExportTextFailure;
            }

            ICompileContext context = SystemInstances.LanguageModelMgr.GetCompileContext(project.ActiveApplication);
            // The global scope is passed to RecursiveGetNumberOfVars when each object's variables
            // are counted.
            IScope global = context.CreateGlobalIScope();

            // These fields are static, so without this reset a previous form's totals would carry
            // into this one.
            ObjectsNumberOfVars = new Dictionary<string, int>();
            TotalOfVariables = 0;
            TotalOfVarSelected = 0;

            foreach (Guid handle in SystemInstances.ObjectMgr.GetAllObjects(project.Handle))
            {
                IMetaObjectStub obj = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, handle);

                ModificationOption preventObjectModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>().GetModificationOption(project.Handle, obj.ObjectGuid);

                // Only GVL and POU objects are considered. The modification option above is
                // fetched for every object, including those dropped here.
                if (typeof(IGVLObject).IsAssignableFrom(obj.ObjectType) || typeof(IPOUObject).IsAssignableFrom(obj.ObjectType))
                {
                    // An object is skipped if editing is prevented, temporarily or permanently, or
                    // if its code indicator state has the Erroneous or Obsolete flag; the mask is
                    // zero only when neither flag is set.
                    if (!preventObjectModification.HasFlag(ModificationOption.EditPreventedByTemporaryOption) && !preventObjectModification.HasFlag(ModificationOption.EditPrevented)
                        && (ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ICodeIndicatorService>().GetState(obj) & (CodeIndicatorState.Erroneous | CodeIndicatorState.Obsolete)) == 0)
                    {
                        ISignature sig = context.GetSignature(obj.Name);
                        if (sig != null)
                        {
                            // FBD and CFC bodies are excluded, as are objects whose name yields no
                            // signature.
                            if (!sig.POUType.Equals(Operator.FBDBody))
                            {
                                if (!sig.POUType.Equals(Operator.CFCBody))
                                {
                                    foreach (IVariable variable in sig.All)
                                    {
                                        // The loop variable only decides whether the object
                                        // qualifies: at its first exportable variable the object
                                        // is added, and the ContainsKey check stops further adds.
                                        // Because the key is the name, a later object with the
                                        // same name is never listed.
                                        if (ExportOnlineVarsHelper.ExportableVariable(variable) && !ObjectsNumberOfVars.ContainsKey(obj.Name))
                                        {
                                            int numberOfVars = 0;
                                            // The count covers the whole signature starting from
                                            // zero, not just the current variable.
                                            numberOfVars = ExportOnlineVarsHelper.RecursiveGetNumberOfVars(sig, 0, context, global);
                                            // For example, objects A with 3 variables and B with 5
                                            // give TotalOfVariables 8, and the label shows 8 with
                                            // 0 selected.
                                            TotalOfVariables += numberOfVars;
                                            ObjectsNumberOfVars.Add(obj.Name, numberOfVars);
                                            
                                         }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, int> itemVars in ObjectsNumberOfVars)
            {
                // Items stay KeyValuePair<string, int>: the ItemCheck handler and
                // BntLoadVars_Click cast them back to that type.
                this.clbObjsExport.Items.Add(itemVars);
            }

            // The handler is attached after the list is filled, so the selected total only follows
            // checks made from now on.
            this.clbObjsExport.ItemCheck += new ItemCheckEventHandler(this.CLBObjsExport_ItemCheck);
            this.lblObjectsToBeExport.Text = string.Format(Strings.ExportOnlineVariableForm_ListExported, TotalOfVariables, "0");
            this.lVariablesLoaded.Text = string.Format(Strings.ExportOnlineVariableForm_TotalVariablesLoaded, "0");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
#pragma warning disable SA1300 // Element must begin with upper-case letter
        private void CLBObjsExport_ItemCheck(object sender, ItemCheckEventArgs e)
#pragma warning restore SA1300 // Element must begin with upper-case letter
        {
            // The amount added or removed comes from SelectedItem, not from e.Index. When nothing
            // is selected the total is left as it is, but the label is still refreshed.
            CheckedListBox checkListBox = sender as CheckedListBox;

            if (checkListBox != null && checkListBox.SelectedItem != null
                && e.NewValue == CheckState.Checked)
            {
                // ItemCheck is raised before the check state changes, so NewValue gives the coming
                // state. For example, with total 10 and selected item ("Main", 4), checking it
                // makes the selected total 4; unchecking it returns it to 0.
                TotalOfVarSelected += ((KeyValuePair<string, int>)checkListBox.SelectedItem).Value;
            }
            else if (checkListBox != null && checkListBox.SelectedItem != null)
            {
                // Any new state other than Checked, including Indeterminate, subtracts the item's
                // count.
                TotalOfVarSelected -= ((KeyValuePair<string, int>)checkListBox.SelectedItem).Value;
            }

            this.lblObjectsToBeExport.Text = string.Format(Strings.ExportOnlineVariableForm_ListExported, TotalOfVariables, TotalOfVarSelected);
        }

        private void BntSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.clbObjsExport.Items.Count; i++)
            {
                // SetItemChecked raises ItemCheck for each item whose state changes. The
                // assignment below then replaces whatever total those events produced.
                this.clbObjsExport.SetItemChecked(i, true);
            }

            this.lblObjectsToBeExport.Text = string.Format(Strings.ExportOnlineVariableForm_ListExported, TotalOfVariables, TotalOfVariables);

            TotalOfVarSelected = TotalOfVariables;
        }

        private void BntDeselectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.clbObjsExport.Items.Count; i++)
            {
                // As in select-all, the ItemCheck events raised here are overridden by setting the
                // total to zero afterwards.
                this.clbObjsExport.SetItemChecked(i, false);
            }

            this.lblObjectsToBeExport.Text = string.Format(Strings.ExportOnlineVariableForm_ListExported, TotalOfVariables, "0");

            TotalOfVarSelected = 0;
        }

        private void BntCancel_Click(object sender, EventArgs e)
        {
            ExportOnlineVarsHelper.OnlineVarRefs.Clear();
        }

        private void BntLoadVars_Click(object sender, EventArgs e)
        {
            this.lbLoadedVariables.Items.Clear();
            // A fresh list is created on every click, and OnAdd is subscribed before
            // LoadSelectVars runs, so every variable added during loading reaches Event_OnAdd.
            ExportOnlineVarsHelper.OnlineVarExportList = new OnlineVarExportList<OnlineVarExportType>();
            ExportOnlineVarsHelper.OnlineVarExportList.OnAdd += this.Event_OnAdd;
            ExportOnlineVarsHelper.OnlineVarRefs.Clear();

            // A temporary checked list holds only the names (the keys) of the checked objects, all
            // checked, and its CheckedItems collection is what LoadSelectVars receives.
            CheckedListBox lbSelectedInations = new CheckedListBox();
            foreach (KeyValuePair<string, int> item in this.clbObjsExport.CheckedItems)
            {
                lbSelectedInations.Items.Add(item.Key, true);
            }

            ExportOnlineVarsHelper.LoadSelectVars(lbSelectedInations.CheckedItems);
        }

        private void BntExport_Click(object sender, EventArgs e)
        {
            // The test uses what lbLoadedVariables shows, which may include entries listed by the
            // constructor from an earlier export list.
            if (this.lbLoadedVariables.Items.Count > 0)
            {
                ExportOnlineVarsHelper.ExportVarsLoaded();
                Utilities.VeltebexMessageBox.ShowMessage(Strings.ExportOnlineVariableForm_ExportDone);
            }
            else
            {
                MessageBox.Show(Strings.ExportOnlineVariableForm_VariablesNoLoaded);
            }
        }

        private void Event_OnAdd(object sender, EventArgs e)
        {
            // The newly added variable is taken to be the list's last entry, and the
            // loaded-variables label shows the list's current count.
            OnlineVarExportType varLoaded = ExportOnlineVarsHelper.OnlineVarExportList[ExportOnlineVarsHelper.OnlineVarExportList.Count - 1];

            this.lbLoadedVariables.Items.Add(varLoaded.NameVar);
            this.lblStatusVarsExport.Text = Strings.ExportOnlineVariableForm_lblStatusVarsExportTextSuccess;

            this.lVariablesLoaded.Text = string.Format(Strings.ExportOnlineVariableForm_TotalVariablesLoaded, ExportOnlineVarsHelper.OnlineVarExportList.Count);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportOnlineVariableForm));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.panel2 = new Panel();
            this.bntCancel = new Button();
            this.panel3 = new Panel();
            this.bntExport = new Button();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.gbLoadedVars = new GroupBox();
            this.lblStatusVarsExport = new Label();
            this.lVariablesLoaded = new Label();
            this.lbLoadedVariables = new ListBox();
            this.gbSelectObj = new GroupBox();
            this.bntDeselectAll = new Button();
            this.bntSelectAll = new Button();
            this.lblObjectsToBeExport = new Label();
            this.clbObjsExport = new CheckedListBox();
            this.panel1 = new Panel();
            this.bntLoadVars = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.gbLoadedVars.SuspendLayout();
            this.gbSelectObj.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // tableLayoutPanel2
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.panel2, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";

            // panel2
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.bntCancel);
            this.panel2.Name = "panel2";

            // bntCancel
            resources.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.DialogResult = DialogResult.Cancel;
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.UseVisualStyleBackColor = true;

            // panel3
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.bntExport);
            this.panel3.Name = "panel3";

            // bntExport
            resources.ApplyResources(this.bntExport, "bntExport");
            this.bntExport.Name = "bntExport";
            this.bntExport.UseVisualStyleBackColor = true;
            this.bntExport.Click += new EventHandler(this.BntExport_Click);

            // tableLayoutPanel3
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.gbLoadedVars, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.gbSelectObj, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";

            // gbLoadedVars
            resources.ApplyResources(this.gbLoadedVars, "gbLoadedVars");
            this.gbLoadedVars.Controls.Add(this.lblStatusVarsExport);
            this.gbLoadedVars.Controls.Add(this.lVariablesLoaded);
            this.gbLoadedVars.Controls.Add(this.lbLoadedVariables);
            this.gbLoadedVars.Name = "gbLoadedVars";
            this.gbLoadedVars.TabStop = false;

            // lblStatusVarsExport
            resources.ApplyResources(this.lblStatusVarsExport, "lblStatusVarsExport");
            this.lblStatusVarsExport.Name = "lblStatusVarsExport";

            // lVariablesLoaded
            resources.ApplyResources(this.lVariablesLoaded, "lVariablesLoaded");
            this.lVariablesLoaded.Name = "lVariablesLoaded";

            // lbLoadedVariables
            this.lbLoadedVariables.FormattingEnabled = true;
            resources.ApplyResources(this.lbLoadedVariables, "lbLoadedVariables");
            this.lbLoadedVariables.Name = "lbLoadedVariables";

            // gbSelectObj
            resources.ApplyResources(this.gbSelectObj, "gbSelectObj");
            this.gbSelectObj.Controls.Add(this.bntDeselectAll);
            this.gbSelectObj.Controls.Add(this.bntSelectAll);
            this.gbSelectObj.Controls.Add(this.lblObjectsToBeExport);
            this.gbSelectObj.Controls.Add(this.clbObjsExport);
            this.gbSelectObj.Name = "gbSelectObj";
            this.gbSelectObj.TabStop = false;

            // bntDeselectAll
            resources.ApplyResources(this.bntDeselectAll, "bntDeselectAll");
            this.bntDeselectAll.Name = "bntDeselectAll";
            this.bntDeselectAll.UseVisualStyleBackColor = true;
            this.bntDeselectAll.Click += new EventHandler(this.BntDeselectAll_Click);

            // bntSelectAll
            resources.ApplyResources(this.bntSelectAll, "bntSelectAll");
            this.bntSelectAll.Name = "bntSelectAll";
            this.bntSelectAll.UseVisualStyleBackColor = true;
            this.bntSelectAll.Click += new EventHandler(this.BntSelectAll_Click);

            // lblObjectsToBeExport
            resources.ApplyResources(this.lblObjectsToBeExport, "lblObjectsToBeExport");
            this.lblObjectsToBeExport.Name = "lblObjectsToBeExport";

            // clbObjsExport
            this.clbObjsExport.CheckOnClick = true;
            this.clbObjsExport.FormattingEnabled = true;
            resources.ApplyResources(this.clbObjsExport, "clbObjsExport");
            this.clbObjsExport.Name = "clbObjsExport";

            // panel1
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.bntLoadVars);
            this.panel1.Name = "panel1";

            // bntLoadVars
            resources.ApplyResources(this.bntLoadVars, "bntLoadVars");
            this.bntLoadVars.Name = "bntLoadVars";
            this.bntLoadVars.UseVisualStyleBackColor = true;
            this.bntLoadVars.Click += new EventHandler(this.BntLoadVars_Click);

            // ExportOnlineVariableForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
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
    }
}
