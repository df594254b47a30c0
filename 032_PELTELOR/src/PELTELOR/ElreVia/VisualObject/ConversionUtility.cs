namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Handed to each ILanguageModelConverter to convert the generated language model of a
	/// visualisation loaded from an older version.
	/// </summary>
	internal class ConversionUtility
	{
	}
}
