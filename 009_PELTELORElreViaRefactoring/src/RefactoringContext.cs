using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.STObject;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// What the focused element offers to a refactoring command.
	/// </summary>
	public enum RefactoringContextType
	{
		None,
		Variable,
		Object,
		Property,
		Signature,
		Unknown,
		VisuVariable,
		Visualization
	}

	/// <summary>
	/// Implemented by the views and editors whose focused element can be refactored: they tell which variable or
	/// object is selected.
	/// </summary>
	public interface IRefactoringCommandContext
	{
		RefactoringContextType GetRefactoringContext(out Guid objectGuid, out string stName);
	}

	/// <summary>
	/// The refactoring service of the plug-in, as the dependency bag holds it: it hands on the text helper and
	/// performs an operation at its references in the ST POUs of a project.
	/// </summary>
	[TypeGuid("{5C2E8F3A-7B41-4D8E-9A06-1F3B72C4D9E5}")]
	[SystemInterface("PELTELOR.ElreVia.Refactoring.IRefactoringService")]
	public class RefactoringService : IRefactoringService
	{
		private readonly RefactoringHelper _helper = new RefactoringHelper();

		public IRefactoringHelper Helper => _helper;

		public IRefactoringFactories Factories { get; } = new RefactoringFactories();

		public event EventHandler<RefactoringExecutionEventArgs> RefactoringPerforming;

		/// <summary>
		/// Changes copies of the declaration and implementation texts that hold references, last reference first so
		/// the earlier positions stay valid, while the source project is watched; then the objects take the changed
		/// texts. True if any text changed.
		/// </summary>
		public bool Perform(int nProjectHandle, IRefactoringOperation operation, IList<ICrossReferenceNode> references)
		{
			// the object, whether the change is in its declaration (else in its body), and the changed text
			List<Tuple<Guid, bool, ITextDocument2>> changes = new List<Tuple<Guid, bool, ITextDocument2>>();
			using (new SourceProjectLock(nProjectHandle))
			{
				RefactoringPerforming?.Invoke(this, new RefactoringExecutionEventArgs(operation));
				foreach (IMetaObject mo in ((IObjectManager8)APEnvironment.ObjectMgr).GetAllObjects(nProjectHandle))
				{
					IPOUObject pou = mo.Object as IPOUObject;
					if (pou == null)
						continue;
					foreach (bool bInterface in new[] { true, false })
					{
						ITextDocument document = TextDocument(pou, bInterface);
						if (document == null)
							continue;
						List<ICrossReferenceNode> nodes = references.Where(n => n.AccessInfo.Position.ObjectGuid == mo.ObjectGuid)
							.Select(n => new { Node = n, Line = document.FindLineById(n.Position) }).Where(n => n.Line >= 0)
							.OrderByDescending(n => n.Line).ThenByDescending(n => n.Node.PositionOffset).Select(n => n.Node).ToList();
						if (nodes.Count == 0)
							continue;
						ITextDocument2 copy = APEnvironment.CreateTextDocument();
						CopyText(document, copy);
						if (_helper.PerformStandardOperationForTextDocument(null, _helper.CreateCrossRefCollection(nodes, operation), mo.ObjectGuid, copy))
							changes.Add(Tuple.Create(mo.ObjectGuid, bInterface, copy));
					}
				}
			}
			foreach (Tuple<Guid, bool, ITextDocument2> change in changes)
			{
				IMetaObject mo = ((IObjectManager8)APEnvironment.ObjectMgr).GetObjectToModify(nProjectHandle, change.Item1);
				CopyText(change.Item3, (ITextDocument2)TextDocument((IPOUObject)mo.Object, change.Item2));
				((IObjectManager8)APEnvironment.ObjectMgr).SetObject(mo, true, null);
			}
			return changes.Count > 0;
		}

		/// <summary>The POU's declaration or body text; null when it is no text.</summary>
		private static ITextDocument TextDocument(IPOUObject pou, bool bInterface)
		{
			return bInterface ? (pou.Interface as ITextVarDeclObject)?.TextDocument : (pou.Implementation as ISTImplementationObject)?.TextDocument;
		}

		/// <summary>The text with the ids of its lines.</summary>
		private static void CopyText(ITextDocument source, ITextDocument2 target)
		{
			target.Text = source.Text;
			for (int i = 0; i < source.LineCount; i++)
				target.SetLineId(i, source.GetLineId(i));
		}
	}
}
