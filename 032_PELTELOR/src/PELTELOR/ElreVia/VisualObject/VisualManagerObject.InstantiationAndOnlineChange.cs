/*
 * Builds the instance names and text list register or unregister calls for objects the visual
 * manager instantiates, and adds online change functions to the language model.
 * InstantiationObjectInfoBase describes the object to instantiate. DirectObjectInstantiationInfo
 * classifies it from its meta object stub's type, while TextListObjectContainerInstantiationInfo
 * forces it to be a text list under a supplied name. InstantiationObject combines that info with a
 * namespace and the device's visu directory to produce declaration names and IEC source text.
 * OnlineChangeWithFullInitHelp builds the online change functions and adds them to the language
 * model's builder in the order fixed by CreateAndAddPous.
 */
using System;
using System.Diagnostics;
using System.IO;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.SyncDownload;

namespace PELTELOR.ElreVia.VisualObject
{
	public partial class VisualManagerObject : GenericObject2, IVisualManagerObject10, ILanguageModelProvider, IStructuredLanguageModelProvider
	{
		private partial class InstantiationHelperTable
		{
		}

		/// <summary>The instantiation helper wraps the object for which an instance has to be created.
		/// Currently the object is only given as metaobjectstub.
		/// </summary>
		private abstract class InstantiationObjectInfoBase
		{
			/// <summary>
			/// Stub that every property of the info reads from; it is set once in the constructor.
			/// </summary>
			protected readonly IMetaObjectStub _mos;

			public InstantiationObjectInfoBase(IMetaObjectStub mos)
			{
				_mos = mos;
			}

			public IMetaObjectStub MetaObjectStub
			{
				get { return _mos; }
			}

			public int ProjectHandle
			{
				get { return _mos.ProjectHandle; }
			}

			public Guid ObjectGuid
			{
				get { return _mos.ObjectGuid; }
			}

			public virtual string Name
			{
				get { return _mos.Name; }
			}

			/// <summary>
			/// An object whose parent guid is empty counts as root; TypeForDeclaration combines
			/// this with IsGlobalImagePool.
			/// </summary>
			public bool IsRootObject
			{
				get { return _mos.ParentObjectGuid == Guid.Empty; }
			}
			
			public abstract bool IsTextList { get; }
			public abstract bool IsImagepool { get; }

			public abstract bool IsGlobalTextList { get; }
			public abstract bool IsGlobalImagePool { get; }
		}

		/// <summary>
		/// Classifies the object by checking whether the stub's ObjectType is assignable to each
		/// interface, so a type implementing several of them reports true for each.
		/// </summary>
		private class DirectObjectInstantiationInfo : InstantiationObjectInfoBase
		{

			public DirectObjectInstantiationInfo(IMetaObjectStub mos)
				: base(mos)
			{
			}

			public override bool IsTextList
			{
				get { return typeof(ITextListObject).IsAssignableFrom(_mos.ObjectType); }
			}

			public override bool IsImagepool
			{
				get { return typeof(IImagePoolObject).IsAssignableFrom(_mos.ObjectType); }
			}


			public override bool IsGlobalTextList
			{
				get { return typeof(IGlobalTextListObject).IsAssignableFrom(_mos.ObjectType); }
			}

			public override bool IsGlobalImagePool
			{
				get { return typeof(IGlobalImagePoolObject).IsAssignableFrom(_mos.ObjectType); }
			}
		}

		/// <summary>
		/// Always reports a text list and never an image pool or a global kind, and replaces the
		/// stub's name with stName, so generated type and file names use stName.
		/// </summary>
		private class TextListObjectContainerInstantiationInfo : InstantiationObjectInfoBase
		{
			readonly string _stName;

			public TextListObjectContainerInstantiationInfo(IMetaObjectStub mos, string stName)
				: base(mos)
			{
				_stName = stName;
			}

			public override string Name
			{
				get { return _stName; }
			}

			public override bool IsTextList
			{
				get { return true; }
			}

			public override bool IsImagepool
			{
				get { return false; }
			}

			public override bool IsGlobalTextList
			{
				get { return false; }
			}

			public override bool IsGlobalImagePool
			{
				get { return false; }
			}
		}

		private class InstantiationObject
		{
			readonly InstantiationObjectInfoBase _objInfo;
			readonly string _stNamespace;
			readonly VisualManagerViewSettings _viewSettings;
			readonly string _stVisuDir;
			const string DYNTEXT_REGISTER_FUNCTION = "DynamicTextRegisterFile";
			const string DYNTEXT_UNREGISTER_FUNCTION = "DynamicTextUnRegisterFile";
			const string BMPPOOL_REGISTER_FUNCTION = "BmpPoolRegister";
			const string BMPPOOL_UNREGISTER_FUNCTION = "BmpPoolUnRegister";

			/// <summary>
			/// A null namespace throws, but an empty one is looked up from the project handle and
			/// appGuid. If that lookup also yields null or empty, an empty string is stored, so
			/// later Trim and concatenation never meet null.
			/// </summary>
			public InstantiationObject(Guid appGuid, Guid deviceGuid, InstantiationObjectInfoBase objInfo, string stNamespace, VisualManagerViewSettings viewSettings)
			{
				if (objInfo == null)
				{
					throw new ArgumentNullException("objInfo");
				}

				if (stNamespace == null)
				{
					throw new ArgumentNullException("stNamespace");
				}

				if (viewSettings == null)
				{
					throw new ArgumentNullException("viewSettings");
				}
				_objInfo = objInfo;
				_stNamespace = stNamespace;

				if (string.IsNullOrEmpty(stNamespace))
				{
					_stNamespace = ProjectHandleToNamespaceMapping.Singleton.GetProjectNamespace(objInfo.ProjectHandle, appGuid);
				}

				if (string.IsNullOrEmpty(_stNamespace))
				{
					_stNamespace = string.Empty;
				}

				_viewSettings = viewSettings;

				// Visu directory for the device; DetermineTextListPaths joins it with the text
				// list file name to form the relative path.
				_stVisuDir = DownloadTransferHelper.GetDefaultVisuDir(deviceGuid);
			}

			public string Name
			{
				get
				{
					// The name is qualified only at GE_V341 and with a non-empty namespace, e.g.
					// namespace "Lib" and name "Texts" give "Lib.Texts"; otherwise it is just
					// "Texts".
					if(CompilerVersions.GE_V341)
					{
						if (!string.IsNullOrEmpty(_stNamespace))
						{
							return _stNamespace + "." + _objInfo.Name;
						}
						return _objInfo.Name;
					}
					else
						return _objInfo.Name;
				}
			}

			public bool ImagePool
			{
				get 
				{
					return _objInfo.IsImagepool;
				}
			}

			public IMetaObjectStub MetaObjectStub
			{
				get { return _objInfo.MetaObjectStub; }
			}

			public string Namespace
			{
				get { return _stNamespace; }
			}

			public string DecoratedName
			{
				// Dots become underscores, e.g. "Lib.Texts" gives "Lib_Texts", while "__POOL_Img"
				// stays unchanged.
				get { return TypeForDeclaration.Replace('.', '_'); }
			}

			public string TypeForDeclaration
			{
				get
				{
					
					// A namespace made only of whitespace counts as empty here because of Trim.
					// Without a namespace, a root global image pool at GE_V34 gets the "__POOL_"
					// prefix, e.g. "Img" becomes "__POOL_Img".
					if (_stNamespace.Trim().Length > 0)
					{
						return _stNamespace + "." + _objInfo.Name;
					}
					else if (CompilerVersions.GE_V34 && _objInfo.IsRootObject && _objInfo.IsGlobalImagePool)
						return "__POOL_" + _objInfo.Name;

					return _objInfo.Name;

				}
			}

			public string InitCode
			{
				get
				{
					// Only text lists produce init code, a register call; image pools and other
					// objects get an empty string.
					if (_objInfo.IsTextList)
					{
						return CreateTextListBody(true);
					}
					return string.Empty;
				}
			}

			public string ExitCode
			{
				get
				{
					// Mirror of InitCode, emitting the unregister call for text lists.
					if (_objInfo.IsTextList)
					{
						return CreateTextListBody(false);
					}
					return string.Empty;
				}
			}

			private string CreateTextListBody(bool bRegister)
			{
				if (CompilerVersions.GE_V33_0_20)
				{
					var sw = new StringWriter();
					string transferPath, visuTargetDirTransferPath;
					string fileNameOnly = null;
					DetermineTextListPaths(out transferPath, out visuTargetDirTransferPath, out fileNameOnly);

					// The GVL that is checked for g_bTransferFilesToPlc depends on GE_V35_6.
					string LibraryPath = CompilerVersions.GE_V35_6 ? "Visu__VisualManager__GVL__3" : "Visu__VisualManager__GVL__0";
				
					sw.WriteLine("{implicit on}");
					string whatToDo = bRegister ? DYNTEXT_REGISTER_FUNCTION : DYNTEXT_UNREGISTER_FUNCTION;
					
					var directCall = string.Format("{0}('{1}');", whatToDo, visuTargetDirTransferPath);

					if(CompilerVersions.GE_V35_7)
					{ 
						directCall = string.Format(@"{{IF defined(variable:Visu__VisualManager__GVL__3.__VISU_ROOT_DIRECTORY) AND defined(pou:VisuElems.CONCAT)}}
        sTextlistPath := VisuElems.CONCAT(Visu__VisualManager__GVL__3.__VISU_ROOT_DIRECTORY, '{0}');
		{2}(sTextlistPath);
	{{ELSE}}
		{1}
	{{END_IF}}", fileNameOnly, directCall, whatToDo);
					}
					
					//if the plc is the target / simulating on app and code needs no transfer, fall back to relative path
					sw.WriteLine(@"{{IF defined(variable:{3}.g_bTransferFilesToPlc)}}
	{1}
{{ELSE}}
	{0}('{2}');
{{END_IF}}
", whatToDo, directCall, transferPath, LibraryPath);


					sw.WriteLine("{implicit off}");
					return sw.ToString();
				}

				return CreateTextListBodyOld(bRegister);
			}

			/// <summary>
			/// The file name is "&lt;Name&gt;.txt". When the TextListFilesWithoutPath option is off
			/// or the visualization is internal, it becomes the global text list path. Otherwise it
			/// is joined to DEFAULT_VISU_DIR with forward slashes and lower-cased, e.g. "Texts"
			/// gives "&lt;dir&gt;/texts.txt" in lower case.
			/// </summary>
			private string CreateTextListBodyOld(bool bRegister)
			{
				var sw = new StringWriter();
				string stFullTextListFileName = string.Format("{0}.txt", _objInfo.Name);

				bool bFieldTestVisu = _viewSettings.InternalVisualization;
				// Non-short-circuit OR: both operands are evaluated, and the result matches a
				// normal OR.
				if (!VisualOptionsWatcher.Singleton.TextListFilesWithoutPath | bFieldTestVisu)
				{
					stFullTextListFileName = Utilities.GetGlobalTextListFilePath(stFullTextListFileName, true, true);
				}
				else
				{
					stFullTextListFileName = Path.Combine(DEFAULT_VISU_DIR, Path.GetFileName(stFullTextListFileName)).Replace("\\", "/").ToLowerInvariant();
				}

				if (bRegister)
					sw.WriteLine("{0}('{1}');", DYNTEXT_REGISTER_FUNCTION, stFullTextListFileName);
				else
					sw.WriteLine("{0}('{1}');", DYNTEXT_UNREGISTER_FUNCTION, stFullTextListFileName);

				return sw.ToString();
			}

			/// <summary>
			/// The base name is "&lt;Name&gt;.txt" when there is no namespace or the compiler is
			/// older than V35; otherwise it is "&lt;Namespace&gt;.&lt;Name&gt;.txt". All three
			/// outputs derive from the resolved global path.
			/// </summary>
			private void DetermineTextListPaths(out string stTextListPath, out string stTextListPathRelative, out string stTextListFileNameWithoutDirectory)
			{
				stTextListFileNameWithoutDirectory = null;

				if (String.IsNullOrEmpty(_stNamespace) || CompilerVersions.LT_V35)
				{

					stTextListPath = string.Format("{0}.txt", _objInfo.Name);

					// In the primary project, with the project-specific no-pool-objects setting,
					// the name is prefixed with the owning application's name when one is found,
					// e.g. "App.Texts.txt".
					if (LanguageModelUtils.GetNoPoolObjectsProjectSpecific(_objInfo.ProjectHandle, true))
					{
						if (_objInfo.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
						{
							var appGuid = Utilities.GetApplicationGuid(_objInfo.MetaObjectStub);
							if (appGuid != Guid.Empty)
							{
								var mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(_objInfo.ProjectHandle, appGuid);
								stTextListPath = string.Format("{0}.{1}.txt", mosApp.Name, _objInfo.Name);
							}
						}
					}
				}
				else
				{
					stTextListPath = string.Format("{0}.{1}.txt", _stNamespace, _objInfo.Name);
				}

				stTextListPath = Utilities.GetGlobalTextListFilePath(stTextListPath, true, true);

				stTextListFileNameWithoutDirectory = Path.GetFileName(stTextListPath);
				//target dir: [Visu Target Dir]
				stTextListPathRelative= Path.Combine(_stVisuDir, stTextListFileNameWithoutDirectory).Replace("\\", "/").ToLowerInvariant(); ;

				if (CompilerVersions.V33_1_40_ACTIVE)
				{
					stTextListPathRelative = Utilities.MaskIecEscapeCharacters(stTextListPathRelative);
					stTextListPath = Utilities.MaskIecEscapeCharacters(stTextListPath);
				}

				stTextListFileNameWithoutDirectory = Utilities.MaskIecEscapeCharacters(stTextListFileNameWithoutDirectory);
			}
		}

		private partial class OnlineChangeWithFullInitHelp
		{
			private readonly LanguageModelMixture _lmMix;
			private readonly LanguageModelHelper _lmHelp;
			private readonly VisualManagerObject _vmo;
			private readonly ILibraryIdentifiers _idents;
			private readonly TaskingInfo _taskingInfo;

			#region Local Generated variables

			/// <summary>
			/// Names of local variables and a define that the generated code refers to.
			/// </summary>
			private const string CodeOnlyChangedVar = "bOnlyCodeChanged";
			private const string InitRetainsVar = "bInitRetains";
			private const string InExitVar = "bInExitCode";
			private const string WaitTimeVar = "uliWaitTime";
			private const string DumpLogMessagesDefine = "VISU_TRACE_ONLINECHANGE";
			private const string TaskShouldBlockVar = "bShouldBlock";
			private const string TaskIsActiveVar = "bActive";

			#endregion

			/// <summary>
			/// The asserts only run in debug builds; in release a null lmmixture or vmo fails at
			/// the LMHelp or MetaObject access below.
			/// </summary>
			internal OnlineChangeWithFullInitHelp(LanguageModelMixture lmmixture, VisualManagerObject vmo, ILibraryIdentifiers idents)
			{
				Debug.Assert(lmmixture != null, "lmmixture != null");
				Debug.Assert(vmo != null, "vmo != null");
				Debug.Assert(idents != null, "idents != null");

				_lmMix = lmmixture;
				_lmHelp = lmmixture.LMHelp;
				_vmo = vmo;
				_idents = idents;
				_taskingInfo = new TaskingInfo(vmo.MetaObject.ProjectHandle, vmo.MetaObject.ParentObjectGuid);
			}

			/// <summary>
			/// Adds five functions, plus a sixth at GE_V35_10, each built and added to the language
			/// model in this fixed order.
			/// </summary>
			internal void CreateAndAddPous()
			{
				AddToLM(CreateAfterOnlineChangePou());
				AddToLM(CreateAfterOnlineChangeLatePou());
				AddToLM(CreateBeforeOnlineChangePou());
				AddToLM(CreateWithinInitExitPou());
				AddToLM(CreateWithinInitExitPouLate());

				if (CompilerVersions.GE_V35_10)
				{
					AddToLM(CreateWithinInitExitPouGenerated());
				}
			}

			private void AddToLM(GeneralPOU pou)
			{
				Debug.Assert(pou != null, "pou != null");
				pou.AddToLanguageModel(_lmHelp.Builder, _lmHelp.LanguageModel, false);
			}

			private ILanguageModelBuilder3 LMBuilder { get { return this._lmHelp.Builder; } }

			/// <summary>
			/// Shares its name pattern with the non-late function and passes "100000" as the last
			/// argument where that one passes "500". When more than code changed, its body logs,
			/// resets the task's should-block variable to FALSE, and logs again.
			/// </summary>
			private Function CreateAfterOnlineChangeLatePou()
			{
				var fun = CreateGloballyCalledFunction(
					  "Visu__VisualManager__AfterOnlinechangeConcurrentLate",
					  this._vmo._guidAfterOCPOULate,
					  "call_after_online_change_concurrent_slot",
					  "100000");

				// Declares the code only changed variable.
				DeclareCodeOnlyChangedVar(fun);

				//----------------------------------------------------------------------------------------
				// Implements the codeonlychanged part of the __AfterOnlinechanceConcurrentLate function
				//----------------------------------------------------------------------------------------
				var body = fun.AssureImplementation(LMBuilder);
				var extraneousPart = this.ConditionallyLog("After visu onlinechange late enter");
				var assignmentPart = LMBuilder.CreateAssignmentStatement(null, TaskVariable(TaskShouldBlockVar), _lmHelp.Value_FALSE_Literal);
				var returnPart = ConditionallyLog("After visu onlinechange late leave");
				var coreIf = CreateNotCodeOnlyChangedIf(_lmHelp.CreateSequenceStatement(extraneousPart, assignmentPart, returnPart));

				if (CompilerVersions.GE_V35_9)
				{
					var ident = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, _lmHelp.CreateVarExpr(_taskingInfo.TaskPOUName)));
					var seq = _lmHelp.CreateSequenceStatement(coreIf);
					body.AddStatement(LMBuilder.CreatePragmaIfStatement(null, ident, seq, null));
				}
				else
				{
					body.AddStatement(coreIf);
				}

				return fun;
			}

			/// <summary>
			/// When more than code changed, it runs, in this order: entry log, explicit global init
			/// for the default visu dir, then visu_generated at GE_V35_10, then visu_late, online
			/// change notify with false, after-init statements, and the leave log.
			/// </summary>
			private Function CreateAfterOnlineChangePou()
			{
				var fun = CreateGloballyCalledFunction(
					  "Visu__VisualManager__AfterOnlinechangeConcurrent",
					  this._vmo._guidAfterOCPOU,
					  "call_after_online_change_concurrent_slot",
					  "500");

				// Declares the code only changed variable.
				DeclareCodeOnlyChangedVar(fun);

				var body = fun.AssureImplementation(LMBuilder);

				// Produces text such as "__explicit__globalinit__visu_late(FALSE, FALSE)", with
				// the directory name substituted.
				var globalCallPart = CreateLateCallStatment(string.Format("__explicit__globalinit__{0}(FALSE, FALSE)", DEFAULT_VISU_DIR));
				if (CompilerVersions.GE_V35_10 == true)
				{
					var generatedPart = CreateLateCallStatment(string.Format("__explicit__globalinit__{0}(FALSE, FALSE)", "visu_generated"));
					globalCallPart = _lmHelp.CreateSequenceStatement(globalCallPart, generatedPart);
				}			

				var lateCall = CreateLateCallStatment(string.Format("__explicit__globalinit__{0}(FALSE, FALSE)", "visu_late"));
				var notify = CallOnlineChangeNotify(false);
				var extraneousPart = ConditionallyLog("After visu onlinechange enter");
				var returnPart = ConditionallyLog("After visu onlinechange leave");
				var coreIf = CreateNotCodeOnlyChangedIf(
					  _lmHelp.CreateSequenceStatement(
							extraneousPart,
							globalCallPart,
							lateCall,
							notify,
							GetStatementsToCallAfterInit(),
							returnPart));

				body.AddStatement(coreIf);

				return fun;
			}
		}
	}
}
