using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	// Written from its callers: the inputs block's generator (CodeGenerationInputs), which creates the
	// block from the template, forwards the template methods' parameters to complex inputs and calls
	// the base block's Initialize with the parent visualisation; and the visual object, which gives
	// every template method a language model id when it is loaded.
	internal static partial class FunctionBlockTemplates
	{
		/// <summary>
		/// The inputs block of a visualisation: a block named by the caller, with one method per
		/// template method, each taking the language model id the description holds for it (a new
		/// one where the description has none yet, which the description then keeps).
		/// </summary>
		internal static FunctionBlock CreateVisuInputsFb(ILanguageModelBuilder builder, string stName, GenericFbDescription description, Guid objectGuid, Guid parentGuid, MajorLanguageModelVersion version)
		{
			if (description == null)
				throw new ArgumentNullException("description");

			FunctionBlock fb = new FunctionBlock(stName);
			fb.LanguageModelGuid = description.FbGuid;
			foreach (string stMethod in GetAllInputMethodNames())
			{
				Method method = InputHandlingTemplate.GetMethod(stMethod);
				object guid = description.Methods[stMethod];
				if (!(guid is Guid))
				{
					guid = Guid.NewGuid();
					description.AddMethod(stMethod, (Guid)guid);
				}
				method.LanguageModelGuid = (Guid)guid;
				fb.AddMethod(method);
			}
			return fb;
		}

		/// <summary>The names of the inputs block's methods, in the template's order.</summary>
		internal static IEnumerable<string> GetAllInputMethodNames()
		{
			foreach (string[] entry in InputHandlingTemplate.MethodTable)
				yield return entry[0];
		}

		internal static partial class InputHandlingTemplate
		{
			/// <summary>The parameter of Initialize: the visualisation block the inputs block belongs to.</summary>
			internal const string ParentVisuParamVar = "pParentVisu";

			/// <summary>The parameter holding a complex input's owning element: the element the event is for.</summary>
			internal const string OwningElemVar = ElemNrVar;

			/// <summary>The client the event comes from.</summary>
			private const string ClientDataVar = "pClientData";

			/// <summary>Method name, return type (empty: none), then its inputs as name and type pairs.</summary>
			internal static readonly string[][] MethodTable = new string[][]
			{
				new string[] { "Initialize", "", ParentVisuParamVar, "POINTER TO BYTE" },
				new string[] { "GetElementInfo", "DWORD", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData" },
				new string[] { "EXECUTEMOUSEDOWN", "", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData" },
				new string[] { "EXECUTEMOUSEUP", "", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData" },
				new string[] { "EXECUTEMOUSEMOVE", "", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData" },
				new string[] { "EXECUTEMOUSEENTER", "", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData" },
				new string[] { "EXECUTEMOUSELEAVE", "", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData" },
				new string[] { "EXECUTEKEYDOWN", "", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData", KeyCodeParamVar, "DWORD", KeyModifiersParamVar, "DWORD" },
				new string[] { "EXECUTEKEYUP", "", ElemNrVar, "INT", ClientDataVar, "POINTER TO VisuElems.VisuStructClientData", KeyCodeParamVar, "DWORD", KeyModifiersParamVar, "DWORD" },
			};

			/// <summary>A new copy of the template method of that name (with its inputs), or null.</summary>
			internal static Method GetMethod(string stName)
			{
				foreach (string[] entry in MethodTable)
				{
					if (string.Equals(entry[0], stName, StringComparison.OrdinalIgnoreCase))
					{
						Method method = new Method(entry[0], entry[1].Length == 0 ? null : entry[1]);
						for (int i = 2; i + 1 < entry.Length; i += 2)
						{
							VarInfo vi = VarInfo.Create(entry[i], entry[i + 1]);
							vi.vartype = Operator.VarInput;
							method.DeclareVariable(vi);
						}
						return method;
					}
				}
				return null;
			}
		}
	}
}
