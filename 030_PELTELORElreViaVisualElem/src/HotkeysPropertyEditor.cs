using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Die Editor-Factory für die Hotkeys-Eigenschaften des Visual Elements.
	/// </summary>
	public class HotkeysPropertyEditorFactory : IPropertyViewEditorFactory 
	{
		private IEnumerable<InputHelpComboBoxTreeTableViewEditorData> _autoCompleteData;
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="autoCompleteData">Die Supporteten Hotkeys, die im AutoComplete-Menü angezeigt werden.</param>
		public HotkeysPropertyEditorFactory(IEnumerable<InputHelpComboBoxTreeTableViewEditorData> autoCompleteData)
		{
			_autoCompleteData = autoCompleteData;
		}

		#region IPropertyViewEditorFactory Members

		/// <summary/>
		public IPropertyViewEditor CreatePropertyViewEditor(Guid guid) 
		{
			return new HotkeysPropertyEditor(_autoCompleteData);
		}

		#endregion
	}
	
	/// <summary>
	/// Editor der Hotkeys des VisualElements.
	/// </summary>
	public class HotkeysPropertyEditor : IPropertyViewEditor3
	{		
		private InputHelpComboBoxTreeTableViewEditor _edBase;
		private IEnumerable<InputHelpComboBoxTreeTableViewEditorData> _autoCompleteData;
			
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="autoCompleteData">Die Supporteten Hotkeys, die im AutoComplete-Menü angezeigt werden.</param>
		public HotkeysPropertyEditor(IEnumerable<InputHelpComboBoxTreeTableViewEditorData> autoCompleteData)
		{
			// The same autocomplete data feeds both this editor and the inner combo editor.
			_edBase = new HotkeysInputHelpComboBoxTreeTableViewEditor(autoCompleteData);
			_autoCompleteData = autoCompleteData;
		}

		#region IPropertyViewEditor Members

		public object AcceptEdit(IPropertyViewNodeDescription nodeDescription, Control control) 
		{
			// The inner editor does not use the node, so null is passed here.
			return _edBase.AcceptEdit(null, control);
		}

		public Control BeginEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, char cImmediate, ref bool bEditComplete) 
		{
			if(null == nodeDescription)
				throw new ArgumentNullException("nodeDescription");
				
			return _edBase.BeginEdit(nodeDescription.Value, nodeDescription.Bounds, nodeDescription.BackColor, nodeDescription.ForeColor, nodeDescription.Font, nColumnIndex, cImmediate, ref bEditComplete);
		}

		public bool OneClickEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex)
		{			
			return _edBase.OneClickEdit(null,nColumnIndex);
		}
		
		/// <summary>
		/// Implementierung von <see cref="IPropertyViewEditor2.PerformButtonClick"/>.
		/// </summary>
		/// <remarks>
		/// Wird eine <see cref="ComboBox"/> übergeben, wird diese durch eine <see cref="ListBox"/> ersetzt.
		/// Die Items der ComboBox werden in die ListBox übernommen.
		/// Der Eigenschaftendialog wechselt per Doppelklick oder <see cref="Keys.Enter"/> in den Edit-Modus. Der Editor ist als <see cref="IPropertyViewEditor2"/> implementiert, deshalb 
		/// wird die <see cref="PerformButtonClick"/>-Methode aufgerufen. Standardmäßig wird anschließend die ComboBox wieder aktiv, deshalb ist es erforderlich auch ein Mausklick
		/// auf den DropDown-Pfeil hier zu verarbeiten. <see cref="IsTextEditable"/> liefert jedoch <code>true</code>, wenn Doppelklick oder <see cref="Keys.Enter"/> ausgelöst
		/// wird, deshalb soll die ComboBox standardmäßig editierbar sein; deshalb wird statt der ComboBox einen ListBox übergeben, die hier einmalig gefüllt wird.
		/// </remarks>
		/// <param name="owner">Der Owner, (hier: der <b>PropertyView</b>,für ein mögliches Drawing einer separaten Form.</param>
		/// <param name="control">Das zurzeit bearbeitete <see cref="Control"/>, hier ist dies der <see cref="InputHelpComboBox"/>.</param>
		/// <returns>In der View wird die Listbox sichtbar, sobald ein Mausclick auf dem DropDown-Pfeil erfolgt.</returns>
		public Control PerformButtonClick(IWin32Window owner, Control control)
		{
			if(control is ComboBox)
			{
				ComboBox combo = (ComboBox)control;
				ListBox list = new ListBox();
				list.BackColor = combo.BackColor;
				// The list is placed one pixel below the combo and takes the combo's drop-down
				// width and height.
				list.Bounds = new System.Drawing.Rectangle(combo.Left, combo.Bottom+1, combo.DropDownWidth, combo.DropDownHeight);
				list.Font = combo.Font;
				list.ForeColor = combo.ForeColor;
				list.IntegralHeight = true;
				foreach(object item in combo.Items)
				{
					list.Items.Add(item);
				}
				
				// Tag auf ComboBox, um die SelectedIndex zu propagieren !
				list.Tag = combo;
				list.SelectedValueChanged += new System.EventHandler(OnListBoxSelectedValueChanged);
				return list;
			}
			
			// kein Tooltip oder Dropdown in der View
			return control;								
		}
		private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
		{
			ListBox list = (ListBox)sender;
			((ComboBox)list.Tag).SelectedIndex = list.SelectedIndex;
		}
		
		public bool IsTextEditable(Control control)
		{
			return true;
		}

		public string ConvertToString(Control control) 
		{
			return control.Text;
		}

		public void ConvertFromString(string stText, Control control) 
		{
			control.Text = stText;
		}
		
		public void SetPositionOffset(long lPositionOffset, Control control)
		{
			// nothing to do here
		}
		
		public long GetPositionOffset(Control control)
		{
			// A value of -1 means this editor has no position offset.
			return -1;
		}

		#endregion
	}
	
	internal class HotkeysInputHelpComboBoxTreeTableViewEditor : InputHelpComboBoxTreeTableViewEditor
	{
		public HotkeysInputHelpComboBoxTreeTableViewEditor(IEnumerable<InputHelpComboBoxTreeTableViewEditorData> autoCompleteData) : base(autoCompleteData)
		{
		}
		
		/// <summary>
		/// Empty input returns an empty string without validation, which clears the hotkey. Other
		/// input goes to the name checker, which receives true as its second argument.
		/// </summary>
		public override object AcceptEdit(TreeTableViewNode node, Control control)
		{
			string stHotkey = (string)base.AcceptEdit(node, control);
			if(string.IsNullOrEmpty(stHotkey))
				return string.Empty;

			// Hotkey-Eingabe prüfen
			APEnvironment.CreateHotkeysNameChecker().Check(stHotkey, true);
			return stHotkey;
		}
	}
}
