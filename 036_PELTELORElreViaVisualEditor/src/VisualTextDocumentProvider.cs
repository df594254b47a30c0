using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The interface text of a visualisation object, which the compound visual editor's interface tab edits (written
	/// from its callers: the compound editor hands it to the IEC text editor and reads the interface through it).
	/// </summary>
	internal class VisualTextDocumentProvider : ITextDocumentProvider
	{
		public ITextDocument GetTextDocument(IObject obj)
		{
			IVisualObject visualObject = obj as IVisualObject;
			if (visualObject == null)
				throw new ArgumentException("Wrong type.");
			return visualObject.Interface;
		}
	}
}
