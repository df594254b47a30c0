/*
 * Collects blob-init expressions per element, grouped by (type id, structure type). Each group
 * becomes one constant array indexed by element number, with gaps filled by empty structure
 * initializers. Callers set CurrentElementNumber and then call AddBlobInitForCurrentElement, with
 * element numbers rising within each group. GetVariableDeclaration then finishes each group, which
 * produces its array initializer. GenerateAssignment emits per-iteration statements that point the
 * element info at each group's array entry and call ElementInfo. Both methods walk the groups in
 * the same sorted order and derive the same array names. A separate case-insensitive set records
 * type names to ignore.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Reporting;
using PELTELOR.ElreVia.VisualElem;
using System.Diagnostics;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration {

	class VisuBlobInitInitialization {
		CodeGenContext _context;
		int _iCurElemNr;

		Dictionary<BlobInitInfo, BlobCode> _dictBlobInit2Code = new Dictionary<BlobInitInfo,BlobCode>();
		/// <summary>
		/// Used as a set; the values are always null.
		/// </summary>
		Dictionary<string, object> _dictTypesToIgnore = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
	
		internal VisuBlobInitInitialization(CodeGenContext context)
		{
			Debug.Assert(context != null, "context != null");
			_context = context;
		}

		internal int CurrentElementNumber
		{
			get
			{
				return _iCurElemNr;
			}
			set
			{
				_iCurElemNr = value;
			}
		}

		internal bool Empty
		{
			get
			{
				return _dictBlobInit2Code.Count == 0;
			}
		}

		internal void AddBlobInitForCurrentElement(VisuBlobInitCodeBuilder builder)
		{
			Debug.Assert(builder != null, "builder != null");
			// Builders with equal TypeId and StructureType share one BlobCode, and therefore one
			// array.
			BlobInitInfo key = new BlobInitInfo(builder.TypeId, builder.StructureType);

			BlobCode bc;
			if (! _dictBlobInit2Code.TryGetValue(key, out bc)) {
				bc = new BlobCode(_context.LMHelp);
				_dictBlobInit2Code.Add(key, bc);
			}

			Debug.Assert(bc != null, "bc != null");
			bc.Append(builder.ElementInitResult, _iCurElemNr);
		}

		internal IEnumerable<VarInfo> GetVariableDeclaration()
		{
			// Every array spans all flat elements, 0..iCount-1, whichever elements contributed to
			// it.
			int iCount = _context.AllElementsFlat.Count;
			foreach (KeyValuePair<BlobInitInfo, BlobCode> kvp in SortedBlobInit2Code) {
				BlobCode bc = kvp.Value;
				// Finish runs during enumeration, so a group's InitializationValue is set only
				// once the enumeration reaches that group.
				bc.Finish(iCount);

				VarInfo var = VarInfo.Create(DeriveArrayName(kvp.Key.TypeId, kvp.Key.Type), 
					string.Format("ARRAY[0..{0}] OF {1}", iCount - 1, kvp.Key.Type));
				var.AddAttribute(CompileAttributes.ATTRIBUTE_BLOBINITCONST);
				// The online-change attribute is added only from compiler version 3.5.3.40.
				if (CompilerVersions.GE_V35_3_40)
				{
					var.AddAttribute(CompileAttributes.ATTRIBUTE_BLOBINITCONST_ONLINECHANGESUPPORT);
				}
				var.AddAttribute(CompileAttributes.ATTRIBUTE_INIT_ON_ONLCHANGE);
				var.vartype = Operator.varConst;
				var.InitValueExpr = bc.InitializationValue;
				yield return var;
			}
		}

		/// <summary>
		/// Builds one array initializer, in which each entry must land at its element's index.
		/// </summary>
		class BlobCode {
			IArrayInitialization _result;
			LanguageModelHelper _lmHelp;

			/// <summary>
			/// Holds the last element number written; -1 means nothing has been written yet.
			/// </summary>
			int _iCurElemNr = -1;
			List<IExpression> _inits = new List<IExpression>();

			public BlobCode(LanguageModelHelper lmHelp)
			{
				Debug.Assert(lmHelp != null, "lmHelp != null");
				_lmHelp = lmHelp;
			}

			public void Append(IExpression initExpr, int iElemNr)
			{
				Debug.Assert(initExpr != null, "initExpr != null");
				// Gaps are filled with one repeated entry. Starting at -1, appending element 3
				// gives iCount 3, so one 3-fold empty entry covers 0..2, followed by the
				// expression. A later element 4 adds no gap.
				int iCount = iElemNr - _iCurElemNr - 1;
				if (iCount > 0)
				{
					AppendEmptyInitializations(iCount);
				}
				_inits.Add(initExpr);
				_iCurElemNr = iElemNr;
			}

			public void Finish(int iElemCount)
			{
				// Pads the end the same way. With the last element at 4 and iElemCount 10, one
				// 5-fold empty entry covers elements 5..9.
				int iCount = iElemCount - _iCurElemNr - 1;
				if (iCount > 0)
				{
					AppendEmptyInitializations(iCount);
				}

				_result = _lmHelp.Builder.CreateArrayInitialisation(null, _inits);
			}

			public IArrayInitialization InitializationValue
			{
				get
				{
					return _result;
				}
			}

			private void AppendEmptyInitializations(int iCount)
			{
				IExpression emptyStruct = _lmHelp.Builder.CreateStructureInitialisation(null, new List<IAssignmentExpression>());
				_inits.Add(_lmHelp.Builder.CreateMultipleIndexInitialisation(null,
					_lmHelp.Builder.CreateLiteralExpression(null, iCount),
					emptyStruct));
			}

		}

		/// <summary>
		/// Groups are equal when both the type id and the type string match.
		/// </summary>
		class BlobInitInfo : IComparable<BlobInitInfo>
		{
			int _typeid;
			string _stType;
	
			public BlobInitInfo(int type, string stType)
			{
				_typeid = type;
				_stType = stType;
			}

			public int TypeId
			{
				get
				{
					return _typeid;
				}
			}

			public string Type
			{
				get
				{
					return _stType;
				}
			}

			public override int GetHashCode()
			{
				return _typeid ^ _stType.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				if (! (obj is BlobInitInfo)) {
					return false;
				}

				BlobInitInfo other = (BlobInitInfo) obj;
				return _typeid == other._typeid
					&& _stType == other._stType;
			}

			public int CompareTo(BlobInitInfo other)
			{
				if (other == null) {
					return 1;
				}
				// Sorts by the type string followed by the id text, so ("T", 12) compares as
				// "T12", using culture-sensitive string.CompareTo.
				return CompareString.CompareTo(other.CompareString);
			}

			string CompareString
			{
				get
				{
					return _stType + _typeid.ToString();
				}
			}
		}

		internal IStatement GenerateAssignment(IExpression itfArray, IExpression loopVar,
			IExpression elemInfoVar, int iLoopOffset, out IStatement invariantStmt)
		{
			ISequenceStatement2 sequence = _context.LMHelp.CreateSequenceStatement();
			IExpression infoExpr = LMBuilder.CreateCompoAccessExpression(null, LMHelp.Duplicate(elemInfoVar),
				LMHelp.CreateVarExpr("iRequestedInfo"));
			// Setting iRequestedInfo is returned separately rather than added to the sequence, so
			// the caller decides where it goes.
			invariantStmt = LMBuilder.CreateAssignmentStatement(null, infoExpr,
				LMHelp.CreateObjectExpression(_context.Identifiers.ElementInfoIdentifiers.AssignInitValues));

			foreach (KeyValuePair<BlobInitInfo, BlobCode> keyValue in SortedBlobInit2Code)
			{
				BlobInitInfo bii = keyValue.Key;
				// For each group, dwParam1 receives the type id and dwParam2 receives the address
				// of that group's array entry at loopVar.
				IExpression blobIdExpr = LMBuilder.CreateCompoAccessExpression(null, LMHelp.Duplicate(elemInfoVar),
					LMHelp.CreateVarExpr("dwParam1"));
				IStatement setBlobIdStmt = LMBuilder.CreateAssignmentStatement(null, blobIdExpr,
					LMBuilder.CreateLiteralExpression(null, bii.TypeId));
				sequence.AddStatement(setBlobIdStmt);

				IExpression dataExpr = LMBuilder.CreateCompoAccessExpression(null, LMHelp.Duplicate(elemInfoVar),
					LMHelp.CreateVarExpr("dwParam2"));
				IExpression addrExpr = LMBuilder.CreateIndexAccessExpression(null, LMHelp.CreateVarExpr(DeriveArrayName(bii.TypeId, bii.Type)),
					LMHelp.Duplicate(loopVar));
				IStatement setAddrStmt = LMHelp.CreateAddressAssignStatment(dataExpr, addrExpr, false);
				sequence.AddStatement(setAddrStmt);

				IExpression loopIndex;
				// The blob array is indexed by loopVar alone, while the interface array is indexed
				// by loopVar plus iLoopOffset.
				if (iLoopOffset == 0)
				{
					loopIndex = LMHelp.Duplicate(loopVar);
				}
				else
				{
					loopIndex = LMBuilder.CreateOperatorExpression(null, Operator.Plus,
						LMHelp.Duplicate(loopVar),
						LMBuilder.CreateLiteralExpression(null, iLoopOffset)
						);
				}
				IExpression staticInfo = LMBuilder.CreateIndexAccessExpression(null, LMHelp.Duplicate(itfArray),
					loopIndex);
				IExpression refInfo = LMBuilder.CreateOperatorExpression(null, Operator.Referencing, LMHelp.Duplicate(elemInfoVar));
				sequence.AddStatement(LMHelp.CreateMethodCallStatement(staticInfo, "ElementInfo",refInfo)); 

			}

			return sequence;
		}

		internal void AddIgnoreType(string stType)
		{
			if (stType == null) throw new System.ArgumentNullException("stType");
			// Keys compare case-insensitively, and adding the same name twice is harmless.
			_dictTypesToIgnore[stType] = null;
		}

		internal bool IsToIgnore(string stType)
		{
			if (stType == null) throw new System.ArgumentNullException("stType");
			return _dictTypesToIgnore.ContainsKey(stType);
		}

		internal void RemoveIgnoreType(string stType)
		{
			if (stType == null) throw new System.ArgumentNullException("stType");
			// Removing a name that is not present does nothing.
			_dictTypesToIgnore.Remove(stType);
		}

		private string DeriveArrayName(int typeId, string stType)
		{
			// Dots become underscores, so type id 5 with type "A.B" gives "__blobinit_5_A_B".
			return string.Format("__blobinit_{0}_{1}", typeId, stType.Replace('.', '_'));
		}

		private IEnumerable<KeyValuePair<BlobInitInfo, BlobCode>> SortedBlobInit2Code
		{
			get 
			{
				// help needed for backwards compatibility for visualization
				// (which stores array indexes in objectpool)
				List<KeyValuePair<BlobInitInfo, BlobCode>> allEntries =
				    new List<KeyValuePair<BlobInitInfo, BlobCode>>(_dictBlobInit2Code);
				// Sorting by BlobInitInfo.CompareTo gives an order that does not depend on
				// insertion order, and GetVariableDeclaration and GenerateAssignment both use it.
				allEntries.Sort(delegate(KeyValuePair<BlobInitInfo, BlobCode> left,
					KeyValuePair<BlobInitInfo, BlobCode> right) 
				{
					return left.Key.CompareTo(right.Key);
				});
				return allEntries;
			}
		}

		private LanguageModelHelper LMHelp
		{
			get
			{
				return _context.LMHelp;
		}
		}
		private ILanguageModelBuilder3 LMBuilder
		{
			get
			{
				return LMHelp.Builder;
			}
		}
	}

}
