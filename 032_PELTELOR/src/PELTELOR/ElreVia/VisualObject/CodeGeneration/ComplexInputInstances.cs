/*
 * Allocates array slots for complex-input function block instances during code generation and
 * builds the expressions that index them. AddInstance groups requests by input FB name and
 * implementation name. Each group gets one generated array variable, and each request gets the
 * next free index. AddInstance also records which slot belongs to each element identification and
 * implementation name, so CreateInstanceAccess can look it up later; that lookup must follow the
 * matching AddInstance. Declarations turns each group into one VAR_INPUT array sized to the
 * highest index handed out.
 */
using System.Diagnostics;
using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	internal class ComplexInputInstances
	{
		/// <summary>
		/// Pair of strings used as a dictionary key; equality and hashing compare both parts
		/// ordinally, while ordering compares the two strings concatenated.
		/// </summary>
		class Key : IComparable<Key>
		{
			private readonly string _st1;
			private readonly string _st2;
			public Key(string st1, string st2)
			{
				Debug.Assert(st1 != null, "st1 != null");
				Debug.Assert(st2 != null, "st2 != null");
				_st1 = st1;
				_st2 = st2;
			}

			public string String1
			{
				get { return _st1; }
			}

			public string String2
			{
				get { return _st2; }
			}

			public override int GetHashCode()
			{
				return _st1.GetHashCode() ^ _st2.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				Key other = obj as Key;
				if (other == null)
					return false;
				return other._st1 == this._st1 && other._st2 == this._st2;
			}


			public int CompareTo(Key other)
			{
				// Culture-sensitive comparison of the concatenations; it only decides the order in
				// which Declarations emits the arrays.
				return string.Compare(_st1 + _st2, other._st1 + other._st2);
			}
		}

		private readonly CodeGenContext _context;

		internal ComplexInputInstances(CodeGenContext context)
		{
			Debug.Assert(context != null, "context != null");
			_context = context;
		}

		public IExpression AddInstance(IVisualElem elem, string inputFbName, IComplexInput input)
		{
			const string VariablePrefix = "GEN_CI";
			KeyValuePair<string, int> value;
			Key dictKey = new Key(inputFbName, input.ImplementationName);
			// The pair of FB name and implementation name selects the array; a repeated pair
			// reuses it with the next index, so a third call for the same pair yields index 2.
			if (_dictArrayDecls.TryGetValue(dictKey, out value))
			{
				// array with this type is already declared (may be several fb instance)
				value = new KeyValuePair<string, int>(value.Key, value.Value + 1);
				// KeyValuePair is immutable, so the incremented pair has to be written back into
				// the dictionary.
				_dictArrayDecls[dictKey] = value;
			}
			else
			{
				// declare array for this type
				string name = _context.IdentifierGenerator.GetUniqueVariableName(inputFbName, VariablePrefix);
				// The first instance of a group takes index 0 in a new uniquely named array built
				// from the GEN_CI prefix.
				value = new KeyValuePair<string, int>(name, 0);
				_dictArrayDecls.Add(dictKey, value);
			}
			// initialize value to receive after all arrays have been declared
			_elemIdentAndComplInput2AccessExpression[new Key(elem.Identification.ToString(), input.ImplementationName)] = value;

			// return as string, since access expression (IExpression) does not exist yet...
			return CreateInstanceAccess(null, value.Key, value.Value);
		}

		internal IExpression CreateInstanceAccess(IExpression parentInstance, Guid elemIdent, string inputImplName)
		{
			//the FBBaseRel and FbBaseAbs instances from the visu project are casted into inputFb type,
			//that's why the code for "input.ImplementationName" has to be used here, instead of "elem.GetType().Name"
			Key dictKey = new Key(elemIdent.ToString(), inputImplName);
			// Only a debug assertion guards this; in release a missing pair throws
			// KeyNotFoundException from the indexer below. The key string has to match
			// elem.Identification.ToString() as used in AddInstance.
			Debug.Assert(this._elemIdentAndComplInput2AccessExpression.ContainsKey(dictKey), "_elemIdentAndComplInput2AccessExpression.ContainsKey(key)");
			KeyValuePair<string, int> value = _elemIdentAndComplInput2AccessExpression[dictKey];

			return CreateInstanceAccess(parentInstance, value.Key, value.Value);
		}

		private IExpression CreateInstanceAccess(IExpression optParent, string arrayVar, int index)
		{
			Debug.Assert(arrayVar != null, "arrayVar != null");
			IVariableExpression2 var = _context.LMHelp.CreateVarExpr(arrayVar);
			IExpression param = var;
			if (optParent != null)
			{
				// With a parent, the array is reached as a component of that parent before it is
				// indexed.
				param = _context.LMHelp.Builder.CreateCompoAccessExpression(null, optParent, var);
			}
			return _context.LMHelp.Builder.CreateIndexAccessExpression(null, param, _context.LMHelp.Builder.CreateLiteralExpression(null, (long)index));
		}

		private Dictionary<Key, KeyValuePair<string, int>> _dictArrayDecls = new Dictionary<Key, KeyValuePair<string, int>>();
		private Dictionary<Key, KeyValuePair<string, int>> _elemIdentAndComplInput2AccessExpression = new Dictionary<Key, KeyValuePair<string, int>>();
	
		internal IEnumerable<VarInfo> Declarations
		{
			get
			{
				List<VarInfo> retval = new List<VarInfo>();

				// The entries are copied and sorted so the declaration order does not depend on
				// dictionary enumeration order.
				List<KeyValuePair<Key, KeyValuePair<string, int>>> sortedVars = new List<KeyValuePair<Key, KeyValuePair<string, int>>>(this._dictArrayDecls);
				sortedVars.Sort(CompareEntriesByKey);

				foreach (KeyValuePair<Key, KeyValuePair<string, int>> pair in sortedVars)
				{
					VarInfo v = VarInfo.Create();
					v.name = pair.Value.Key;
					v.vartype = Operator.VarInput;
					// The upper bound is the last index handed out, so three instances of one
					// group give ARRAY[0..2] OF the implementation name.
					v.type = string.Format("ARRAY[0..{0}] OF {1}",pair.Value.Value, pair.Key.String2);
					retval.Add(v);
				}

				return retval;
			}
		}
	

		#region IComparer<KeyValuePair<string,string>> Members
		private int CompareEntriesByKey(KeyValuePair<Key, KeyValuePair<string, int>> left,
			KeyValuePair<Key, KeyValuePair<string, int>> right)
		{
			return left.Key.CompareTo(right.Key);
		}
		#endregion
	}
}
