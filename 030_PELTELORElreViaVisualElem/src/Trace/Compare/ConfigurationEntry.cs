/*
 * Names each configuration setting that can be told apart when trace configurations are compared.
 * It covers record settings such as task, trigger and condition, per-variable graph, line and
 * warning settings, axis settings such as range, grid and tick marks, and background settings.
 * Undefined is the default value 0.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare
{
	public enum ConfigurationEntry
	{
		Undefined,
		Comment,
		TaskName,
		TriggerEnabled,
		TriggerVariable,
		TriggerLevel,
		TriggerEdge,
		PostTriggerSamples,
		Condition,
		EveryNCycles,
		Autostart,
		Microseconds,
		AdditionalRuntimeBufferForNMilliseconds,
		VariableName,
		GraphColor,
		GraphStyleColor,
		PointType,
		LineType,
		MaxWarningArea,
		ActivateMaxWarning,
		MaxColor,
		MaxStyleColor,
		MinWarningArea,
		ActivateMinWarning,
		MinColor,
		MinStyleColor,
		VisibilityVariableName,
		LineStyle,
		LineWidth,
		Mode,
		MinVal,
		MaxVal,
		Range,
		DrawDescription,
		Description,
		Color,
		Font,
		DrawGrid,
		GridColor,
		TickMarkFixedSpacing,
		TickMarkFixedDistance,
		TickMarkFixedSubdivisions,
		GridStyleColor,
		StyleFont,
		BgColor,
		UseBgColor,
		BgStyleColor,
		DrawBackground,
		TrendVariableSettingVisibilityValue
	}
}
