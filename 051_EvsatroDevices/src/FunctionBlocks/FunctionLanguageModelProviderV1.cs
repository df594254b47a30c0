/*
 * Builds a hidden IEC function FunctionFBInt from function block instance paths gathered from the
 * application's precompiled signatures. Both public methods first read a CPU connector parameter
 * and collect instance paths only when its value is the text true, in any letter case. The
 * structured model turns each path into a __vfInit call in the function body, while the text model
 * inserts the paths as they are into a resource format string.
 * VerifyAndCreateFBsInstancesInVFInitFB gathers the paths by handing the signatures and the event
 * FB names to FunctionBlockInstancesPathGetter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;

namespace Evsatro.Devices.FunctionBlocks
{
	/// <summary>
	/// Language model provider responsible for generating the FunctionFBInt function
	/// according to the settings in VF_InitFB.
	/// </summary>
	public class FunctionLanguageModelProviderV1 : IStructuredLanguageModelProvider
	{
		private static readonly Guid ObjectGuid = new Guid("{4AB0AE7A-AB51-467F-80D5-70CAE4301F1D}");

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "TODO: Fix and remove this when possible.")]
		private const string FUN_DECL = "\r\n{attribute 'hide'}\r\nFUNCTION FunctionFBInt : INT";
		private readonly int _projectHandle;
		private readonly Guid _applicationGuid;

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionLanguageModelProviderV1"/> class.
		/// </summary>
		/// <param name="projectHandle">Handle of the project.</param>
		/// <param name="applicationGuid">GUID of the application.</param>
		public FunctionLanguageModelProviderV1(int projectHandle, Guid applicationGuid)
		{
			_projectHandle = projectHandle;
			_applicationGuid = applicationGuid;
		}

		/// <summary>
		/// Gets the structured language model.
		/// </summary>
		/// <param name="lmbuilder">Language model builder.</param>
		/// <returns>Returns Structured language model.</returns>
		public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
		{
			// The method returns null when the builder does not implement ILanguageModelBuilder5,
			// because CreatePou and the snippet parsers are used through that interface.
			ILanguageModelBuilder5 theLmbuilder = lmbuilder as ILanguageModelBuilder5;
			if (theLmbuilder == null)
			{
				return null;
			}

			// The POU always gets the fixed object guid and the interface from FUN_DECL. When
			// generation is off, the function keeps that interface and gets no body.
			ILMPOU pou = theLmbuilder.CreatePou("FunctionFBInt", FunctionLanguageModelProviderV1.ObjectGuid);
			pou.Interface = theLmbuilder.ParseInterfaceSnippet(FunctionLanguageModelProviderV1.FUN_DECL, false);

			var cpu = CoDeSysDeviceHelper.GetCpuDevice(_projectHandle);
			// Connector 1 of the CPU device carries the parameter that enables the instance calls.
			// A missing parameter has the same effect as a false value.
			var connectorCpu = (cpu.Connectors as IConnectorCollection2).GetById(1);
			var paramGenerateFBs = ParameterHelper.GetConnectorParameter(2231369743L, connectorCpu);
			if (paramGenerateFBs != null)
			{
				// The comparison ignores case, so "True", "true" and "TRUE" all enable generation.
				if (paramGenerateFBs.Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
				{
					string value = this.VerifyAndCreateFBsInstancesInVFInitFB();

					if (!string.IsNullOrEmpty(value))
					{
						// Each non-blank line is trimmed and suffixed, so "  GVL.fb1.\r" becomes
						// "GVL.fb1.__vfInit();". The lines are then joined again with \n.
						var lineLinq = value.Split('\n').Select(line => new { line, lineTrim = line.Trim() }).Where(c => !string.IsNullOrEmpty(c.lineTrim)).Select(c => c.lineTrim + "__vfInit();");
						value = string.Join("\n", lineLinq);
					}

					pou.Body = (ISequenceStatement)theLmbuilder.ParseSTSnippet(value, true);
				}
			}

			// The language model is attached to the grandparent of the application object, which
			// takes two stub lookups: one for the application's parent, then one for that parent's
			// parent.
			var MetaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(_projectHandle, _applicationGuid);
			Guid generalParentObjectGuid = MetaObjectStub.ParentObjectGuid;
			var TopParentObjectGuid = AP.Deps.ObjectMgr.GetMetaObjectStub(_projectHandle, generalParentObjectGuid).ParentObjectGuid;

			ILanguageModel lm = theLmbuilder.CreateLanguageModel(_applicationGuid, TopParentObjectGuid, Guid.Empty, string.Empty);
			lm.AddPou(pou);

			return lm;
		}

		/// <summary>
		/// Gets the language model.
		/// </summary>
		/// <returns>Returns language model.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
		public string GetLanguageModel()
		{
			// This placeholder is kept when the parameter is missing or not true. Unlike the
			// structured model, this text gets the instance lines without the __vfInit suffix.
			string fbsInstances = "//empty";
			var cpu = CoDeSysDeviceHelper.GetCpuDevice(_projectHandle);
			var connectorCpu = (cpu.Connectors as IConnectorCollection2).GetById(1);
			var paramGenerateFBs = ParameterHelper.GetConnectorParameter(2231369743L, connectorCpu);
			if (paramGenerateFBs != null)
			{
				if (paramGenerateFBs.Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
				{
					fbsInstances = this.VerifyAndCreateFBsInstancesInVFInitFB();
				}
			}
			
			return string.Format(Strings.FunctionBlockMethodsInitialization_FunctionFBIntText, fbsInstances);
		}

		private string VerifyAndCreateFBsInstancesInVFInitFB()
		{
			// The roots to walk are the signatures of this application's precompile context,
			// excluding configurations and event FBs and sorted by name.
			var preCompileContext = AP.Deps.LanguageModelMgr.GetPrecompileContext(_applicationGuid);
			var allSignaturesOfType = AP.Deps.LanguageModelMgr.AllPrecompiledSignatures(true, true);
			var completeListOfSignatures = preCompileContext.AllSignatures.Where(sign => !sign.POUType.Equals(Operator.Configuration) &&
				                                                                         !sign.POUType.Equals(Operator.EventFB)).OrderBy(sign => sign.OrgName).ToArray();

			// Event FB names come from the global precompiled signature list rather than from the
			// application's precompile context.
			var listEventSignatures = allSignaturesOfType.Where(sign => sign.POUType == Operator.EventFB).OrderBy(sign => sign.OrgName)
			                                                                                            .Select(sign => sign.OrgName).ToList();

			StringBuilder fullInheritancePath = new StringBuilder();
			// The getter receives the builder and also returns one. The returned builder is the
			// one converted to text.
			var fbInstancePath = new FunctionBlockInstancesPathGetter(preCompileContext, listEventSignatures, fullInheritancePath);
			fullInheritancePath = fbInstancePath.GetFullPath(completeListOfSignatures);

			return fullInheritancePath.ToString();
		}
	}
}
