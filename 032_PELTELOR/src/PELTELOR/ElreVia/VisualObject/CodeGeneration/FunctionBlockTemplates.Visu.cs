using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	// Written from its callers: the visualisation's code generation (CodeGenerationVisu and its parts), which
	// creates the visualisation block (a dialog's block for a dialog visualisation) from the template, finds
	// each method by its name, reads its inputs in their order (GetNthInputArgument, MethodInputArguments:
	// Paint hands them on to the elements' Paint) and assigns the result under the method's name; and the
	// user management's generation, which removes the access methods a visualisation does not need.
	internal static partial class FunctionBlockTemplates
	{
		private const string ClientDataType = "POINTER TO VisuElems.VisuStructClientData";

		/// <summary>
		/// The visualisation block: named by the caller, implementing the library's visualisation
		/// interface, with one method per template method (see VisuMethods), each taking the language
		/// model id the description holds for it (a new one where it has none yet, which the
		/// description then keeps). The parent id, the version and the last flag are not read: no
		/// caller says what they change in the block.
		/// </summary>
		internal static FunctionBlock CreateVisuFb(ILanguageModelBuilder builder, string stName, GenericFbDescription description, Guid objectGuid, Guid parentGuid, MajorLanguageModelVersion version, bool bReserved)
		{
			return CreateVisuFb(builder, stName, description, objectGuid, "VisuElems.IVisualization", VisuMethods(false));
		}

		/// <summary>The block of a dialog visualisation: the visualisation block's methods and the dialog's (interface, instance, result).</summary>
		internal static FunctionBlock CreateVisuDialogFb(ILanguageModelBuilder builder, string stName, GenericFbDescription description, Guid objectGuid, Guid parentGuid, MajorLanguageModelVersion version)
		{
			return CreateVisuFb(builder, stName, description, objectGuid, "VisuElems.IVisualisationDialog", VisuMethods(true));
		}

		private static FunctionBlock CreateVisuFb(ILanguageModelBuilder builder, string stName, GenericFbDescription description, Guid objectGuid, string stInterface, IEnumerable<Method> methods)
		{
			if (description == null)
				throw new ArgumentNullException("description");

			FunctionBlock fb = new FunctionBlock(stName);
			// A description without an id of its own gives the block the object's id, as the delayed block has.
			fb.LanguageModelGuid = description.FbGuid != Guid.Empty ? description.FbGuid : objectGuid;
			fb.AddInterface(builder.CreateVariableExpression(null, stInterface));
			foreach (Method method in methods)
			{
				object guid = description.Methods[method.Name];
				if (!(guid is Guid))
				{
					guid = Guid.NewGuid();
					description.AddMethod(method.Name, (Guid)guid);
				}
				method.LanguageModelGuid = (Guid)guid;
				fb.AddMethod(method);
			}
			return fb;
		}

		/// <summary>The template methods of the visualisation block, in the template's order; the dialog's come last.</summary>
		private static IEnumerable<Method> VisuMethods(bool bDialog)
		{
			yield return VisuMethod("Initialize", "BOOL", "itfParent", "VisuElems.IVisualization");
			yield return VisuMethod("Update", null);
			yield return VisuMethod("SetStaticState", null);
			yield return VisuMethod("GetSurroundingRect", "VisuElems.VisuStructRect");
			yield return VisuMethod("Paint", null, "pClientData", ClientDataType);
			yield return VisuMethod("GetUpdateRects", null, "iIndex", "INT");
			yield return VisuMethod("SetClientData", null, "pClientData", ClientDataType);
			yield return VisuMethod("HandleInput", "BOOL", "pInput", "POINTER TO VisuElems.VisuStructInput");
			yield return VisuMethod("GetSize", "VisuElems.VisuStructPoint");
			yield return VisuMethod("ElementInfo", null, "pInfo", "POINTER TO VisuElems.Visu_StructElementInfo");
			yield return WithCount(VisuMethod("GetElementArray", "POINTER TO VisuElems.IVisualElement"));
			yield return WithCount(VisuMethod("GetElementIdArray", "POINTER TO DINT"));
			yield return VisuMethod("GetTranslator", "VisuElems.IVisuTextTranslator");
			yield return VisuMethod("SetVisuFlagsInternal", null, "Param1", "DWORD", "Param2", "DWORD");
			yield return VisuMethod("GetName", "STRING", "xWithNamespace", "BOOL");
			yield return VisuMethod("GetNamespace", "POINTER TO STRING");
			yield return VisuMethod("FB_Reinit", "BOOL");
			yield return VisuMethod("GetInitializeVersion", "UDINT");
			yield return VisuMethod("FB_Exit", "BOOL", "bInCopyCode", "BOOL");
			yield return VisuMethod("IsAntialiasingInactive", "BOOL", "diElemNr", "DINT", "iIndex", "INT");
			yield return VisuMethod("HasInputAccess", "BOOL", "diParentElemID", "DINT", "diElemNr", "DINT");
			yield return VisuMethod("HasVisibilityAccess", "BOOL", "diParentElemID", "DINT", "diElemNr", "DINT");
			yield return VisuMethod("HasInputAccessIntern", "BOOL", "diParentElemID", "DINT", "diElemNr", "DINT", "dwUserGroupID", "BYTE");
			yield return VisuMethod("HasVisibilityAccessIntern", "BOOL", "diParentElemID", "DINT", "diElemNr", "DINT", "dwUserGroupID", "BYTE");
			yield return VisuMethod("GetLocalUsergroup", "DWORD", "dwUserGroupID", "DWORD");
			if (bDialog)
			{
				yield return VisuMethod("GetDialogInterface", "BOOL", "pInterface", "POINTER TO BYTE");
				yield return VisuMethod("SetDialogInterface", "BOOL", "pInterface", "POINTER TO BYTE");
				yield return VisuMethod("GetDialogInterfaceSize", "UDINT");
				yield return VisuMethod("GetInstance", "POINTER TO BYTE");
				yield return VisuMethod("GetResult", "VisuElems.Visu_DialogResult");
				yield return VisuMethod("SetResult", null, "result", "VisuElems.Visu_DialogResult");
			}
		}

		/// <summary>A template method: its name, its return type (null: none), then its inputs as name and type pairs.</summary>
		private static Method VisuMethod(string stName, string stReturnType, params string[] inputs)
		{
			Method method = new Method(stName, stReturnType);
			for (int i = 0; i + 1 < inputs.Length; i += 2)
			{
				VarInfo vi = VarInfo.Create(inputs[i], inputs[i + 1]);
				vi.vartype = Operator.VarInput;
				method.DeclareVariable(vi);
			}
			return method;
		}

		/// <summary>An array getter also hands back the array's element count (nElementCount).</summary>
		private static Method WithCount(Method method)
		{
			VarInfo vi = VarInfo.Create("nElementCount", "INT");
			vi.vartype = Operator.VarInOut;
			method.DeclareVariable(vi);
			return method;
		}
	}
}
