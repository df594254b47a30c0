using System;
using System.Collections.Generic;
using System.Text;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
	/// <summary>
	/// Compiler plugin supporting tracemanager control code generation for the obsoleted
	/// LibManVisu_Trace library.
	/// </summary>
	[TypeGuid("{12B4033F-6D14-4D79-B133-64FAE9DCF0CA}")]
	public class TraceElementInitialization: IComplexElementInitializationProvider2, IComplexElementInitializationProvider, IComplexElementVariableListProvider
	{
		#region IComplexElementInitializationProvider2 Members

		/// <summary>
		/// Prepares the instanciation of the Trace control (as function block) in ST.
		/// </summary>
		/// <param name="moVisu">The visualization object.</param>
		/// <param name="elem">The Trace control element in the visualization.</param>
		/// <param name="initData">Configuration for the control.</param>
		/// <param name="stFbName">The name of the function block instance
		/// to generate ST code for.</param>
		/// <param name="bImplicit">Flag stating whether or not to use additional checks in the
		/// generated code for the IF-DEFINED compiler directives. Those additional checks make
		/// sure that variables which are not defined causes a correct fallback.</param>
		public void Initialize(IMetaObject moVisu,
			IVisualElem elem, object initData, string stFbName, bool bImplicit)
		{
			// These assertions only act in debug builds. A null initData is not asserted but
			// recorded as a compile error further down.
			System.Diagnostics.Debug.Assert(moVisu != null);
			System.Diagnostics.Debug.Assert(elem != null);
			System.Diagnostics.Debug.Assert(stFbName != null);
			_stFbName = stFbName;
			_moVisu = moVisu;
			_elem = elem;
			// _identifiers supplies every library-specific type, function and interface name
			// placed into the generated ST, so all generators depend on this assignment.
			_identifiers = LibraryIdentifiersFactory.CreateLibraryIdentifiers(moVisu);

			if (initData == null)
			{
				_lstCompileErrors.Add("No data given");
			}
			else if (initData is ITraceMgrPacketContainer)
			{
				// Only an ITraceMgrPacketContainer is accepted. Any other object leaves
				// _traceMgrPacket null and adds an error.
				_traceMgrPacket = ((ITraceMgrPacketContainer)initData).Packet;
			}
			else
			{
				_lstCompileErrors.Add(Strings.NoITraceMgrPacketContainer_Error);
			}
			// Kept in a protected field, so derived classes can read the target settings of the
			// visualization.
			_visuTargetSettings = new VisualizationTargetsettings(moVisu);
		}

		/// <summary>
		/// Returns the list of used variables in this trace element.
		/// </summary>
		public string[] VariableList
		{
			get
			{
				// A new empty array is built on every call, so this provider reports no variables
				// of its own.
				List<string> lstVariables = new List<string>();
				// The variables are already added by the editor!
				return lstVariables.ToArray();
			}
		}
		#endregion

		/// <summary>
		/// Generates the ST code for the definition of the initializing function block
		/// </summary>
		/// <returns>ST code</returns>
		public string GenerateInitFbDeclaration()
		{
			// The remote case uses the application name without a trailing dot. From 3.5.11 on,
			// that name is the element's configured m_sApplication value. The local case uses the
			// plain name of the application that holds the data.
			string stDataSourceInstanceName = null;
			if (this.TraceRecordingOnRemoteApplication)
				stDataSourceInstanceName = GetQualifiedApplicationForTraceRecording(false);
			else
				stDataSourceInstanceName = ApplicationForTraceRecording;

			// The callback block type must match the recording location, because the remote
			// variant is declared with extra buffers and configuration-reading arrays through
			// AdditionalDeclarations.
			string stCallBackTypeName = LocalCallbackTypeName;
			if (this.TraceRecordingOnRemoteApplication)
				stCallBackTypeName = RemoteCallbackTypeName;

			string stDeclarations = string.Empty;
			string stYAxisLabelDecls = string.Empty;
			// gen_arrFonts keeps slot 0 for the common y-axis font, and slots 1 and up for each
			// distinct additional-axis font. With two such fonts, iCountAdditionalFonts is 2 and
			// the array is ARRAY [0..2], three entries. Before 3.5.7 it is ARRAY [0..0].
			if (CompilerVersions.GE_V35_3)
			{
				stYAxisLabelDecls = GetYAxisLabelVariableDeclaration(_traceMgrPacket.Appearance.YAxisCommon, YAxisDescriptionVariable);

				int iCountAdditionalFonts = 0;
				if (CompilerVersions.GE_V35_7)
				{
					// This call also leaves _differentFontsOfAdditionalYAxes set for the
					// GetItfMeasurer case of the implementation, which indexes gen_arrFonts with
					// the same count.
					DetermineDifferentFontsOfAdditionalYAxes();
					iCountAdditionalFonts = _differentFontsOfAdditionalYAxes.Length;
				}
				stDeclarations = string.Format("  gen_arrFonts : ARRAY [0..{0}] OF {1};", iCountAdditionalFonts, _identifiers.VisuStructFont);
			}
			// The declaration text holds a {0} placeholder, filled here with the array upper
			// bound, so the timestamp arrays have one entry per trace variable.
			string stCallbackInitArrayDecl = string.Format(CallbackInitializeArrayParameterDecl, VariableArrayUpperBound);

			string stTraceMgrPacketDecl = string.Empty;
			// traceMgrPacket is declared only when a packet is created, because only
			// CreateInitializationTraceMgr writes to it.
			if (IsTraceMgrPacketToCreate)
				stTraceMgrPacketDecl = string.Format("traceMgrPacket : {0};", _identifiers.TraceIdentifiers.VisuFbTraceMgrPacket);

			string stAppForTraceRecordingDecl = string.Empty;
			// The STRING length equals the name length. For example, an application named App1
			// gives sApplicationForTraceRecording : STRING[4] := 'App1';
			if (IsApplicationVariableNeeded)
				stAppForTraceRecordingDecl = string.Format("sApplicationForTraceRecording : STRING[{0}] := '{1}';",
					stDataSourceInstanceName.Length, stDataSourceInstanceName);

			string stExtendedParameterSize = string.Empty;
			// From 3.5.5, sValue is declared as STRING(255). Otherwise it gets no size suffix and
			// takes the default STRING length.
			if (CompilerVersions.GE_V35_5)
				stExtendedParameterSize = "(255)";

			string stDeclarationsBoolVarAnalyzer = string.Empty;
			// Besides building the declaration text, this call fills _lstHidableVariables. The
			// visibility and activation cases of the implementation iterate that list, so it must
			// run first.
			if (CompilerVersions.GE_V35_6 && IsDynamicVariableVisibilitySupported)
				stDeclarationsBoolVarAnalyzer = GetBoolVarAnalyzerDeclaration();

			string stAdditionalYAxesDecl = string.Empty;
			string stAdditionalYAxesDeclAdditional = string.Empty;
			// These arrays exist only for a 3.5.7 diagram with at least one additional y-axis, the
			// same condition under which CreateSetAdditionalYAxes and
			// AddAdditionalYAxesInitialization address them. For three axes the upper bound is 2.
			// aitfPlot instead uses the variable bound.
			if (CompilerVersions.GE_V35_7)
			{
				IDiagramSettings4 diagram4 = _traceMgrPacket.Appearance.Diagram
					as IDiagramSettings4;
				if (diagram4 != null)
				{
					IAxisSettings[] additionalYAxes = diagram4.AdditionalYAxes;
					int iCountAdditionalAxes = additionalYAxes.Length;
					if (0 < iCountAdditionalAxes)
					{
						stAdditionalYAxesDecl = string.Format(
							"  arrAdditionalYAxes          : ARRAY [0..{0}] OF {1};\r\n" +
							"                                aiAdditionalYAxesPositions  : ARRAY [0..{0}] OF INT;  \r\n" +
							"                                aitfAdditionalYAxes         : ARRAY [0..{0}] OF {2};\r\n" +
							"                                arrYAxesSettings            : ARRAY [0..{0}] OF {3};\r\n" +
							"                                aitfYAxesSettings           : ARRAY [0..{0}] OF {4};\r\n" +
							"                                aitfPlot                    : ARRAY [0..{5}] OF {6};",
							iCountAdditionalAxes - 1,
							_identifiers.TraceIdentifiers.VisuFbPlotAxis,
							_identifiers.TraceIdentifiers.IPlotAxis,
							_identifiers.TraceIdentifiers.VisuFbAxisSettings,
							_identifiers.TraceIdentifiers.IAxisSettings,
							VariableArrayUpperBound,
							_identifiers.TraceIdentifiers.IPlot);

						// Each additional axis gets its own label variable, named sYAxisLabel0,
						// sYAxisLabel1 and so on (or the ws form). CreateInitializationAxis later
						// points the axis description at the variable of the same name.
						StringBuilder sb = new StringBuilder();
						for (int i = 0; i < iCountAdditionalAxes; i++)
							sb.AppendLine(GetYAxisLabelVariableDeclaration(additionalYAxes[i],
								GetAdditionalYAxisDescriptionVariable(i)));
						stAdditionalYAxesDeclAdditional = sb.ToString();
					}
				}
			}

			string res = string.Format(@"{{implicit}}FUNCTION_BLOCK {0} EXTENDS {1} IMPLEMENTS {2}
VAR
	arrPlotData     : ARRAY [0..{3}] OF {17};
	arrPlotAxisY1   : ARRAY [0..{3}] OF {11};
	arrPlotDiagram  : ARRAY [0..{3}] OF {12};
	arrPlot		    : ARRAY [0..{3}] OF {13};

	arrItfTraceMgrVariables : ARRAY [0..{3}] OF {4};
	arrTraceMgrVariablesImpl : ARRAY [0..{3}] OF {5};
    {7}
    appearanceSettingsConf : VisuFbAppearanceSettings;
    appearanceSettingsCurr : VisuFbAppearanceSettings;

    {18}
    sValue : STRING{19};
    {9}
    {10}
    generatedCodeCallbackInst : {14};
	generatedCodeCallback : {6} := generatedCodeCallbackInst;
    {15}
    {16}
    {20}
    {21}
    {22}
END_VAR
",
				_stFbName, //0
				_identifiers.Visu_FbComplexElementCallBase, //1
				_identifiers.Interfaces.IComplexElementCall, //2
				VariableArrayUpperBound, //3
				_identifiers.TraceIdentifiers.ITraceMgrVariable, //4
				_identifiers.TraceIdentifiers.VisuFbTraceMgrVariable, //5
				RequiredIGeneratedCodeCallback, //6
				stAppForTraceRecordingDecl, //7
				string.Empty, //8
				AdditionalDeclarations, //9
				stTraceMgrPacketDecl, //10
				_identifiers.TraceIdentifiers.VisuFbPlotAxis, //11
				_identifiers.TraceIdentifiers.VisuFbPlotDiagram, //12
				_identifiers.TraceIdentifiers.VisuFbPlot, //13
				stCallBackTypeName, //14
				stYAxisLabelDecls, //15
				stDeclarations, //16
				IVisuTracePlotDataImplementation, //17
				stCallbackInitArrayDecl, //18
				stExtendedParameterSize, //19
				stDeclarationsBoolVarAnalyzer, //20
				stAdditionalYAxesDecl, //21
				stAdditionalYAxesDeclAdditional); //22
			return res;
		}

		/// <summary>
		/// Generates the initializing code of the function block.
		/// </summary>
		/// <param name="stMethodName">Name of the <c>Initialize</c> method.</param>
		/// <param name="bImplicit">Flag stating whether or not to use additional checks in the
		/// generated code for the IF-DEFINED compiler directives. Those additional checks make
		/// sure that variables which are not defined causes a correct fallback.</param>
		public string GenerateInitFbInitializeDeclaration(string stMethodName, bool bImplicit)
		{
			// pis is the target of the __PROPERTYINFO statements that AddVariableDescription emits
			// for local variables. Those statements come only from CreateInitializationTraceMgr,
			// which runs under the same IsTraceMgrPacketToCreate condition.
			string stImplStatements = string.Empty;
			if (IsTraceMgrPacketToCreate)
			{
				stImplStatements = @"
                        {implicit on}
                        pis : __PropertyInfoStruct;
	                    {implicit off}";
			}

			string stVarDecl = string.Empty;
			string dwFlagsType = "DWORD";

			// From 3.5.5, dwFlags is typed __XWORD, a type with the size of the platform word. The
			// implementation assigns dwFlags to the pointer pElementCallParam, so this parameter
			// in fact carries the address of the call parameter structure.
			if (CompilerVersions.GE_V35_5)
			{
				// The additional variables are required for masking out the
				// bit offset for bool variables
				stVarDecl = string.Format("{0}: INT;" + // BITOFFSET_ADJUSTMENTVAR
					"{1}: BOOL;", // TEMP_BOOLVAR
					BITOFFSET_ADJUSTMENTVAR,
					TEMP_BOOLVAR);
				dwFlagsType = "__XWORD";
			}

			return string.Format(@"METHOD {0} : BOOL
VAR_INPUT
      pVisElement : POINTER TO BYTE;
      parentVis : {1};
      dwFlags : {8};
END_VAR
VAR
    {2} : POINTER TO {3};
    i : INT;
	pElementCallParam : POINTER TO {4};
    error : {5};
	{6}{7}
END_VAR
",
				stMethodName, //0
				_identifiers.Interfaces.IVisualization, //1
				OwningElementInstanceName, //2
				OwningElementTypeName, //3
				ElementCallParamStructure, //4
				_identifiers.TraceIdentifiers.VisuStructElementCallError, //5
				stImplStatements, // 6
				stVarDecl, //7
				dwFlagsType); //8
		}

		/// <summary>
		///	Generates the implementation of the initializing function block method.
		/// </summary>
		/// <param name="stMethodName">Name of the <c>Initialize</c> method.</param>
		/// <param name="bImplicit">Flag stating whether or not to use additional checks in the
		/// generated code for the IF-DEFINED compiler directives. Those additional checks make
		/// sure that variables which are not defined causes a correct fallback.</param>
		public string GenerateInitFbInitializeImplementation(string stMethodName, bool bImplicit)
		{
			// Text given to AppendWithoutPrefix is written with doubled braces throughout this
			// class. Text built with a StringBuilder and passed to Append uses single braces.
			CodeWriter w = new CodeWriter();
			w.Prefix = string.Format("{0}^.", OwningElementInstanceName);

			// In the case of compile errors, insert the error-message elements and return
			if (_lstCompileErrors.Count > 0)
			{
				AppendErrors(w);
				return w.Result;
			}
			
			w.AppendWithoutPrefix(@"{{implicit on}}
");
			// pVisElement arrives as a byte pointer and is taken as a pointer to the owning
			// element type declared in the method's VAR section.
			w.AppendWithoutPrefix("{0} := pVisElement;", OwningElementInstanceName); // VisuFbTrace
			w.AppendWithoutPrefix("pElementCallParam := dwFlags;");
			// The CASE labels are the integer values of ElmCallOperation, written as numbers. The
			// runtime chooses the action through iCallType of the parameter structure.
			w.AppendWithoutPrefix("CASE pElementCallParam^.iCallType OF");
			w.AppendWithoutPrefix((int)ElmCallOperation.Initialize + ":");
			// For Initialize, all configuration code runs in one pass: owner, callback
			// initialization, packet, additional axes, then appearance.
			CreateInitializationStatements(w);

			if (CompilerVersions.GE_V35_3)
			{
				// The callback interface is handed back only when the parameter structure in the
				// linked library has that member. Older libraries skip the assignment.
				w.AppendWithoutPrefix("{{IF defined(variable:pElementCallParam^.itfGeneratedCodeCallback)}}");
				w.AppendWithoutPrefix("pElementCallParam^.itfGeneratedCodeCallback := generatedCodeCallback;");
				w.AppendWithoutPrefix("{{END_IF}}");
			}

			w.AppendWithoutPrefix((int)ElmCallOperation.Update + ":");
			CreateInitializationStatementsCallbackUpdate(w);

			// The virtual Is...Supported flags let derived classes drop single operations. A
			// dropped label simply has no CASE branch, so that call type does nothing except copy
			// the error.
			if (IsResetTriggerSupported)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.ResetTrigger + ":");
				w.AppendWithoutPrefix("error := generatedCodeCallback.ResetTrigger();");
			}

			if (IsStartTraceSupported)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.Start + ":");
				w.AppendWithoutPrefix("error := generatedCodeCallback.StartTrace();");
			}

			if (IsStopTraceSupported)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.Stop + ":");
				w.AppendWithoutPrefix("error := generatedCodeCallback.StopTrace();");
			}

			if (IsSaveTraceSupported)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.Save + ":");
				w.AppendWithoutPrefix("error := generatedCodeCallback.SaveTrace(psFilename := ADR(pElementCallParam^.sFilename));");
			}

			if (this.IsLoadTraceSupported)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.Load + ":");
				w.AppendWithoutPrefix("error := generatedCodeCallback.LoadTrace(psFilename := ADR(pElementCallParam^.sFilename));");
			}

			// Adds the GetIsVariableVisible and GetActivateDB branches. Both are emitted only from
			// 3.5.6, and only when dynamic visibility is supported.
			this.CreateIsVariableVisibleStatement(w);

			w.AppendWithoutPrefix((int)ElmCallOperation.GetVarName + ":");
			w.AppendWithoutPrefix(@"sValue := generatedCodeCallback.GetVariableName(
                pElementCallParam^.dwVariableIndex);");
			// The caller receives the address of sValue, a variable of the function block instance
			// rather than of this method, so the string still exists after the call returns.
			w.AppendWithoutPrefix("pElementCallParam^.sValue := ADR(sValue);");

			w.AppendWithoutPrefix((int)ElmCallOperation.GetVarValue + ":");

			// This is a fallback chain resolved at ST compile time. From 3.5.7 the call goes to
			// GetVariableValue2 with a format string; failing that, to GetVariableValue; failing
			// that, to the callback's own GetVariableValue method.
			if (CompilerVersions.GE_V35_7)
			{
				w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.VisuFctGetVariableValue2);
				w.AppendWithoutPrefix(@"sValue := {0}(
                    itfGeneratedCodeCallback    := generatedCodeCallback,
                    iVarIndex                   := pElementCallParam^.dwVariableIndex,
                    xTriggerTimestampValue      := pElementCallParam^.xTriggerTimestampValue,
                    dwTimeStamp                 := pElementCallParam^.dwTimeStamp,
                    psFormatString              := pElementCallParam^.psFormatString);",
					_identifiers.TraceIdentifiers.VisuFctGetVariableValue2);
				w.AppendWithoutPrefix("{{ELSE}}");
				w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.VisuFctGetVariableValue);
				this.AddGetVariableValueGE_3_5_5(w);
				w.AppendWithoutPrefix("{{ELSE}}");
				this.AddGetVariableValueLT_3_5_5(w);
				w.AppendWithoutPrefix("{{END_IF}}");
				w.AppendWithoutPrefix("{{END_IF}}");
			}
			else if (CompilerVersions.GE_V35_5)
			{
				w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.VisuFctGetVariableValue);
				this.AddGetVariableValueGE_3_5_5(w);
				w.AppendWithoutPrefix("{{ELSE}}");
				this.AddGetVariableValueLT_3_5_5(w);
				w.AppendWithoutPrefix("{{END_IF}}");
			}
			else
			{
				this.AddGetVariableValueLT_3_5_5(w);
			}
			// This line is shared by every branch above, so each variant only has to fill sValue.
			w.AppendWithoutPrefix("pElementCallParam^.sValue := ADR(sValue);");

			if (CompilerVersions.GE_V35_3)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.GetItfMeasurer + ":");
				w.AppendWithoutPrefix(@"{{IF defined(pou:{0}) AND defined(variable:pElementCallParam^.itfStringApproxMeasurer)}}",
					_identifiers.TraceIdentifiers.VisuFctGetStringApproxMeasurer);
				w.AppendWithoutPrefix("  pElementCallParam^.itfStringApproxMeasurer := {0}(generatedCodeCallback);",
					_identifiers.TraceIdentifiers.VisuFctGetStringApproxMeasurer);
				w.AppendWithoutPrefix("{{END_IF}}");

				// the mapping of the fonts of the trace-diagram and its y-axes down to the single font (information)
				//  list items as expected by the TraceMgr
				w.AppendWithoutPrefix("gen_arrFonts[0].Name := appearanceSettingsConf.m_yAxisCommon.m_fontDesc.m_sName;");
				w.AppendWithoutPrefix("gen_arrFonts[0].Height := appearanceSettingsConf.m_yAxisCommon.m_fontDesc.m_siSize;");
				w.AppendWithoutPrefix("gen_arrFonts[0].Flags := appearanceSettingsConf.m_yAxisCommon.m_fontDesc.m_dwFlags;");

				// k counts the filled gen_arrFonts entries passed to SetFontInformation. With two
				// distinct additional-axis fonts, k is 3: slot 0 is the common font, and slots 1
				// and 2 are copied from arrYAxesSettings at each font's WhichAdditionalYAxis
				// index.
				int k = 1;
				if (CompilerVersions.GE_V35_7 && _differentFontsOfAdditionalYAxes.Length != 0)
				{
					k = k + _differentFontsOfAdditionalYAxes.Length;
					for (int i = 0; i < _differentFontsOfAdditionalYAxes.Length; i++)
					{
						int arrIndex = i + 1;
						// WhichAdditionalYAxis is the position of the axis in AdditionalYAxes, not
						// the sorted position. So slot i+1 reads the settings of the axis that
						// first had this font.
						int yAxisIndex = _differentFontsOfAdditionalYAxes[i].WhichAdditionalYAxis;
						w.AppendWithoutPrefix("gen_arrFonts[{0}].Name := arrYAxesSettings[{1}].m_fontDesc.m_sName;",
							arrIndex, yAxisIndex);
						w.AppendWithoutPrefix("gen_arrFonts[{0}].Height := arrYAxesSettings[{1}].m_fontDesc.m_siSize;",
							arrIndex, yAxisIndex);
						w.AppendWithoutPrefix("gen_arrFonts[{0}].Flags := arrYAxesSettings[{1}].m_fontDesc.m_dwFlags;",
							arrIndex, yAxisIndex);
					}
				}

				w.AppendWithoutPrefix(@"{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.VisuFctSetFontInformation);
				w.AppendWithoutPrefix("{0}(generatedCodeCallback, ADR(gen_arrFonts), {1});",
					_identifiers.TraceIdentifiers.VisuFctSetFontInformation,
					k);
				w.AppendWithoutPrefix(@"{{END_IF}}");
			}

			// SetActiveYAxis and SetStyleColors exist only from 3.5.7. Each runs only if the
			// library function and the matching member of the parameter structure are both
			// defined.
			if (CompilerVersions.GE_V35_7)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.SetActiveYAxis + ":");
				w.AppendWithoutPrefix(@"{{IF defined(pou:{0}) AND defined(variable:pElementCallParam^.iXPosition)}}",
					_identifiers.TraceIdentifiers.TraceFctSetActiveYAxis);
				w.AppendWithoutPrefix(@"{0}(itfGeneratedCodeCallback := generatedCodeCallback, iXPosition := pElementCallParam^.iXPosition);",
					_identifiers.TraceIdentifiers.TraceFctSetActiveYAxis);
				w.AppendWithoutPrefix("{{END_IF}}");

				w.AppendWithoutPrefix((int)ElmCallOperation.SetStyleColors + ":");
				w.AppendWithoutPrefix(@"{{IF defined(pou:{0}) AND defined(variable:pElementCallParam^.dwFirstColor)}}",
					_identifiers.TraceIdentifiers.TraceFctSetStyleColors);
				w.AppendWithoutPrefix(
					@"{0}(itfGeneratedCodeCallback := generatedCodeCallback, dwFirstColor := pElementCallParam^.dwFirstColor, dwSecondColor := pElementCallParam^.dwSecondColor);",
					_identifiers.TraceIdentifiers.TraceFctSetStyleColors);
				w.AppendWithoutPrefix("{{END_IF}}");
			}

			// Derived-class labels are added before END_CASE, so they become further branches of
			// the same CASE.
			this.AddAdditionalStatements(w);

			w.AppendWithoutPrefix("END_CASE");


			w.AppendWithoutPrefix(@"{{implicit off}}
");
			// These statements follow END_CASE and so run for every call type. The error from
			// whichever branch ran is copied field by field into the caller's structure.
			w.AppendWithoutPrefix("ElementCall := TRUE;");
			w.AppendWithoutPrefix("pElementCallParam^.error.udiErrCode := error.udiErrCode;");
			w.AppendWithoutPrefix("pElementCallParam^.error.iErrorMethod := error.iErrorMethod;");
			w.AppendWithoutPrefix("pElementCallParam^.error.iErrorAction := error.iErrorAction;");
			w.AppendWithoutPrefix("pElementCallParam^.error.sAdditionalErrorInfo := error.sAdditionalErrorInfo;");

			// Errors found while the body was generated are emitted after it.
			// CreateInitializationTraceMgr, for example, adds errors for a missing task or packet
			// name only during this pass.
			AppendErrors(w);

			return w.ToString();
		}

		/// <summary>
		/// The visibility case asks the library whether a variable is currently shown, and answers
		/// TRUE when that function is missing. The activation case registers each hidable
		/// variable's visibility variable with the data layer. From 3.5.11 this goes through the
		/// datasource instance, inside Begin/EndDataConfiguration; before that it goes through the
		/// data server.
		/// </summary>
		protected virtual void CreateIsVariableVisibleStatement(CodeWriter w)
		{
			if (CompilerVersions.GE_V35_6 && IsDynamicVariableVisibilitySupported)
			{
				w.AppendWithoutPrefix((int)ElmCallOperation.GetIsVariableVisible + ":");
				w.AppendWithoutPrefix("{{IF defined(pou:{0})}}",
					_identifiers.TraceIdentifiers.TraceFctIsVariableVisible);
				w.AppendWithoutPrefix(@"pElementCallParam^.xVariableVisible := {0}(
                    itfGeneratedCodeCallback    := generatedCodeCallback,
                    dwVariableIndex             := pElementCallParam^.dwVariableIndex);",
					_identifiers.TraceIdentifiers.TraceFctIsVariableVisible);

				w.AppendWithoutPrefix("{{ELSE}}");
				w.AppendWithoutPrefix("pElementCallParam^.xVariableVisible := TRUE;");
				w.AppendWithoutPrefix("{{END_IF}}");

				w.AppendWithoutPrefix((int)ElmCallOperation.GetActivateDB + ":");
				if (CompilerVersions.GE_V35_11)
				{
					w.AppendWithoutPrefix("{{IF defined(variable:__datasourcesInstances.dsInst) AND defined(pou:{0})}}",
						_identifiers.TraceIdentifiers.TraceFctRegisterVariable);
					w.AppendWithoutPrefix("__datasourcesInstances.dsInst.BeginDataConfiguration(TRUE);");
					w.Append(GetActivateCalls());
					w.AppendWithoutPrefix("__datasourcesInstances.dsInst.EndDataConfiguration();");
				}
				else
				{
					w.AppendWithoutPrefix(@"{{IF defined(variable:__GVL_DataServer.g_Dataserver) AND hasattribute(variable:__GVL_DataServer.g_Dataserver, 'DataServerInstance')}}");
					w.Append(GetActivateCalls());
				}
				w.AppendWithoutPrefix("{{END_IF}}");
			}
		}

		/// <summary>
		/// From IAxisSettings3, the style font is used. Otherwise the plain font is used, with
		/// flags only when it implements IFontDesc2 and 0 otherwise. The axis index is stored with
		/// the font, so a font slot can later be traced back to the axis that supplies it.
		/// </summary>
		private TraceFontDescription CreateFontDescription(IAxisSettings axisSettings, int iWhichAdditionalYAxis)
		{
			IAxisSettings3 axisSettings3 = axisSettings as IAxisSettings3;
			string sName = null;
			float fSize = 0.0f;
			int iFlags = 0;
			if (axisSettings3 == null)
			{
				IFontDesc font = axisSettings.Font;
				IFontDesc2 font2 = font as IFontDesc2;
				if (font2 != null)
					iFlags = (int)font2.Flags;
				sName = font.Name;
				fSize = font.Size;
			}
			else
			{
				INamedFontDescription namedStyleFont = axisSettings3.StyleFont;
				sName = namedStyleFont.Name;
				fSize = namedStyleFont.Size;
				iFlags = (int)namedStyleFont.Style;
			}
			return new TraceFontDescription(sName, fSize, iFlags, iWhichAdditionalYAxis);
		}

		/// <summary>Determines the fonts of the additional y-axes which differ from the
		/// common y-axis font and from each other.</summary>
		private void DetermineDifferentFontsOfAdditionalYAxes()
		{
			// The result is rebuilt on each call. An empty array, not null, stands for no distinct
			// fonts.
			_differentFontsOfAdditionalYAxes = null;

			IDiagramSettings4 diagram4 = _traceMgrPacket.Appearance.Diagram
				as IDiagramSettings4;
			if (diagram4 != null)
			{
				IAxisSettings[] additionalYAxes = diagram4.AdditionalYAxes;
				int iCountAdditionalAxes = additionalYAxes.Length;
				if (0 < iCountAdditionalAxes)
				{
					// Deduplication relies on how TraceFontDescription defines equality and hash
					// code. map holds every font seen so far, and fontInfosOfAdditionalAxes only
					// those newly found on additional axes.
					Dictionary<TraceFontDescription, object> map =
						new Dictionary<TraceFontDescription, object>();
					Dictionary<TraceFontDescription, object> fontInfosOfAdditionalAxes =
						new Dictionary<TraceFontDescription, object>();
					TraceFontDescription fontInfo = CreateFontDescription(
						_traceMgrPacket.Appearance.YAxisCommon, -1);
					// The common y-axis font is entered first, so an additional axis with the same
					// font adds no slot. Among axes that share a font, the lowest index is kept.
					map.Add(fontInfo, null);
					for (int i = 0; i < iCountAdditionalAxes; i++)
					{
						fontInfo = CreateFontDescription(additionalYAxes[i], i);
						if (!map.ContainsKey(fontInfo))
						{
							map.Add(fontInfo, null);
							fontInfosOfAdditionalAxes.Add(fontInfo, null);
						}
					}
					List<TraceFontDescription> lst = new List<TraceFontDescription>();
					lst.AddRange(fontInfosOfAdditionalAxes.Keys);
					// The sort order fixes which gen_arrFonts slot each font takes in the
					// GetItfMeasurer case.
					lst.Sort(PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition.AlarmFontDescriptionComparer.Instance);
					_differentFontsOfAdditionalYAxes = lst.ToArray();
				}
			}

			if (_differentFontsOfAdditionalYAxes == null)
				_differentFontsOfAdditionalYAxes = new TraceFontDescription[0];
		}

		/// <summary>
		/// Collects the indexes of variables with a visibility variable name. It then declares one
		/// interface array over all variables, plus one analyzer block per hidable variable. With
		/// four variables where 1 and 3 are hidable, it gives aitfBoolVarAnalyzer : ARRAY [0..3],
		/// boolVarAnalyzer1 and boolVarAnalyzer3.
		/// </summary>
		private string GetBoolVarAnalyzerDeclaration()
		{
			string stRes = string.Empty;

			ITraceMgrVariable[] variables = _traceMgrPacket.Variables;
			if (variables != null)
			{
				for (int i = 0; i < variables.Length; i++)
				{
					ITraceMgrVariable3 variable3 = variables[i] as ITraceMgrVariable3;
					if (variable3 != null)
					{
						if (!string.IsNullOrEmpty(variable3.VisibilityVariableName))
							_lstHidableVariables.Add(i);
					}
				}
			}

			if (0 < _lstHidableVariables.Count)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("aitfBoolVarAnalyzer : ARRAY [0..{0}] OF {1};\r\n",
					variables.Length - 1, _identifiers.TraceIdentifiers.IBoolVarAnalyzer);
				for (int i = 0; i < _lstHidableVariables.Count; i++)
				{
					int iIndex = _lstHidableVariables[i];
					sb.AppendFormat("boolVarAnalyzer{0} : {1};\r\n",
						iIndex, _identifiers.TraceIdentifiers.TraceFbBoolVarAnalyzer);
				}
				stRes = sb.ToString();
			}

			return stRes;
		}

		/// <summary>
		/// For each hidable variable, binds the analyzer to its visibility variable, then passes
		/// the interface array to SetBoolVarAnalyzer. That call is emitted once per hidable
		/// variable, inside the loop, with the total variable count as its length.
		/// </summary>
		private string GetBoolVarAnalyzerAssignments()
		{
			string stRes = string.Empty;

			ITraceMgrVariable[] variables = _traceMgrPacket.Variables;
			string stQualifiedPrefix = string.Empty;
			if (!CompilerVersions.GE_V35_11)
			{
				// Before 3.5.11, a remote visibility variable is addressed with the qualified
				// application name and a dot, for example App.Gvl.xShow. From 3.5.11 the name is
				// used as configured.
				if (TraceRecordingOnRemoteApplication)
					stQualifiedPrefix = this.GetQualifiedApplicationForTraceRecording(true);
			}

			if (0 < _lstHidableVariables.Count)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < _lstHidableVariables.Count; i++)
				{
					int iIndex = _lstHidableVariables[i];
					sb.AppendFormat("aitfBoolVarAnalyzer[{0}] := boolVarAnalyzer{0};\r\n", iIndex);
					string stPositionPragma = GetPositionPragma(EEditorPosition.VisibilityVariableName, iIndex);
					ITraceMgrVariable3 variable = variables[iIndex] as ITraceMgrVariable3;
					if (variable != null)
					{
						string stVarName = variable.VisibilityVariableName;
						string stVarNameEx = stQualifiedPrefix + stVarName;
						string stErrMsg = null;

						sb.AppendFormat("{{IF defined(variable:{0})}}\r\n", stVarNameEx);
						sb.AppendFormat("{{IF (hastype(variable:{0}, BIT) OR hastype(variable:{0}, BOOL))}}\r\n", stVarNameEx);

						sb.AppendFormat("boolVarAnalyzer{0}.m_VisuFbAnalyzeBoolVar.pVariable := ADR({1}{2});\r\n",
							iIndex, stPositionPragma, stVarNameEx);
						sb.AppendFormat("boolVarAnalyzer{0}.m_VisuFbAnalyzeBoolVar.dwVarType := INT_TO_DWORD({1}(__TYPEOF({2}{3})));\r\n",
							iIndex, _identifiers.Visu_FctGetVisuType,
							stPositionPragma, stVarNameEx);
			
						// As in AddVariableDescription, the three-argument __BITOFFSET writes a
						// byte adjustment into the local variable. The pointer is moved by that
						// adjustment only after the bit offset is stored.
						sb.AppendFormat("{0} := __BITOFFSET({1}{2}, {3}, boolVarAnalyzer{4}.m_VisuFbAnalyzeBoolVar.diBitOffset);\r\n",
						    TEMP_BOOLVAR, stPositionPragma, stVarNameEx, BITOFFSET_ADJUSTMENTVAR, iIndex);
						sb.AppendFormat("boolVarAnalyzer{0}.m_VisuFbAnalyzeBoolVar.pVariable := boolVarAnalyzer{0}.m_VisuFbAnalyzeBoolVar.pVariable + INT_TO_UINT({1});\r\n",
						    iIndex, BITOFFSET_ADJUSTMENTVAR);

						sb.AppendLine("{ELSE}");
						stErrMsg = string.Format(Strings.TraceNoBoolVar_Error, stVarName);
						sb.AppendFormat("{{error '{0}' show_compile}}", stErrMsg);
						sb.AppendLine("{END_IF}");
						sb.AppendLine("{ELSE}");
						// A remote recording reports the variable as missing in the data source. A
						// local one reports it as unknown.
						if (TraceRecordingOnRemoteApplication)
							stErrMsg = string.Format(Strings.TraceVarMissingInDataSource_Error, stVarName);
						else
							stErrMsg = string.Format(Strings.TraceUnknownVar_Error, stVarName);
						sb.AppendFormat("{{error '{0}' show_compile}}", stErrMsg);
						sb.AppendLine("{END_IF}");
					}
					sb.AppendFormat("{{IF defined(pou:{0})}}\r\n", _identifiers.TraceIdentifiers.TraceFctSetBoolVarAnalyzer);
					sb.AppendFormat("{0}(generatedCodeCallback, ADR(aitfBoolVarAnalyzer), {1});\r\n",
						_identifiers.TraceIdentifiers.TraceFctSetBoolVarAnalyzer, variables.Length);
					sb.AppendLine("{END_IF}");
				}
				stRes = sb.ToString();
			}

			return stRes;
		}

		/// <summary>
		/// Emits one activation call per hidable variable. The variable name is passed as a string
		/// literal, together with the caller's xDeactivateDataserverVars flag. The 3.5.11 form also
		/// passes the datasource instance.
		/// </summary>
		private string GetActivateCalls()
		{
			string stRes = string.Empty;

			ITraceMgrVariable[] variables = _traceMgrPacket.Variables;
			string stQualifiedPrefix = string.Empty;
			if (!CompilerVersions.GE_V35_11)
			{
				if (TraceRecordingOnRemoteApplication)
					stQualifiedPrefix = this.GetQualifiedApplicationForTraceRecording(true);
			}

			if (0 < _lstHidableVariables.Count)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < _lstHidableVariables.Count; i++)
				{
					int iIndex = _lstHidableVariables[i];
					ITraceMgrVariable3 variable = variables[iIndex] as ITraceMgrVariable3;
					if (variable != null)
					{
						string stVarName = stQualifiedPrefix + variable.VisibilityVariableName;
						if (CompilerVersions.GE_V35_11)
						{
							sb.AppendFormat("{0}(__datasourcesInstances.dsInst, ADR('{1}'), pElementCallParam^.xDeactivateDataserverVars);\r\n",
								_identifiers.TraceIdentifiers.TraceFctRegisterVariable, stVarName);
						}
						else
						{
							sb.AppendFormat("{0}(ADR('{1}'), pElementCallParam^.xDeactivateDataserverVars);\r\n",
								_identifiers.Visu_FctActivateDataServerVar, stVarName);
						}
					}
				}
				stRes = sb.ToString();
			}

			return stRes;
		}

		#region GenerateInitFbInitializeImplementation (Callback/Update)
		/// <summary>
		/// This function form also returns trace state, trigger state and use case.
		/// CreateInitializationStatementsCallbackUpdate uses it only when the function and all
		/// three members of the parameter structure exist.
		/// </summary>
		private string FunctionCallVisuVisuFctReadTraceMgrPacket
		{
			get
			{
				return @"pElementCallParam^.dwTimeStamp := VisuFctReadTraceMgrPacket(
                            itfGeneratedCodeCallback := generatedCodeCallback,
                            dwCursorTimeStamp        := pElementCallParam^.dwTimeStamp,
                            error                    => error,
                            udiTraceState            => pElementCallParam^.udiTraceState,
                            udiTriggerState          => pElementCallParam^.udiTriggerState,
                            eUsecase                 => pElementCallParam^.eUsecase
                        );";
			}
		}

		/// <summary>
		/// This is the fallback form. It returns only the new timestamp and the error.
		/// </summary>
		private string MethodCallReadTraceMgrPacket
		{
			get
			{
				return @"pElementCallParam^.dwTimeStamp := generatedCodeCallback.ReadTraceMgrPacket(
                    dwCursorTimeStamp := pElementCallParam^.dwTimeStamp,
                    error => error);";
			}
		}
		#endregion

		#region GenerateImplementation (Helper)
		/// <summary>
		/// The resource string receives the element instance name as {0} and the variable name as
		/// {1}.
		/// </summary>
		private void AppendVariableErrorMessage(CodeWriter w, string stErrMsg, string stVariable)
		{
			string stErrMsgEx = string.Format(stErrMsg, _elem.InstanceName, stVariable);
			w.AppendWithoutPrefix("{{error '{0}' show_compile}}", stErrMsgEx);
		}

		/// <summary>
		/// Generates ST code initializing the diverse variable datastructures.
		/// </summary>
		/// <param name="w">The CodeWriter.</param>
		/// <param name="stLValue">ST expression to variable.</param>
		/// <param name="stVariable">Name of the variable.</param>
		/// <param name="stPositionPragma">Position pragma preceding the variable.</param>
		private void AddVariableDescription(CodeWriter w, string stLValue, string stVariable, string stPositionPragma)
		{
			// An empty name emits nothing, so an unset trigger or condition leaves its info
			// structure at default values.
			if (!String.IsNullOrEmpty(stVariable))
			{
				// A parameter location is described by its parameter id, module, instance, offset,
				// size and class. It is not described by address, and only the Ok state emits
				// those assignments.
				if (APEnvironment.ParamHelper.IsParamLoc(stVariable))
				{
					IParamInfo paramInfo = APEnvironment.ParamHelper.GetParamInfo(stVariable);
					switch (paramInfo.State)
					{
						case EParamState.Ok:
							w.AppendWithoutPrefix("{0}.m_eAddressFlags := {1}.IOConfig;", stLValue, _identifiers.TraceIdentifiers.EAddressFlags);
							w.AppendWithoutPrefix("{0}.m_udiParameterID := {1};", stLValue, paramInfo.ParameterId);
							w.AppendWithoutPrefix("{0}.m_udiModuleType := {1};", stLValue, paramInfo.ModuleType);
							w.AppendWithoutPrefix("{0}.m_udiInstance := {1};", stLValue, paramInfo.Instance);
							w.AppendWithoutPrefix("{0}.m_udiOffset := {1};", stLValue, paramInfo.Offset);
							w.AppendWithoutPrefix("{0}.m_usiSize := {1};", stLValue, paramInfo.Size);
							w.AppendWithoutPrefix("{0}.m_Type := {1};", stLValue, (uint)paramInfo.Clazz);
							break;
						case EParamState.NotFoundInProject:
							AppendVariableErrorMessage(w, Strings.TraceParameterNotFound_Error, stVariable);
							break;
						case EParamState.NotImplemented:
							System.Diagnostics.Debug.Assert(false);
							break;
						case EParamState.InvalidState:
							AppendVariableErrorMessage(w, Strings.TraceInvalidParameter_Error, stVariable);
							break;
						case EParamState.InvalidType:
							AppendVariableErrorMessage(w, Strings.TraceInvalidParameterType_Error, stVariable);
							break;
						default:
							AppendVariableErrorMessage(w, Strings.TraceInvalidParameter2_Error, stVariable);
							break;
					}
				}
				else
				{
					if (TraceRecordingOnRemoteApplication == false)
					{
						// compiletime variable
						if (stVariable.Contains("%"))
						{
							AppendVariableErrorMessage(w, Strings.TraceInvalidVariable_Error, stVariable);
						}
						else
						{
							w.AppendWithoutPrefix(
								"{{IF defined (variable:{0})}}", stVariable);
							w.AppendWithoutPrefix(
								"{0}.m_usiSize := SIZEOF({1}{2});", stLValue, stPositionPragma, stVariable);
							// __PROPERTYINFO fills pis. A property with a getter is stored as
							// instance plus getter function, and any other variable as its plain
							// address.
							w.AppendWithoutPrefix(
								"__PROPERTYINFO({0}{1}, pis);", stPositionPragma, stVariable);
							w.AppendWithoutPrefix(@"IF 0 <> pis.pInstance AND 0 <> pis.pGetter THEN");
							w.AppendWithoutPrefix(
								"{0}.m_eAddressFlags := {1}.Prop;", stLValue, _identifiers.TraceIdentifiers.EAddressFlags);
							w.AppendWithoutPrefix(
								"{0}.m_pbyAddress := pis.pInstance;", stLValue);
							w.AppendWithoutPrefix(
								"{0}.m_pbyAddressPropertyFunction := pis.pGetter;", stLValue);
							w.AppendWithoutPrefix("ELSE");
							w.AppendWithoutPrefix(
								"{0}.m_pbyAddress := pis.pVarAdr;", stLValue);
							w.AppendWithoutPrefix("END_IF");
							w.AppendWithoutPrefix("{{ELSE}}");
							AppendVariableErrorMessage(w, Strings.TraceInvalidVariable_Error, stVariable);
							w.AppendWithoutPrefix("{{END_IF}}");
						}
					}

					// A remote variable is described by size, type and bit offset through its
					// qualified name. The return skips the local type block below. A local
					// variable gets both the address block above and the type block below.
					if (TraceRecordingOnRemoteApplication)
					{
						string stQualVarName = null;
						if (CompilerVersions.GE_V35_11)
							stQualVarName = stVariable;
						else
							stQualVarName = string.Format("{0}{1}", this.GetQualifiedApplicationForTraceRecording(true), stVariable);

						w.AppendWithoutPrefix("{{IF defined (variable:{0})}}", stQualVarName);
						w.AppendWithoutPrefix(
							"{0}.m_usiSize := SIZEOF({1});", stLValue, stQualVarName);
						w.AppendWithoutPrefix(
							"{0}.m_Type := __TYPEOF({1});", stLValue, stQualVarName);
						w.AppendWithoutPrefix(
							"{0}.m_iBitOffset := __BITOFFSET({1});", stLValue, stQualVarName);
						w.AppendWithoutPrefix("{{ELSE}}");
						string stErrMsg = string.Format(Strings.TraceVarMissingInDataSource_Error, stVariable);
						w.AppendWithoutPrefix("{{error '{0}' show_compile}}", stErrMsg);
						w.AppendWithoutPrefix("{{END_IF}}");
						return;
					}

					// Runs only for local, non-parameter variables. From 3.5.5 the bit offset
					// comes with a byte adjustment added to the address taken above; before that,
					// only the plain bit offset is stored.
					w.AppendWithoutPrefix("{{IF defined (variable:{0})}}", stVariable);
					w.AppendWithoutPrefix("{0}.m_Type := __TYPEOF({1}{2});", stLValue, stPositionPragma, stVariable);
					if (CompilerVersions.GE_V35_5)
					{
						w.AppendWithoutPrefix("{0} := __BITOFFSET({1}{2}, {3}, {4}.m_iBitOffset);",
							TEMP_BOOLVAR, stPositionPragma, stVariable, BITOFFSET_ADJUSTMENTVAR, stLValue);
						// Setting of the variable variables ....pVariable and .m_iBitOffset must not be exchanged
						// as the .m_iBitOffset is part of the variable addressing!
						w.AppendWithoutPrefix("{0}.m_pbyAddress := {0}.m_pbyAddress + INT_TO_UINT({1});",
							stLValue, BITOFFSET_ADJUSTMENTVAR
						);
					}
					else
					{
						w.AppendWithoutPrefix(
						"{0}.m_iBitOffset := __BITOFFSET({1}{2});", stLValue, stPositionPragma, stVariable);
					}
					w.AppendWithoutPrefix("{{END_IF}}");
				}
			}
		}

		/// <summary>
		/// Writes one axis in a fixed order: grid color, color, font, label, scale mode and range,
		/// draw flags, and tick-mark settings when present. Where a style color or style font is
		/// set, it takes priority over the literal value from 3.5.3 on.
		/// </summary>
		private void CreateInitializationAxis(CodeWriter w, IAxisSettings axisSettings, string stMember, string stLabelDescriptionVariable, bool bTimeAxis)
		{
			IAxisSettings3 axisSettings3 = axisSettings as IAxisSettings3;
			if (CompilerVersions.GE_V35_3)
			{
				if (axisSettings3 != null && axisSettings3.GridStyleColor != null)
				{
					string stName = string.Format("{0}.m_dwGridColor", stMember);
					this.AddStyleColorAssignment(w, axisSettings3.GridStyleColor, stName);
				}
				else
					this.AddGridColorLT_3_5_3(w, stMember, axisSettings);
			}
			else
				this.AddGridColorLT_3_5_3(w, stMember, axisSettings);

			w.AppendWithoutPrefix("{0}.m_dwColor := 16#{1:X};", stMember, axisSettings.Color.Name);


			if (CompilerVersions.GE_V35_3)
			{
				if (axisSettings3 != null && axisSettings3.StyleFont != null)
				{
					string stName = string.Format("{0}.m_fontDesc", stMember);
					this.AddStyleFontAssignment(w, axisSettings3.StyleFont, stName);
				}
				else
					this.AddAxisFontAssignmentLT_3_5_3(w, axisSettings, stMember);
			}
			else
				this.AddAxisFontAssignmentLT_3_5_3(w, axisSettings, stMember);

			if (CompilerVersions.GE_V35_3)
			{
				// The label is referenced by address only if the library structure has
				// m_pbyDescription and a label variable name was given. Otherwise the description
				// text is copied as a literal.
				w.AppendWithoutPrefix("{{IF defined (variable:{0}.m_pbyDescription)}}", stMember);
				if (stLabelDescriptionVariable == null)
					this.AddAxisLabelLT_3_5_3(w, stMember, axisSettings);
				else
					w.AppendWithoutPrefix("{0}.m_pbyDescription := ADR({1});", stMember, stLabelDescriptionVariable);
				w.AppendWithoutPrefix("{{ELSE}}");
				this.AddAxisLabelLT_3_5_3(w, stMember, axisSettings);
				w.AppendWithoutPrefix("{{END_IF}}");
			}
			else
				this.AddAxisLabelLT_3_5_3(w, stMember, axisSettings);

			string stMinValMemberName = "m_rMinVal";
			string stMaxValMemberName = "m_rMaxVal";
			string stRangeMemberName = "m_rRange";
			// The time axis takes its min, max and range member names from virtual properties, so
			// a derived class can address differently named members.
			if (bTimeAxis)
			{
				stMinValMemberName = this.AppearanceSettingsConfMinValMember;
				stMaxValMemberName = this.AppearanceSettingsConfMaxValMember;
				stRangeMemberName = this.AppearanceSettingsConfRangeMember;
			}

			string stAxisScaleModePrefix = string.Empty;
			// From 3.5.6 the mode is qualified with its enumeration type, for example
			// EAxisScaleMode.StaticRange instead of StaticRange. The actual prefix is taken from
			// _identifiers.
			if (CompilerVersions.GE_V35_6)
				stAxisScaleModePrefix = _identifiers.TraceIdentifiers.EAxisScaleMode + ".";
			w.AppendWithoutPrefix("{0}.m_eMode := {1}{2};", stMember, stAxisScaleModePrefix, axisSettings.Mode);
			w.AppendWithoutPrefix("{0}.{1} := {2};", stMember, stMinValMemberName, Utils.DoubleToIecStringLiteral(axisSettings.MinVal));
			w.AppendWithoutPrefix("{0}.{1} := {2};", stMember, stMaxValMemberName, Utils.DoubleToIecStringLiteral(axisSettings.MaxVal));
			w.AppendWithoutPrefix("{0}.{1} := {2};", stMember, stRangeMemberName, Utils.DoubleToIecStringLiteral(axisSettings.Range));
			// C# writes booleans as True or False, which ST keywords accept because they are
			// case-insensitive.
			w.AppendWithoutPrefix("{0}.m_xDrawDescription := {1};", stMember, axisSettings.DrawDescription);
			w.AppendWithoutPrefix("{0}.m_xDrawGrid := {1};", stMember, axisSettings.DrawGrid);
			// Tick-mark settings are written only for settings that implement IAxisSettings2.
			// Otherwise the library defaults stay in place.
			IAxisSettings2 axisSettings2 = axisSettings as IAxisSettings2;
			if (axisSettings2 != null)
			{
				w.AppendWithoutPrefix("{0}.m_xTickMarkFixedSpacing := {1};", stMember, axisSettings2.TickMarkFixedSpacing);
				w.AppendWithoutPrefix("{0}.m_rTickMarkFixedDistance := {1};", stMember, Utils.DoubleToIecStringLiteral(axisSettings2.TickMarkFixedDistance));
				w.AppendWithoutPrefix("{0}.m_udiTickMarkFixedSubdivisions := {1};", stMember, axisSettings2.TickMarkFixedSubdivisions);
			}
		}

		/// <summary>
		/// Builds the diagram's configured appearance, copies it into the current appearance, and
		/// passes both to the callback. The flag for the edge (frontier) mode comes from the pair
		/// of time-axis and y-axis scale modes.
		/// </summary>
		private void CreateInitializationAppearance(CodeWriter w)
		{
			int iFrontierModeFlag = MakeFrontierModeFlag(_traceMgrPacket.Appearance.TimeAxis.Mode, _traceMgrPacket.Appearance.YAxisCommon.Mode);
			bool bUseBgColor = true;
			IDiagramSettings2 diagram2 = _traceMgrPacket.Appearance.Diagram as IDiagramSettings2;
			IDiagramSettings3 diagram3 = _traceMgrPacket.Appearance.Diagram as IDiagramSettings3;
			IDiagramSettings4 diagram4 = _traceMgrPacket.Appearance.Diagram as IDiagramSettings4;
			if (diagram2 != null)
				bUseBgColor = diagram2.UseBgColor;
			// From 3.5.7, the background mode overrides UseBgColor: None turns the color off,
			// while Yellow and WhenNotTriggered turn it on. The mode itself is written only when
			// the library version variable is defined.
			if (CompilerVersions.GE_V35_7 && diagram4 != null)
			{
				EDiagramBackground eDiagramBackground = diagram4.DrawBackground;
				switch (eDiagramBackground)
				{
					case EDiagramBackground.None:
						bUseBgColor = false;
						break;
					case EDiagramBackground.Yellow:
						bUseBgColor = true;
						break;
					case EDiagramBackground.WhenNotTriggered:
						bUseBgColor = true;
						break;
				}
				w.AppendWithoutPrefix("{{IF defined(variable:{0})}}",
					_identifiers.TraceIdentifiers._VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_7_0);
				w.AppendWithoutPrefix("appearanceSettingsConf.m_diagramSettings.m_eDiagramBackground := {0}.{1};",
					_identifiers.TraceIdentifiers.EDiagramBackground,
					diagram4.DrawBackground.ToString());
				w.AppendWithoutPrefix("{{END_IF}}");
			}
			w.AppendWithoutPrefix("appearanceSettingsConf.m_diagramSettings.m_xUseBgColor := {0};", bUseBgColor);

			if (CompilerVersions.GE_V35_3)
			{
				if (diagram3 != null && diagram3.BgStyleColor != null)
					this.AddStyleColorAssignment(w, diagram3.BgStyleColor, "appearanceSettingsConf.m_diagramSettings.m_dwBgColor");
				else
					this.AddBgColorLT_3_5_3(w);
			}
			else
				this.AddBgColorLT_3_5_3(w);

			// The flag is written in hex. StaticRange time with DynamicRange y gives 18, written
			// 16#12. An unmatched pair gives -1, written 16#FFFFFFFF.
			w.AppendWithoutPrefix("appearanceSettingsConf.m_diagramSettings.m_siFrontierModeFlag := 16#{0:X};", iFrontierModeFlag);
			CreateInitializationAxis(w, _traceMgrPacket.Appearance.TimeAxis, "appearanceSettingsConf.m_timeAxis", null, true);
			CreateInitializationAxis(w, _traceMgrPacket.Appearance.YAxisCommon, "appearanceSettingsConf.m_yAxisCommon", YAxisDescriptionVariable, false);

			// The copy is made after both axes are written, so the configured and current settings
			// start equal. The white-background suppression is then applied to each separately.
			w.AppendWithoutPrefix("appearanceSettingsCurr := appearanceSettingsConf;");

			if (CompilerVersions.GE_V35_7)
			{
				w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.TraceFctSuppressWhiteBackground);
				w.AppendWithoutPrefix(@"{0}(itfAppearanceSettings := appearanceSettingsConf, sVisuStyleKey := '{1}');",
					_identifiers.TraceIdentifiers.TraceFctSuppressWhiteBackground, this.VisuStyleKeySuppressWhiteBackground);
				w.AppendWithoutPrefix(@"{0}(itfAppearanceSettings := appearanceSettingsCurr, sVisuStyleKey := '{1}');",
					_identifiers.TraceIdentifiers.TraceFctSuppressWhiteBackground, this.VisuStyleKeySuppressWhiteBackground);
				w.AppendWithoutPrefix("{{END_IF}}");
			}

			w.AppendWithoutPrefix(@"generatedCodeCallback.SetAppearanceSettings(
                itfAppearanceSettingsConf := appearanceSettingsConf,
                itfAppearanceSettingsCurr := appearanceSettingsCurr,
                pFPlot := ADR({0}^.m_FPlot)
            );", OwningElementInstanceName);
		}

		/// <summary>
		/// Uses the global style variable when the style defines it. Otherwise the color's fallback
		/// value is written as a hex literal.
		/// </summary>
		private void AddStyleColorAssignment(CodeWriter w,
			INamedStyleColor namedStyleColor, string stIecMemberName)
	{
			string stIdentifier = StylesNamedObjectsHelper.GetNamedObjectIdentifier(
				namedStyleColor.CanonicalName, true);
			w.AppendWithoutPrefix("{{IF defined (variable:{0})}}", stIdentifier);
			w.AppendWithoutPrefix("{0} := {1};", stIecMemberName, stIdentifier);
			w.AppendWithoutPrefix("{{ELSE}}");
			w.AppendWithoutPrefix("{0} := 16#{1:X};", stIecMemberName, namedStyleColor.FallbackValue);
			w.AppendWithoutPrefix("{{END_IF}}");
	}

		/// <summary>
		/// With the style variable, the name, height and flags come from it, and the height is
		/// narrowed from INT to SINT. Otherwise the font's own name, size and converted style flags
		/// are written as literals.
		/// </summary>
		private void AddStyleFontAssignment(CodeWriter w, INamedFontDescription namedStyleFont, string stIecMemberName)
		{
			string stIdentifier = StylesNamedObjectsHelper.GetNamedObjectIdentifier(namedStyleFont.Identifier, true);
			w.AppendWithoutPrefix("{{IF defined (variable:{0})}}", stIdentifier);
			w.AppendWithoutPrefix("{0}.m_sName := {1}.Name;", stIecMemberName, stIdentifier);
			w.AppendWithoutPrefix("{0}.m_siSize := INT_TO_SINT({1}.Height);", stIecMemberName, stIdentifier);
			w.AppendWithoutPrefix("{0}.m_dwFlags := {1}.Flags;", stIecMemberName, stIdentifier);
			w.AppendWithoutPrefix("{{ELSE}}");
			w.AppendWithoutPrefix("{0}.m_sName := '{1}';", stIecMemberName, namedStyleFont.Name);
			w.AppendWithoutPrefix("{0}.m_siSize := {1};", stIecMemberName, namedStyleFont.Size);
			w.AppendWithoutPrefix("{0}.m_dwFlags := {1};", stIecMemberName, Utils.GetFontFlags(namedStyleFont.Style));
			w.AppendWithoutPrefix("{{END_IF}}");
		}

		/// <summary>
		/// The size is rounded to a whole number before it is written. Fonts without IFontDesc2 get
		/// flags 0.
		/// </summary>
		private void AddAxisFontAssignmentLT_3_5_3(CodeWriter w, IAxisSettings axisSettings, string stMember)
		{
			w.AppendWithoutPrefix("{0}.m_fontDesc.m_sName := '{1}';", stMember, axisSettings.Font.Name);

			w.AppendWithoutPrefix("{0}.m_fontDesc.m_siSize := {1};", stMember,
				Utils.DoubleToIecStringLiteral(System.Math.Round(axisSettings.Font.Size)));

			uint uDwFontFlags = 0;
			IFontDesc2 font2 = axisSettings.Font as IFontDesc2;
			if (font2 != null)
				uDwFontFlags = font2.Flags;
			w.AppendWithoutPrefix("{0}.m_fontDesc.m_dwFlags := {1};", stMember, uDwFontFlags);
		}

		private void AddBgColorLT_3_5_3(CodeWriter w)
		{
			w.AppendWithoutPrefix("appearanceSettingsConf.m_diagramSettings.m_dwBgColor := 16#{0:X};",
				_traceMgrPacket.Appearance.Diagram.BgColor.Name);
		}

		private void AddGridColorLT_3_5_3(CodeWriter w, string stMember, IAxisSettings axisSettings)
		{
			w.AppendWithoutPrefix("{0}.m_dwGridColor := 16#{1:X};", stMember, axisSettings.GridColor.Name);
		}

		/// <summary>
		/// The style-free color helpers write the stored color value after 16# into the
		/// implementation entry of variable i.
		/// </summary>
		private void AddGraphColorLT_3_5_3(CodeWriter w, int i, ITraceMgrVariable variable)
		{
			w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_diGraphColor := 16#{1:X};",
				i, variable.GraphColor);
		}

		private void AddMaxColorLT_3_5_3(CodeWriter w, int i, ITraceMgrVariable variable)
		{
			w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_diMaxColor := 16#{1:X};",
				i, variable.MaxColor);
		}

		private void AddMinColorLT_3_5_3(CodeWriter w, int i, ITraceMgrVariable variable)
		{
			w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_diMinColor := 16#{1:X};",
				i, variable.MinColor);
		}

		/// <summary>
		/// Runs the variable-to-axis binding, then copies the plot and axis-settings objects into
		/// interface arrays and passes them to the library. The arrays used here are declared only
		/// under the same 3.5.7, diagram and non-zero-count conditions.
		/// </summary>
		protected void CreateSetAdditionalYAxes(CodeWriter w)
		{
			if (CompilerVersions.GE_V35_7)
			{
				IDiagramSettings4 diagram4 = _traceMgrPacket.Appearance.Diagram
					as IDiagramSettings4;
				if (diagram4 != null)
				{
					ITraceMgrVariable[] variables = _traceMgrPacket.Variables;
					int iCountVariables = CountVariables;
					IAxisSettings[] additionalYAxes = diagram4.AdditionalYAxes;
					int iCountAdditionalAxes = additionalYAxes.Length;
					if (0 < iCountAdditionalAxes)
					{
						this.CreateAdditionalYAxesAssignments(w, additionalYAxes, variables, iCountVariables);

						w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.TraceFctSetPlots);
						w.AppendWithoutPrefix("FOR i := 0 TO {0} DO", VariableArrayUpperBound);
						w.AppendWithoutPrefix("aitfPlot[i] := arrPlot[i];");
						w.AppendWithoutPrefix("END_FOR");
						w.AppendWithoutPrefix(@"{0}(itfGeneratedCodeCallback := generatedCodeCallback, paitfPlot := ADR(aitfPlot));",
							_identifiers.TraceIdentifiers.TraceFctSetPlots);
						w.AppendWithoutPrefix("{{END_IF}}");

						w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.TraceFctSetAdditionalYAxes);
						// The loop bound is the axis count minus one, matching the declared array
						// bounds. For two axes this is FOR i := 0 TO 1.
						w.AppendWithoutPrefix("FOR i := 0 TO {0} DO", iCountAdditionalAxes - 1);
						w.AppendWithoutPrefix("aitfYAxesSettings[i] := arrYAxesSettings[i];");
						w.AppendWithoutPrefix("END_FOR");

						w.AppendWithoutPrefix(@"{0}(
					            itfGeneratedCodeCallback	:= generatedCodeCallback, 
                                paitfAdditionalYAxes        := ADR(aitfAdditionalYAxes),
					            paitfAxisSettings 			:= ADR(aitfYAxesSettings),
                                paiAdditionalYAxesPositions := ADR(aiAdditionalYAxesPositions),
					            iCountAdditionalYAxes		:= {1});",
							_identifiers.TraceIdentifiers.TraceFctSetAdditionalYAxes,
							iCountAdditionalAxes);

						w.AppendWithoutPrefix("{{END_IF}}");
					}
				}
			}
		}

		private void CreateInitializationTraceMgr(CodeWriter w)
		{
			// These checks only add errors, which are emitted after the body. Generation
			// continues, so the packet code is still written.
			if (String.IsNullOrEmpty(_traceMgrPacket.TaskName))
			{
				// If there is no task name is configured it is unclear where to run the packet.
				_lstCompileErrors.Add(string.Format(Strings.TraceNoTaskConfigured_Error, _elem.InstanceName));
			}
			if (String.IsNullOrEmpty(_traceMgrPacket.PacketName))
			{
				// If there is no packet name is given it is unclear where to store the packet
				_lstCompileErrors.Add(string.Format(Strings.TraceEmptyPacketNameConfigured_Error, _elem.InstanceName));
			}
			if (_bTriggerLevelDefinedAndInvalid)
			{
				// We might have an invalid value for trigger level, but we do not
				//  check the single chars, but instead report a general compile error
				_lstCompileErrors.Add(string.Format(Strings.TraceInvalidTriggerLevelConfigured_Error, _elem.InstanceName));
			}
			// 2000 entries are accepted and 2001 are rejected.
			if (_traceMgrPacket.BufferEntries > 2000)
			{
				// The buffer should not be greater than 2000 entries
				_lstCompileErrors.Add(string.Format(Strings.TraceInvalidBufferSize_Error,
					_elem.InstanceName, 2000));
			}

			// A local recording needs a CmpTraceMgr with the config-file reading POU. Without it,
			// a compile error is forced.
			if (TraceRecordingOnRemoteApplication == false)
			{
				// Report an error if the CmpTraceMgr in use lacks the
				// config file reading POU
				w.AppendWithoutPrefix(@"{{IF NOT defined (pou:VisuElemTrace.CmpTraceMgr.TraceMgrGetConfigFromFile)}}");
				w.AppendWithoutPrefix(@"{{error '{0}' show_compile}}", Strings.OldCmpTraceMgr_Error);
				w.AppendWithoutPrefix(@"{{END_IF}}");
			}

			int iCountVariables = CountVariables;

			w.AppendWithoutPrefix(@"traceMgrPacket.m_sPacketName := '{0}';", _traceMgrPacket.PacketName);
			w.AppendWithoutPrefix(@"traceMgrPacket.m_sTaskName := '{0}';", _traceMgrPacket.TaskName);
			w.AppendWithoutPrefix(@"traceMgrPacket.m_sComment := '{0}';", _traceMgrPacket.Comment);
			w.AppendWithoutPrefix(@"traceMgrPacket.m_udiBufferEntries := {0};", _traceMgrPacket.BufferEntries);
			w.AppendWithoutPrefix(@"traceMgrPacket.m_udiEveryNCycles := {0};", _traceMgrPacket.EveryNCycles);
			w.AppendWithoutPrefix(@"traceMgrPacket.m_ePacketFlags := {0};", (uint)_traceMgrPacket.PacketFlags);

			// handle trigger flags
			string stTriggerVariableName = _traceMgrPacket.TriggerVariable;
			if (stTriggerVariableName == null)
				stTriggerVariableName = string.Empty;
			// Without a trigger variable the flags are Undefined. With one they are Defined OR
			// UpdatesAfterTrigger, and edge and post-trigger samples are written below.
			string stTriggerFlagsValue = string.Format("{0}.Undefined", _identifiers.TraceIdentifiers.ETriggerFlags);
			if (!string.IsNullOrEmpty(stTriggerVariableName))
				stTriggerFlagsValue = string.Format("{0}.Defined OR {0}.UpdatesAfterTrigger", _identifiers.TraceIdentifiers.ETriggerFlags);
			w.AppendWithoutPrefix("traceMgrPacket.m_eTriggerFlags := {0};", stTriggerFlagsValue);

			// A parameter location is stored under its visible name. Any other name is stored
			// unchanged.
			w.AppendWithoutPrefix(@"traceMgrPacket.m_sTriggerVariable := '{0}';", GetVariableName(stTriggerVariableName));

            AddVariableDescription(w, "traceMgrPacket.m_TriggerInfo", stTriggerVariableName,
                GetPositionPragma(EEditorPosition.TriggerVariable, -1));

			string stTriggerLevel = _traceMgrPacket.TriggerLevel;
			if (stTriggerLevel == null)
				stTriggerLevel = string.Empty;
			w.AppendWithoutPrefix(@"traceMgrPacket.m_sTriggerLevel := '{0}';", stTriggerLevel);
			if (!string.IsNullOrEmpty(stTriggerVariableName))
			{
				w.AppendWithoutPrefix(@"traceMgrPacket.m_eTriggerEdge := {0};", (int)_traceMgrPacket.TriggerEdge);
				w.AppendWithoutPrefix(@"traceMgrPacket.m_udiPostTriggerSamples := {0};", (int)_traceMgrPacket.PostTriggerSamples);
			}

			string stCondition = _traceMgrPacket.Condition;
			if (stCondition == null)
				stCondition = string.Empty;
			w.AppendWithoutPrefix(@"traceMgrPacket.m_sCondition := '{0}';", stCondition);
			AddVariableDescription(w, "traceMgrPacket.m_ConditionInfo", stCondition,
                GetPositionPragma(EEditorPosition.Condition, -1));

			ITraceMgrVariable[] variables = _traceMgrPacket.Variables;
			// The loop bound comes from CountVariables, which is 0 when the variable array is
			// null, so a missing array emits no per-variable code.
			for (int i = 0; i < iCountVariables; i++)
			{
				w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_sVariableName := '{1}';", i, GetVariableName(variables[i].VariableName));

				ITraceMgrVariable2 variable2 = variables[i] as ITraceMgrVariable2;
				ITraceMgrVariable4 variable4 = variables[i] as ITraceMgrVariable4;
				ITraceMgrVariable5 variable5 = variables[i] as ITraceMgrVariable5;

				if (CompilerVersions.GE_V35_3)
				{
					if (variable2 != null && variable2.GraphStyleColor != null)
					{
						string stName = string.Format("arrTraceMgrVariablesImpl[{0}].m_diGraphColor", i);
						this.AddStyleColorAssignment(w, variable2.GraphStyleColor, stName);
					}
					else
						this.AddGraphColorLT_3_5_3(w, i, variables[i]);
				}
				else
					this.AddGraphColorLT_3_5_3(w, i, variables[i]);

				w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_eGraphType := {1};", i, (int)variables[i].GraphType);

				w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_xActivateMaxWarning := {1};", i, variables[i].ActivateMaxWarning);
				w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_xActivateMinWarning := {1};", i, variables[i].ActivateMinWarning);

				// The warning limit and its color are written only for an active warning, so
				// inactive limits keep the library defaults.
				if (variables[i].ActivateMaxWarning)
				{
					w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_rMaxWarningArea := {1};", i, Utils.FloatToIecStringLiteral(variables[i].MaxWarningArea));
					if (CompilerVersions.GE_V35_3)
					{
						if (variable2 != null && variable2.MaxStyleColor != null)
						{
							string stName = string.Format("arrTraceMgrVariablesImpl[{0}].m_diMaxColor", i);
							this.AddStyleColorAssignment(w, variable2.MaxStyleColor, stName);
						}
						else
							this.AddMaxColorLT_3_5_3(w, i, variables[i]);
					}
					else
						this.AddMaxColorLT_3_5_3(w, i, variables[i]);
				}
				if (variables[i].ActivateMinWarning)
				{
					w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_rMinWarningArea := {1};", i, Utils.FloatToIecStringLiteral(variables[i].MinWarningArea));
					if (CompilerVersions.GE_V35_3)
					{
						if (variable2 != null && variable2.MinStyleColor != null)
						{
							string stName = string.Format("arrTraceMgrVariablesImpl[{0}].m_diMinColor", i);
							this.AddStyleColorAssignment(w, variable2.MinStyleColor, stName);
						}
						else
							this.AddMinColorLT_3_5_3(w, i, variables[i]);
					}
					else
						this.AddMinColorLT_3_5_3(w, i, variables[i]);
				}

				// For remote recording, each variable gets its own byte buffer, declared through
				// DataserverBufferArray as arrbyBuffer plus its index.
				if (TraceRecordingOnRemoteApplication)
				{
					w.AppendWithoutPrefix(
						"arrTraceMgrVariablesImpl[{0}].SetBuffer(ADR(arrbyBuffer{0}), SIZEOF(arrbyBuffer{0}));", i);
				}

                string stInfo = string.Format("arrTraceMgrVariablesImpl[{0}].m_VariableInfo", i);
                AddVariableDescription(w, stInfo,
                    variables[i].VariableName, GetPositionPragma(EEditorPosition.VariableName, i));

				if (CompilerVersions.GE_V35_7 && variable4 != null)
				{
					w.AppendWithoutPrefix("{{IF defined(variable:VisuElemTrace._TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_7_0_)}}");
					if (!string.IsNullOrEmpty(variable4.DescriptionTextID))
						w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_sDescriptionTextID := '{1}';", i, variable4.DescriptionTextID);
					w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_xDisplayVariableName := {1};", i, variable4.DisplayVariableName);
					w.AppendWithoutPrefix("{{END_IF}}");
				}

				if (CompilerVersions.GE_V35_8 && variable5 != null)
				{
					// Only values that differ from the defaults are written, and the whole block
					// is skipped when none do. A solid line of width 1 emits nothing, while width
					// 3 emits m_usiLineWidth := 3.
					if (variable5.LineStyle != EPenStyle.Solid || 1 < variable5.LineWidth)
					{
						w.AppendWithoutPrefix("{{IF defined(variable:VisuElemTrace._TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_8_0_)}}");
						if (variable5.LineStyle != EPenStyle.Solid)
							w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_eLineStyle := {1};", i, (short)variable5.LineStyle);
						if (1 < variable5.LineWidth)
							w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].m_usiLineWidth := {1};", i, variable5.LineWidth);
						w.AppendWithoutPrefix("{{END_IF}}");
					}
				}
			}

			// The interface array is filled from the implementation array before the packet is
			// created. With no variables the bound is 0, so one default element is still copied.
			w.AppendWithoutPrefix("FOR i := 0 TO {0} DO", VariableArrayUpperBound);
			w.AppendWithoutPrefix("arrItfTraceMgrVariables[i] := arrTraceMgrVariablesImpl[i];");
			w.AppendWithoutPrefix("END_FOR");

			w.AppendWithoutPrefix(@"error := generatedCodeCallback.CreateTraceMgrPacket(
                itfTraceMgrPacket := traceMgrPacket,
                pArrItfTraceMgrVariables := ADR(arrItfTraceMgrVariables),
                psApplication := ADR(sApplicationForTraceRecording));"
			);

			// This follows packet creation, so the analyzers are handed to the callback after the
			// packet exists.
			if (CompilerVersions.GE_V35_6 && IsDynamicVariableVisibilitySupported)
				w.Append(GetBoolVarAnalyzerAssignments());
		}

		/// <summary>
		/// With a null packet, the Initialize branch stays empty. This is the case after a failed
		/// Initialize, where the error list already stops normal generation.
		/// </summary>
		private void CreateInitializationStatements(CodeWriter w)
		{
			if (_traceMgrPacket != null)
			{
				CreateInitializationStatementsAssignOwner(w);
				this.CreateInitializationStatementsCallbackInitialize(w);

				if (IsTraceMgrPacketToCreate)
					CreateInitializationTraceMgr(w);

				this.CreateSetAdditionalYAxes(w);

				CreateInitializationAppearance(w);
			}
		}

		/// <summary>
		/// Count the number of <see cref="ITraceMgrVariable"/>s to process.
		/// </summary>
		protected int CountVariables
		{
			// Returns 0 when the packet or its variable array is null.
			get
			{
				int iCountVariables = 0;
				if (_traceMgrPacket != null)
				{
					ITraceMgrVariable[] variables = _traceMgrPacket.Variables;
					if (variables != null)
						iCountVariables = variables.Length;
				}
				return iCountVariables;
			}
		}
		#endregion

		#region Generate-Methods (General)
		/// <summary>Gets the upper compile time bound for the element arrays.</summary>
		protected virtual string VariableArrayUpperBound
		{
			// The bound is clamped at 0, so arrays always have at least one element. Five
			// variables give "4", and zero variables give "0".
			get
			{
				int iArrayUpperBound = CountVariables - 1;
				if (iArrayUpperBound < 0)
					iArrayUpperBound = 0;
				return iArrayUpperBound.ToString();
			}
		}

		/// <summary>Gets the symbolic name of the application which holds the data
		/// of the trace element.</summary>
		private string ApplicationForTraceRecording
		{
			// Returns an empty string when no data-holding application is found.
			get
			{
				string stApplicationName = string.Empty;
				IMetaObjectStub mosApplication = APEnvironment.ApplicationConfigurationEvaluator.GetDataContainingApplication(
					_moVisu, _elem);
				if (mosApplication != null)
					stApplicationName = mosApplication.Name;
				return stApplicationName;
			}
		}

		/// <summary>
		/// Gets a string of the form "A."
		/// to use in "A.Gvl.Var" expressions or the empty string.
		/// </summary>
		/// <param name="bIncludeDotAtEnd">Whether a dot is appended to the name.</param>
		protected virtual string GetQualifiedApplicationForTraceRecording(bool bIncludeDotAtEnd)
		{
			// From 3.5.11, a request without a dot returns the configured m_sApplication value
			// unchanged. Otherwise the full application name is used, with a dot appended only
			// when requested and the name is non-empty, for example Device.App becomes Device.App.
			if (CompilerVersions.GE_V35_11 && bIncludeDotAtEnd==false)
			{
				// In the case our datasource was configured by its name, instead of being
				// dragged from the datasource gizmo, we simply use the configured datasource
				// value, which we asume to hold a fully gualified datasource name.
				return this.RemoteApplication;
			}

			string stQualifiedName = string.Empty;
			IMetaObjectStub mosApplication = APEnvironment.ApplicationConfigurationEvaluator.GetDataContainingApplication(
				_moVisu, _elem);
			if (mosApplication != null)
			{
				stQualifiedName = APEnvironment.ObjectManagerUtilities.GetFullApplicationName(
					mosApplication);
				if (!string.IsNullOrEmpty(stQualifiedName) && bIncludeDotAtEnd)
					stQualifiedName = stQualifiedName + '.';
			}
			return stQualifiedName;
		}

		/// <summary>
		/// Determine whether the trace recording happens on the same
		/// application as where the visualization is instanciated or on
		/// a remote application.
		/// </summary>
		/// <returns>true, if the application with the visualization is not the
		/// same as the application with the trace packet.</returns>
		protected virtual bool TraceRecordingOnRemoteApplication
		{
			// From 3.5.11, recording counts as remote whenever a data source name is set. Before
			// that, it is remote when the data-holding application differs from the full name of
			// the application that owns the visualization, and local when no data-holding
			// application is found.
			get
			{
				if (CompilerVersions.GE_V35_11)
					return string.IsNullOrEmpty(this.DataSource) == false;

			    string appName = APEnvironment.ApplicationConfigurationEvaluator.GetDataContainingApplication(_elem);
				if (string.IsNullOrEmpty(appName))
					return false;

				IMetaObjectStub mos = APEnvironment.ObjectManagerUtilities.FindOwningObject(
					_moVisu.ProjectHandle, _moVisu.ObjectGuid, typeof(IApplicationObject));
				string appResource = APEnvironment.ObjectManagerUtilities.GetFullApplicationName(mos);
				return !appName.Equals(appResource);
			}
		}
		#endregion

		#region Additional Helper Functions
		/// <summary>
		/// Accessor for name of the variable.
		/// </summary>
		/// <param name="stVariable">(Compiletime) placeholder name of the
		/// variable</param>
		/// <returns>The visible name of the variable.</returns>
		private string GetVariableName(string stVariable)
		{
			if (APEnvironment.ParamHelper.IsParamLoc(stVariable))
				return APEnvironment.ParamHelper.VisibleName(stVariable, false);
			return stVariable;
		}

		private void AppendErrors(CodeWriter cw)
		{
			foreach (string stError in _lstCompileErrors)
			{
				cw.AppendWithoutPrefix(@"{{error '{0}' show_compile}}", stError);
			}
		}

		/// <summary>
		/// Maps the time-axis and y-axis scale mode pair to the edge-mode code that the library
		/// expects. Each of the nine pairs has its own value, and any other combination returns -1.
		/// </summary>
		private static int MakeFrontierModeFlag(EAxisScaleMode x, EAxisScaleMode y)
		{
			switch (x)
			{
				case EAxisScaleMode.StaticRange:
					switch (y)
					{
						case EAxisScaleMode.StaticRange:
							return 1;
						case EAxisScaleMode.DynamicRange:
							return 18;
						case EAxisScaleMode.FixedRange:
							return 2;
					}
					break;
				case EAxisScaleMode.DynamicRange:
					switch (y)
					{
						case EAxisScaleMode.StaticRange:
							return 12;
						case EAxisScaleMode.DynamicRange:
							return 24;
						case EAxisScaleMode.FixedRange:
							return 8;
					}
					break;
				case EAxisScaleMode.FixedRange:
					switch (y)
					{
						case EAxisScaleMode.StaticRange:
							return 4;
						case EAxisScaleMode.DynamicRange:
							return 16;
						case EAxisScaleMode.FixedRange:
							return 0;
					}
					break;
			}
			return -1;
		}

		/// <summary>
		/// The name must match the declaration from GetYAxisLabelVariableDeclaration, which uses
		/// WSTRING when Unicode strings are on and STRING otherwise.
		/// </summary>
		private static string YAxisDescriptionVariable
		{
			get
			{
				string stYAxisVariable = null;
				if (OptionHelper.UnicodeStrings)
					stYAxisVariable = "wsYAxisLabel";
				else
					stYAxisVariable = "sYAxisLabel";
				return stYAxisVariable;
			}
		}

		/// <summary>
		/// The axis index is appended to the name, so axis 2 gets sYAxisLabel2 or wsYAxisLabel2.
		/// </summary>
		private static string GetAdditionalYAxisDescriptionVariable(int i)
		{
			string stVariable = null;
			if (OptionHelper.UnicodeStrings)
				stVariable = "wsYAxisLabel";
			else
				stVariable = "sYAxisLabel";
			return string.Concat(stVariable, i);
		}

		private void AddAxisLabelLT_3_5_3(CodeWriter w, string stMember, IAxisSettings axisSettings)
		{
			w.AppendWithoutPrefix("{0}.m_sDescription := '{1}';", stMember, axisSettings.Description);
		}

		protected string GetPositionPragma(EEditorPosition eEditorPosition, int iVariableIndex)
		{
			VisualSourcePosition vsp = new VisualSourcePosition(_lPosition);
			EEditorPosition eElementSpecificPosition =
                APEnvironment.EditorPositionCalculator.CalculateEditorPosition(eEditorPosition, iVariableIndex);
			vsp.SetElementSpecificPosition(unchecked((ushort)eElementSpecificPosition));
			return string.Format("{{p {0}}}", vsp.Position);
		}

		private void AddGetVariableValueGE_3_5_5(CodeWriter w)
		{
			w.AppendWithoutPrefix(@"sValue := {0}(
                    itfGeneratedCodeCallback    := generatedCodeCallback,
                    iVarIndex                   := pElementCallParam^.dwVariableIndex,
                    xTriggerTimestampValue      := pElementCallParam^.xTriggerTimestampValue,
                    dwTimeStamp                 := pElementCallParam^.dwTimeStamp);",
				_identifiers.TraceIdentifiers.VisuFctGetVariableValue);
		}

		private void AddGetVariableValueLT_3_5_5(CodeWriter w)
		{
			w.AppendWithoutPrefix(@"sValue := generatedCodeCallback.GetVariableValue(
                iVarIndex := pElementCallParam^.dwVariableIndex,
                xTriggerTimestampValue := pElementCallParam^.xTriggerTimestampValue);");
		}

		/// <summary>
		/// A hidden or missing label becomes an empty string, and text beyond 255 characters is cut
		/// off. The declared length equals the content length, so Speed gives STRING(5) := 'Speed',
		/// and an empty label gives STRING(0). WSTRING literals use double quotes.
		/// </summary>
		private string GetYAxisLabelVariableDeclaration(IAxisSettings axisSettings, string stYAxisDescriptionVariable)
		{
			string stRes = null;
			string stLabel = axisSettings.Description;
			if (stLabel == null || axisSettings.DrawDescription == false)
				stLabel = string.Empty;
			if (stLabel.Length > 255)
				stLabel = stLabel.Substring(0, 255);

			if (OptionHelper.UnicodeStrings)
				stRes = string.Format("{0} : WSTRING({1}) := \"{2}\";", stYAxisDescriptionVariable, stLabel.Length, stLabel);
			else
				stRes = string.Format("{0} : STRING({1}) := '{2}';", stYAxisDescriptionVariable, stLabel.Length, stLabel);
			return stRes;
		}

		/// <summary>
		/// Writes the settings of each additional axis into arrYAxesSettings[i], with its own label
		/// variable. Then, under the library-version check, an ST loop sets each plot axis to
		/// vertical and registers it with the element's plot. The AddYAxis statement lies inside
		/// that FOR loop.
		/// </summary>
		protected void AddAdditionalYAxesInitialization(CodeWriter w)
		{
			if (CompilerVersions.GE_V35_7)
			{
				IDiagramSettings4 diagram4 = _traceMgrPacket.Appearance.Diagram
					as IDiagramSettings4;
				if (diagram4 != null)
				{
					IAxisSettings[] additionalYAxes = diagram4.AdditionalYAxes;
					int iCountAdditionalAxes = additionalYAxes.Length;
					if (0 < iCountAdditionalAxes)
					{
						for (int i = 0; i < iCountAdditionalAxes; i++)
							this.CreateInitializationAxis(w, additionalYAxes[i],
								string.Format("arrYAxesSettings[{0}]", i),
								GetAdditionalYAxisDescriptionVariable(i), false);

						w.AppendWithoutPrefix(@"{{IF defined(variable:{0})}}
                            FOR i := 0 TO {1} DO",
							_identifiers.TraceIdentifiers._VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_,
							iCountAdditionalAxes - 1);
						w.AppendWithoutPrefix(@"aitfAdditionalYAxes[i] := arrAdditionalYAxes[i];
                        {{IF defined(pou:{0})}}
                            {0}(
                                itfPlotAxis			:= arrAdditionalYAxes[i],
                                itfAxisSettings		:= arrYAxesSettings[i],
                                eAxisType			:= {1}.Vert,
                                xMicroSeconds		:= FALSE);
                        {{END_IF}}",
							_identifiers.TraceIdentifiers.TraceFctSetAxisSettings,
							_identifiers.TraceIdentifiers.EPlotAxisType
						);

						w.AppendWithoutPrefix("{0}^.m_FPlot.AddYAxis(ADR(aitfAdditionalYAxes[i]));", OwningElementInstanceName);
						w.AppendWithoutPrefix(@"
                            END_FOR
                        {{END_IF}}");
					}
				}
			}
		}

		/// <summary>
		/// Gets the symbolic name of awrapping application (used in case of running the
		/// visualization in a wrapping touch panel etc.).
		/// </summary>
		protected string RemoteApplication
		{
			// Returns an empty string when the member or its value is missing. A non-string value
			// yields null through the as cast.
			get
			{
				string stValue = string.Empty;
				IVisualElemMember iMember = _elem.GetVisualElemMember("m_sApplication");
				if (iMember != null && iMember.Value != null)
					stValue = iMember.Value as string;
				return stValue;
			}
		}

		/// <summary>
		/// Gets the name of the data source configured for the element.
		/// </summary>
		protected string DataSource
		{
			// Reads m_sDatasource the same way. From 3.5.11, a non-empty result is what makes the
			// recording count as remote.
			get
			{
				string stValue = string.Empty;
				IVisualElemMember iMember = _elem.GetVisualElemMember("m_sDatasource");
				if (iMember != null && iMember.Value != null)
					stValue = iMember.Value as string;
				return stValue;
			}
		}

		/// <summary>
		/// Forces a compile error when the datasource's constants do not define the application.
		/// For data source DS1 and application App, the check is IF NOT
		/// defined(variable:DS1Constants.__App). It then assigns the datasource to the callback's
		/// shared request data, optionally guarded by a library version variable.
		/// </summary>
		protected void AppendPassDatasourceAndCheckApplication(CodeWriter w, string stOwningMember, string stLibraryVersionVariable)
		{
			// Check datasource application's existence
			string stRemoteApp = this.RemoteApplication;
			string stDatasourceVarName = string.Format("{0}Constants", this.DataSource);
			w.AppendWithoutPrefix("{{IF NOT defined(variable:{0}.__{1})}}", stDatasourceVarName, stRemoteApp);
			w.AppendWithoutPrefix("{{error '{0}' show_compile}}",
				string.Format(Strings.UnknownApplication_Error, stRemoteApp, stDatasourceVarName));
			w.AppendWithoutPrefix("{{END_IF}}");

			bool bTestForLibVersion = false == string.IsNullOrEmpty(stLibraryVersionVariable);
			if (bTestForLibVersion)
				w.AppendWithoutPrefix("{{IF defined(variable:{0})}}", stLibraryVersionVariable);

			string stDBName = "m_DataserverClientSharedData";
			// The shared-data member was renamed in 3.5.11, so the member name follows the
			// compiler version.
			if (CompilerVersions.GE_V35_11)
				stDBName = "m_RequestBuilderSharedData";

			string stMemberPrefix = string.Empty;
			if (false == string.IsNullOrEmpty(stOwningMember))
				stMemberPrefix = stOwningMember + '.';

			w.AppendWithoutPrefix(string.Format("generatedCodeCallbackInst.{0}{1}.m_itfDatasource := __datasourcesInstances.dsInst.GetDatasource('{2}');",
				stMemberPrefix, stDBName, this.DataSource));

			if (bTestForLibVersion)
				w.AppendWithoutPrefix("{{END_IF}}");
		}

		/// <summary>
		/// These virtual switches all default to true. A derived class overrides them to drop the
		/// packet declaration, the application variable, single CASE branches or dynamic
		/// visibility.
		/// </summary>
		protected virtual bool IsTraceMgrPacketToCreate
		{
			get { return true; }
		}

		protected virtual bool IsApplicationVariableNeeded
		{
			get { return true; }
		}

		protected virtual bool IsResetTriggerSupported
		{
			get { return true; }
		}

		protected virtual bool IsStartTraceSupported
		{
			get { return true; }
		}

		protected virtual bool IsStopTraceSupported
		{
			get { return true; }
		}

		protected virtual bool IsSaveTraceSupported
		{
			get { return true; }
		}

		protected virtual bool IsLoadTraceSupported
		{
			get { return true; }
		}

		protected virtual bool IsDynamicVariableVisibilitySupported
		{
			get { return true; }
		}

		/// <summary>
		/// The labels are written as plain numbers followed by a colon, the same form as the other
		/// CASE branches. Each call runs only when its library function is defined.
		/// </summary>
		protected virtual void AddAdditionalStatements(CodeWriter w)
		{
			if (CompilerVersions.GE_V35_5)
			{
				w.AppendWithoutPrefix("{0}: ", (int)ElmCallOperation.GetMinMaxTimestamps);
				w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.VisuFctGetMinMaxTimestamps);
				w.AppendWithoutPrefix(@"error := {0}(
                    itfGeneratedCodeCallback    := generatedCodeCallback, 
                    dwMinTimestamp              => pElementCallParam^.dwMinTimeStamp,
                    dwMaxTimestamp              => pElementCallParam^.dwMaxTimeStamp);",
					_identifiers.TraceIdentifiers.VisuFctGetMinMaxTimestamps);
				w.AppendWithoutPrefix("{{END_IF}}");

				w.AppendWithoutPrefix("{0}: ", (int)ElmCallOperation.GetTooltip);
				w.AppendWithoutPrefix("{{IF defined(pou:{0})}}", _identifiers.TraceIdentifiers.VisuFctGetTooltipVariable);
				w.AppendWithoutPrefix(@"error := {0}(
                    itfGeneratedCodeCallback    := generatedCodeCallback, 
                    pbyTooltip             => pElementCallParam^.pbyTooltip,
                    psTooltip              => pElementCallParam^.psTooltip,
                    iMaxTooltipLength      => pElementCallParam^.iMaxTooltipLength);",
					_identifiers.TraceIdentifiers.VisuFctGetTooltipVariable);
				w.AppendWithoutPrefix("{{END_IF}}");
			}
		}

		protected virtual string ElementCallParamStructure
		{
			get
			{
				return _identifiers.TraceIdentifiers.VisuStructElementCallParamTrace2;
			}
		}

		protected virtual string RequiredIGeneratedCodeCallback
		{
			get
			{
				return _identifiers.TraceIdentifiers.IGeneratedCodeCallback;
			}
		}

		protected virtual string IVisuTracePlotDataImplementation
		{
			get
			{
				return "VisuFbPlotData";
			}
		}

		/// <summary>
		/// The owner assignment in CreateInitializationStatementsAssignOwner writes pTrace
		/// literally. A derived class that changes this name must override both members.
		/// </summary>
		protected virtual string OwningElementInstanceName
		{
			get
			{
				return "pTrace";
			}
		}

		protected virtual string OwningElementTypeName
		{
			get
			{
				return _identifiers.TraceIdentifiers.VisuFbElemRuntimeTrace;
			}
		}

		protected virtual string LocalCallbackTypeName
		{
			get
			{
				return _identifiers.TraceIdentifiers.VisuFbTraceGeneratedCodeCallbackLocal;
			}
		}

		protected virtual string RemoteCallbackTypeName
		{
			get
			{
				return _identifiers.TraceIdentifiers.VisuFbTraceGeneratedCodeCallbackRemote;
			}
		}

		/// <summary>
		/// The {0} placeholder is filled with VariableArrayUpperBound in GenerateInitFbDeclaration.
		/// </summary>
		protected virtual string CallbackInitializeArrayParameterDecl
		{
			get
			{
				return @"    arrTriggerTimestampValues : ARRAY [0..{0}] OF Real;
    arrCursorTimestampValues : ARRAY [0..{0}] OF Real;
";
			}
		}

		protected virtual void CreateInitializationStatementsAssignOwner(CodeWriter w)
		{
			w.AppendWithoutPrefix("generatedCodeCallbackInst.m_pOwningTrace := pTrace;");
		}

		protected virtual string AppearanceSettingsConfMinValMember
		{
			get
			{
				return "m_rMinVal";
			}
		}

		protected virtual string AppearanceSettingsConfMaxValMember
		{
			get
			{
				return "m_rMaxVal";
			}
		}

		protected virtual string AppearanceSettingsConfRangeMember
		{
			get
			{
				return "m_rRange";
			}
		}

		/// <summary>
		/// For remote recording, copies the configuration-reading implementations into their
		/// interface array, passes its address, and from 3.5.11 also hands over the datasource.
		/// Local recording passes 0 instead of an address. Additional axes are set up before the
		/// callback's Initialize, whose result becomes the caller's error container.
		/// </summary>
		protected virtual void CreateInitializationStatementsCallbackInitialize(CodeWriter w)
		{
			string stItfTraceVariablePacket = "0";
			if (TraceRecordingOnRemoteApplication)
			{
				// The loop runs to CountVariables - 1, so with zero variables the ST loop body
				// never runs, although the arrays still hold one element.
				w.AppendWithoutPrefix("FOR i := 0 TO {0} - 1 DO\r\n" +
					"                                                arrItfTraceMgrVariablesForReadConfig[i] := arrTraceMgrVariablesImplForReadConfig[i];\r\n" +
					"                                            END_FOR", CountVariables);

				stItfTraceVariablePacket = "ADR(arrItfTraceMgrVariablesForReadConfig)";
				if (CompilerVersions.GE_V35_11)
				{
					this.AppendPassDatasourceAndCheckApplication(w,
						"m_TraceMgrPacketReaderRemote",
						_identifiers.TraceIdentifiers._VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_11_0);
				}
			}
			AddAdditionalYAxesInitialization(w);

			w.AppendWithoutPrefix(@"pElementCallParam^.itfErrorContainer := generatedCodeCallback.Initialize(
                    udiBufferEntries := {0},
                    udiBufferPerVariable := {1},
                	parrPlotData := ADR(arrPlotData),
                    parrPlotAxisY1 := ADR(arrPlotAxisY1),
                    parrPlotDiagram := ADR(arrPlotDiagram),
                    parrPlot := ADR(arrPlot),
                    iCountVariables := {2},
                    parrTriggerTimestampValues := ADR(arrTriggerTimestampValues),
                    parrCursorTimestampValues := ADR(arrCursorTimestampValues),
                    pArrItfTraceMgrVariables := {3});",
				_traceMgrPacket.BufferEntries,
				_traceMgrPacket.BufferPerVariable,
				CountVariables,
				stItfTraceVariablePacket);
		}

		protected virtual void CreateInitializationStatementsCallbackUpdate(CodeWriter w)
		{
			// From 3.5.3, the richer function form is chosen at ST compile time. Older compilers
			// always get the method form.
			if (CompilerVersions.GE_V35_3)
			{
				w.AppendWithoutPrefix(@"{{IF defined(pou:VisuFctReadTraceMgrPacket) AND defined(variable:pElementCallParam^.udiTraceState) AND defined(variable:pElementCallParam^.udiTriggerState) AND defined(variable:pElementCallParam^.eUsecase)}}");
				w.AppendWithoutPrefix(this.FunctionCallVisuVisuFctReadTraceMgrPacket);
				w.AppendWithoutPrefix("{{ELSE}}");
				w.AppendWithoutPrefix(this.MethodCallReadTraceMgrPacket);
				w.AppendWithoutPrefix("{{END_IF}}");
			}
			else
				w.AppendWithoutPrefix(this.MethodCallReadTraceMgrPacket);
		}

		protected string DataserverBufferArray
		{
			get
			{
				string stRes = string.Empty;
				if (TraceRecordingOnRemoteApplication)
				{
					StringBuilder sb = new StringBuilder();
					int count = CountVariables;
					for (int i = 0; i < count; i++)
					{
						// Each buffer holds 12 bytes per value kept for the variable. A
						// BufferPerVariable of 100 gives ARRAY[0..1199] OF BYTE.
						sb.AppendLine(string.Format("arrbyBuffer{0} : ARRAY[0..{1}] OF BYTE;", i, 12u * _traceMgrPacket.BufferPerVariable - 1u));
					}
					stRes = sb.ToString();
				}
				return stRes;
			}
		}

		/// <summary>
		/// Only remote recording needs extra declarations: the data buffers and the two arrays read
		/// by the callback initialization.
		/// </summary>
		protected virtual string AdditionalDeclarations
		{
			get
			{
				string stRes = string.Empty;
				if (TraceRecordingOnRemoteApplication)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append(DataserverBufferArray);
					sb.AppendLine(string.Format(@"
	arrItfTraceMgrVariablesForReadConfig : ARRAY [0..{0}] OF {1};
	arrTraceMgrVariablesImplForReadConfig : ARRAY [0..{0}] OF {2};
", VariableArrayUpperBound,
						_identifiers.TraceIdentifiers.ITraceMgrVariable,
						_identifiers.TraceIdentifiers.VisuFbTraceMgrVariable));
					stRes = sb.ToString();
				}

				return stRes;
			}
		}

		/// <summary>
		/// Binds variables to additional axes by caption. Only axes with a drawn, non-empty
		/// description can be targets, and when captions repeat the first axis wins. Axes that no
		/// variable uses get one compile warning each, in alphabetical order. A variable attached
		/// to Pressure, the caption of axis 1, is added to arrAdditionalYAxes[1], and that axis is
		/// set as the variable's y-axis.
		/// </summary>
		protected virtual void CreateAdditionalYAxesAssignments(CodeWriter w,
			IAxisSettings[] additionalYAxes, ITraceMgrVariable[] variables, int iCountVariables)
		{
			int iCountAdditionalAxes = additionalYAxes.Length;
			Dictionary<string, int> mapDescrToAdditioalYAxisIndex = new Dictionary<string, int>();
			Dictionary<string, int> mapUnboundAdditionalyAxes = new Dictionary<string, int>();
			for (int i = 0; i < iCountAdditionalAxes; i++)
			{
				string stAxisDescription = null;
				// Only axes having a caption are supported as available targets
				// for 'variable-to-axis' binding
				if (additionalYAxes[i].DrawDescription &&
				    !string.IsNullOrEmpty(additionalYAxes[i].Description))
					stAxisDescription = additionalYAxes[i].Description;
				if (!string.IsNullOrEmpty(stAxisDescription) &&
				    !mapDescrToAdditioalYAxisIndex.ContainsKey(stAxisDescription))
				{
					mapDescrToAdditioalYAxisIndex.Add(stAxisDescription, i);
					mapUnboundAdditionalyAxes.Add(stAxisDescription, i);
				}
			}

			// The bindings and warnings are emitted only when both the plot and trace-manager
			// utility libraries are new enough to define their version variables.
			w.AppendWithoutPrefix("{{IF defined(variable:{0}) AND defined(variable:{1})}}",
				_identifiers.TraceIdentifiers._VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_,
				_identifiers.TraceIdentifiers._TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_7_0_);
			for (int i = 0; i < iCountVariables; i++)
			{
				ITraceMgrVariable4 variable4 = variables[i] as ITraceMgrVariable4;
				if (variable4 != null)
				{
					string stAttachedYAxis = variable4.AttachedYAxis;
					int iAdditionalYAxiIndex = -1;
					if (!string.IsNullOrEmpty(stAttachedYAxis) &&
						mapDescrToAdditioalYAxisIndex.TryGetValue(stAttachedYAxis, out iAdditionalYAxiIndex))
					{
						w.AppendWithoutPrefix("arrAdditionalYAxes[{0}].AddVariable(ADR(arrItfTraceMgrVariables[{1}]));",
							iAdditionalYAxiIndex, i);
						w.AppendWithoutPrefix("arrTraceMgrVariablesImpl[{0}].SetYAxis(arrAdditionalYAxes[{1}]);",
							i, iAdditionalYAxiIndex);
						if (mapUnboundAdditionalyAxes.ContainsKey(stAttachedYAxis))
						    mapUnboundAdditionalyAxes.Remove(stAttachedYAxis);
					}
				}
			}
			if (0 < mapUnboundAdditionalyAxes.Count)
			{
				List<string> sorted = new List<string>();
				sorted.AddRange(mapUnboundAdditionalyAxes.Keys);
				sorted.Sort();
				string[] stDescriptions = sorted.ToArray();
				for (int i = 0; i < stDescriptions.Length; i++)
				{
					string stWarning = string.Format(Strings.TraceUnusedAdditionalYAxis,
									stDescriptions[i]);
					w.AppendWithoutPrefix("{{warning '{0}' show_compile}}", stWarning);
				}
			}
			w.AppendWithoutPrefix("{{END_IF}}");
		}

		/// <summary>
		/// This key is passed as a string literal to the suppress function for both appearance
		/// copies.
		/// </summary>
		protected virtual string VisuStyleKeySuppressWhiteBackground
		{
			get
			{
				return @"Element-Trace-SuppressWhiteBackground";
			}
		}
		#endregion

		#region IComplexElementInitialization-Members
		/// <summary>
		/// Sets the source position used for the generated position pragmas.
		/// </summary>
		public void SetSourcePosition(long lPosition)
		{
			_lPosition = lPosition;
		}
		#endregion

		#region Instance-Variables
		private string _stFbName;
		protected IMetaObject _moVisu;
		protected IVisualElem _elem;
		protected ITraceMgrPacket _traceMgrPacket;
		/// <summary>
		/// Only checked in CreateInitializationTraceMgr, where a true value adds a trigger-level
		/// error.
		/// </summary>
		private bool _bTriggerLevelDefinedAndInvalid;
		protected ILibraryIdentifiers _identifiers;

		private List<string> _lstCompileErrors = new List<string>();
		/// <summary>
		/// Names of the method-local variables declared from 3.5.5 and used to adjust addresses by
		/// the byte part of a bit offset.
		/// </summary>
		private const string BITOFFSET_ADJUSTMENTVAR = "_local_bitoffsetadjustment";
		private const string TEMP_BOOLVAR = "_local_temporaryboolean";

		/// <summary>
		/// Indexes of variables that have a visibility variable. GetBoolVarAnalyzerDeclaration
		/// fills it, and the assignment and activation generators read it.
		/// </summary>
		private List<int> _lstHidableVariables = new List<int>();
		private long _lPosition;
		/// <summary>
		/// Distinct fonts of the additional y-axes, beyond the common font, in the sorted order
		/// that decides their gen_arrFonts slots.
		/// </summary>
		private TraceFontDescription[] _differentFontsOfAdditionalYAxes;
		#endregion // Instance-Variables

		#region VisualizationTargetSettings
		protected VisualizationTargetsettings _visuTargetSettings;
		#endregion 
	}
}
