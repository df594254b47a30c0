#region Include

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using Operator = PELTELOR.ElreVia.Core.LanguageModel.Operator;
using VarOperator = PELTELOR.ElreVia.Core.LanguageModel.Operator;

#endregion

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Parses a visual interface text using the language model parser and supports the creation of a list of variables for code generation.
	/// </summary>
	public class VarInfoInterfaceHelper : IParsingMessagesProvider
	{
		#region Members
		/// <summary> 
		/// speci the type of required variables to retrieve (see GetVariableRequest) 
		/// </summary>
		private GetVariablesRequest _variablesRequest = GetVariablesRequest.InputOutput;

		/// <summary>
		/// List of variables retrieved from parsing an interface.
		/// Warning: do not use test of the variable count (Variables.Length)
		///  to detect a parsing problem or something else, because variables
		///  may legally this empty!
		/// </summary>
		private List<VarInfo> _lstVarInfos = new List<VarInfo>();

		/// <summary>
		/// List of error messages created by the parser.
		/// </summary>
		private List<VisualInterfaceErrorMessage> _lstErrorMsgs = new List<VisualInterfaceErrorMessage>();

		/// <summary>
		/// Special flag if comments shall be added (passed on to the scanner).
		/// </summary>
		private static bool _bAddComments = false;
		#endregion

		#region Constructors
		internal VarInfoInterfaceHelper(GetVariablesRequest variablesRequest)
		{
			Initialize(variablesRequest, false);
		}

		internal VarInfoInterfaceHelper(GetVariablesRequest variablesRequest, bool AddComments)
		{
			Initialize(variablesRequest, AddComments);
		}

		private void Initialize(GetVariablesRequest variablesRequest, bool AddComments)
		{
			_variablesRequest = variablesRequest;
			// The field is static, so this assignment changes the setting for all existing helpers
			// as well.
			_bAddComments = AddComments;
		}
		#endregion

		#region Interface

		#region Methods

		/// <summary>
		/// Parse the interface of a FB, NOT NECESSARILY THE COMPLETE TEXT OF THE FB OBJECT:
		/// create the variable info list [,messages,...]
		/// Must be called before accessing '<see cref="Variables"/>' and '<see cref="Messages"/>'.
		/// </summary>
		/// <param name="stObjName">name of the FB that contains the interface to parse: may be null or empty.</param>
		/// <param name="stItf">text of the interface to parse: must not be null.</param>
		/// <param name="bAllowMultipleUnderlines">true: allow multiple underlines in identifiers like "_1___5".
		/// This flag is used to suppress the faults displayed by ElreVia when editing a DUT.
		/// Knowledge: ST identifiers do not allow multiple underlines, for example "My__ValRange" is a faulty identifier.</param>
		/// <exception cref="ArgumentNullException">if stItf is null (</exception>
		public void ParseInterface(String stObjName, String stItf, Boolean bAllowMultipleUnderlines)
		{
			if (stItf == null) { throw new ArgumentNullException("stItf"); }
			// A real name is needed because it becomes the FUNCTION_BLOCK header name in the
			// parsed text.
			if (String.IsNullOrEmpty(stObjName)) 
			{
				//must be valid in order to not get a view expression syntax error message
				stObjName = "Dummy";
			}
			
			// Both lists are cleared first, so results from an earlier call never mix with this
			// one. This holds even when the parser returns null and nothing is added.
			_lstVarInfos.Clear();
			_lstErrorMsgs.Clear();
						
			//parse (iterate all lines on output, get key values)
			ISignature itf = ParseWithLinePositions(stObjName, stItf, bAllowMultipleUnderlines);

			if (itf != null)
			{
				foreach (IVariable iVar in itf.All)
				{
					int iPosition = GetVarLineNumber(iVar);
					if (!IsAllowedVariable(iVar))	//in S-Lang: macro-code only /omitted for now
					{
						AddWarningWithPosition(iPosition, "OnlyInputInoutVarSupported_Warning");
					}
					else
					{//if address or value was given, this was faulty but the variable is analysed for compatibility reasons (output of message)
						// Only inputs and externals may carry an address or an initial value. For
						// in-outs and constants the variable is still added, but with these
						// warnings.
						if (IsAddressAndInitAllowed(iVar) == false)	//i.e. not Visualization Manager and other...
						{
							if (iVar.Address != null)
								AddWarningWithPosition(iPosition, "DirectVarNotSupported_Warning");
							if (iVar.Initial != null)
								AddWarningWithPosition(iPosition, "InitializationNotSupported_Warning");
						}
						// Only DialogVariables switches the dialog mapping on, which affects how
						// in-outs and constants are prefixed.
						_lstVarInfos.Add(CreateVarInfo(iVar, _variablesRequest == GetVariablesRequest.DialogVariables));
					}
				}//for each ISignature
				foreach (IMessage msg in itf.Messages)
				{
					if (msg is IMessage4)
					{
						IMessage4 msg4 = msg as IMessage4;
						
						// The message id and prefix are kept only when both are present; otherwise
						// the message is stored as plain text.
						if (msg4.Number != null && !String.IsNullOrEmpty(msg4.Prefix))
						{
							AddMessageWithPosition(GetLineNumber(msg), msg.Text, msg.Severity, msg4.Number.Value, msg4.Prefix);
						}
						else
						{
							AddMessageWithPosition(GetLineNumber(msg), msg.Text, msg.Severity);
						}
					}
					else
					{
						AddMessageWithPosition(GetLineNumber(msg), msg.Text, msg.Severity);
					}
				}//for each IMessage
			}//if (itf != null)
		}

		#endregion

		#region Properties - Public

		/// <summary>
		/// Retrieves the list of variables after calling the method '<see cref="ParseInterface"/>'.
		/// </summary>
		public VarInfo[] Variables
		{
			get
			{
				// Before V34 an empty result is returned as null rather than an empty array, so
				// callers on old compilers must check for null.
				if (_lstVarInfos.Count == 0 && !CompilerVersions.GE_V34)
				{
					return null;	//compatibility with the result of 
					//CreateVarInfoFromOutput()
				}

				return _lstVarInfos.ToArray();
			}
		}

		/// <summary>
		/// Accesses the list of error messages after calling the method '<see cref="ParseInterface"/>'.
		/// </summary>
		public VisualInterfaceErrorMessage[] Messages
		{
			get
			{
				return _lstErrorMsgs.ToArray();
			}
		}

		#endregion
		#endregion

		#region Privates
		private static ISignature ParseWithLinePositions(String stObjName, String stItf, Boolean bAllowMultipleUnderlines)
		{
			Debug.Assert(stObjName != null);
			Debug.Assert(stItf != null);

			//create an ASCII text with line numbers, so the position in the ISignature object
			//can be used to get the line number of the interface text/text list.
			String[] stLines = stItf.Split('\n');
			// Each input line is prefixed with "{p i}", where i is its zero-based index, so every
			// parsed variable and message carries the line it came from. The capacity reserves 15
			// extra characters per line for that prefix and the line break.
			StringBuilder sb = new StringBuilder(stItf.Length + 15 * stLines.Length);

			// The text is wrapped in a FUNCTION_BLOCK header so the parser accepts a bare
			// interface. The header has no "{p}" prefix, so only lines of the given text carry a
			// position.
			sb.Append("FUNCTION_BLOCK " + stObjName);

			//prefix the text to get the line number for each line included in the ISignature
			for (int i = 0; i < stLines.Length; i++)
			{
				sb.AppendFormat("{{p {0}}}{1}{2}", i, stLines[i], Environment.NewLine); 
			}
			
			// _bAddComments is static, so the most recently constructed helper decides this
			// setting for every instance.
			IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(sb.ToString(), _bAddComments, false, true, false);
			scanner.AllowMultipleUnderlines = bAllowMultipleUnderlines;
			
			IParser3 parser = APEnvironment.LanguageModelMgr.CreateParser(scanner) as IParser3;
			// The helper needs IParser3 to call ParseInterface, so a parser without it is reported
			// as not supported.
			if (parser == null)
			{
				throw new NotSupportedException("IParser3");
			}

			ISignature Itf = parser.ParseInterface();

			return Itf;
		}

		private Boolean IsAllowedVariable(IVariable var)
		{
			if (GetVariablesRequest.InputOutputOriginal == _variablesRequest ||
				GetVariablesRequest.DialogVariables == _variablesRequest)
			{
				// For these two request types, a constant counts as allowed even if it has no
				// input, in-out or external flag.
				if (var.HasFlag(VarFlag.VarConst)) { return true; }		//R17: allow const lists also
			}
			
			
			return (
				var.HasFlag(VarFlag.VarInput) ||
				var.HasFlag(VarFlag.VarInOut) ||
				var.HasFlag(VarFlag.VarExternal)
				);
		}

		private static Boolean IsAddressAndInitAllowed(IVariable var)
		{
			return (
				var.HasFlag(VarFlag.VarInput) ||
				var.HasFlag(VarFlag.VarExternal)
				);
		}

		private static VarOperator VarOperatorFromVar(IVariable var, Boolean bDialog)
		{
			Debug.Assert(var != null);
			//top-most/standard visu: prefix input
			if (IsVarInput(var))
			{
				return VarOperator.VISULIB_VAR_INPUT_INPUT;
			}
			//embedded visu: prefix inout
			if (IsVarInOut(var))
			{
				// The pointer attribute is checked before the dialog flag, so it takes priority in
				// both dialog and embedded visus.
				if (var.HasAttribute("VAR_IN_OUT_AS_POINTER"))
					return VarOperator.VISULIB_VAR_INOUT_POINTER;	//always, no difference between dialog and embedded visu
				else if (bDialog)
					return VarOperator.VISULIB_VAR_INPUT_INPUT;
				else
					return VarOperator.VISULIB_VAR_INOUT_INOUT;
			}
			//or external symbol, macro-code
			if (var.HasFlag(VarFlag.VarExternal))
			{
				return VarOperator.VISULIB_VAR_EXTERNAL_SYMBOL;
			}
			// Constants only get here when IsAllowedVariable let them in, which happens for
			// InputOutputOriginal and DialogVariables requests.
			if (var.HasFlag(VarFlag.VarConst))
			{
				if (bDialog)
				{
					//S-Lang handles this differently
					return VarOperator.VISULIB_VAR_INPUT_INPUT;
				}
				else
				{
					return VarOperator.VISULIB_VAR_CONST;
				}
			}

			// A variable with none of the handled flags gets an invalid operator. This can only
			// happen if IsAllowedVariable accepted a flag that is not checked above.
			return VarOperator.VISULIB_INVALID_OP;
		}
		//top-most/standard visu: prefix input
		private static Boolean IsVarInput(IVariable var)
		{
			Debug.Assert(var != null, "var != null");
			Debug.Assert(var.Type != null, "var.Type != null");

			if (!(var.HasFlag(VarFlag.VarInput)))
				return false;

			// From V35.8 on, a structured input is handled as an in-out (see IsVarInOut). The two
			// checks must stay in step so that each input falls into exactly one of the two
			// groups.
			if((CompilerVersions.GE_V35_8) && var.Type.Class == TypeClass.Structure)
				return false;
			else
				return true;			
		}
		//embedded visu: return prefix
		private static Boolean IsVarInOut(IVariable var)
		{
			Debug.Assert(var != null, "var != null");
			Debug.Assert(var.Type != null, "var.Type != null");

			if (var.HasFlag(VarFlag.VarInOut))
				return true;

			if (var.HasFlag(VarFlag.VarInput) && (CompilerVersions.GE_V35_8) && var.Type.Class == TypeClass.Structure)
				return true;

			return false;
		}
		/// <summary>
		/// Determine the line number from the internal long code position number of a message
		/// </summary>
		/// <param name="lPos"></param>
		/// <returns></returns>
		private static int GetLineNumber(long lPos)
		{
			// Only the low 31 bits hold the line; any higher bits are dropped. The cast through
			// ulong keeps a negative position from making a negative line; for example -1 gives
			// 0x7FFFFFFF.
			return (int)((ulong)lPos & 0x7FFFFFFFul);	//convert line number only without file number!!!
		}
		private static int GetVarLineNumber(IVariable var)
		{
			Debug.Assert(var != null);
			
			if (var.SourcePosition == null)
			{
				// If there is no source position, line 0 is used, which points the message at the
				// first interface line.
				return 0;//may happen in obscure legacy cases
			}
			return GetLineNumber(var.SourcePosition.Position);
		}
		private static int GetLineNumber(IMessage msg)
		{
			Debug.Assert(msg != null);
			return GetLineNumber(msg.Position);
		}
		private void AddWarningWithPosition(int iLine, String stWarningKey)
		{
			String stWarning = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), stWarningKey);
			long lPosition = VisualSourcePosition.GetCompilePositionForInputLine(iLine).Position;
			_lstErrorMsgs.Add(new VisualInterfaceErrorMessage(stWarning, lPosition, Severity.Warning));
		}
		private void AddMessageWithPosition(int iLine, String stMsg, Severity sev)
		{
			long lPosition = VisualSourcePosition.GetCompilePositionForInputLine(iLine).Position;
			_lstErrorMsgs.Add(new VisualInterfaceErrorMessage(stMsg, lPosition, sev));
		}
		private void AddMessageWithPosition(int iLine, String stMsg, Severity sev, uint uiMessageId, String stMessagePrefix)
		{
			long lPosition = VisualSourcePosition.GetCompilePositionForInputLine(iLine).Position;
			_lstErrorMsgs.Add(new VisualInterfaceErrorMessage(stMsg, lPosition, sev, uiMessageId, stMessagePrefix));
		}

		/// <summary>
		/// Creates the variable info for code generation from a parsed variable.
		/// </summary>
		/// <returns></returns>
		private static VarInfo CreateVarInfo(IVariable var, Boolean bDialog)
		{
			Debug.Assert(var != null);
			
			VisualSourcePosition position = VisualSourcePosition.GetCompilePositionForInputLine(GetVarLineNumber(var));

			VarInfo varInfo = VarInfo.Create();
			
			varInfo.name = var.OrgName;
			varInfo.type = TypeAsStringForVisuUsage(var.Type, var.HasFlag(VarFlag.VarExternal));
			if (IsAddressAndInitAllowed(var))//Visu manager//i.e. not VarOutput!
			{
				if (var.Initial != null)	//possible for OUTPUT with ElreVia 2.4 (000782)
					varInfo.InitValueExpr = var.Initial;
				if (var.Address != null)	//possible for INTERNAL with ElreVia 2.4 (000852)
					varInfo.address = var.Address;
				// Input assignments are only taken over for variables that may carry an address
				// and an initial value.
				varInfo.SetInputAssignments(var);
			}

			
			foreach (String attrName in var.Attributes)
			{
				String attrValue = var.GetAttributeValue(attrName);
				varInfo.AddAttribute(attrName, attrValue);
			}

			//consider type of variable for visualization
			varInfo.vartype = VarOperatorFromVar(var, bDialog);
			varInfo.sourceposition = position;
			varInfo.Comment = var.Comment;	//extension for V3 DirectCode of webservice parameters

			return varInfo;
		}
		//shrinks type name to alias or if unnamed reference type to the referred (and alias is not needed) type
		private static String TypeAsStringForVisuUsage(IType type, Boolean isLocalVar)
		{
			Debug.Assert(type != null, "type != null");
			IReferenceType IRef = type as IReferenceType;
			// From V35.6.40 on, an unnamed reference type is reduced to the type it refers to. The
			// only exception is an external variable under profile V35.12 or later, which keeps
			// the full reference type.
			if (IRef != null && CompilerVersions.GE_V35_6_40)
			{
				//note: since >= V35.12 we need the alias for local variable declarations
				//      but for all pou inputs/outputs we need the type without reference!
				//arrays of references are not supported by ElreVia (at the edit of local variable)
				//directCode changes also in current version without version check
				if (!(
					VisualizationProfileVersions.GE_V35_12 && //since ElreVia >= 3.5.12 only directcode from profile is used
					isLocalVar))
				{
					return IRef.Base.ToString();
				}
			}
			//implicit ToString() call?!
			return type.ToString();
		}
		#endregion

        public IEnumerable<string> TextualMessageStatements
        {
            get {
                if (_lstVarInfos.Count == 0 && !CompilerVersions.GE_V34)
                {
                    // This mirrors the null result of Variables: before V34, an empty variable
                    // list yields one null entry ahead of the messages, and callers must skip it.
                    yield return null;
                }
                foreach (var msg in _lstErrorMsgs)
                {
                    // Single quotes would end the quoted message text in the statement, so they
                    // are replaced with double quotes.
                    string msgText = msg.Message.Replace('\'', '"');
                    string typeText = "info";

                    switch (msg.Severity)
                    {
                        case Severity.Warning:
                            typeText = "warning";
                            break;
                        case Severity.Error:
                        case Severity.Critical:
                            typeText = "error";
                            break;
                        case Severity.Verbose:
                            typeText = "text";
                            break;
                        default:
                            break;
                    }
                    // The statement keeps the message's compile position in the same "{p n}" form
                    // used when the text was parsed.
                    yield return String.Format("{{p {0}}}{{{1} '{2}' show_compile}}", msg.SourcePosition, typeText, msgText);
                }
            }
        }

        public IEnumerable<IStatement> MessageStatements(LanguageModelHelper lmHelp)
        {
            foreach (var msg in _lstErrorMsgs)
            {
                // Message ids are passed on only from V35.6 on. Older compilers get the text and
                // severity alone.
                if (msg.UseMessageId && CompilerVersions.GE_V35_6)
                {
                    yield return lmHelp.CreateMessageStatement(msg.Message.Replace('\'', '"'), msg.Severity, msg.SourcePosition, true, msg.MessageId, msg.MessagePrefix);
                }
                else
                {
                    yield return lmHelp.CreateMessageStatement(msg.Message.Replace('\'', '"'), msg.Severity, msg.SourcePosition, true);
                }
            }
        }
    }	       
}
