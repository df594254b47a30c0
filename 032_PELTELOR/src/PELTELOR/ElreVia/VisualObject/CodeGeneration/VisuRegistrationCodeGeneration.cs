namespace PELTELOR.ElreVia.VisualObject.CodeGeneration {
	using System ;
	using System.Collections.Generic ;
	using System.Diagnostics ;
	using System.IO ;
	using System.Text ;
	using System.Xml ;
	using PELTELOR.ElreVia.Core ;
	using PELTELOR.ElreVia.Core.LanguageModel ;
	using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete ;
	using PELTELOR.ElreVia.VisualElem ;
	using Common = PELTELOR.ElreVia.VisualObject.Common; // not 030's Common of the same assembly

	/// <summary>
	/// Class for generation of language model snippet for registration for one visu type.
	/// Maybe, it will be extended for more than one visu in the Future.
	/// </summary>
	public class VisuRegistrationCodeGeneration {
		
		private GenericFbDescription		_fbdesc ;
		private Guid						_gdGvl ;
		private long /*VisualizationProfileVersions.VersionId*/	_lProfileCompatibilityId;
		private string	 					_stMsgGuidPragma ;
		private bool		 				_bStartvisu ;
		private bool						_bWithNotExistingError ; // applies only for old plugin generation methods
		private bool						_bBeforDownload ;
		private ILibraryIdentifiers			_idents;
		
		/// <summary>
		/// Obsolete c'tor. Do not use anymore but <see cref="VisuRegistrationCodeGeneration.VisuRegistrationCodeGeneration(GenericFbDescription, Guid, List{VisuRegistrationObject}, String, bool,  String[], String[], String[], bool, ILibraryIdentifiers, long)"/> instead.
		/// </summary>
		public VisuRegistrationCodeGeneration(GenericFbDescription desc, Guid gdGvl, VisuRegistrationObject visuObject, string stMsgGuidPragma,
			bool bStartvisu, ILibraryIdentifiers idents, long /*VisualizationProfileVersions.VersionId*/ lProfileCompatibilityId)
			: this (desc, gdGvl, new List<VisuRegistrationObject>(new VisuRegistrationObject[]{visuObject}), stMsgGuidPragma, bStartvisu, null, null , null , false, idents, lProfileCompatibilityId) {
			// Runs after the chained constructor set the flag to true, so single-visu callers keep
			// the per-visu __VisuInit names instead of the common instantiation names.
			_bUseCommonRegistrationPou = false;
			_fbdesc.FbName = FbName;
		}

		public VisuRegistrationCodeGeneration(GenericFbDescription desc, Guid gdGvl, List<VisuRegistrationObject> visusToRegister, string stMsgGuidPragma,
			bool bFirstStartvisu, string [] stsTypes, string [] stsInitCodes, string[] stsExitCodes, bool bBeforDownload, ILibraryIdentifiers idents, long /*VisualizationProfileVersions.VersionId*/ lProfileCompatibilityId) {
			// FB_Init and FB_Exit must both be present with non-empty GUIDs; the FB description is
			// adapted to these methods when the snippet is built.
			if (desc.FbGuid == Guid.Empty || desc.Methods["FB_Init"] == null || desc.Methods["FB_Exit"] == null) {
				throw new ArgumentException ("desc");
			}
			if ((Guid)desc.Methods["FB_Init"] == Guid.Empty || (Guid)desc.Methods["FB_Exit"] == Guid.Empty) {
				throw new ArgumentException ("desc");
			}
			if (gdGvl == Guid.Empty) {
				throw new ArgumentException ("gdGvl");
			}
			if (visusToRegister == null) {
				throw new ArgumentNullException ("stsVisuTypenames");
			}
			if (stMsgGuidPragma == null) {
				throw new ArgumentNullException ("stMsgGuidPragma");
			}

			_bUseCommonRegistrationPou = true;
			_lProfileCompatibilityId = lProfileCompatibilityId;
			Debug.Assert (idents != null, "idents != null");
			_gdGvl = gdGvl ;
			// An empty list or an empty first POU name disables all registration; the start visu
			// is cleared too, because SetStartVisu would index element 0 of an empty list.
			if(visusToRegister.Count == 0 || visusToRegister[0].PouName.Length == 0) {
				_visusToRegister = new List<VisuRegistrationObject>(); // do not u sin to hxc as this will cause an exception (no registration at all)
				_bStartvisu = false;
			} else {
				_visusToRegister = visusToRegister;
				_bStartvisu = bFirstStartvisu;
			}
			_stsTypes = stsTypes;
			_stsInitCodes = stsInitCodes;
			_stsExitCodes = stsExitCodes;
			_stMsgGuidPragma = stMsgGuidPragma;
			_fbdesc = desc ;
			// Overwrites the caller's description object; FbName
			// depends on _bUseCommonRegistrationPou, which is already set above.
			_fbdesc.FbName = FbName;
			_bBeforDownload = bBeforDownload ;
			_idents = idents;
		}

		/// <summary>
		/// LinkAlways is always set; Generated and, from compiler 3.4 on, SuperGlobal are added
		/// only for code generated before download.
		/// </summary>
		private VisuSignatureFlag DetermineSignatureFlags() {
			VisuSignatureFlag flags = VisuSignatureFlag.LinkAlways;
			if(_bBeforDownload) {
				flags |= VisuSignatureFlag.Generated;
				if(CompilerVersions.GE_V34) {
					flags |= VisuSignatureFlag.SuperGlobal;
				}
			}
			return flags;
		}

		/// <summary>
		/// Get the language model part containing the visu registration code.
		/// </summary>
		public string LanguageModelEntry {
			// Each read rebuilds the whole snippet from the current fields, so changes to
			// IncludeNotExistingError take effect on the next read.
			get {
				FbHelper fb = new FbHelper (FbName, true) ;

				AddGeneratedAttributesIfNeeded (fb.Attributes);

				DeclareVisuInstances (fb);

				// FB_Init
				GenerateFBInit (fb) ;

				// FB_Reinit, FB_Exit
				GenerateFBReinit (fb) ;
				GenerateFBExit (fb) ;

				// Adapts after all methods are added, so the generated FB_Init and FB_Exit can be
				// matched to the GUIDs in the description.
				GenericFbGenerator.AdaptFbToDescription (fb, _fbdesc) ;

				DeclarationHelper gvlDeclaration = new DeclarationHelper (true) ;
				gvlDeclaration.AddVariable (Operator.FbInstance, FbName, InstanceName) ;

				StringWriter stringWriter = new StringWriter () ;
				XmlWriter writer = null ;
				// The writer is closed in finally so its buffered output is flushed into
				// stringWriter before the text is read.
				try {
					writer = new XmlTextWriter (stringWriter) ;
					LanguageModelGenerator generator = new LanguageModelGenerator (writer) ;
					generator.MessageGuidPragma = _stMsgGuidPragma ;
					fb.Generate (generator) ;

					TextualLanguageModelUtils.WriteGlobalVarList (writer, _gdGvl, GvlName,
						gvlDeclaration, _stMsgGuidPragma, string.Empty, DetermineSignatureFlags ()); //identify as generated code
				} finally {
					if (writer != null) {
						writer.Close () ;
					}
				}

				return stringWriter.ToString () ;
			}
		}

		/// <summary>
		/// Only one dialogManager and one index variable i are declared, however many visus need
		/// them, because every registration loop reuses the same names.
		/// </summary>
		private void DeclareVisuInstances(FbHelper fb) {
			bool bVisuInstanceDeclared = false;
			bool bIndexDeclared = false;
			foreach(VisuRegistrationObject visu in _visusToRegister) {
				if(VisualizationProfileVersions.GE_V35_10) { // vis_15188
					if(visu.NumberOfInstances > 1) {
						// With 3 instances the declaration is ARRAY[0..2] OF the POU type; the FOR
						// loops in FB_Init and FB_Exit run i from 0 to 2 to match.
						fb.Declaration.AddVariable (Operator.NoOp,
							string.Format("ARRAY[0..{0}] OF {1}", visu.NumberOfInstances - 1, visu.PouName), visu.InstanceName) ; // create visu instances of the visu display class
						if(!bIndexDeclared) {
							fb.Declaration.AddVariable (Operator.Integer, "INT", "i") ; // create index variable (only once)
							bIndexDeclared = true;
						}
					} else {
						fb.Declaration.AddVariable (Operator.NoOp, visu.PouName, visu.InstanceName) ; // create visu instances of the visu display class
					}
				} else {
					fb.Declaration.AddVariable (Operator.NoOp, visu.PouName, visu.InstanceName) ; // create visu instances of the visu display class
				}

				// Embedded visus never use the dialog manager, so the variable is declared only
				// once a non-embedded visu is seen.
				if(!bVisuInstanceDeclared && visu.Usage != VisualUsageType.Embedded) {
					// create visu instance of the visu manager
					fb.Declaration.AddVariable (Operator.NoOp, _idents.Interfaces.IDialogManager, "dialogManager");
					bVisuInstanceDeclared = true;
				}
			}

			
		}

		/// <summary>
		/// Unregisters in the same order FB_Init registered, then appends the caller's exit code,
		/// all inside implicit on/off brackets.
		/// </summary>
		private void GenerateFBExit(FbHelper fb) {
			MethodHelper fbExit = new MethodHelper ("FB_Exit", "BOOL", true) ;
			AddGeneratedAttributesIfNeeded (fbExit.Attributes);
			fbExit.Declaration.AddVariable (Operator.NoOp, "BOOL", "bInCopyCode") ; // compatibility with old pous, no funcionality

			// since 3.5.7 visu: exit-code of visu-registration-pou
			if(CompilerVersions.GE_V35_7) { // call fb_exit with parameter sTextlistPath (vis_20992)
				fbExit.Declaration.AddVariable(Operator.Integer, "STRING(255)", "sTextlistPath");
			}
			StatementList statements = new StatementList () ;
			statements.AddStatement ("{implicit on}") ;
			foreach (VisuRegistrationObject visu in _visusToRegister) {
				if (visu.Usage == VisualUsageType.Dialog
					|| visu.Usage == VisualUsageType.Message ) { // visualization engine
					
					statements.AddStatement (string.Format ("dialogManager := {0}.GetDialogManager();", _idents.VisuManagerInst)) ;
					if(VisualizationProfileVersions.GE_V35_10) {// vis_15188
						if(visu.NumberOfInstances > 1) {
							statements.AddStatement (string.Format ("FOR i := 0 TO {1} DO\n\rdialogManager.UnregisterDialog({0}[i]);\n\rEND_FOR", 
								visu.InstanceName, visu.NumberOfInstances - 1)) ;
						} else {
							statements.AddStatement (string.Format ("dialogManager.UnregisterDialog({0});", visu.InstanceName)) ;
						}
					} else {
						statements.AddStatement (string.Format ("dialogManager.UnregisterDialog({0});", visu.InstanceName)) ;
					}
				} else { // compatibility mode
					statements.AddStatement (string.Format ("{1}.UnregisterVisu({0});", visu.InstanceName, _idents.VisuManagerInst)) ;
				}
			}
			// Null exit code arrays are skipped.
			if(_stsExitCodes != null) {
				foreach(string stExitCode in _stsExitCodes) {
					statements.AddStatement(stExitCode);
				}
			}
			statements.AddStatement ("{implicit off}") ;
			fbExit.Statements = statements ;

			fb.AddMethod (fbExit) ;
		}
		
		/// <summary>
		/// Reinit only replays the init code snippets and does not register visus again.
		/// </summary>
		private void GenerateFBReinit (FbHelper fb) {
			MethodHelper fbReinit = new MethodHelper ("FB_Reinit", "BOOL", true) ;
			AddGeneratedAttributesIfNeeded (fbReinit.Attributes);
			fbReinit.Declaration.AddVariable (Operator.NoOp, "BOOL", "bInCopyCode") ; // compatibility with old pous, no functionality

			// since 3.5.7 visu: exit-code of visu-registration-pou
			if(CompilerVersions.GE_V35_7) { // call fb_exit with parameter sTextlistPath (vis_20992)
				fbReinit.Declaration.AddVariable(Operator.Integer, "STRING(255)", "sTextlistPath");
			}
			StatementList statements = new StatementList () ;
			statements.AddStatement ("{implicit on}") ;
			if(_stsInitCodes != null) {
				foreach(string stInitCode in _stsInitCodes) {
					statements.AddStatement(stInitCode);
				}
			}
			// This closes the implicit block opened above.
			statements.AddStatement ("{implicit off}") ;
			fbReinit.Statements = statements ;
			fb.AddMethod (fbReinit) ;
		}

		private void GenerateFBInit (FbHelper fb) {
			MethodHelper fbInit = new MethodHelper ("FB_Init", "BOOL", true) ;
			AddGeneratedAttributesIfNeeded (fbInit.Attributes);
			fbInit.Declaration.AddVariable (Operator.NoOp, "BOOL", "bInitRetains") ; // compatibility with old code
			fbInit.Declaration.AddVariable (Operator.NoOp, "BOOL", "bInCopyCode") ;

			// since 3.5.7 visu: exit-code of visu-registration-pou
			if(CompilerVersions.GE_V35_7) { // call fb_exit with parameter sTextlistPath (vis_20992)
				fbInit.Declaration.AddVariable(Operator.Integer, "STRING(255)", "sTextlistPath");
			}
			StatementList statements = new StatementList () ;
			// The existence check is emitted before any registration, so a missing visu POU fails
			// compilation rather than producing a call on an undefined type.
			if (IncludeNotExistingError) {
				statements.AddStatement (NotExistingError ()) ;
			}
			statements.AddStatement ("{implicit on}") ;
			String stVisuMgrVar = _idents.VisuManagerInst;
			foreach (VisuRegistrationObject visu in _visusToRegister) {
				if (visu.Usage == VisualUsageType.Dialog
					|| visu.Usage == VisualUsageType.Message ) { // visualization engine
					statements.AddStatement (string.Format ("dialogManager := {0}.GetDialogManager();", stVisuMgrVar)) ;
					if(VisualizationProfileVersions.GE_V35_10) {// vis_15188
						if(visu.NumberOfInstances > 1) {
							statements.AddStatement (string.Format ("FOR i := 0 TO {1} DO\n\rdialogManager.RegisterDialog({0}[i]);\n\rEND_FOR", 
								visu.InstanceName, visu.NumberOfInstances - 1)) ;
						} else {
							statements.AddStatement (string.Format ("dialogManager.RegisterDialog({0});", visu.InstanceName)) ;
						}
					} else {
						statements.AddStatement (string.Format ("dialogManager.RegisterDialog({0});", visu.InstanceName)) ;
					}
				} else { // compatibility mode
					statements.AddStatement (string.Format ("{1}.RegisterVisu({0});", visu.InstanceName, stVisuMgrVar)) ;
				}

				//Check for visu profile version compatibility
				string stProfileCompatibilityError = TextualLanguageModelUtils.GetProfileCompatibilityError (visu.PouName, _lProfileCompatibilityId);
				if (!string.IsNullOrEmpty (stProfileCompatibilityError)) {
					statements.AddStatement (stProfileCompatibilityError);
				}

			}
			// The first visu in the list becomes the start visu; the constructor guarantees the
			// list is non-empty when this flag is true.
			if (_bStartvisu) {
				statements.AddStatement (string.Format ("{1}.SetStartVisu({0});", 
					_visusToRegister[0].InstanceName, stVisuMgrVar));
			}
			if(_stsInitCodes != null) {
				foreach(string stInitCode in _stsInitCodes) {
					statements.AddStatement(stInitCode);
				}
			}
			statements.AddStatement ("{implicit off}") ;
			fbInit.Statements = statements ;
			fb.AddMethod (fbInit) ;
		}

		/// <summary>
		/// Generate preprocessor statement to issue an error if the visu type does not exist.
		///  Do not use this for Elrevia version 3.4, as the compiler/project auto-includes visu before visu-registration
		/// </summary>
		public bool IncludeNotExistingError {
			get { return _bWithNotExistingError ; }
			set { _bWithNotExistingError = value ; }
		}

        private void AddGeneratedAttributesIfNeeded(AttributeCollection attributes) {
            Debug.Assert(attributes != null);
            if (_bBeforDownload) {
				// Flag values 256 and 32 mark the POU as generated; they are added only for code
				// generated before download.
				attributes.Add(string.Format("{0}", CompileAttributes.ATTRIBUTE_SIGNATURE_FLAG),string.Format("{0}", 256L));
                if (CompilerVersions.GE_V33) {
                    attributes.Add(string.Format("{0}", CompileAttributes.ATTRIBUTE_POU_FLAG), string.Format("{0}", 32L));
                }
            }
        }
		
		/// <summary>
		/// Produces one IF NOT defined / error / END_IF block for each visu.
		/// </summary>
		private string NotExistingError() {
			StringBuilder result = new StringBuilder (200);
			foreach(VisuRegistrationObject visu in _visusToRegister) {
				result.AppendFormat("{{IF NOT defined(pou:{0})}}\r\n", visu.PouName);
				// vis_6446 remove fully qualified names in compiler error messages
				result.AppendFormat("{{error '{0}' show_compile}}\r\n", 
					string.Format(((IEngine)APEnvironment.Engine).ResourceManager.GetString (typeof (Strings), "VisualizationNotAvailable_Error"), Common.GetVisuName(visu.PouName)));
				result.Append("{END_IF}\r\n");
			}
			return result.ToString();
		}

        /// <summary>
        /// Visu registration does not posses the name on a global varibale list, but it's global variable does
        /// and hence uses a different name.
        /// </summary>
        private bool UseCommonRegistrationNames {
            // Common names apply only from compiler 3.4 on and only when the list-based
            // constructor was used.
            get { return CompilerVersions.GE_V34 && _bUseCommonRegistrationPou; } //vis_9039: RUNTIME-ONLY: visualization entries not recognized by generator
        }

	    private string FbName {
	        get {
				if (UseCommonRegistrationNames) {
					return InstantiationFB;
				} else {
					// With an empty visu list this falls back to _stsTypes[0], which therefore
					// must be non-null for callers that pass no visus. A POU A.B becomes
					// __VisuInitA_B.
					return string.Concat ("__VisuInit", Escaped(_visusToRegister.Count > 0 ? _visusToRegister[0].PouName : _stsTypes[0])) ;
				}
	        }
	    }

	    private string InstanceName {
	        get {
				if (UseCommonRegistrationNames) {
					return InstantiationInstance;
				} else {
	                return string.Concat ("__VisuInitInstance", Escaped(_visusToRegister.Count > 0 ? _visusToRegister[0].PouName : _stsTypes[0])) ;
				}
	        }
	    }

        private string GvlName {
            get {
                if (UseCommonRegistrationNames) {
                    return InstantiationGVL;
                } else {
                    return string.Concat ("__VisuInitGvl", Escaped(_visusToRegister.Count > 0 ? _visusToRegister[0].PouName : _stsTypes[0])) ;
                }
            }
        }
	
        /// <summary>
        /// Dots in qualified names are replaced with underscores so they form one valid identifier,
        /// for example Lib.Screen becomes Lib_Screen.
        /// </summary>
        private static string Escaped (string st) {
			return st.Replace ('.', '_') ;
		}
		
		private const string InstantiationGVL = "__VisuInitInstantiation_Gvl" ;
		private const string InstantiationFB = "__VisuInitInstantiation_Fb" ;
		private const string InstantiationInstance = "__VisuInitInstantiation_Instance" ;
        private List<VisuRegistrationObject> _visusToRegister = new List<VisuRegistrationObject>(); //this is the list of VisuDisplays that should get registered
        private bool _bUseCommonRegistrationPou;
        private string[] _stsTypes = new string[1], _stsInitCodes = new string[1], _stsExitCodes = new string[1];
	}
}
