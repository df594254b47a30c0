namespace PELTELOR.ElreVia.VisualEditor
{
	using System;
	using PELTELOR.ElreVia.Core.Messages;

	/// <summary>
	/// A message of the visual editor: the visualisation's message, given severity first.
	/// </summary>
	internal class VisualMessage : VisualObject.VisualMessage
	{
		public VisualMessage(Severity severity, string stText)
			: this(severity, stText, Guid.Empty, -1)
		{
		}

		public VisualMessage(Severity severity, string stText, Guid gdObject, int nProjectHandle)
			: base(gdObject, nProjectHandle, stText, severity)
		{
		}
	}
}
