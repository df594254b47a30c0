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

		public event EventHandler<RefactoringExecutionEventArgs> RefactoringPerforming;

		/// <summary>
		/// Changes copies of the declaration and implementation texts that hold references, last reference first so
		/// the earlier positions stay valid, while the source project is watched; then the objects take the changed
		/// texts. True if any text changed.
		/// </summary>
		public bool Perform(int nProjectHandle, IRefactoringOperation operation, IList<ICrossReferenceNode> references)
		{
			List<Tuple<Guid, ITextDocument, ITextDocument2>> changes = new List<Tuple<Guid, ITextDocument, ITextDocument2>>();
			using (new SourceProjectLock(nProjectHandle))
			{
				RefactoringPerforming?.Invoke(this, new RefactoringExecutionEventArgs(operation));
				foreach (IMetaObject mo in ((IObjectManager8)APEnvironment.ObjectMgr).GetAllObjects(nProjectHandle))
				{
					IPOUObject pou = mo.Object as IPOUObject;
					if (pou == null)
						continue;
					foreach (ITextDocument document in new[] { (pou.Interface as ITextVarDeclObject)?.TextDocument, (pou.Implementation as ISTImplementationObject)?.TextDocument })
					{
						List<ICrossReferenceNode> nodes = references.Where(n => document != null && n.AccessInfo.Position.ObjectGuid == mo.ObjectGuid && document.FindLineById(n.Position) >= 0)
							.OrderByDescending(n => document.FindLineById(n.Position)).ThenByDescending(n => n.PositionOffset).ToList();
						if (nodes.Count == 0)
							continue;
						ITextDocument2 copy = APEnvironment.CreateTextDocument();
						CopyText(document, copy);
						if (_helper.PerformStandardOperationForTextDocument(null, _helper.CreateCrossRefCollection(nodes, operation), mo.ObjectGuid, copy))
							changes.Add(Tuple.Create(mo.ObjectGuid, document, copy));
					}
				}
			}
			foreach (Tuple<Guid, ITextDocument, ITextDocument2> change in changes)
			{
				IMetaObject mo = ((IObjectManager8)APEnvironment.ObjectMgr).GetObjectToModify(nProjectHandle, change.Item1);
				CopyText(change.Item3, (ITextDocument2)change.Item2);
				((IObjectManager8)APEnvironment.ObjectMgr).SetObject(mo, true, null);
			}
			return changes.Count > 0;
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
