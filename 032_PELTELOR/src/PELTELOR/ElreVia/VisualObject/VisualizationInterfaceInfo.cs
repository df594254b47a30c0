using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Utilities;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject {
	/// <summary>
	/// Instances of this type contain information about a visualization interface.
	/// </summary>
	public class VisualizationInterfaceInfo {
		#region Fields
		VarInfo [] _declarations;
		IParsingMessagesProvider _messagesProvider;
		GetVariablesRequest _variablesRequest;
		private bool _bHasAttributeHide;
		/// <summary>
		/// Static, so the overload taking AddComments changes the comment setting for every later
		/// parse, including calls that never pass it.
		/// </summary>
		private static bool _bAddComments = false;
		#endregion

		#region Construction
		internal static VisualizationInterfaceInfo CreateIfNeeded(string stItfText, GetVariablesRequest variablesRequest) {
			return CreateIfNeeded(null, stItfText, variablesRequest);
		}

		/// <summary>
		/// Sets the shared comment flag before parsing; the value stays in effect for later calls
		/// on other instances and threads.
		/// </summary>
		internal static VisualizationInterfaceInfo CreateIfNeeded(string stItfText
			, GetVariablesRequest variablesRequest, bool AddComments) {
			_bAddComments = AddComments;
			return CreateIfNeeded(null, stItfText, variablesRequest);
		}

		/// <summary>
		/// Create a new instance based on the given (textual) visualization interface.
		/// </summary>
		/// <param name="stItfText">Text based interface.</param>
		/// <param name="bDialog">True for a dialog interface.</param>
		/// <returns>A new instance or null if the interface has no declarations.</returns>
		public static VisualizationInterfaceInfo CreateIfNeeded(string stItfText, bool bDialog) {
			return CreateIfNeeded(null, stItfText, bDialog ? GetVariablesRequest.ForDialogInterface
				: GetVariablesRequest.ForInterface);
		}

		/// <summary>
		/// Create a new instance based on the given (textual) visualization interface.
		/// </summary>
		/// <param name="stObjName">Full name of the visualization which uses the interface.
		/// Can be null.</param>
		/// <param name="stItfText">Text based interface.</param>
		/// <param name="bDialog">True for a dialog interface.</param>
		/// <returns>A new instance or null if the interface has no declarations.</returns>
		public static VisualizationInterfaceInfo CreateIfNeeded(string stObjName, string stItfText, bool bDialog) {
			return CreateIfNeeded(stObjName, stItfText, bDialog ? GetVariablesRequest.ForDialogInterface
				: GetVariablesRequest.ForInterface);
		}

		/// <summary>
		/// Create a new instance based on the given (textual) visualization interface.
		/// </summary>
		/// <param name="stObjName">Full name of the visualization which uses the interface.
		/// Can be null.</param>
		/// <param name="stItfText">Text based interface.</param>
		/// <param name="variablesRequest">Specifies whether global variables shall be returned too.</param>
		/// <returns>A new instance or null if the interface has no declarations.</returns>
		public static VisualizationInterfaceInfo CreateIfNeeded(string stObjName,
			string stItfText, GetVariablesRequest variablesRequest)
		{
			// Null or empty text yields null, not an empty instance; callers must handle null.
			if (stItfText == null || stItfText.Length == 0) {
				return null;
			}

			bool bHasAttibuteHide = false;
			// Lines are scanned one at a time; any line containing the exact text marks the
			// interface as hidden, and the flag never resets once set.
			if (CompilerVersions.GE_V35_4) {
				// Do NOT use stItfText.Contains("{attribute 'hide'}")
				foreach (string line in stItfText.Split('\n')) {
					if (line.Contains("{attribute 'hide'}")) {
						bHasAttibuteHide = true;
					}
				}
			}

			VarInfoInterfaceHelper helper = new VarInfoInterfaceHelper(variablesRequest, _bAddComments);
			helper.ParseInterface(stObjName, stItfText, false);
			VarInfo[] vis = helper.Variables;
			// A null variable list means the parse produced no declarations.
			if (vis != null) {
				return new VisualizationInterfaceInfo(vis, helper, variablesRequest, bHasAttibuteHide);
			}

			// A hidden interface still gets an instance with an empty array, so callers can read
			// HasAttributeHide even when nothing is declared.
			if (bHasAttibuteHide) {
				vis = new VarInfo[0];
				return new VisualizationInterfaceInfo(vis, helper, variablesRequest, bHasAttibuteHide);
			}

			return null; 
		}
		
		private VisualizationInterfaceInfo(VarInfo[] vis, IParsingMessagesProvider messagesProvider, 
			GetVariablesRequest variablesRequest, bool bHasAttributeHide)
		{
			// Every factory path passes a non-null array, so the properties below iterate
			// _declarations without null checks.
			Debug.Assert(vis != null, "vis != null");
			Debug.Assert(messagesProvider != null, "messagesProvider != null");
			this._declarations = vis;
			this._messagesProvider = messagesProvider;
			this._variablesRequest = variablesRequest;
			this._bHasAttributeHide = bHasAttributeHide;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Returns if the interface has an attribute 'hide'
		/// </summary>
		public bool HasAttributeHide {
			get {
				return _bHasAttributeHide;
			}
		}

		/// <summary>
		/// The whole interface as a string but with simple servers as references.
		/// </summary>
		public string InterfaceAsReferenceString {
			get {
				VarInfo[] varinputs, vars, varinouts;
				// Interface entries go to VAR_INPUT, servers follow them there as references, and
				// all other kinds become locals in VAR.
				SplitDeclarations(out varinputs, out vars, out varinouts);
				// Capacity estimate only: 50 characters of frame plus 100 per variable, e.g. 3
				// variables reserve 350 characters.
				StringBuilder sb = new StringBuilder(50 + 100*(varinputs.Length + vars.Length + varinouts.Length));
				sb.AppendLine("VAR_INPUT");
				DumpDeclarations(sb, varinputs, false);
				DumpDeclarations(sb, varinouts, true);
				sb.AppendLine("END_VAR");
				sb.AppendLine("VAR");
				DumpDeclarations(sb, vars, false);
				sb.AppendLine("END_VAR");
				// Message statements are appended after the last END_VAR, so they follow the
				// declaration blocks.
				foreach (string msg in _messagesProvider.TextualMessageStatements) {
					sb.AppendLine(msg);
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// The whole interface as a string but with simple servers as references.
		/// The variables are sorted like the DE has them - like in the dialogmaker.
		/// </summary>
		public string InterfaceAsReferenceStringWithCorrectOrder {
			get {
				VarInfo[] varinputs, vars;
				// SplitDeclarations2 sets AsReference on the shared VarInfo objects, which the
				// single-argument DumpDeclarations reads below.
				SplitDeclarations2(out varinputs, out vars);
				StringBuilder sb = new StringBuilder(50 + 100*(varinputs.Length + vars.Length));
				sb.AppendLine("VAR_INPUT");
				// Inputs and servers stay in declaration order here instead of being grouped by
				// kind.
				DumpDeclarations(sb, varinputs);
				sb.AppendLine("END_VAR");
				sb.AppendLine("VAR");
				DumpDeclarations(sb, vars, false);
				sb.AppendLine("END_VAR");
				foreach (string msg in _messagesProvider.TextualMessageStatements) {
					sb.AppendLine(msg);
				}
				return sb.ToString();
			}
		}


		/// <summary>
		/// The whole interface as a string with all references.
		/// Introduced for use within the definition of an interface DUT.
		/// </summary>
		public string InterfaceForInterfaceRedirection {
			get {
				VarInfo[] varinputs, vars, varinouts;
				SplitDeclarations(out varinputs, out vars, out varinouts);
				StringBuilder sb = new StringBuilder(30 + 100 * (varinputs.Length + vars.Length + varinouts.Length));

				sb.AppendLine("VAR_INPUT");
				// All three groups are emitted as references in one VAR_INPUT block.
				DumpDeclarations(sb, varinputs, true);
				DumpDeclarations(sb, varinouts, true);
				DumpDeclarations(sb, vars, true);
                sb.AppendLine("END_VAR");

				return sb.ToString();
			}
		}

		/// <summary>
		/// Yields all simple server variables with the type of a server reference (REFERENCE TO).
		/// </summary>
		public IEnumerable<VarInfo> VariablesForInterfaceRedirection {
			get {
				foreach (VarInfo vi in _declarations) {
					// Works on duplicates, so the stored declarations keep their kind, type and
					// initial value.
					VarInfo duplicate = vi.Duplicate();
					duplicate.vartype = Operator.InterfaceEntry;
					// Types already written as references are not prefixed a second time.
					if (!duplicate.type.StartsWith("REFERENCE TO ", StringComparison.OrdinalIgnoreCase)) {
						duplicate.type = "REFERENCE TO " + duplicate.type;
					}
					duplicate.InitValueString = null;	// Einfach weglassen, wenn man es angegeben hat.
					yield return duplicate;
				}
			}
		}

		/// <summary>
		/// Yields the message statements for client and server errors.
		/// </summary>
		/// <param name="lmHelp">Used to create new statements.</param>
		/// <returns>An enumerator yielding the message statements</returns>
		public IEnumerable<IStatement> MessageStatements(LanguageModelHelper lmHelp) {
			Debug.Assert(lmHelp != null, "lmHelp != null");
			return _messagesProvider.MessageStatements(lmHelp);
		}

		/// <summary>
		/// Yields all variables with the type of a server reference (REFERENCE TO).
		/// </summary>
		public IEnumerable<VarInfo> VariablesForInterfaceDeclaration {
			get {
				foreach (VarInfo vi in _declarations) {
					VarInfo duplicate = vi.Duplicate();
					// Only server kinds become interface entries with a reference type; all other
					// variables pass through unchanged as copies.
					if (duplicate.vartype == Operator.ServerReference
						|| duplicate.vartype == Operator.ServerInOut)
					{
						duplicate.vartype = Operator.InterfaceEntry;
						duplicate.type = "REFERENCE TO " + duplicate.type;
					}
					yield return duplicate;
				}
			}
		}



		/// <summary>
		/// Checks whether the attributes contain the attribute 'VAR_IN_OUT_AS_POINTER'.
		/// </summary>
		/// <returns>True if the attribute is present.</returns>
		private bool ContainsAttributeVarInOutAsPointer(IEnumerable<KeyValuePair<string, string>> attributesEnumeration) {
			foreach (var item in attributesEnumeration) {
				if (string.Equals(item.Key, "VAR_IN_OUT_AS_POINTER", StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}




		/// <summary>
		/// Returns the interface variables.
		/// </summary>
		public VarInfo[] Variables {
			get {
				// Only the dialog interface request filters anything; for every other request the
				// stored array itself is returned, so callers must not change it.
				if (_variablesRequest != GetVariablesRequest.ForDialogInterface) {
					return _declarations;
				}
				
				List<VarInfo> temp = new List<VarInfo>();
				foreach (VarInfo vi in _declarations) {
					if (vi.vartype != Operator.ServerInOut) {
						temp.Add(vi);
					}
				}
				return temp.ToArray();
			}
		}

		/// <summary>
		/// Returns the interface variables.
		/// </summary>
		public VarInfo[] VariablesWithVarInOutAsPointer {
			get {
				if (_variablesRequest != GetVariablesRequest.ForDialogInterface) {
					return _declarations;
				}

				List<VarInfo> temp = new List<VarInfo>();

				foreach (VarInfo vi in _declarations) {
					if (vi.vartype != Operator.ServerInOut) {
						temp.Add(vi);
					}
				}

				// NEW 3.5.10.20, build 20 (native) also allows varInOut variables.
				if (CompilerVersions.GE_V35_10_20 && _variablesRequest == GetVariablesRequest.ForDialogInterface) {
					foreach (VarInfo vi in _declarations) {
						if (vi.vartype == Operator.ServerInOut
							&& ContainsAttributeVarInOutAsPointer(vi.AttributesEnumeration))
						{
							temp.Add(vi);
						}
					}
				}

				return temp.ToArray();
			}
		}


		/// <summary>
		/// Checks if the passed variable declaration is a redirected variable in 
		/// VisualizationGenerator.PerformCodeGeneration.
		/// </summary>
		/// <param name="vi">The variable declaration.</param>
		/// <returns>True if if the passed variable declaration is a redirected variable.</returns>
		public bool IsRedirectedVariable(VarInfo vi) {
			// Uses ForInterface, so the dialog rule for plain in-out variables never applies here.
			return IsRedirectedVariable(vi, GetVariablesRequest.ForInterface);
		}

		/// <summary>
		/// Checks if the passed variable declaration is a redirected variable.
		/// </summary>
		/// <param name="vi">The variable declaration.</param>
		/// <param name="req">The request how we want to call IsRedirectedVariable().
		/// 3 to check whether it is a redirected variable in
		/// GetVariablesRequest.ForDialog or otherwise
		/// 1 in 'ForInputAssignment'
		/// 2 in 'ForInputDefinition'.</param>
		/// <returns>True if if the passed variable declaration is a redirected variable.</returns>
		public bool IsRedirectedVariable(VarInfo vi, GetVariablesRequest req) {
			// Dialogerstellung interessiert sich für eine Variable, falls es ein varinout einer
			// Dialog-browsbaren Instanz ist.
			if (GetVariablesRequest.ForDialog == req && Operator.InOut == vi.vartype) {
				return true; // In einem Dialog sind nur varinouts von Interesse, aber auch nur von Dialog-browsbaren Instanzen.
			}
			
			// Alles andere interessiert die Dialogerstellung nicht.
			// That's simple because -> clbase: UIAddIAECInterfaceElements fkt. not for Dialogs
			return ((vi.vartype == Operator.InputParameter)
				|| (vi.vartype == Operator.ServerReference)
				|| (vi.vartype == Operator.InterfaceEntry)
				|| (Operator.ServerInOut == vi.vartype));  // new 3.5.10.20, build 20
		}
		/// <summary>
		/// Calculates a checksum based on the interface.
		/// </summary>
		/// <returns>The checksum.</returns>
		public Int64 Checksum {
			get {
				// The checksum depends on the order in which variables are added.
				Debug.Assert(_declarations != null);
				InterfaceChecksumCalculator icc = new InterfaceChecksumCalculator();
				foreach (VarInfo vi in _declarations) {
					icc.AddVariable(vi);
				}
				return icc.CalculateChecksum();
			}
		}
		#endregion

		#region Privated

		/// <summary>
		/// Dumps the declarations into a string builder.
		/// </summary>
		/// <param name="sb">The string builder.</param>
		/// <param name="vis">The VarInfos.</param>
		/// <param name="bAsReference">If true, dump the type as reference.</param>
		void DumpDeclarations(StringBuilder sb, VarInfo[] vis, bool bAsReference) {
			foreach (VarInfo vi in vis) {
				if (CompilerVersions.GE_V32_1_1) {
					// Starting with V3.2.1.1, only use the pragmatic string
					sb.AppendLine(vi.GetDeclaration(bAsReference));
				}
				else {
					sb.AppendFormat("{6}{0} {1} : {2} {3} {4};{5}",
						vi.name,
						vi.address != null ? " AT " + vi.address : "",
						bAsReference ? "REFERENCE TO" : "",
						vi.type,
						vi.InitValueString != null ? " := " + vi.InitValueString : "",
						Environment.NewLine,
						vi.sourceposition != null ? vi.sourceposition.PositionPragma : "");
				}
			}
		}

		/// <summary>
		/// Dumps the declarations into a string builder.
		/// </summary>
		/// <param name="sb">The string builder.</param>
		/// <param name="vis">The VarInfos.</param>
		void DumpDeclarations(StringBuilder sb, VarInfo[] vis) {
			foreach (VarInfo vi in vis) {
				bool bAsReference = vi.AsReference;
				sb.AppendLine(vi.GetDeclaration(bAsReference));
			}
		}

		/// <summary>
		/// Splits the variables by type.
		/// </summary>
		/// <param name="varinputsInOuts">The array of var input, var input output variables and servers.</param>
		/// <param name="vars">The array of local variables.</param>
		void SplitDeclarations2(out VarInfo[] varinputsInOuts, out VarInfo[] vars) {
			LList<VarInfo> varinputsInOuts_Temp = new LList<VarInfo>();
			LList<VarInfo> vars_Temp = new LList<VarInfo>();
			foreach (VarInfo vi in _declarations) {
				// Resets the flag first, so a value from an earlier call cannot stay set on a
				// variable that is not a server.
				vi.AsReference = false;
				if (vi.vartype == Operator.ServerReference || vi.vartype == Operator.ServerInOut) {
					vi.AsReference = true;
					varinputsInOuts_Temp.Add(vi);
				}
				else if (vi.vartype == Operator.InterfaceEntry) {
					varinputsInOuts_Temp.Add(vi);
				}
				else {
					vars_Temp.Add(vi);
				}
			}
			// Each group keeps the order of _declarations.
			varinputsInOuts = varinputsInOuts_Temp.ToArray();
			vars = vars_Temp.ToArray();
		}

		/// <summary>
		/// Splits the variables by type.
		/// </summary>
		/// <param name="varinputs">The array of var input variables.</param>
		/// <param name="vars">The array of local variables.</param>
		/// <param name="varinouts">The array of var input output variables and servers.</param>
		void SplitDeclarations(out VarInfo[] varinputs, out VarInfo[] vars, out VarInfo[] varinouts) {
			LList<VarInfo> varinputs_Temp = new LList<VarInfo>();
			LList<VarInfo> vars_Temp = new LList<VarInfo>();
			LList<VarInfo> varinouts_Temp = new LList<VarInfo>();
			foreach (VarInfo vi in _declarations) {
				if (vi.vartype == Operator.ServerReference || vi.vartype == Operator.ServerInOut) {
					varinouts_Temp.Add(vi);
				}
				else if (vi.vartype == Operator.InterfaceEntry) {
					varinputs_Temp.Add(vi);
				}
				else {
					vars_Temp.Add(vi);
				}
			}
			varinputs = varinputs_Temp.ToArray();
			vars = vars_Temp.ToArray();
			varinouts = varinouts_Temp.ToArray();
		}

		#endregion
	}
}
