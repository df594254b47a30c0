using System;
using System.Collections.Generic;
using System.Globalization;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Written from its callers (CodeGenerationVisu, FindDynamicInstancesVisitor's instance list,
	/// the error helper): the complex elements (tables, traces, trends, charts, alarm tables) of one
	/// visualisation. Fill finds each element's type nodes that name an initializer (the attribute
	/// ComplexElementInitProvider holds its TypeGuid, the node's value is the data handed to it),
	/// creates the initializer and gives it the name of the function block it writes; PutCode adds
	/// those blocks and their ElementCall methods to the language model. An initializer that is not
	/// installed is an error of the visualisation.
	/// </summary>
	internal class ComplexElementInitialization : ComplexElementInitialization_Base
	{
		/// <summary>The method of the written block that the element calls.</summary>
		internal const string ElementCallMethod = "ElementCall";

		private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();
		private readonly List<Entry> _orderedEntries = new List<Entry>();
		private readonly List<KeyValuePair<string, long>> _errorTexts = new List<KeyValuePair<string, long>>();

		private class Entry
		{
			internal IComplexElementInitializationProvider Provider;
			internal string FbName;
		}

		/// <summary>Finds the visualisation's complex elements and hands each initializer its data.</summary>
		internal void Fill(CodeGenContext context)
		{
			_entries.Clear();
			_orderedEntries.Clear();
			_errorTexts.Clear();
			if (context.AllElementsFlat == null || context.DescriptionTrees == null)
			{
				return;
			}

			string stVisuName = context.VisualObject.MetaObject.Name;
			foreach (FlatVisualElementEntry entry in context.AllElementsFlat)
			{
				IVisualElem elem = entry.Element;
				ITypeNodeTree tree = context.DescriptionTrees.GetTypeNodeTree(elem.Identification);
				if (tree == null)
				{
					continue;
				}

				ITypeNode[] nodes = Utilities.FindTypeNodesByAttribute(tree, Attributes.ComplexElementInitProvider);
				if (nodes == null)
				{
					continue;
				}

				long lPosition = VisualSourcePosition.GetCompilePositionForElement(entry.ElementIndexOrID).Position;
				foreach (ITypeNode node in nodes)
				{
					string stGuid = node.Attributes.GetAttributeValue(Attributes.ComplexElementInitProvider);
					Guid typeGuid;
					IComplexElementInitializationProvider provider = null;
					if (Guid.TryParse(stGuid, out typeGuid))
					{
						provider = APEnvironment.CreateComplexElementInitializationProvider(typeGuid);
					}

					if (provider == null)
					{
						_errorTexts.Add(new KeyValuePair<string, long>(string.Format(Strings.VisuElemNotInstalled_Pattern, stGuid), lPosition));
						continue;
					}

					string stFbName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", stVisuName, elem.InstanceName, node.CRCIdNumber & 0xFFFFFFFFL);
					IComplexElementInitializationProvider2 provider2 = provider as IComplexElementInitializationProvider2;
					if (provider2 != null)
					{
						provider2.SetSourcePosition(lPosition);
					}
					provider.Initialize(context.VisualObject.MetaObject, elem, node.Value, stFbName, true);

					Entry e = new Entry { Provider = provider, FbName = stFbName };
					_entries[Key(elem, node)] = e;
					_orderedEntries.Add(e);
				}
			}
		}

		/// <summary>The function block written for the element's node, or null where it has none.</summary>
		public override string GetFbName(IVisualElem elem, ITypeNode typeNode)
		{
			Entry e;
			return _entries.TryGetValue(Key(elem, typeNode), out e) ? e.FbName : null;
		}

		/// <summary>The variables the initializers' code uses.</summary>
		internal IEnumerable<string> GetUsedVariables(VisualObject visualObject)
		{
			List<string> used = new List<string>();
			foreach (Entry e in _orderedEntries)
			{
				IComplexElementVariableListProvider varProvider = e.Provider as IComplexElementVariableListProvider;
				if (varProvider != null && varProvider.VariableList != null)
				{
					used.AddRange(varProvider.VariableList);
				}
			}
			return used;
		}

		/// <summary>Whether an initializer could not be found.</summary>
		internal bool HasErrors
		{
			get { return _errorTexts.Count > 0; }
		}

		/// <summary>One compile error per initializer that could not be found, at its element.</summary>
		internal IStatement ErrorStatements(LanguageModelHelper lmHelp)
		{
			ISequenceStatement2 seq = lmHelp.CreateSequenceStatement();
			foreach (KeyValuePair<string, long> error in _errorTexts)
			{
				seq.AddStatement(lmHelp.CreateMessageStatement(error.Key, Severity.Error, error.Value, true));
			}
			return seq;
		}

		/// <summary>Adds each initializer's function block and its ElementCall method to the language model.</summary>
		internal void PutCode(CodeGenContext context)
		{
			ILanguageModelBuilder3 builder = context.LMHelp.Builder;
			foreach (Entry e in _orderedEntries)
			{
				Guid fbGuid = Guid.NewGuid();
				ILMPOU fb = builder.CreatePou(e.FbName, fbGuid);
				fb.Interface = builder.ParseInterfaceSnippet(e.Provider.GenerateInitFbDeclaration(), true);
				fb.Body = builder.CreateSequenceStatement(null);
				context.LMHelp.LanguageModel.AddPou(fb);

				ILMPOU method = builder.CreatePou(ElementCallMethod, Guid.NewGuid());
				method.ParentObjectGuid = fbGuid;
				method.Interface = builder.ParseInterfaceSnippet(e.Provider.GenerateInitFbInitializeDeclaration(ElementCallMethod, true), true);
				method.Body = builder.ParseSTSnippet(e.Provider.GenerateInitFbInitializeImplementation(ElementCallMethod, true), true);
				context.LMHelp.LanguageModel.AddPou(method);
			}
		}

		private static string Key(IVisualElem elem, ITypeNode node)
		{
			return elem.Identification.ToString() + "/" + node.CRCIdNumber.ToString(CultureInfo.InvariantCulture);
		}
	}
}
