using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor.Print
{
	/// <summary>
	/// The print painter of a visualisation (written from its caller, the compound visual editor, which makes one for the
	/// host's print job); it holds the visualisation to print.
	/// </summary>
	internal class VisualPrintPainter : IPrintPainter
	{
		private readonly IVisualObject _visualObject;

		public VisualPrintPainter(IVisualObject visualObject)
		{
			_visualObject = visualObject;
		}
	}
}
