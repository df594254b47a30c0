/*
 * Gives each frame element a consecutive index in a global INT array and produces what that array
 * needs: its declaration, statements that fill each slot, and access expressions for single
 * frames. Every element must go through AddElement before the other members are used, because they
 * all read the same frame-to-index map. GetInitializationCode fills slot i with the result of the
 * library's maximal-elements function for the frame at index i, converted from DWORD to INT.
 * GetMaxElementCount returns that slot for a registered frame and the literal 1 for any other
 * element.
 */
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using System.Diagnostics;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{

	class FramesMaximalElementCounterHelp
	{
		string _varName;
		LanguageModelHelper _lmHelp;

		/// <summary>
		/// Maps each frame to its slot index. Indexes run 0..Count-1 with no gaps, in the order the
		/// frames were added.
		/// </summary>
		Dictionary<IVisualElem, int> _dictCalculatedFrames = new Dictionary<IVisualElem, int>();

		internal FramesMaximalElementCounterHelp(string varName, LanguageModelHelper lmHelp)
		{
			if (varName == null) throw new System.ArgumentNullException("varName");
			Debug.Assert(lmHelp != null, "lmHelp != null");
			_varName = varName;
			_lmHelp = lmHelp;
		}

		internal void AddElement(IVisualElem elem)
		{
			Debug.Assert(elem != null, "elem != null");
			// Elements that are not frames are ignored. Adding the same frame twice throws,
			// because Dictionary.Add rejects duplicate keys.
			if (elem.IsFrame)
			{
				_dictCalculatedFrames.Add(elem, _dictCalculatedFrames.Count);
			}
		}

		public IStatement GetInitializationCode(ILibraryIdentifiers idents, ElementInstanceNameHelper instanceNames)
		{
			Debug.Assert(idents != null, "idents != null");
			Debug.Assert(instanceNames != null, "instanceNames != null");

			// The map is inverted so that the loop below can write the slots in index order.
			// Because the indexes are dense, dictId2Elem[i] is always present.
			Dictionary<int, IVisualElem> dictId2Elem = new Dictionary<int, IVisualElem>();
			foreach (KeyValuePair<IVisualElem, int> kvp in _dictCalculatedFrames)
			{
				dictId2Elem.Add(kvp.Value, kvp.Key);
			}

			ISequenceStatement2 retVal = _lmHelp.CreateSequenceStatement();

			for (int i = 0; i < _dictCalculatedFrames.Count; i++)
			{
				IExpression varExpr = instanceNames.GetArrayInstanceNameExpr(dictId2Elem[i].InstanceName);
				IExpression fctCallExpr = _lmHelp.CreateFunctionCallExpression(idents.Visu_FctGetMaximalElements, varExpr);
				IExpression upcast = _lmHelp.Builder.CreateConversionExpression(null, TypeClass.DWord, TypeClass.Int, fctCallExpr);

				IExpression varAccess = _lmHelp.CreateLiteralArrayAccess(_varName, i);

				retVal.AddStatement(_lmHelp.Builder.CreateAssignmentStatement(null, varAccess, upcast));
			}

			return retVal;
		}

		public IExpression GetMaxElementCount(IVisualElem elem)
		{
			Debug.Assert(elem != null, "elem != null");

			int iId;
			if (_dictCalculatedFrames.TryGetValue(elem, out iId))
			{
				return _lmHelp.CreateLiteralArrayAccess(_varName, iId);
			}
			else
			{
				return _lmHelp.Value_1_Literal;
			}
		}

		public bool Necessary()
		{
			return _dictCalculatedFrames.Count > 0;
		}

		internal VarInfo GetDeclaration()
		{
			VarInfo varFrameMaxElemCount = VarInfo.Create();
			varFrameMaxElemCount.vartype = Operator.varGlobalInit;
			// The upper bound is Count - 1, so three frames give "ARRAY[0..2] OF INT".
			varFrameMaxElemCount.type = string.Format("ARRAY[0..{0}] OF INT", _dictCalculatedFrames.Count - 1);
			varFrameMaxElemCount.name = _varName;
			return varFrameMaxElemCount;
		}

	}

}
