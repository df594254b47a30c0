/*
 * Provides a Windows Forms dialog for editing one Modbus request mapping on a device connector:
 * the function type, the read, write or mask-write data ranges, the communication period, the
 * diagnostic address and an optional slave address. Reload pulls parameter values from the
 * mapping's child connector into three EditMappingData panels and the numeric fields. Selecting a
 * function type then rebuilds the tab pages, limits and OK button state. Save writes the chosen
 * function code and field values back to the connector. The _isReloading and
 * _isChangingUseMultipeData flags suppress event-driven updates while the form sets its own
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Modbus;
using Evsatro.Forms.Util;
using EvsatroResources = Evsatro.Resources.Strings;
using Evsatro.Utilities;

namespace Evsatro.Forms.ModulePages.Modbus
{
	public class EditRequestForm : Form
	{
		/// <summary>
		/// Connector parameter ids passed to ParameterHelper.GetConnectorParameter, so each must
		/// match the id the connector uses for that setting.
		/// </summary>
		private const int ParameterModbusFunction = 2;
		private const int ParameterReadDataStartAddress = 3;
		private const int ParameterReadDataSize = 4;
		private const int ParameterReadIecVar = 5;
		private const int ParameterWriteDataStartAddress = 6;
		private const int ParameterWriteDataSize = 7;
		private const int ParameterWriteIecVar = 8;
		private const int ParameterCommunicationPeriod = 9;
		private const int ParameterDiagnosticAddress = 10;
		private const int ParameterSlaveAddress = 11;
		/// <summary>
		/// Width of the diagnostic block; it is used both to configure commStatusNud and to compute
		/// the used-range text, so the two always agree.
		/// </summary>
		private const int DiagnosticSize = 8;

		/// <summary>
		/// Static initializers run in textual order, so this map must be declared before
		/// _textToFunctionType, which is built by iterating it; swapping the two lines would
		/// iterate a null dictionary.
		/// </summary>
		private static Dictionary<ModbusFunctionType, string> _functionTypeToText = InitializeFunctionTypeToText();
		private static Dictionary<string, ModbusFunctionType> _textToFunctionType = InitializeTextToFunctionType();
		private ModbusDataType _modbusDataType;
		private IParameter6 _modbusFuncParam;
		/// <summary>
		/// Re-entrancy guard: UpdateUseMultipleData sets useMultipleDataCheck.Checked, which raises
		/// CheckedChanged and would call back into UpdateControls.
		/// </summary>
		private bool _isChangingUseMultipeData;
		/// <summary>
		/// True while Reload fills the controls, so UpdateControls and the IEC address reassignment
		/// in FunctionCombo_SelectedIndexChanged are skipped until the state is complete.
		/// </summary>
		private bool _isReloading;

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "TODO: Fix and remove this when possible.")]
		private EditMappingData _readRequestData;

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "TODO: Fix and remove this when possible.")]
		private EditMappingData _writeRequestData;

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "TODO: Fix and remove this when possible.")]
		private EditMappingData _maskWriteRequestData;

		private static Dictionary<ModbusFunctionType, string> InitializeFunctionTypeToText()
		{
			return new Dictionary<ModbusFunctionType, string>
			{
				{ ModbusFunctionType.Read, EvsatroResources.EditRequestForm_Read },
				{ ModbusFunctionType.Write, EvsatroResources.EditRequestForm_Write },
				{ ModbusFunctionType.ReadWrite, EvsatroResources.EditRequestForm_ReadWrite },
				{ ModbusFunctionType.MaskWrite, EvsatroResources.EditRequestForm_MaskWrite },
				{ ModbusFunctionType.Unknow, EvsatroResources.EditRequestForm_Unknow },
			};
		}

		/// <summary>
		/// Builds the reverse lookup from display text to function type; Dictionary.Add throws if
		/// two function types share the same resource text.
		/// </summary>
		private static Dictionary<string, ModbusFunctionType> InitializeTextToFunctionType()
		{
			var dic = new Dictionary<string, ModbusFunctionType>();
			foreach (KeyValuePair<ModbusFunctionType, string> pair in _functionTypeToText)
			{
				dic.Add(pair.Value, pair.Key);
			}

			return dic;
		}

		/// <summary>
		/// Creates the three mapping panels once and reuses them;
		/// FunctionCombo_SelectedIndexChanged only moves them between freshly created tab pages.
		/// </summary>
		public EditRequestForm()
		{
			InitializeComponent();

			_readRequestData = new EditMappingData();
			_readRequestData.DataStartAddressParamId = ParameterReadDataStartAddress;
			_readRequestData.DataSizeParamId = ParameterReadDataSize;
			_readRequestData.IecVarParamId = ParameterReadIecVar;
			_readRequestData.Dock = DockStyle.Fill;

			_writeRequestData = new EditMappingData();
			_writeRequestData.DataStartAddressParamId = ParameterWriteDataStartAddress;
			_writeRequestData.DataSizeParamId = ParameterWriteDataSize;
			_writeRequestData.IecVarParamId = ParameterWriteIecVar;
			_writeRequestData.Dock = DockStyle.Fill;

			// The mask-write panel is bound to the same write parameter ids as the write panel,
			// and Save stores only one of the two, chosen by the selected function type.
			_maskWriteRequestData = new EditMappingData();
			_maskWriteRequestData.DataStartAddressParamId = ParameterWriteDataStartAddress;
			_maskWriteRequestData.DataSizeParamId = ParameterWriteDataSize;
			_maskWriteRequestData.IecVarParamId = ParameterWriteIecVar;
			_maskWriteRequestData.Dock = DockStyle.Fill;

			_readRequestData.HasErrorChange += RequestData_HasErrorChange;
			_writeRequestData.HasErrorChange += RequestData_HasErrorChange;
			// Only the write panel's size drives the multiple-data checkbox, because only plain
			// writes have a single and a multiple variant.
			_writeRequestData.DataSize.ValueChanged += WriteDataSize_ValueChanged;
			_maskWriteRequestData.HasErrorChange += RequestData_HasErrorChange;

			Icon = ProductOEMCustomization.FormIcon;
		}

		public EditMappingData ReadRequestData
		{
			get { return _readRequestData; }
		}

		public EditMappingData WriteRequestData
		{
			get { return _writeRequestData; }
		}

		public EditMappingData MaskWriteRequestData
		{
			get { return _maskWriteRequestData; }
		}

		public ModbusFunctionType GetSelectedFunctionType
		{
			// A null selection, as before Reload fills the combo, is mapped to the Unknow text, so
			// this never indexes with null; text missing from the map would throw
			// KeyNotFoundException.
			get { return _textToFunctionType[(functionTypeCombo.SelectedItem ?? EvsatroResources.EditRequestForm_Unknow).ToString()]; }
		}

		/// <summary>
		/// Mask-write uses its own panel; every other type, including Read, returns the write
		/// panel.
		/// </summary>
		public EditMappingData GetMappingDataToFillWriteFields
		{
			get
			{
				return GetSelectedFunctionType != ModbusFunctionType.MaskWrite
					? _writeRequestData
					: _maskWriteRequestData;
			}
		}

		public EditMappingData GetMappingDataToFillReadFields
		{
			get { return _readRequestData; }
		}

		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
		public void Reload(ModbusMappingData mapping)
		{
			try
			{
				IConnector connector = mapping.ChildConnector;

				_isReloading = true;
				_readRequestData.Reload(connector);
				_writeRequestData.Reload(connector);
				_maskWriteRequestData.Reload(connector);

				_maskWriteRequestData.IecVariableAddressFieldName = EvsatroResources.EditRequestForm_MaskIecVariables;
				_maskWriteRequestData.DataSizeFieldName = EvsatroResources.EditRequestForm_MaskDataSize;
				_maskWriteRequestData.DataStarAddressFieldName = EvsatroResources.EditRequestForm_MaskDataStartAddress;

				_modbusFuncParam = ParameterHelper.GetConnectorParameter(ParameterModbusFunction, connector);
				var commPeriod = ParameterHelper.GetConnectorParameter(ParameterCommunicationPeriod, connector);
				var diagAddress = ParameterHelper.GetConnectorParameter(ParameterDiagnosticAddress, connector);
				ParameterHelper.GetConnectorParameter(1, connector);
				var slaveAddress = ParameterHelper.GetConnectorParameter(ParameterSlaveAddress, connector);

				var cc = new ControlConfig(toolTip);
				cc.IsForceToVisible = true;

				// The slave address is hidden by default and made visible by SetNumericUpDown only
				// when the connector has that parameter.
				slaveAddessLabel.Visible = false;
				slaveAddressNud.Visible = false;

				if (slaveAddress != null)
				{
					cc.SetNumericUpDown(slaveAddessLabel, slaveAddressNud, slaveAddress);
				}
				cc.SetNumericUpDown(commPeriodLabel, commPeriodNud, commPeriod);
				cc.SetNumericUpDown(commStatusNudLabel, commStatusNud, diagAddress, DiagnosticSize);
				cc.SetToolTipMessage(functionTypeCombo, _modbusFuncParam);
				cc.SetToolTipMessage(functionLabel, _modbusFuncParam);

				var modbusFunction = (ModbusFunction)int.Parse(_modbusFuncParam.Value, NumberStyles.Number, CultureInfo.InvariantCulture);
				_modbusDataType = ModbusHelper.GetDataType((IParameter8)_modbusFuncParam);

				// The combo only offers the function types allowed for the parameter's data type,
				// so the list differs between coils and holding registers.
				functionTypeCombo.BeginUpdate();
				functionTypeCombo.Items.Clear();
				foreach (ModbusFunctionType functionType in ModbusHelper.GetModbusFunctionTypes(_modbusDataType))
				{
					functionTypeCombo.Items.Add(_functionTypeToText[functionType]);
				}
				functionTypeCombo.EndUpdate();

				// Setting the selection raises SelectedIndexChanged, which builds the tab pages;
				// because _isReloading is true, it does not assign new IEC addresses.
				SelectFunctionType(ModbusHelper.GetModbusFunctionType(modbusFunction));
				ModbusFunctionType functionResult = GetSelectedFunctionType;

				// Recording the loaded type lets later selection changes detect a switch between
				// reading and writing.
				_readRequestData.OldModbusFunction = functionResult;
				_writeRequestData.OldModbusFunction = functionResult;
				_maskWriteRequestData.OldModbusFunction = functionResult;
				// Checked only when the stored code is one of the multi-item write functions; the
				// resulting CheckedChanged does no work while reloading.
				useMultipleDataCheck.Checked = modbusFunction == ModbusFunction.WriteHoldingRegisters
								|| modbusFunction == ModbusFunction.ForceMultipleCoils;

				Text = string.Format(CultureInfo.InvariantCulture, EvsatroResources.EditReqiestForm_Title, connector.GetDeviceObject().DeviceInfo.Name, connector.GetDeviceObject().MetaObject.Name);
			}
			finally
			{
				_isReloading = false;
			}
			// One full update after all controls hold their loaded values, so limits and the
			// function label reflect the final selection.
			UpdateControls();
		}

		/// <summary>
		/// Assumes Reload has run on a mapping for the same connector, since _modbusFuncParam comes
		/// from it.
		/// </summary>
		public void Save(ModbusMappingData mapping)
		{
			IConnector connector = mapping.ChildConnector;

			// The function code is written first so the panels save against the current function.
			_modbusFuncParam.Value = GetCurrentFunctionTextValue();

			_readRequestData.Save(connector);
			// Only the write panel or the mask-write panel is saved, never both, since they share
			// the same write parameters.
			GetMappingDataToFillWriteFields.Save(connector);

			// Parameters are fetched again from the connector passed in, then the current control
			// values are copied as invariant-culture strings.
			IParameter6 modbusFunc = ParameterHelper.GetConnectorParameter(ParameterModbusFunction, connector);
			var newCyclicInterval = ParameterHelper.GetConnectorParameter(ParameterCommunicationPeriod, connector);

			IParameter6 diagAddress = ParameterHelper.GetConnectorParameter(ParameterDiagnosticAddress, connector);
			IParameter6 slaveAddress = ParameterHelper.GetConnectorParameter(ParameterSlaveAddress, connector);

			modbusFunc.Value = _modbusFuncParam.Value;
			newCyclicInterval.Value = commPeriodNud.Value.ToString(CultureInfo.InvariantCulture);
			diagAddress.Value = commStatusNud.Value.ToString(CultureInfo.InvariantCulture);
			if (slaveAddress != null)
			{
				slaveAddress.Value = slaveAddressNud.Value.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Tab pages carry a bool Tag, true for the read tab and false for write or mask-write; the
		/// first match is selected and, with no match, the selection stays unchanged.
		/// </summary>
		public void SetActiveTab(bool isRead)
		{
			foreach (TabPage tabPage in readWriteTabcontrol.TabPages)
			{
				if (tabPage.Tag != null && (bool)tabPage.Tag == isRead)
				{
					readWriteTabcontrol.SelectedTab = tabPage;
					return;
				}
			}
		}

		/// <summary>
		/// Only the OK button and function combo are disabled; the other fields stay editable but
		/// nothing can be confirmed.
		/// </summary>
		public void SetReadOnlyForm()
		{
			okButton.Enabled = false;
			functionTypeCombo.Enabled = false;
		}

		/// <summary>
		/// A range of one value, for example Minimum 1 and Maximum 1, leaves nothing to choose, so
		/// the control is disabled.
		/// </summary>
		private static void SetMaximumValue(NumericUpDown nud, decimal maximum)
		{
			nud.Maximum = maximum;
			nud.Enabled = nud.Maximum != nud.Minimum;
		}

		private static void SetMinimumValue(NumericUpDown nud, decimal minimum)
		{
			nud.Minimum = minimum;
			nud.Enabled = nud.Maximum != nud.Minimum;
		}

		/// <summary>
		/// Order matters: UpdateFunction stores the function code that UpdateUseMultipleData and
		/// later logic read from the checkbox and selection.
		/// </summary>
		private void UpdateControls()
		{
			if (!_isReloading)
			{
				UpdateFunction();
				UpdateUseMultipleData();
				UpdateCommStatusUsedRange();
			}
		}

		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
		private void UpdateFunction()
		{
			// Writes the current code into the parameter so its EnumerationValue name and number
			// can be shown, e.g. "<name> (FC 16)" when the code is 16.
			_modbusFuncParam.Value = GetCurrentFunctionTextValue();
			functionLabel.Text = string.Format(CultureInfo.InvariantCulture, "{0} (FC {1})", _modbusFuncParam.EnumerationValue.VisibleName, _modbusFuncParam.Value);

			ModbusFunction modbusFunction = GetCurrentFunction();

			// Single-item writes are looked up as their multi-item counterpart so the size limit
			// comes from the multi-item function.
			if (modbusFunction == ModbusFunction.WriteSingleCoil)
			{
				modbusFunction = ModbusFunction.ForceMultipleCoils;
			}
			else if (modbusFunction == ModbusFunction.WriteSingleHoldingRegister)
			{
				modbusFunction = ModbusFunction.WriteHoldingRegisters;
			}

			ModbusFunctionType funcType = ModbusHelper.GetModbusFunctionType(modbusFunction);
			var maxFuncSize = ModbusHelper.GetMaxDataSizeToRequest(modbusFunction);

			// ReadWrite limits both the read and the write panel with the same maximum.
			if (funcType == ModbusFunctionType.Read || funcType == ModbusFunctionType.ReadWrite)
			{
				SetMaximumValue(_readRequestData.DataSize, maxFuncSize);
			}

			if (funcType == ModbusFunctionType.Write || funcType == ModbusFunctionType.ReadWrite)
			{
				SetMaximumValue(_writeRequestData.DataSize, maxFuncSize);
			}

			if (funcType == ModbusFunctionType.MaskWrite)
			{
				SetMaximumValue(_maskWriteRequestData.DataSize, maxFuncSize);
			}
		}

		private void UpdateUseMultipleData()
		{
			if (!_isChangingUseMultipeData)
			{
				try
				{
					_isChangingUseMultipeData = true;

					ModbusFunction modbusFunction;

					// Only coils and holding registers have a multiple-write variant; for other
					// data types the checkbox is hidden and nothing else changes.
					if (_modbusDataType == ModbusDataType.Coil)
					{
						modbusFunction = ModbusFunction.ForceMultipleCoils;
					}
					else if (_modbusDataType == ModbusDataType.HoldingRegister)
					{
						modbusFunction = ModbusFunction.WriteHoldingRegisters;
					}
					else
					{
						useMultipleDataCheck.Visible = false;
						return;
					}

					useMultipleDataCheck.Visible = true;
					// The checkbox text shows the numeric code of the multi-item function for the
					// current data type.
					useMultipleDataCheck.Text = string.Format(CultureInfo.InvariantCulture, EvsatroResources.EditRequestForm_UseFunction, (int)modbusFunction);

					// For a Write with data size above 1, e.g. 3, the multi-item function is
					// forced by checking and disabling the box; with size 1 the user may choose.
					// Any other function type clears and disables it.
					if (GetSelectedFunctionType == ModbusFunctionType.Write)
					{
						if (_writeRequestData.DataSize.Value > decimal.One)
						{
							useMultipleDataCheck.Enabled = false;
							useMultipleDataCheck.Checked = true;
						}
						else
						{
							useMultipleDataCheck.Enabled = true;
						}
					}
					else
					{
						useMultipleDataCheck.Enabled = false;
						useMultipleDataCheck.Checked = false;
					}
				}
				finally
				{
					_isChangingUseMultipeData = false;
				}
			}
		}

		/// <summary>
		/// The offset is truncated to int and expanded to an address range of DiagnosticSize bytes
		/// for display.
		/// </summary>
		private void UpdateCommStatusUsedRange()
		{
			int aOffset = (int)commStatusNud.Value;
			addressUsedRangeLabel.Text = UsedRange.CreateText(DeviceHelper.MakeDiagAddress(aOffset, DiagnosticSize));
		}

		/// <summary>
		/// The concrete function code depends on three inputs: data type, selected function type
		/// and the multiple-data checkbox.
		/// </summary>
		private ModbusFunction GetCurrentFunction()
		{
			return ModbusHelper.GetModbusFunction(_modbusDataType, GetSelectedFunctionType, useMultipleDataCheck.Checked);
		}

		private string GetCurrentFunctionTextValue()
		{
			return ((int)GetCurrentFunction()).ToString(CultureInfo.InvariantCulture);
		}

		private void SelectFunctionType(ModbusFunctionType funcType)
		{
			functionTypeCombo.SelectedItem = _functionTypeToText[funcType];
		}

		private void UseMultipleData_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		/// <summary>
		/// The OK button reflects only the panels that the selected type uses; for Unknow it is
		/// left as it was.
		/// </summary>
		private void RequestData_HasErrorChange(object sender, EventArgs e)
		{
			switch (GetSelectedFunctionType)
			{
				case ModbusFunctionType.Read:
					okButton.Enabled = !_readRequestData.HasError;
					break;
				case ModbusFunctionType.Write:
					okButton.Enabled = !_writeRequestData.HasError;
					break;
				case ModbusFunctionType.ReadWrite:
					okButton.Enabled = !_readRequestData.HasError && !_writeRequestData.HasError;
					break;
				case ModbusFunctionType.MaskWrite:
					okButton.Enabled = !_maskWriteRequestData.HasError;
					break;
			}
		}

		/// <summary>
		/// Rebuilds the tab pages from scratch on every selection, so a panel appears only for the
		/// types that use it.
		/// </summary>
		private void FunctionCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			ModbusFunctionType funcType = GetSelectedFunctionType;

			readWriteTabcontrol.TabPages.Clear();

			if (funcType == ModbusFunctionType.Read || funcType == ModbusFunctionType.ReadWrite)
			{
				// Outside reload, switching from a write-style type to reading assigns the next
				// free IEC address for reading instead of keeping the previous write variable.
				if (_readRequestData.EditMode && !_isReloading)
				{
					if ((_readRequestData.OldModbusFunction == ModbusFunctionType.Write) ||
						(_readRequestData.OldModbusFunction == ModbusFunctionType.MaskWrite))
					{
						var _mapping = new ModbusMappingData();
						_readRequestData.IecVariableValue = _mapping.GetNextIECAddress(true, _readRequestData.DataType);
						_readRequestData.OldModbusFunction = funcType;
					}
				}

				var tabPage = new TabPage();
				tabPage.Text = EvsatroResources.EditRequestForm_ReadSettings;
				tabPage.Controls.Add(_readRequestData);
				// Tag true marks this as the read tab for SetActiveTab.
				tabPage.Tag = true;
				readWriteTabcontrol.TabPages.Add(tabPage);
			}

			if (funcType == ModbusFunctionType.Write || funcType == ModbusFunctionType.ReadWrite)
			{
				// Change the Iec address only if this was a read a new one
				if (_writeRequestData.EditMode && !_isReloading && (_writeRequestData.OldModbusFunction == ModbusFunctionType.Read))
				{
					var _mapping = new ModbusMappingData();
					_writeRequestData.IecVariableValue = _mapping.GetNextIECAddress(false, _writeRequestData.DataType);
					_writeRequestData.OldModbusFunction = funcType;
				}

				var tabPage = new TabPage();
				tabPage.Text = EvsatroResources.EditRequestForm_WriteSettings;
				tabPage.Controls.Add(_writeRequestData);
				tabPage.Tag = false;
				readWriteTabcontrol.TabPages.Add(tabPage);
			}

			if (funcType == ModbusFunctionType.MaskWrite)
			{
				// Change the Iec address only if this was a read a new one
				if (_maskWriteRequestData.EditMode && !_isReloading && (_maskWriteRequestData.OldModbusFunction == ModbusFunctionType.Read))
				{
					var _mapping = new ModbusMappingData();
					_maskWriteRequestData.IecVariableValue = _mapping.GetNextIECAddress(false, _maskWriteRequestData.DataType);
					_maskWriteRequestData.OldModbusFunction = funcType;
				}

				var tabPage = new TabPage();
				tabPage.Text = EvsatroResources.EditRequestForm_MaskWriteSettings;
				tabPage.Controls.Add(_maskWriteRequestData);
				tabPage.Tag = false;
				readWriteTabcontrol.TabPages.Add(tabPage);
			}

			// The slave address may be 0 only for Write and MaskWrite; other types require at
			// least 1, and SetMinimumValue disables the control if the range collapses.
			if (funcType == ModbusFunctionType.Write || funcType == ModbusFunctionType.MaskWrite)
			{
				SetMinimumValue(slaveAddressNud, decimal.Zero);
			}
			else
			{
				SetMinimumValue(slaveAddressNud, decimal.One);
			}

			// Stores the new type on all three panels so the next change compares against it.
			_readRequestData.OldModbusFunction = funcType;
			_writeRequestData.OldModbusFunction = funcType;
			_maskWriteRequestData.OldModbusFunction = funcType;

			// The UI culture comes either from the OS or from the configured startup culture.
			CultureInfo uiActiveCulture = ComponentManager.Singleton.SameStartupCultureAsOS
				? CultureInfo.CurrentUICulture
				: ComponentManager.Singleton.SpecificStartupCulture;
			string portuguese = "pt";

			// Portuguese mask-write labels need a layout 134 pixels wider, e.g. a form width of
			// 763 instead of 629; every other case uses the standard sizes.
			if (uiActiveCulture.TwoLetterISOLanguageName == portuguese && funcType == ModbusFunctionType.MaskWrite)
			{
				Size = new Size(763, 348);
				mainLayout.Size = new Size(739, 324);
				componentsLayout.Size = new Size(733, 274);
				buttonsLayout.Size = new Size(578, 38);
				readWriteTabcontrol.Size = new Size(509, 268);
			}
			else
			{
				Size = new Size(629, 348);
				mainLayout.Size = new Size(605, 324);
				componentsLayout.Size = new Size(599, 274);
				buttonsLayout.Size = new Size(444, 38);
				readWriteTabcontrol.Size = new Size(375, 268);
			}

			// Refreshes limits and the checkbox, then recomputes the OK button state for the new
			// set of visible panels.
			UpdateControls();
			RequestData_HasErrorChange(this, null);
			functionTypeCombo.Focus();
		}

		private void WriteDataSize_ValueChanged(object sender, EventArgs e)
		{
			// A single item cannot use the multi-item function, so the box is cleared;
			// UpdateControls then decides whether it is enabled.
			if (_writeRequestData.DataSize.Value == 1)
			{
				useMultipleDataCheck.Checked = false;
			}

			UpdateControls();
		}

		private void CommStatusNud_ValueChanged(object sender, EventArgs e)
		{
			UpdateCommStatusUsedRange();
		}

		/// <summary>
		/// Disposes the container that owns the tooltip, then the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the left function group in rows: combo, label and checkbox in rows 0 to 2,
		/// slave address in rows 4 and 5, communication period in 6 and 7, diagnostic address and
		/// its used range in 8 to 10; the tab control sits to the right.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(EditRequestForm));
			TableLayoutPanel functionLayout = new TableLayoutPanel();
			functionTypeCombo = new ComboBox();
			functionLabel = new Label();
			useMultipleDataCheck = new CheckBox();
			commPeriodLabel = new Label();
			commPeriodNud = new Controls.NumericUpDownExtended();
			commStatusNudLabel = new Label();
			commStatusNud = new Controls.NumericUpDownExtended();
			addressUsedRangeLabel = new Label();
			slaveAddessLabel = new Label();
			slaveAddressNud = new Controls.NumericUpDownExtended();
			mainLayout = new TableLayoutPanel();
			optionsLayout = new FlowLayoutPanel();
			componentsLayout = new TableLayoutPanel();
			functionGroup = new GroupBox();
			readWriteTabcontrol = new TabControl();
			buttonsLayout = new FlowLayoutPanel();
			cancelButton = new Button();
			okButton = new Button();
			toolTip = new ToolTip(components);
			functionLayout.SuspendLayout();
			((ISupportInitialize)commPeriodNud).BeginInit();
			((ISupportInitialize)commStatusNud).BeginInit();
			((ISupportInitialize)slaveAddressNud).BeginInit();
			mainLayout.SuspendLayout();
			componentsLayout.SuspendLayout();
			functionGroup.SuspendLayout();
			buttonsLayout.SuspendLayout();
			SuspendLayout();
			// 
			// functionLayout
			// 
			resources.ApplyResources(functionLayout, "functionLayout");
			functionLayout.Controls.Add(functionTypeCombo, 0, 0);
			functionLayout.Controls.Add(functionLabel, 0, 1);
			functionLayout.Controls.Add(useMultipleDataCheck, 0, 2);
			functionLayout.Controls.Add(commPeriodLabel, 0, 6);
			functionLayout.Controls.Add(commPeriodNud, 0, 7);
			functionLayout.Controls.Add(commStatusNudLabel, 0, 8);
			functionLayout.Controls.Add(commStatusNud, 0, 9);
			functionLayout.Controls.Add(addressUsedRangeLabel, 0, 10);
			functionLayout.Controls.Add(slaveAddessLabel, 0, 4);
			functionLayout.Controls.Add(slaveAddressNud, 0, 5);
			functionLayout.Name = "functionLayout";
			// 
			// functionTypeCombo
			// 
			resources.ApplyResources(functionTypeCombo, "functionTypeCombo");
			functionTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			functionTypeCombo.Name = "functionTypeCombo";
			functionTypeCombo.SelectedIndexChanged += FunctionCombo_SelectedIndexChanged;
			// 
			// functionLabel
			// 
			resources.ApplyResources(functionLabel, "functionLabel");
			functionLabel.MinimumSize = new System.Drawing.Size(200, 0);
			functionLabel.Name = "functionLabel";
			// 
			// useMultipleDataCheck
			// 
			resources.ApplyResources(useMultipleDataCheck, "useMultipleDataCheck");
			useMultipleDataCheck.Name = "useMultipleDataCheck";
			useMultipleDataCheck.UseVisualStyleBackColor = true;
			useMultipleDataCheck.CheckedChanged += UseMultipleData_CheckedChanged;
			// 
			// commPeriodLabel
			// 
			resources.ApplyResources(commPeriodLabel, "commPeriodLabel");
			commPeriodLabel.Name = "commPeriodLabel";
			// 
			// commPeriodNud
			// 
			resources.ApplyResources(commPeriodNud, "commPeriodNud");
			commPeriodNud.Name = "commPeriodNud";
			// 
			// commStatusNudLabel
			// 
			resources.ApplyResources(commStatusNudLabel, "commStatusNudLabel");
			commStatusNudLabel.Name = "commStatusNudLabel";
			// 
			// commStatusNud
			// 
			resources.ApplyResources(commStatusNud, "commStatusNud");
			commStatusNud.Name = "commStatusNud";
			commStatusNud.ValueChanged += CommStatusNud_ValueChanged;
			// 
			// addressUsedRangeLabel
			// 
			resources.ApplyResources(addressUsedRangeLabel, "addressUsedRangeLabel");
			addressUsedRangeLabel.Name = "addressUsedRangeLabel";
			// 
			// slaveAddessLabel
			// 
			resources.ApplyResources(slaveAddessLabel, "slaveAddessLabel");
			slaveAddessLabel.Name = "slaveAddessLabel";
			// 
			// slaveAddressNud
			// 
			resources.ApplyResources(slaveAddressNud, "slaveAddressNud");
			slaveAddressNud.Name = "slaveAddressNud";
			// 
			// mainLayout
			// 
			resources.ApplyResources(mainLayout, "mainLayout");
			mainLayout.Controls.Add(optionsLayout, 0, 1);
			mainLayout.Controls.Add(componentsLayout, 0, 0);
			mainLayout.Controls.Add(buttonsLayout, 1, 1);
			mainLayout.Name = "mainLayout";
			// 
			// optionsLayout
			// 
			resources.ApplyResources(optionsLayout, "optionsLayout");
			optionsLayout.Name = "optionsLayout";
			// 
			// componentsLayout
			// 
			resources.ApplyResources(componentsLayout, "componentsLayout");
			mainLayout.SetColumnSpan(componentsLayout, 2);
			componentsLayout.Controls.Add(functionGroup, 0, 0);
			componentsLayout.Controls.Add(readWriteTabcontrol, 1, 0);
			componentsLayout.Name = "componentsLayout";
			// 
			// functionGroup
			// 
			resources.ApplyResources(functionGroup, "functionGroup");
			functionGroup.Controls.Add(functionLayout);
			functionGroup.Name = "functionGroup";
			functionGroup.TabStop = false;
			// 
			// readWriteTabcontrol
			// 
			resources.ApplyResources(readWriteTabcontrol, "readWriteTabcontrol");
			readWriteTabcontrol.Name = "readWriteTabcontrol";
			readWriteTabcontrol.SelectedIndex = 0;
			// 
			// buttonsLayout
			// 
			resources.ApplyResources(buttonsLayout, "buttonsLayout");
			buttonsLayout.Controls.Add(cancelButton);
			buttonsLayout.Controls.Add(okButton);
			buttonsLayout.Name = "buttonsLayout";
			// 
			// cancelButton
			// 
			resources.ApplyResources(cancelButton, "cancelButton");
			cancelButton.CausesValidation = false;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Name = "cancelButton";
			cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			resources.ApplyResources(okButton, "okButton");
			okButton.DialogResult = DialogResult.OK;
			okButton.Name = "okButton";
			okButton.UseVisualStyleBackColor = true;
			// 
			// EditRequestForm
			// 
			AcceptButton = okButton;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = cancelButton;
			Controls.Add(mainLayout);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "EditRequestForm";
			ShowInTaskbar = false;
			functionLayout.ResumeLayout(false);
			functionLayout.PerformLayout();
			((ISupportInitialize)commPeriodNud).EndInit();
			((ISupportInitialize)commStatusNud).EndInit();
			((ISupportInitialize)slaveAddressNud).EndInit();
			mainLayout.ResumeLayout(false);
			mainLayout.PerformLayout();
			componentsLayout.ResumeLayout(false);
			componentsLayout.PerformLayout();
			functionGroup.ResumeLayout(false);
			functionGroup.PerformLayout();
			buttonsLayout.ResumeLayout(false);
			buttonsLayout.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		private IContainer components;
		private TableLayoutPanel mainLayout;
		private TableLayoutPanel componentsLayout;
		private GroupBox functionGroup;
		private TabControl readWriteTabcontrol;
		private ToolTip toolTip;
		private Label functionLabel;
		private CheckBox useMultipleDataCheck;
		private Label commPeriodLabel;
		private Controls.NumericUpDownExtended commPeriodNud;
		private Label commStatusNudLabel;
		private Controls.NumericUpDownExtended commStatusNud;
		private Label addressUsedRangeLabel;
		private FlowLayoutPanel optionsLayout;
		private FlowLayoutPanel buttonsLayout;
		private Button cancelButton;
		private Button okButton;
		private Label slaveAddessLabel;
		private Controls.NumericUpDownExtended slaveAddressNud;
		/// <summary>
		/// Public, unlike the other designer controls, so code outside the form can reach the
		/// function selection combo.
		/// </summary>
		public ComboBox functionTypeCombo;
	}
}
