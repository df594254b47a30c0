/*
 * Collects named BOOL, STRING and DINT settings and turns them into a language-model snippet for a
 * function block that extends the visu settings base block. Each kind of setting gets a getter
 * method whose IF/ELSIF chain matches a key string and otherwise returns the caller's default.
 * FB_Init stores THIS^ into the settings interface variable and emits any collected warnings, and
 * FB_Reinit simply calls FB_Init again. All Add calls must happen before
 * GenerateLanguageModelSnippet, which reads the stored settings once; adding an existing key again
 * replaces the earlier entry.
 */
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration {
	using System ;
	using System.Collections ;
	using System.Collections.Generic ;
	using System.Diagnostics ;
	using System.IO ;
	using System.Text;
	using System.Xml ;
	using PELTELOR.ElreVia.Core.LanguageModel ;
	using PELTELOR.ElreVia.Core.Text;
	using PELTELOR.ElreVia.Compression.Checksums;
	using PELTELOR.ElreVia.Utilities;
	using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;

	/// <summary>
	/// Helper class to generate extended fucntional block for visu settings
	/// </summary>
	internal class VisuSettingsHelper {

		protected class StringEntry {
			private string _stValue;
			private bool _useQuotes;   
			private bool _bImplicit; //FR21842
			private string _stPositionPragma = string.Empty;

			public StringEntry(string stValue, bool useQuotes, bool bImplicit) {
				Debug.Assert (stValue != null) ;
				_stValue = stValue;
				_useQuotes = useQuotes;
				_bImplicit = bImplicit;
			}

			public StringEntry(string stValue, bool useQuotes, bool bImplicit, string stPositionPragma) {
				Debug.Assert (stValue != null) ;
				_stValue = stValue;
				_useQuotes = useQuotes;
				_bImplicit = bImplicit;
				_stPositionPragma = stPositionPragma;
			}

			public bool Implicit { get {return _bImplicit;} }

			public override string ToString() {
				char quote = _useQuotes ? '\'' : ' ';

				if(!string.IsNullOrEmpty (_stPositionPragma) && !_useQuotes) {
					return string.Format ("{0}{1}", _stPositionPragma, _stValue);
				} else {
					return string.Format ("{0}{1}{2}{1}", _stPositionPragma, quote, _stValue);
				}
			}
		}

		public const string GetDintMethod = "GetDintValue" ;
		public const string GetBoolMethod = "GetBoolValue" ;
		public const string GetStringMethod = "GetStringValue" ;


		/// <summary>
		/// Sorted by key, so both the generated IF chain and the CRC input follow key order rather
		/// than the order of the Add calls.
		/// </summary>
		private SortedDictionary<string, StringEntry> _boolSettings = new SortedDictionary<string, StringEntry> () ;
		private SortedDictionary<string, StringEntry> _stringSettings = new SortedDictionary<string, StringEntry> () ;
		private SortedDictionary<string, StringEntry> _dintSettings = new SortedDictionary<string, StringEntry> () ;

		/// <summary>
		/// Warnings are concatenated without any separator and emitted as a single statement in
		/// FB_Init.
		/// </summary>
		private string _stWarnings = string.Empty;

		/// <summary>
		/// c'tor
		/// </summary>
		public VisuSettingsHelper () {
					
		}

		/// <summary>
		/// Retrieve the language model snippet for the functional block
		/// </summary>
		/// <param name="stPouName">Name of the functional block</param>
		public string GenerateLanguageModelSnippet (GenericFbDescription fbDesc, string stPouName, ILibraryIdentifiers idents, string stMessageGuidPragma) {
			Debug.Assert(idents != null);
			// Overwrites the name on the caller's description object, so the adapted block carries
			// stPouName.
			fbDesc.FbName = stPouName;

			// The second argument is appended to the block header, declaring the generated block
			// as extending the base settings block.
			FbHelper fbSettingsClass  = new FbHelper (stPouName, " EXTENDS "+idents.Visu_FbSettingsMgr_Base, true) ;

			// A getter is added only when Fun.IsEmpty does not report its enumeration as empty, so
			// a block without bool settings has no GetBoolValue method of its own.
			if(!Fun.IsEmpty(BoolSettingsEnumeration)) {
				MethodHelper fbGetBoolSetting = GenerateMethod(GetBoolMethod, "bDefault", "BOOL", BoolSettingsEnumeration, stMessageGuidPragma);
				fbSettingsClass.AddMethod(fbGetBoolSetting);
			}
			if(!Fun.IsEmpty(StringSettingsEnumeration)) {
				MethodHelper fbGetStringSetting = GenerateMethod(GetStringMethod, "stDefault", "STRING", StringSettingsEnumeration, stMessageGuidPragma);
				fbSettingsClass.AddMethod(fbGetStringSetting);
			}
			if(!Fun.IsEmpty(DintSettingsEnumeration)) {
				MethodHelper fbGetDintSetting = GenerateMethod(GetDintMethod, "diDefault", "DINT", DintSettingsEnumeration,stMessageGuidPragma);
				fbSettingsClass.AddMethod(fbGetDintSetting);
			}
		
			//FB_INIT ;
			MethodHelper fbInit = new MethodHelper ("FB_Init", "BOOL");
			fbInit.Declaration.AddVariable (Operator.NoOp, "BOOL", "bInitRetains") ; // because of option FB_init + FB_exit, FB_init, FB_reinit
			fbInit.Declaration.AddVariable (Operator.NoOp, "BOOL", "bInCopyCode") ;
			StatementList statements = new StatementList () ; //set static reference on this fb instance

			if(CompilerVersions.GE_V35_11) {
				statements.AddStatement(stMessageGuidPragma);
			}
			statements.AddStatement ( String.Format("{0} := THIS^;", idents.VisuSettingsItf)) ;
			if(_stWarnings != string.Empty) {
				statements.AddStatement(_stWarnings);
			}
			fbInit.Statements = statements;
			fbSettingsClass.AddMethod(fbInit);

			MethodHelper fbReinit = new MethodHelper ("FB_Reinit", "BOOL");
			statements = new StatementList () ; 
			// Passing FALSE for both flags re-runs the THIS^ assignment and the warnings after a
			// reinit.
			statements.AddStatement ( "FB_Init(FALSE, FALSE);") ;
			fbReinit.Statements = statements;
			fbSettingsClass.AddMethod(fbReinit);

			// Each key and its rendered entry text go on separate lines, in the order bool,
			// string, DINT. Any change to a setting therefore changes the CRC and with it the
			// declared variable name, so the block's declaration differs whenever the settings do.
			if(CompilerVersions.GE_V35_12) { //vis_17247: Changes in a settings-FB do not cause an update of a code-object. Issue an CRC in a variable definition to get a digest on all settings
				StringBuilder sb = new StringBuilder();
				foreach(KeyValuePair<string, StringEntry> kvpSetting in BoolSettingsEnumeration) {
					sb.AppendLine(kvpSetting.Key);
					sb.AppendLine(kvpSetting.Value.ToString());
				}
				foreach(KeyValuePair<string, StringEntry> kvpSetting in StringSettingsEnumeration) {
					sb.AppendLine(kvpSetting.Key);
					sb.AppendLine(kvpSetting.Value.ToString());
				}
				foreach(KeyValuePair<string, StringEntry> kvpSetting in DintSettingsEnumeration) {
					sb.AppendLine(kvpSetting.Key);
					sb.AppendLine(kvpSetting.Value.ToString());
				}
				Crc32 crc = new Crc32();
				byte[] result = Encoding.UTF8.GetBytes(sb.ToString());
				crc.Update(result);
				// The variable name is built from the numeric CRC value, so it always starts with
				// b_dummyVar_ followed by digits.
				string stCRC = string.Format("b_dummyVar_{0}", crc.Value);
				fbSettingsClass.Declaration.AddVariable("BOOL", stCRC);
			}

			// Runs only after every method and variable has been added, so the description is
			// applied to the complete block.
			GenericFbGenerator.AdaptFbToDescription(fbSettingsClass, fbDesc); 
			//Generate XML-string
			StringWriter stringWriter = new StringWriter();
			XmlWriter writer = null;
			// The writer is closed in finally, so it is flushed before the StringWriter content is
			// read.
			try{
				writer = new XmlTextWriter(stringWriter) ;
				LanguageModelGenerator generator = new LanguageModelGenerator(writer);
				fbSettingsClass.Generate (generator);
			}
			finally {
				if (writer != null){
					writer.Close ();
				}
			}
			return stringWriter.ToString();
		}

		/// <summary>
		/// Calls accumulate; include line breaks in stWarning if several warnings must appear as
		/// separate statements.
		/// </summary>
		public void AddWarning (string stWarning) {
			_stWarnings += stWarning;
		}

		/// <summary>
		/// Add a boolean value to be get using VisuSetting's GetBoolValue method
		/// </summary>
		public void AddBooleanSetting(string stKey, bool bValue) {
			if(stKey == null) {
				throw new ArgumentNullException ("stKey");
			}
			if(stKey.Length == 0) {
				throw new ArgumentException ("stKey");
			}
			// Bool values become the unquoted literals TRUE or FALSE.
			DoAddBoolSetting (stKey, new StringEntry (bValue ? "TRUE" : "FALSE", false, false));
		}

		/// <summary>
		/// Add a string value to be get using VisuSetting's GetStringValue method
		/// </summary>
		public void AddStringSetting(string stKey, string stValue) {
			AddStringSetting (stKey, stValue, false, false) ;
		}

		/// <summary>
		/// Add a string value to be get using VisuSetting's GetStringValue method
		/// </summary>
		public void AddStringExpressionSetting(string stKey, string stExpression, bool bImplicit) {
			// Expressions are stored without quotes, so they are emitted as code rather than as a
			// string literal.
			AddStringSetting (stKey, stExpression, true, bImplicit) ; // FR21842
		}

		/// <summary>
		/// Add a string expresion to be get using VisuSetting's GetStringValue method
		/// </summary>
		private void AddStringSetting(string stKey, string stValue, bool bExpression, bool bImplicit) { // FR21842
			if(stKey == null) {
				throw new ArgumentNullException ("stKey");
			}
			if(stKey.Length == 0) {
				throw new ArgumentException ("stKey");
			}
			if(stValue == null) {
				throw new ArgumentNullException ("stValue");
			}
			if(stValue.Length == 0) {
				throw new ArgumentException ("stValue");
			}
			// Plain values get quotes because bExpression is false; expressions do not.
			DoAddStringSetting (stKey, new StringEntry (stValue, ! bExpression, bImplicit)) ;
		}

		/// <summary>
		/// Add a dint to be get using VisuSetting's GetDintValue
		/// </summary>
		public void AddDintSetting(string stKey, Int32 iValue) {
			if(stKey == null) {
				throw new ArgumentNullException ("stKey");
			}
			if(stKey.Length == 0) {
				throw new ArgumentException ("stKey");
			}
			// The value is stored as its decimal text, unquoted.
			DoAddDintSetting (stKey, new StringEntry (iValue.ToString (), false, false)) ;
		}

		/// <summary>
		/// Add a dint expression to be get using VisuSetting's GetDintValue
		/// </summary>
		public void AddDintExpressionSetting(string stKey, string stExpression, bool bImplicit, string stPositionPragma) {
			if(stKey == null) {
				throw new ArgumentNullException ("stKey");
			}
			if(stKey.Length == 0) {
				throw new ArgumentException ("stKey");
			}
			DoAddDintSetting (stKey, new StringEntry (stExpression, false, bImplicit, stPositionPragma)) ;
		}

		/// <summary>
		/// Builds the whole method body as one statement string; the method name doubles as the
		/// return variable, and stDefault is an input that the ELSE branch returns.
		/// </summary>
		private MethodHelper GenerateMethod (string stMethod, string stDefault, string stReturnType, IEnumerable<KeyValuePair<string, StringEntry>> data, string stMessageGuidPragma) {
			Debug.Assert (data != null, "data != null");
			StringBuilder sb = new StringBuilder ();
			MethodHelper fbGetSetting = new MethodHelper (stMethod, stReturnType);
			fbGetSetting.Declaration.AddVariable(Operator.NoOp, "STRING", "stKey");
			fbGetSetting.Declaration.AddVariable(Operator.NoOp, stReturnType, stDefault);

			if(CompilerVersions.GE_V35_11) {
				sb.Append(stMessageGuidPragma);
			}

			bool bFirst = true;
			foreach(KeyValuePair<string, StringEntry> kvpSetting in data) {
				// Example with keys A and B: IF stKey = 'A' THEN ... ELSIF stKey = 'B' THEN ...
				// ELSE GetBoolValue := bDefault; END_IF.
				string stIf = bFirst ? "IF" : "ELSIF";
				sb.AppendLine(string.Format("{0} stKey = '{1}' THEN", stIf, kvpSetting.Key));
				string stAssignment = kvpSetting.Value.ToString();
				// Only this entry's assignment is wrapped, so the implicit mode does not spread to
				// the other branches.
				if(kvpSetting.Value.Implicit ) {
					sb.AppendLine("{implicit on}");
				}
				sb.AppendLine (string.Format ("\t{0} := {1};", stMethod, stAssignment));
				if(kvpSetting.Value.Implicit ) {
					sb.AppendLine("{implicit off}");
				}
				bFirst = false;
			}
			sb.AppendLine ("ELSE");
			sb.AppendLine (string.Format ("\t{0} := {1};", stMethod, stDefault));
			sb.AppendLine ("END_IF");
			StatementList statL = new StatementList();
			statL.AddStatement(sb.ToString());
			fbGetSetting.Statements = statL;
			return fbGetSetting;
		}

		/// <summary>
		/// Virtual so derived classes can supply settings from another source; both generation and
		/// the CRC read settings only through these properties.
		/// </summary>
		protected virtual IEnumerable<KeyValuePair<string, StringEntry>> BoolSettingsEnumeration {
			get {
				return _boolSettings ;
			}
		}

		protected virtual IEnumerable<KeyValuePair<string, StringEntry>> DintSettingsEnumeration {
			get {
				return _dintSettings ;
			}
		}

		protected virtual IEnumerable<KeyValuePair<string, StringEntry>> StringSettingsEnumeration {
			get {
				return _stringSettings ;
			}
		}

		/// <summary>
		/// Indexer assignment, so a duplicate key replaces the earlier value instead of throwing.
		/// </summary>
		protected virtual void DoAddBoolSetting (string key, StringEntry entry) {
			_boolSettings[key] = entry;
		}

		protected virtual void DoAddDintSetting (string key, StringEntry entry) {
			_dintSettings[key] = entry;
		}

		protected virtual void DoAddStringSetting (string key, StringEntry entry) {
			_stringSettings[key] = entry;
		}
	}
}
