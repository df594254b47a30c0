using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.GenerationHelper;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject {
	/// <summary>
	/// Instances of this type contain information about a visualization interface.
	/// </summary>
	public class VisualInterfaceVariable : 
		IVisualInterfaceVariable4,
		IVisualInterfaceVariable3,
		IVisualInterfaceVariable2,
		IVisualInterfaceVariable1,
		IVisualInterfaceVariable
	{
		#region Fields
		VarInfo _vi;
		bool _bReference;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Creates a new visualization interface variable.
		/// </summary>
		/// <param name="vi">Variable info. Must not be null.</param>
		/// <param name="bReference">Whether the variable needs to be accessed as a reference.</param>
		internal VisualInterfaceVariable(VarInfo vi, bool bReference) {
			// Name and type are checked here because Name, Type and their trimmed forms
			// dereference them without further checks.
			if (vi == null) {
				throw new ArgumentNullException("vi");
			}
			if (vi.name == null) {
				throw new ArgumentNullException("vi.name");
			}
			if (vi.type == null) {
				throw new ArgumentNullException("vi.type");
			}
			_vi = vi;
			_bReference = bReference;
		}
		/// <summary>
		/// Creates a new visualization interface variable.
		/// </summary>
		/// <param name="vi">Varaible info. Must not be null.</param>
		internal VisualInterfaceVariable(VarInfo vi)
			: this(vi, false) {
		}
		#endregion
		#region IVisualInterfaceVariable Members
		/// <summary>
		/// Gets the variable's name.
		/// </summary>
		public string Name {
			get {
				// Trimmed and upper-cased, so names that differ only in case or surrounding spaces
				// compare equal; OrgName keeps the spelling.
				return _vi.name.Trim().ToUpperInvariant();
			}
		}
		/// <summary>
		/// Gets the variable's type name.
		/// </summary>
		public string Type {
			get {
				return _vi.type.Trim().ToUpperInvariant();
			}
		}
		/// <summary>
		/// Gets if the variable value shall be accessed by reference. That may be true if the real
		/// variable is of a simple or structure type.
		/// </summary>
		public bool Reference {
			get {
				return _bReference;
			}
		}
		/// <summary>
		/// Gets the kind of the variable. Use with care!
		/// </summary>
		public Operator VariableType { // internal
			get {
				return _vi.vartype;
			}
		}

		/// <summary>
		/// Gets the original spelling of the name.
		/// </summary>
		public string OrgName { get { return _vi.name.Trim(); } }

		/// <summary>
		/// Gets the attributes of the variable.
		/// </summary>
		public Dictionary<string, string> Attributes {
			get {
				// Built fresh on each call with case-insensitive keys; a later duplicate key
				// overwrites an earlier one.
				Dictionary<string, string> atts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach(KeyValuePair<string, string> kvp in _vi.AttributesEnumeration) {
					atts[kvp.Key] = kvp.Value;
				}
				return atts;
			}
		}
		
		/// <summary>
		/// Gets the source position of the variable.
		/// </summary>
		public long SourcePosition {  // internal
			get {
				// No source position is reported as 0.
				return _vi.sourceposition==null? 0L : _vi.sourceposition.Position;
			}
		}

		/// <summary>
		/// Gets the initial value as an expression.
		/// </summary>
		public IExpression InitialValue { // internal
			get {
				return _vi == null ? null : _vi.InitValueExpr;
			}
		}

		/// <summary>
		/// Gets the comment as is.
		/// </summary>
		public string Comment {
			get {
				return _vi.Comment;
			}
		}

		/// <summary>
		/// Gets the type with original spelling.
		/// </summary>
		public string TypeOrgSpelling {
			get { return _vi.type.Trim(); }
		}
		#endregion
	}

	/// <summary>
	/// This implementation provides a service which may be used on dialog and visualization 
	/// instances. This way it is possible to query the visualization's interface and to get 
	/// information about the included elements.
	/// </summary>
	[TypeGuid("{45B724B3-D433-4D3D-BD0D-71042292ED0B}")]
	public class VisualInterfaceService : 
		IVisualInterfaceService4,
		IVisualInterfaceService3,
		IVisualInterfaceService2,
		IVisualInterfaceService
	{
		IVisualObject _vo;

		/// <summary>
		/// Initializes the service to the given visual object.
		/// </summary>
		/// <param name="vo">The object to work with. Must not be null.</param>
		public void Initialize(IVisualObject vo) {
			if (vo == null) {
				throw new ArgumentNullException("vo");
			}
			_vo = vo;
		}

		/// <summary>
		/// Gets the requested variables.
		/// </summary>
		/// <param name="req">What shall be returned.</param>
		/// <returns>All variables enlisted that match the request.</returns>
		public IVisualInterfaceVariable[] GetVariables(GetVariablesRequest req)
		{
			return GetVariables(req, false);
		}
			
		/// <summary>
		/// Keeps only interface entries, in their order, and never marks them as references.
		/// </summary>
		IVisualInterfaceVariable[] GetOnlyInputs(VarInfo[] vis)
		{
			LList<VarInfo> temp = new LList<VarInfo>();
			foreach (VarInfo vi in vis) {
				if (vi.vartype == Operator.InterfaceEntry) {
					temp.Add(vi);
				}
			}
			return ConvertVarInfosToVisualInterfaceVariablesSimple(temp.ToArray());
		}
		
		static VisualInterfaceVariable [] ConvertVarInfosToVisualInterfaceVariables(
			VarInfo [] vis, bool bAsInInputFb)
		{
			Debug.Assert(vis != null);
			VisualInterfaceVariable [] ret = new VisualInterfaceVariable[vis.Length];
			for (int i=0; i<vis.Length; ++i) {
				VarInfo vi = vis[i];
				// With ForInputAssignment every variable becomes a reference; otherwise only
				// interface entries and server references do.
				bool bReference = (bAsInInputFb 
					|| vi.vartype == Operator.InterfaceEntry 
					|| vi.vartype == Operator.ServerReference);
				ret[i] = new VisualInterfaceVariable(vis[i], bReference);
			}
			
			return ret;
		}

		static VisualInterfaceVariable[] ConvertVarInfosToVisualInterfaceVariablesSimple(
			VarInfo[] vis)
		{
			Debug.Assert(vis != null);
			VisualInterfaceVariable[] ret = new VisualInterfaceVariable[vis.Length];
			for (int i = 0; i < vis.Length; ++i) {
				VarInfo vi = vis[i];
				ret[i] = new VisualInterfaceVariable(vis[i], false);
			}
			return ret;
		}
		
		/// <summary>
		/// Gets the variable declarations used for the visualization.
		/// </summary>
		/// <returns>A string declaration which can be plugged into the built-in code generator.</returns>
		public string GetDeclarationForLanguageModel() { //internal
			if (_vo == null) {
				// Initialize must be called first; every public query throws until it is.
				throw new Exception("The instance is not initialized correctly");
			}

			VisualizationInterfaceInfo visifo;
			
			if (CompilerVersions.GE_V33_2_0) 
				visifo = VisualizationInterfaceInfo.CreateIfNeeded(_vo.Interface.Text, Utilities.IsDialogVisualization(_vo.MetaObject));
			else
				visifo = VisualizationInterfaceInfo.CreateIfNeeded(_vo.Interface.Text, false);
			
			if (visifo == null) {
				// An empty or absent interface gives an empty declaration string, not null.
				return string.Empty;
			}
			// From V3.5.9 the ordered form is used, which keeps servers among the inputs.
			if (CompilerVersions.GE_V35_9) 
				return visifo.InterfaceAsReferenceStringWithCorrectOrder;
			return visifo.InterfaceAsReferenceString;
		}
		
		/// <summary>
		/// Gets the compile messages resulting from parsing the interface.
		/// </summary>
		/// <returns>Compile messages.</returns>
		public IVisualInterfaceErrorMessage [] GetErrorMessages() {
			if (_vo == null) {
				throw new Exception("The instance is not initialized correctly");
			}
			
			// Parses the text again on its own, with the object name, so these messages can differ
			// from those of a cached interface.
			VarInfoInterfaceHelper helper = new VarInfoInterfaceHelper(
					Utilities.IsDialogVisualization(_vo.MetaObject)? GetVariablesRequest.ForDialog : GetVariablesRequest.All);
			helper.ParseInterface(_vo.MetaObject.Name, _vo.Interface.Text, false);
			return helper.Messages;
		}

		/// <summary>
		/// Gets the requested variables.
		/// </summary>
		/// <param name="req">What shall be returned.</param>
		/// <param name="bWithComments"> True, if variables have to return comments. </param>
		/// <returns>All variables enlisted that match the request.</returns>
		public IVisualInterfaceVariable [] GetVariables(GetVariablesRequest req, bool bWithComments) {
			if (_vo == null) {
				throw new Exception("The instance is not initialized correctly");
			}

			// Only these six requests are accepted; any other value throws.
			if (req != GetVariablesRequest.All 
				&& req != GetVariablesRequest.ForDialog
				&& req != GetVariablesRequest.ForInputDefinition
				&& req != GetVariablesRequest.ForInputAssignment
				&& req != GetVariablesRequest.OnlyDirectChilds
				&& req != GetVariablesRequest.OnlyCompilingRelevant)
			{
				throw new ArgumentOutOfRangeException("req");
			}

			// Passing bWithComments also changes the shared comment setting for later parses.
			VisualizationInterfaceInfo visifo = VisualizationInterfaceInfo.CreateIfNeeded(_vo.Interface.Text, req, bWithComments);
			if (visifo == null) {
				// Both the missing interface case and the null list case give an empty array,
				// never null.
				return new IVisualInterfaceVariable[0];
			}

			VarInfo [] vis = visifo.Variables;
			if (vis==null) {
				return new IVisualInterfaceVariable[0];
			}

			// Input definitions skip the redirection filter and are taken directly as interface
			// entries.
			if (req == GetVariablesRequest.ForInputDefinition) {
				return GetOnlyInputs(vis);
			}
			LList<VarInfo> temp = new LList<VarInfo>();
			foreach (VarInfo vi in vis) { 
				// Dialogerstellung interessiert sich für eine Variable, falls es ein varinout einer
				// Dialog-browsbaren Instanz ist. Alles andere interessiert die Dialogerstellung nicht.
				if (!visifo.IsRedirectedVariable(vi, req)) continue;
				
				temp.Add(vi);
			}
			return ConvertVarInfosToVisualInterfaceVariables(temp.ToArray(),
				req == GetVariablesRequest.ForInputAssignment);
		}
	}
}
