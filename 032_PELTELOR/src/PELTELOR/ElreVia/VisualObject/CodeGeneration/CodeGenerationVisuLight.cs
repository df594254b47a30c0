using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The code generation of a visualisation for a target with the reduced ("light") set of elements,
	/// or checked against that set: written from its caller, the visual object's full language model.
	/// Each element the light set lacks, and each member of a supported element the target does not
	/// support, fails the global checks (as the project's event watcher finds them on insertion); the
	/// code is then generated as for any target, so the errors go into the visualisation's block and no
	/// element code is generated while one stands.
	/// </summary>
	internal class CodeGenerationVisuLight
	{
		private readonly CodeGenContext _context;
		private readonly TargetVisuLight _targetVisuLight;

		/// <param name="bCheckAgainstVisuLight">Whether the visualisation is checked against the light set though its target is not light (the caller decides; the check is the same).</param>
		internal CodeGenerationVisuLight(CodeGenContext context, GlobalErrorChecks checks, TargetVisuLight targetVisuLight, bool bCheckAgainstVisuLight)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			if (checks == null)
			{
				throw new ArgumentNullException("checks");
			}
			_context = context;
			_targetVisuLight = targetVisuLight;
		}

		/// <summary>Checks the elements against the light set, then adds the visualisation's blocks to the context's language model.</summary>
		internal void Generate(GlobalErrorChecks checks)
		{
			if (checks == null)
			{
				throw new ArgumentNullException("checks");
			}
			VisualObject visu = _context.VisualObject;
			foreach (FlatVisualElementEntry entry in new FlatVisualElementList(visu.VisualElemList))
			{
				string stElementName = TargetVisuLightHelper.GetElementNameHelp(entry.Element);
				if (!TargetVisuLightHelper.IsSupportedTargetVisuLightElement(stElementName))
				{
					checks.AddError(string.Format("{0} ({1})", Strings.NotSupportedForTargetVisuLight_Error, stElementName));
				}
				else if (_targetVisuLight != null && entry.Element is IVisualElem5)
				{
					IVisualElemMemberList members = ((IVisualElem5)entry.Element).MemberList;
					for (int i = 0; i < members.Count; i++)
					{
						if (!_targetVisuLight.IsSupportedElementMember(entry.Element, members[i].Id, false))
						{
							checks.AddError(string.Format("{0} ({1})", Strings.VisuLightNotSupportedProperty_Error, stElementName));
							break;
						}
					}
				}
			}

			CodeGenerationInputs inputs = new CodeGenerationInputs(_context);
			FunctionBlock inputsFb = checks.NoErrors ? inputs.Generate() : null;
			CodeGenerationVisu visuGen = new CodeGenerationVisu(_context, inputs);
			visuGen.Generate(checks, inputs.UsedVariables);
			if (inputsFb != null)
			{
				inputsFb.AddToLanguageModel(_context.LMHelp.Builder, _context.LMHelp.LanguageModel, _context.OmitUpToDateCheck);
			}
		}
	}
}
