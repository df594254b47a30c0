/*
 * A WPF value converter that shows expansion-cable enum values as localized text and maps the text
 * back. Both directions use one description lookup, so they stay consistent.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CodeBase.Enuns;
using Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Strings;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage;

public class ExpansionCableConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is ExpansionCableInfoEnum expansionCableValue)
        {
            return GetLocalizedDescription(expansionCableValue);
        }

        // A value that is not an enum falls back to its ToString, and null stays null.
        return value?.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string stringValue)
        {
            // Descriptions are compared exactly against the current localized strings; if two
            // values shared a description, the first in enum order would win.
            foreach (ExpansionCableInfoEnum enumValue in Enum.GetValues(typeof(ExpansionCableInfoEnum)))
            {
                if (GetLocalizedDescription(enumValue) == stringValue)
                {
                    return enumValue;
                }
            }
        }

        // Input that is not a string, or text matching no description, becomes Custom.
        return ExpansionCableInfoEnum.Custom;
    }

    private static string GetLocalizedDescription(ExpansionCableInfoEnum value)
    {
        // Enum members without a localized string show their member name.
        return value switch
        {
            ExpansionCableInfoEnum.NX9202 => Strings.Strings.RackPage_ExpansionCable_NX9202,
            ExpansionCableInfoEnum.NX9205 => Strings.Strings.RackPage_ExpansionCable_NX9205,
            ExpansionCableInfoEnum.NX9210 => Strings.Strings.RackPage_ExpansionCable_NX9210,
            ExpansionCableInfoEnum.Custom => Strings.Strings.RackPage_ExpansionCable_Custom,
            _ => value.ToString()
        };
    }
}
