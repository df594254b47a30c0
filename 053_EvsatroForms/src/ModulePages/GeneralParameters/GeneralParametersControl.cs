/*
 * Shows a device's general parameters in a tree table. The constructor keeps the data elements and
 * the device editor, then registers itself in static fields. Reload builds a fresh
 * GeneralParametersTable model, turns each parameter element into a ParameterItem through
 * LoadNodeItens, adds one node per item and fits the column widths. LoadNodeItens reads a
 * structured parameter's settings from named sub-elements, converting numbers and flags with the
 * language model's IEC converter; a plain parameter supplies only its value and base type.
 * OnValueChanged passes changes on to listeners through the Dirty event.
 */
namespace Evsatro.Forms.ModulePages.GeneralParameters
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using _3S.ElreVia.Controls.Controls;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Utilities;

    public class GeneralParametersControl : UserControl
    {
        /// <summary>
        /// Set to true by the constructor; nothing in this class sets it back to false.
        /// </summary>
        private static bool instantiated;

        /// <summary>
        /// The most recently constructed control, returned by GetInstance.
        /// </summary>
        private static GeneralParametersControl instance;

        /// <summary>
        /// ParameterItem objects, rebuilt by each LoadNodeItens call and added to the model as
        /// nodes by Reload.
        /// </summary>
        private System.Collections.ArrayList _parametersList = new System.Collections.ArrayList();

        private IDataElement[] _dataElements;

        /// <summary>
        /// Replaced by a new table on every Reload.
        /// </summary>
        private GeneralParametersTable _model;

        private Editor _deviceEditor;

        private IContainer components = null;

        private ColumnHeader columnHeader1;

        private ColumnHeader columnHeader2;

        private ColumnHeader columnHeader3;

        private ColumnHeader columnHeader4;

        private TreeTableView treeTableView1;

        public GeneralParametersControl(IDataElement[] dataElements, Editor deviceEditor)
        {
            this.InitializeComponent();
            this._dataElements = dataElements;
            this._deviceEditor = deviceEditor;
            instance = this;
            instantiated = true;
        }

        public event EventHandler Dirty;

        public static bool IsInstantiated
        {
            get { return instantiated; }
        }

        public static GeneralParametersControl GetInstance
        {
            get { return instance; }
        }

        /// <summary>
        /// Fills the view from the stored data elements; each call replaces the model and rebuilds
        /// the item list before adding any nodes.
        /// </summary>
        public void Reload()
        {
            this._model = new GeneralParametersTable(this.treeTableView1, this._deviceEditor);
            this.treeTableView1.Model = this._model;
            this.LoadNodeItens(this._dataElements);

            // Clearing first means the model holds only the items from this load.
            this._model.ClearAll();
            foreach (ParameterItem p in this._parametersList)
            {
                this._model.AddNode(p, false);
            }

            // Runs after all nodes are added, so each column is adjusted over the full content.
            for (int i = 0; i < this.treeTableView1.Columns.Count; ++i)
            {
                this.treeTableView1.AdjustColumnWidth(i, true);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:AvoidUncalledPrivateCode", Justification = "Suggestion invalid and it is safe to suppress warning.")]
        public void Save()
        {
        }

        /// <summary>
        /// Clears _parametersList and refills it with one ParameterItem per element that is an
        /// IParameter. Other elements are skipped but still advance line, and items get Line
        /// numbers 1, 2, 3 and so on, counting parameters only.
        /// </summary>
        public void LoadNodeItens(IDataElement[] dataElements)
        {
            // customLine numbers the items, while line is the zero-based position in dataElements
            // and also counts non-parameter elements.
            uint customLine = 1;
            int initialLine = 0;
            int line = 0;
            bool foundSec = false;
            this._parametersList.Clear();

            // Holds the section of the first parameter whose section is non-null; that parameter's
            // position becomes initialLine, and foundSec blocks any later update.
            IParameterSection python = null;

            foreach (IDataElement de in dataElements)
            {
                IConverterFromIEC converter = SystemInstances.LanguageModelMgr.GetConverterFromIEC();
                IParameter parameter = de as IParameter;
                
                // For example, with elements [non-parameter, non-parameter, sectioned parameter,
                // and so on], the first two raise line to 2, so initialLine becomes 2.
                if (parameter != null && python != parameter.Section && !foundSec)
                {
                    foundSec = true;
                    initialLine = line;
                    python = parameter.Section;
                }

                if (parameter != null)
                {
                    string python_text;
                    UInt16 python_value;
                    UInt32 python_value2;
                    bool python_value3;
                    ParameterItem p = new ParameterItem();

                    // Each named sub-element is optional; a missing or blank one leaves the
                    // ParameterItem's default in place.
                    if (de.HasSubElements)
                    {
                        // "Index" element = address.
                        if (de.SubElements.Contains("Index"))
                        {
                            python_text = de.SubElements["Index"].Value;
                            if (!string.IsNullOrWhiteSpace(python_text))
                            {
                                ConvertHelper.ConvertToUInt32(converter, python_text, out python_value2);
                                p.Index = python_value2;
                            }
                        }

                        // "Subindex" element = subindex.
                        if (de.SubElements.Contains("Subindex"))
                        {
                            python_text = de.SubElements["Subindex"].Value;
                            if (!string.IsNullOrWhiteSpace(python_text))
                            {
                                ConvertHelper.ConvertToUInt16(converter, python_text, out python_value);
                                p.SubIndex = python_value;
                            }
                        }

                        // "Size" element = parameter size in bytes.
                        if (de.SubElements.Contains("Size"))
                        {
                            python_text = de.SubElements["Size"].Value;
                            if (!string.IsNullOrWhiteSpace(python_text))
                            {
                                ConvertHelper.ConvertToUInt16(converter, python_text, out python_value);
                                p.Size = python_value;
                            }
                        }

                        // "Value" element = value to write.
                        if (de.SubElements.Contains("Value"))
                        {
                            python_text = de.SubElements["Value"].Value;
                            if (!string.IsNullOrWhiteSpace(python_text))
                            {
                                p.Value = python_text;
                            }
                        }

                        // Flag for terminate when error.
                        if (de.SubElements.Contains("AbortIfError"))
                        {
                            python_text = de.SubElements["AbortIfError"].Value;
                            if (!string.IsNullOrWhiteSpace(python_text))
                            {
                                p.AbortWhenError = converter.GetBoolean(python_text);
                            }
                        }

                        // "JumpToLine" element = flag to jump to a specific line when an error occurs.
                        if (de.SubElements.Contains("JumpToLine"))
                        {
                            python_text = de.SubElements["JumpToLine"].Value;
                            if (!string.IsNullOrWhiteSpace(python_text))
                            {
                                p.JumpLineWhenError = converter.GetBoolean(python_text);
                            }
                        }

                        // "Line" element = line to jump to.
                        if (de.SubElements.Contains("Line"))
                        {
                            python_text = de.SubElements["Line"].Value;
                            if (!string.IsNullOrWhiteSpace(python_text))
                            {
                                ConvertHelper.ConvertToUInt16(converter, python_text, out python_value);
                                p.JumpLine = python_value;
                                // Makes the target relative to initialLine; for example, Line "10"
                                // with initialLine 2 gives JumpLine 8. When the flag is off, the
                                // value is stored as read.
                                if (p.JumpLineWhenError)
                                {
                                    p.JumpLine -= (uint)initialLine;
                                }
                            }
                        }

                        // Only an enumeration value replaces the item's Transition, using its
                        // visible name; otherwise the item keeps the constructor's "PS".
                        if (de.SubElements.Contains("Transition"))
                        {
                            var python_value4 = de.SubElements["Transition"];
                            if (python_value4.IsEnumeration)
                            {
                                p.Transition = python_value4.EnumerationValue.VisibleName;
                            }
                        }

                        // "CompleteAccess" element = Complete Access flag.
                        if (de.SubElements.Contains("CompleteAccess"))
                        {
                            IDataElement python_value5 = de.SubElements["CompleteAccess"];
                            // bool.TryParse accepts "true" or "false" in any letter case; anything
                            // else, such as "1" or an empty value, gives false.
                            p.CompleteAccess = bool.TryParse(python_value5.Value, out python_value3) ? python_value3 : false;
                        }
                    }
                    else
                    {
                        // Assigning a BOOL base type here also fills the item's enum texts with
                        // False and True through the DataType setter.
                        p.Value = de.Value;
                        p.DataType = de.BaseType;
                    }

                    // customLine advances only here, so items are numbered by parameter count, not
                    // by element position.
                    p.Line = customLine++;
                    p.Name = de.VisibleName;
                    p.Comment = de.Description;
                    p.Parameter = parameter;
                    // ReadOnly is true exactly when GetAccessRight(false) returns readonly_;
                    // IsNoDownableParameter copies parameter.Download unchanged.
                    p.ReadOnly = parameter.GetAccessRight(false) == AccessRight.readonly_;
                    p.IsNoDownableParameter = parameter.Download;

                    this._parametersList.Add(p);
                }

                line++;
            }
        }

        /// <summary>
        /// Forwards the sender and arguments to Dirty subscribers and does nothing when there are
        /// none.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (this.Dirty != null)
            {
                this.Dirty(sender, e);
            }
        }

        /// <summary>
        /// Disposes the designer component container, when one exists, before disposing the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralParametersControl));
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.treeTableView1 = new _3S.ElreVia.Controls.Controls.TreeTableView();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // treeTableView1
            // 
            resources.ApplyResources(this.treeTableView1, "treeTableView1");
            this.treeTableView1.BackColor = System.Drawing.SystemColors.Window;
            this.treeTableView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.treeTableView1.DoNotShrinkColumnsAutomatically = false;
            this.treeTableView1.ForceFocusOnClick = false;
            this.treeTableView1.GridLines = true;
            this.treeTableView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.treeTableView1.HideSelection = false;
            this.treeTableView1.ImmediateEdit = false;
            this.treeTableView1.Indent = 20;
            this.treeTableView1.KeepColumnWidthsAdjusted = false;
            this.treeTableView1.Model = null;
            this.treeTableView1.MultiSelect = true;
            this.treeTableView1.Name = "treeTableView1";
            this.treeTableView1.OpenEditOnDblClk = true;
            this.treeTableView1.ReadOnly = false;
            this.treeTableView1.Scrollable = true;
            this.treeTableView1.ShowLines = true;
            this.treeTableView1.ShowPlusMinus = true;
            this.treeTableView1.ShowRootLines = true;
            this.treeTableView1.ToggleOnDblClk = false;
            // 
            // GeneralParametersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeTableView1);
            this.Name = "GeneralParametersControl";
            this.ResumeLayout(false);
        }
        #endregion

    }
}
