using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Places the element instances of a visualisation in arrays, one array per element type, and
	/// gives for an element's instance name the array entry that stands for it.
	/// </summary>
	internal class ElementInstanceNameHelper : IInstanceNameHelper
	{
		private readonly LanguageModelHelper _lmHelp;
		/// <summary>Instance name (IEC names ignore case) to its array and index.</summary>
		private readonly Dictionary<string, KeyValuePair<string, int>> _entries = new Dictionary<string, KeyValuePair<string, int>>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, int> _countPerArray = new Dictionary<string, int>();
		/// <summary>Array name to the element type its entries are.</summary>
		private readonly Dictionary<string, string> _typePerArray = new Dictionary<string, string>();

		internal ElementInstanceNameHelper(LanguageModelHelper lmHelp, FlatVisualElementList elements)
		{
			if (lmHelp == null)
				throw new ArgumentNullException("lmHelp");
			if (elements == null)
				throw new ArgumentNullException("elements");
			_lmHelp = lmHelp;
			// Indices follow the flat element order, counted per element type from 0.
			foreach (IVisualElem elem in elements.FlatElements)
			{
				string arrayName = elem.TypeName + "_Instances";
				int index;
				_countPerArray.TryGetValue(arrayName, out index);
				_countPerArray[arrayName] = index + 1;
				_typePerArray[arrayName] = elem.TypeName;
				if (_entries.ContainsKey(elem.InstanceName))
					_errorMessages.Add(_lmHelp.CreateMessageStatement(string.Format(Strings.DuplicateElementInstanceName_Error, elem.InstanceName), PELTELOR.ElreVia.Core.Messages.Severity.Error, true));
				_entries[elem.InstanceName] = new KeyValuePair<string, int>(arrayName, index);
			}
		}

		/// <summary>The array entry of the instance, as an expression.</summary>
		internal IExpression GetArrayInstanceNameExpr(string instanceName)
		{
			KeyValuePair<string, int> entry = _entries[instanceName];
			return _lmHelp.CreateLiteralArrayAccess(entry.Key, entry.Value);
		}

		/// <summary>Declares the instance arrays in the block, one per element type, in the order first met.</summary>
		internal void AddDeclarations(FunctionBlock fb)
		{
			foreach (KeyValuePair<string, int> array in _countPerArray)
				fb.DeclareVariable(VarInfo.Create(array.Key, string.Format("ARRAY[0..{0}] OF {1}", array.Value - 1, _typePerArray[array.Key])));
		}

		/// <summary>The array entry of the instance, as text (Type_Instances[i]); a name that is no element's stays as it is.</summary>
		public string GetArrayInstanceName(string instanceName)
		{
			KeyValuePair<string, int> entry;
			if (!_entries.TryGetValue(instanceName, out entry))
				return instanceName;
			return string.Format("{0}[{1}]", entry.Key, entry.Value);
		}

		/// <summary>Whether two elements have the same instance name.</summary>
		internal bool HasErrors
		{
			get { return _errorMessages.Count > 0; }
		}

		/// <summary>The compile errors of the instance names used twice, one per repeat.</summary>
		internal IEnumerable<IStatement> ErrorMessages
		{
			get { return _errorMessages; }
		}

		private readonly List<IStatement> _errorMessages = new List<IStatement>();
	}
}
