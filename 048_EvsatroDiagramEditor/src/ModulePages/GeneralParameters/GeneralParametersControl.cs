/*
 * Shows a device's parameters as rows in an editable tree table. The constructor only stores the
 * data elements and editor, and it records itself in static fields that other code reads. Reload
 * builds a new GeneralParametersTable bound to the tree table view and has LoadNodeItens turn the
 * data elements into ParameterItem rows. It then clears the model, adds each row in order and
 * sizes each column. LoadNodeItens reads sub-elements such as Index, Subindex, Size, Value and the
 * jump settings through a language-model converter. The Dirty event is raised through
 * OnValueChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.Devices.Configurations.Helpers;


namespace Evsatro.DiagramEditor.ModulePages.GeneralParameters
{
	/// <summary>
	/// Summary description for GeneralParametersControl.
	/// </summary>
	public partial class GeneralParametersControl : UserControl
	{
        #region Variables

        /// <summary>
        /// Set to true by every constructor call and never reset here, so it only shows that some
        /// instance has been created.
        /// </summary>
        private static bool instantiated = false;
        /// <summary>
        /// Overwritten by each constructor call, so GetInstance returns the most recently
        /// constructed control.
        /// </summary>
        private static GeneralParametersControl instance;
        private IDataElement[] _dataElements;
        private GeneralParametersTable _model;
        /// <summary>
        /// Holds ParameterItem rows. LoadNodeItens clears and refills it, and Reload copies it into
        /// the model.
        /// </summary>
        private ArrayList _parametersList = new ArrayList();
        private Utilities.Editor _deviceEditor;


        #endregion

        /// <summary>
        /// The table stays empty after construction because the designer sets Model to null. Rows
        /// appear only after Reload is called.
        /// </summary>
        public GeneralParametersControl(IDataElement[] dataElements, Utilities.Editor deviceEditor)
		{
			InitializeComponent();

            _dataElements = dataElements;
            _deviceEditor = deviceEditor;
            instance = this;
            instantiated = true;
        }

        /// <summary>
        /// Raised by OnValueChanged with the sender and arguments passed through unchanged.
        /// </summary>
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
        /// Each call replaces the model with a new table, so rows from an earlier Reload are not
        /// kept.
        /// </summary>
        public void Reload()
        {
            _model = new GeneralParametersTable(treeTableView1, _deviceEditor);
            treeTableView1.Model = _model;

            // This must run before the add loop because it rebuilds _parametersList from
            // _dataElements.
            LoadNodeItens(_dataElements);

            //Clear all existing nodes
            _model.ClearAll();

            //Add all itens on the list  
            foreach (ParameterItem parameter in _parametersList)
            {
                _model.AddNode(parameter);
            }

            //Adjust All columns
            for (int i = 0; i < treeTableView1.Columns.Count; i++)
            {
                treeTableView1.AdjustColumnWidth(i);
            }

        }
        
        public void Save() 
        {
        }

        /// <summary>
        /// Elements that are not IParameter produce no row, but they still advance lineCount, which
        /// the jump-line offset is based on.
        /// </summary>
        public void LoadNodeItens(IDataElement[] dataElements)
        {
            // Numbers parameter rows only, starting at 1.
            int line = 1;            
            int lineCount = 0;
            // Position, among all elements, of the first parameter whose Section differs from the
            // initial null value. It is fixed once found.
            int lineJumpOffset = 0;            
            bool lineJumpOffsetFound = false;
            _parametersList.Clear();

            IParameterSection parameterStorage = null;

            foreach (IDataElement element in dataElements)
            {
                // Used to turn the IEC-style text of sub-element values into numbers and booleans.
                IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

                IParameter parameter = element as IParameter;
                if (parameter != null)
                {
                    // This runs only for the first such parameter. For example, two non-parameter
                    // elements followed by a parameter with a section give lineJumpOffset = 2.
                    if (parameter.Section != parameterStorage && lineJumpOffsetFound == false)
                    {
                        lineJumpOffsetFound = true;
                        lineJumpOffset = lineCount;
                        parameterStorage = parameter.Section;
                    }
                    ParameterItem item = new ParameterItem();

                    // Structured parameters are read field by field. A missing or blank
                    // sub-element leaves that property at the ParameterItem default.
                    if (element.HasSubElements)
                    {
                        string valueStr;                        

                        if (element.SubElements.Contains("Index"))
                        {
                            valueStr = element.SubElements["Index"].Value;
                            if (String.IsNullOrWhiteSpace(valueStr) == false)
                            {
                                UInt32 valorInt;
                                ConvertHelper.ConvertToUInt32(converter, valueStr, out valorInt);
                                item.Index = valorInt;
                            }                            
                        }

                        if (element.SubElements.Contains("Subindex"))
                        {
                            valueStr = element.SubElements["Subindex"].Value;
                            if (String.IsNullOrWhiteSpace(valueStr) == false)
                            {
                                UInt16 valorInt;
                                ConvertHelper.ConvertToUInt16(converter, valueStr, out valorInt);
                                item.SubIndex = valorInt;
                            }                           
                        }

                        if (element.SubElements.Contains("Size"))
                        {
                            valueStr = element.SubElements["Size"].Value;
                            if (String.IsNullOrWhiteSpace(valueStr) == false)
                            {                                                               
                                UInt16 valorInt;
                                ConvertHelper.ConvertToUInt16(converter, valueStr, out valorInt);
                                item.Size = valorInt;
                            }                            
                        }

                        if (element.SubElements.Contains("Value"))
                        {
                            valueStr = element.SubElements["Value"].Value;
                            if (String.IsNullOrWhiteSpace(valueStr) == false)
                            {                                
                                item.Value = valueStr;
                            }                            
                        }

                        if (element.SubElements.Contains("AbortIfError"))
                        {
                            valueStr = element.SubElements["AbortIfError"].Value;
                            if (String.IsNullOrWhiteSpace(valueStr) == false)
                            {
                                // AbortIfError text is converted to a bool by the language-model
                                // converter.
                                item.AbortWhenError = converter.GetBoolean(valueStr);
                            }
                        }

                        // JumpToLine is read before Line, so JumpLineWhenError is already set when
                        // the Line adjustment below checks it.
                        if (element.SubElements.Contains("JumpToLine"))
                        {
                            valueStr = element.SubElements["JumpToLine"].Value;
                            if (String.IsNullOrWhiteSpace(valueStr) == false)
                            {
                                item.JumpLineWhenError = converter.GetBoolean(valueStr);
                            }
                        }

                        if (element.SubElements.Contains("Line"))
                        {
                            valueStr = element.SubElements["Line"].Value;
                            if (String.IsNullOrWhiteSpace(valueStr) == false)
                            {                                
                                UInt16 valorInt;
                                ConvertHelper.ConvertToUInt16(converter, valueStr, out valorInt);
                                item.JumpLine = valorInt;

                                //Only adjust the jump line if jump on error is enabled
                                if (item.JumpLineWhenError )
                                {
                                    item.JumpLine -= (uint)lineJumpOffset;
                                    
                                }
                                
                            }
                        }
                        
                        if (element.SubElements.Contains("Transition"))
                        {
                            IDataElement subElement = element.SubElements["Transition"];
                            // Only enumeration-typed Transition values are shown, using the
                            // visible name of the selected enumeration value. Otherwise Transition
                            // is left unset.
                            if (subElement.IsEnumeration)
                            {
                                item.Transition = subElement.EnumerationValue.VisibleName;
                            }
                        }

                        if (element.SubElements.Contains("CompleteAccess"))
                        {
                            IDataElement subElement = element.SubElements["CompleteAccess"];
                            // bool.TryParse accepts only "true" or "false", in any case. Text such
                            // as "1" yields false.
                            item.CompleteAccess = bool.TryParse(subElement.Value, out bool valor) ? valor : false;
                        }

                    }
                    else
                    {
                        // Simple parameters without sub-elements take their value and base type
                        // straight from the element.
                        item.Value = element.Value;
                        item.DataType = element.BaseType;
                    }


                    item.Line = (uint)line++;
                    item.Name = element.VisibleName;
                    item.Comment = element.Description;
                    item.Parameter = parameter;

                    // The row is read-only only when the parameter reports AccessRight.ReadOnly.
                    // The call passes false as its argument.
                    item.ReadOnly = (parameter.GetAccessRight(false) == AccessRight.ReadOnly);
                    item.IsNoDownableParameter = parameter.Download;
                                                           
                    _parametersList.Add(item);
                    
                }

                // Counts every element, parameter or not, so a later lineJumpOffset reflects the
                // full element position.
                lineCount ++;
            }
        }
        #region Events

        /// <summary>
        /// Forwards value changes as Dirty and does nothing when no handler is attached.
        /// </summary>
        void OnValueChanged(object sender, EventArgs e)
        {
            if (Dirty != null)
            {
                Dirty.Invoke(sender, e);
            }
        }
        #endregion



    }
}
