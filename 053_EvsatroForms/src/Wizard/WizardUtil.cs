/*
 * Helpers for wizard pages whose combo boxes list implementation-language factories: filling the
 * list from the plug-in cache, choosing an entry by guid, toggling visibility and collecting the
 * chosen factory for each program.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.ImplementationObject;
using IWizardObject = CodeBase.Customization.IWizardObject;

namespace Evsatro.Forms.Wizard
{
	internal static class WizardUtil
	{
		public static void AddProgramToList(System.Collections.Generic.Dictionary<IWizardObject, IImplementationObjectFactory> programs,
			IWizardObject program, ComboBox comboBox)
		{
			var factoryEntry = comboBox.SelectedItem as ImplObjectFactoryEntry;

			// Tag holds the visibility set by SetControlsVisibility, and a null Tag counts as
			// visible, so a hidden combo adds nothing. Dictionary.Add throws if the program is
			// already a key.
			if (((comboBox.Tag != null) ? (bool) comboBox.Tag : true) &&
				(factoryEntry != null) &&
				(factoryEntry.Factory != null))
			{
				programs.Add(program, factoryEntry.Factory);
			}
		}

		public static void SetControlsVisibility(bool isVisible, Label label, ComboBox comboBox)
		{
			label.Visible = isVisible;
			comboBox.Visible = isVisible;
			// The visibility is also recorded in Tag because AddProgramToList reads it from there.
			comboBox.Tag = isVisible;
		}

		public static void SetControlsEnabled(bool isEnabled, ComboBox comboBox)
		{
			comboBox.Enabled = isEnabled;
		}

		public static void SelectLanguageComboBoxValue(ComboBox comboBox, Guid value)
		{
			if (comboBox.Items.Count > 0)
			{
				var selected = false;
				for (var i = 0; i < comboBox.Items.Count; i++)
				{
					if ((comboBox.Items[i] as ImplObjectFactoryEntry).FactoryGuid.Equals(value))
					{
						selected = true;
						comboBox.SelectedIndex = i;
						break;
					}
				}

				if (!selected)
				{
					// Falls back to the first entry when no factory guid matches; an empty list is
					// left with no selection.
					comboBox.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Fills a combo with the implementation languages the host has, one entry per factory.
		/// </summary>
		public static void FillHostLanguages(ComboBox comboBox)
		{
			// Each factory guid is instantiated, and entries whose instance is null are dropped;
			// the query runs when AddRange enumerates it.
			var factories = _3S.ElreVia.Core.Components.ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IImplementationObjectFactory).FullName)
				.Select(guid => new ImplObjectFactoryEntry(guid, _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IImplementationObjectFactory>(guid)))
				.Where(entry => entry.Factory != null);
			comboBox.Items.Clear();
			comboBox.Items.AddRange(factories.Cast<object>().ToArray());
		}
	}
}
