namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
	/// <summary>
	/// What the runtime asks a trace element's generated call for (the call parameter's call
	/// type); the trend's own calls follow these (15 is the trend's variable visibility too).
	/// </summary>
	internal enum ElmCallOperation
	{
		Initialize = 0,
		Update = 1,
		ResetTrigger = 2,
		Start = 3,
		Stop = 4,
		Save = 5,
		Load = 6,
		GetVarName = 7,
		GetVarValue = 8,
		GetItfMeasurer = 9,
		GetMinMaxTimestamps = 10,
		GetTooltip = 11,
		SetActiveYAxis = 12,
		SetStyleColors = 13,
		GetActivateDB = 14,
		GetIsVariableVisible = 15
	}
}
