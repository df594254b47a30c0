/*
 * Adapts the trace element initialization generator to trend elements. Constant overrides switch
 * off the trace-manager packet and several trace features, and others supply trend-specific
 * identifiers and declaration text. The code-emitting overrides write structured-text statements
 * into a CodeWriter. Many of these are wrapped in {IF defined(...)} blocks, so a missing trend
 * recording becomes a compile-time error or warning. The output depends on compiler and profile
 * versions, on whether DataSource is set (remote recording) and on a one-time plugin probe. The
 * element's m_sTrendRecording member supplies the recording name used in most generated
 * identifiers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.VisualElem;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
    [TypeGuidAttribute("{1A771CC4-865F-472E-B17B-77124793682A}")]
    public sealed class TrendElementInitialization : TraceElementInitialization
    {
        private bool _bTrendRecordingPluginMissing;

        private bool _bTrendRecordingPluginMissingDetermined;

        /// <summary>
        /// Probes once per instance and caches the answer. A null object from
        /// TryCreateTrendRecordingObject marks the plugin as missing; any other object leaves the
        /// result at its default of false.
        /// </summary>
        private bool IsTrendRecordingPluginMissing
        {
            get
            {
                if (!_bTrendRecordingPluginMissingDetermined)
                {
                    _bTrendRecordingPluginMissingDetermined = true;
                    object trendRecordingObject = APEnvironment.TryCreateTrendRecordingObject();
                    if (trendRecordingObject == null)
                    {
                        _bTrendRecordingPluginMissing = true;
                    }
                }
                return _bTrendRecordingPluginMissing;
            }
        }

        /// <summary>
        /// The name is empty when the member does not exist, and null when the member's value is
        /// not a string.
        /// </summary>
        private string TrendRecordingName
        {
            get
            {
                IVisualElemMember visualElemMember = _elem.GetVisualElemMember("m_sTrendRecording");
                string result = string.Empty;
                if (visualElemMember != null)
                {
                    result = (visualElemMember.Value as string);
                }
                return result;
            }
        }

        /// <summary>
        /// For the recording name R1 this yields __GVL__TrendRecording__R1.g_sPacketName.
        /// </summary>
        private string TrendRecordingPacketNameConstant
        {
            get
            {
                return string.Format("__GVL__TrendRecording__{0}.g_sPacketName", TrendRecordingName);
            }
        }

        /// <summary>
        /// Builds the count expression by applying overrides in order, each one replacing the
        /// result of the previous. It starts with the local global constant. Profile V35_10+ with
        /// remote recording switches to the DataSource/RemoteApplication constant. Compiler
        /// V35_7_10+ with the plugin missing forces the literal 0. Compiler V35_8+ then wraps the
        /// result in MAX(...,1) when it is used as a bound, so even a missing plugin gives MAX(0,
        /// 1).
        /// </summary>
        private string GetTrendRecordingCountVariablesConstant(bool bUsedAsUpperBound)
        {
            string result = string.Format("__GVL__TrendRecording__{0}.g_iCountVariables", TrendRecordingName);
            if (VisualizationProfileVersions.GE_V35_10 && TraceRecordingOnRemoteApplication)
            {
                result = string.Format("{0}Constants.{1}__{2}__CountVariables", DataSource, RemoteApplication, TrendRecordingName);
            }
            if (CompilerVersions.GE_V35_7_10 && IsTrendRecordingPluginMissing)
            {
                result = "0";
            }
            if (CompilerVersions.GE_V35_8 && bUsedAsUpperBound)
            {
                result = string.Format("MAX({0}, 1)", result);
            }
            return result;
        }

        /// <summary>
        /// This and the other Is...Supported overrides below return a constant false.
        /// IsApplicationVariableNeeded is the only flag here that varies, and it follows
        /// TraceRecordingOnRemoteApplication.
        /// </summary>
        protected override bool IsTraceMgrPacketToCreate
        {
            get
            {
                return false;
            }
        }

        protected override bool IsApplicationVariableNeeded
        {
            get
            {
                return TraceRecordingOnRemoteApplication;
            }
        }

        protected override bool IsResetTriggerSupported
        {
            get
            {
                return false;
            }
        }

        protected override bool IsStartTraceSupported
        {
            get
            {
                return false;
            }
        }

        protected override bool IsStopTraceSupported
        {
            get
            {
                return false;
            }
        }

        protected override bool IsSaveTraceSupported
        {
            get
            {
                return false;
            }
        }

        protected override bool IsLoadTraceSupported
        {
            get
            {
                return false;
            }
        }

        protected override bool IsDynamicVariableVisibilitySupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds four branches, labelled with 11 to 14 through the {0} placeholder. They forward
        /// requests to generatedCodeCallback for variable values, for the variables together with
        /// the packet, for min/max timestamps and for tooltip data. The leading line breaks and
        /// spaces only shape the generated source.
        /// </summary>
        protected override void AddAdditionalStatements(CodeWriter w)
        {
            w.AppendWithoutPrefix("\r\n                {0}: pElementCallParam^.parValues := generatedCodeCallback.GetVariableValues(\r\n                        liTimeStamp             := pElementCallParam^.liTimeStamp);", 11);
            w.AppendWithoutPrefix("\r\n                {0}: pElementCallParam^.paItfTraceMgrVariables := generatedCodeCallback.GetVariables(\r\n                        iCountVariables         => pElementCallParam^.iCountVariables);\r\n                    pElementCallParam^.itfTraceMgrPacket := generatedCodeCallback.GetPacket();", 12);
            w.AppendWithoutPrefix("\r\n                {0}: error := generatedCodeCallback.GetMinMaxTimestamps(\r\n                        liMinTimestamp         => pElementCallParam^.liTimestampFrom,\r\n                        liMaxTimestamp         => pElementCallParam^.liTimestampTo,\r\n                        liAbsPacketStartTime   => pElementCallParam^.liAbsPacketStartTime);", 13);
            w.AppendWithoutPrefix("\r\n                {0}: error := generatedCodeCallback.GetTooltipVariable( \r\n                    pbyTooltip             => pElementCallParam^.pbyTooltip,\r\n                    psTooltip              => pElementCallParam^.psTooltip,\r\n                    iMaxTooltipLength      => pElementCallParam^.iMaxTooltipLength);", 14);
        }

        protected override string ElementCallParamStructure
        {
            get
            {
                return _identifiers.TraceIdentifiers.TrendStructElementCallParam;
            }
        }

        protected override string RequiredIGeneratedCodeCallback
        {
            get
            {
                return _identifiers.TraceIdentifiers.IGeneratedCodeCallback3;
            }
        }

        protected override string IVisuTracePlotDataImplementation
        {
            get
            {
                return "TrendFbPlotData";
            }
        }

        protected override string OwningElementInstanceName
        {
            get
            {
                // pTrend must match the name that CreateInitializationStatementsAssignOwner
                // assigns to m_pOwningTrend.
                return "pTrend";
            }
        }

        protected override string OwningElementTypeName
        {
            get
            {
                return _identifiers.TraceIdentifiers.VisuFbElemTrend;
            }
        }

        protected override string LocalCallbackTypeName
        {
            get
            {
                return _identifiers.TraceIdentifiers.TrendFbTraceGeneratedCodeCallbackLocal;
            }
        }

        protected override string RemoteCallbackTypeName
        {
            get
            {
                return _identifiers.TraceIdentifiers.TrendFbTraceGeneratedCodeCallbackRemote;
            }
        }

        /// <summary>
        /// Both arrays use the same {0} bound placeholder, so whatever bound is formatted in sizes
        /// them alike. Their addresses are later passed to Initialize2.
        /// </summary>
        protected override string CallbackInitializeArrayParameterDecl
        {
            get
            {
                return "    axRelevantVariables : ARRAY [0..{0}] OF BOOL;\r\n    arrCursorTimestampValues : ARRAY [0..{0}] OF Real;\r\n";
            }
        }

        protected override string AppearanceSettingsConfMinValMember
        {
            get
            {
                return "m_liMinVal";
            }
        }

        protected override string AppearanceSettingsConfMaxValMember
        {
            get
            {
                return "m_liMaxVal";
            }
        }

        protected override string AppearanceSettingsConfRangeMember
        {
            get
            {
                return "m_liRange";
            }
        }

        protected override void CreateInitializationStatementsAssignOwner(CodeWriter w)
        {
            w.AppendWithoutPrefix("generatedCodeCallbackInst.m_pOwningTrend := pTrend;", new object[0]);
        }

        /// <summary>
        /// Emits one ReadTrendData call that takes the whole element-call parameter pointer and
        /// stores the result in error.
        /// </summary>
        protected override void CreateInitializationStatementsCallbackUpdate(CodeWriter w)
        {
            w.AppendWithoutPrefix("error := generatedCodeCallback.ReadTrendData(pElementCallParam);", new object[0]);
        }

        /// <summary>
        /// Only on compiler V35_12+, writes under label 15 the code that sets xVariableVisible for
        /// the variable named by sFilename. This is an IF/ELSIF chain with a TRUE fallback. When
        /// any branch is written, a label-16 block also registers the variables used by the
        /// visibility expressions with the data source. Older compilers get no output from this
        /// method.
        /// </summary>
        protected override void CreateIsVariableVisibleStatement(CodeWriter w)
        {
            if (CompilerVersions.GE_V35_12)
            {
                w.AppendWithoutPrefix("15:", new object[0]);
                // VariableSettings exist only on IDiagramSettings5. Other diagram settings give
                // null, which leads to the plain TRUE assignment in the else branch.
                IDiagramSettings5 diagramSettings = _traceMgrPacket.Appearance.Diagram as IDiagramSettings5;
                IList<ITrendVariableDisplayInfo> list;
                if (diagramSettings != null)
                {
                    list = diagramSettings.VariableSettings;
                }
                else
                {
                    list = null;
                }
                IList<ITrendVariableDisplayInfo> list2 = list;
                if (list2 != null && list2.Count > 0)
                {
                    // arg records whether an IF has been opened, so the first qualifying entry
                    // writes IF and later entries write ELSIF. Entries that lack a name or a
                    // visibility value are skipped without breaking the chain.
                    bool arg = false;
                    for (int i = 0; i < list2.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(list2[i].VariableName) && !string.IsNullOrEmpty(list2[i].VisibilityValue))
                        {
                            if (!arg)
                            {
                                w.AppendWithoutPrefix("IF pElementCallParam^.sFilename = '{0}' THEN", new object[]
                                {
                                    list2[i].VariableName
                                });
                                arg = true;
                            }
                            else
                            {
                                w.AppendWithoutPrefix("ELSIF pElementCallParam^.sFilename = '{0}' THEN", new object[]
                                {
                                    list2[i].VariableName
                                });
                            }
                            w.AppendWithoutPrefix("pElementCallParam^.xVariableVisible := {0}{1};", new object[]
                            {
                                GetPositionPragma(EEditorPosition.AdditionalSettings, i),
                                list2[i].VisibilityValue
                            });
                        }
                    }
                    // Example: with two entries where only the second has both values, the output
                    // is IF ... THEN, its assignment, ELSE, xVariableVisible := TRUE, END_IF. When
                    // no entry qualifies, only the TRUE assignment is written.
                    if (arg)
                    {
                        w.Append("ELSE\r\n");
                    }
                    w.Append("pElementCallParam^.xVariableVisible := TRUE;\r\n");
                    if (arg)
                    {
                        w.Append("END_IF\r\n");
                    }
                    // The doubled braces format to single ones, giving {IF defined(...)} and
                    // {END_IF} around the BeginDataConfiguration/EndDataConfiguration pair.
                    if (arg)
                    {
                        w.AppendWithoutPrefix("16:", new object[0]);
                        w.AppendWithoutPrefix("{{IF defined(variable:__datasourcesInstances.dsInst) AND defined(pou:{0})}}", new object[]
                        {
                            _identifiers.TraceIdentifiers.TraceFctRegisterVariable
                        });
                        w.AppendWithoutPrefix("__datasourcesInstances.dsInst.BeginDataConfiguration(TRUE);", new object[0]);
                        for (int j = 0; j < list2.Count; j++)
                        {
                            // This loop checks only VisibilityValue. An entry that has an
                            // expression but no variable name still has its variables registered.
                            if (!string.IsNullOrEmpty(list2[j].VisibilityValue))
                            {
                                // Each collected expression is registered by its text through
                                // ADR('...'), together with the xDeactivateDataserverVars flag.
                                VariableExpressionCollector variableExpressionCollector = new VariableExpressionCollector(new string[]
                                {
                                    list2[j].VisibilityValue
                                });
                                variableExpressionCollector.Collect();
                                foreach (string text in variableExpressionCollector.CollectedExpressions)
                                {
                                    w.AppendWithoutPrefix("{0}(__datasourcesInstances.dsInst, ADR('{1}'), pElementCallParam^.xDeactivateDataserverVars);", new object[]
                                    {
                                        _identifiers.TraceIdentifiers.TraceFctRegisterVariable,
                                        text
                                    });
                                }
                            }
                        }
                        w.AppendWithoutPrefix("__datasourcesInstances.dsInst.EndDataConfiguration();", new object[0]);
                        w.AppendWithoutPrefix("{{END_IF}}", new object[0]);
                        return;
                    }
                }
                else
                {
                    w.Append("pElementCallParam^.xVariableVisible := TRUE;\r\n");
                }
            }
        }

        /// <summary>
        /// For remote recording the writer type becomes VisuElemTrace.ITrendStorageWriter. On
        /// profile V35_10+ with remote recording the packet name is a STRING set to the recording
        /// name. Otherwise it is a POINTER TO STRING, which
        /// CreateInitializationStatementsCallbackInitialize assigns later.
        /// </summary>
        protected override string AdditionalDeclarations
        {
            get
            {
                string arg = _identifiers.TraceIdentifiers.ITrendStorageWriter;
                if (TraceRecordingOnRemoteApplication)
                {
                    arg = "VisuElemTrace.ITrendStorageWriter";
                }
                if (VisualizationProfileVersions.GE_V35_10 && TraceRecordingOnRemoteApplication)
                {
                    return string.Format("  itfTrendStorageWriter   : {0};\r\n                        iCountVariables         : INT;\r\n                        sPacketName            : STRING := '{1}';", arg, TrendRecordingName);
                }
                return string.Format("  itfTrendStorageWriter   : {0};\r\n                        iCountVariables         : INT;\r\n                        psPacketName            : POINTER TO STRING;", arg);
            }
        }

        /// <summary>
        /// Example: for a count of 3 on V35_8+ this gives MAX(3, 1) - 1, so the bound is 2. A count
        /// of 0 still gives 0 rather than -1.
        /// </summary>
        protected override string VariableArrayUpperBound
        {
            get
            {
                return string.Format("{0} - 1", GetTrendRecordingCountVariablesConstant(true));
            }
        }

        /// <summary>
        /// Emits the steps in a fixed order. First come an optional missing-plugin error and the
        /// remote data-source checks. Then the variable implementations are copied into the
        /// interface array. A guarded block loads the count and packet name, or raises a compile
        /// error. After that the storage writer is fetched and Initialize2 is called under a guard.
        /// Optional data-server and device diagnostics come last.
        /// </summary>
        protected override void CreateInitializationStatementsCallbackInitialize(CodeWriter w)
        {
            if (CompilerVersions.GE_V35_7_10 && IsTrendRecordingPluginMissing)
            {
                w.AppendWithoutPrefix("{{error '{0}' show_compile}}", new object[]
                {
                    Strings.TrendComponentsMissing_Error
                });
            }
            if (CompilerVersions.GE_V35_10 && TraceRecordingOnRemoteApplication)
            {
                AppendPassDatasourceAndCheckApplication(w, string.Empty, string.Empty);
            }
            // Uses the same upper bound as the variable arrays, so for a count of 3 on V35_8+ the
            // loop runs i from 0 to 2.
            w.AppendWithoutPrefix("FOR i := 0 TO {0} DO", new object[]
            {
                VariableArrayUpperBound
            });
            w.AppendWithoutPrefix("arrItfTraceMgrVariables[i] := arrTraceMgrVariablesImpl[i];", new object[0]);
            w.AppendWithoutPrefix("END_FOR", new object[0]);
            string arg = "0";
            if (TraceRecordingOnRemoteApplication)
            {
                arg = "ADR(sApplicationForTraceRecording)";
            }
            string trendRecordingName = TrendRecordingName;
            // The packet-name constant is used only when psPacketName is declared, that is before
            // profile V35_10 or without remote recording. The same condition guards the
            // psPacketName assignment and chooses arg2, and it must stay consistent with
            // AdditionalDeclarations.
            string trendRecordingPacketNameConstant = null;
            if (VisualizationProfileVersions.LT_V35_10 || (VisualizationProfileVersions.GE_V35_10 && !TraceRecordingOnRemoteApplication))
            {
                trendRecordingPacketNameConstant = TrendRecordingPacketNameConstant;
            }
            // Called with false, so iCountVariables gets the count without the MAX(...,1) wrapper
            // used for array bounds.
            string trendRecordingCountVariablesConstant = GetTrendRecordingCountVariablesConstant(false);
            // If the count constant is undefined, the {ELSE} branch becomes a compile error that
            // names the recording.
            w.AppendWithoutPrefix("{{IF defined(variable:{0})}}", new object[]
            {
                trendRecordingCountVariablesConstant
            });
            w.AppendWithoutPrefix("     iCountVariables := {0};", new object[]
            {
                trendRecordingCountVariablesConstant
            });
            if (VisualizationProfileVersions.LT_V35_10 || (VisualizationProfileVersions.GE_V35_10 && !TraceRecordingOnRemoteApplication))
            {
                w.AppendWithoutPrefix("     psPacketName := ADR({0});", new object[]
                {
                    trendRecordingPacketNameConstant
                });
            }
            w.AppendWithoutPrefix("{{ELSE}}", new object[0]);
            w.AppendWithoutPrefix("     {{error '{0}' show_compile}}", new object[]
            {
                string.Format(Strings.TrendRecordingNotFound_Error, trendRecordingName)
            });
            w.AppendWithoutPrefix("{{END_IF}}", new object[0]);
            // An assignment to itfTrendStorageWriter is generated only for the case where the
            // recording's global writer instance exists.
            w.AppendWithoutPrefix("{{IF defined(variable:__GVL__TrendRecording__{0}.g_TrendRecording_{0}.m_TrendStorageWriter)}}", new object[]
            {
                trendRecordingName
            });
            w.AppendWithoutPrefix("   itfTrendStorageWriter := __GVL__TrendRecording__{0}.g_TrendRecording_{0}.m_TrendStorageWriter;", new object[]
            {
                trendRecordingName
            });
            w.AppendWithoutPrefix("{{END_IF}}", new object[0]);
            // Initialize2 and the Y-axes setup sit under the same defined-count guard, so they
            // drop out of compilation when the recording is unknown.
            w.AppendWithoutPrefix("{{IF defined(variable:{0})}}", new object[]
            {
                trendRecordingCountVariablesConstant
            });
            w.AppendWithoutPrefix("pElementCallParam^.paxRelevantVariables := ADR(axRelevantVariables);", new object[0]);
            AddAdditionalYAxesInitialization(w);
            string arg2 = null;
            if (VisualizationProfileVersions.LT_V35_10 || (VisualizationProfileVersions.GE_V35_10 && !TraceRecordingOnRemoteApplication))
            {
                arg2 = "psPacketName";
            }
            else
            {
                arg2 = "ADR(sPacketName)";
            }
            // Example: for local recording on profile V35_10+, psApplication gets 0 and
            // psPacketName gets psPacketName. For remote recording they get
            // ADR(sApplicationForTraceRecording) and ADR(sPacketName).
            w.AppendWithoutPrefix("pElementCallParam^.itfErrorContainer := generatedCodeCallback.Initialize2(\r\n                \tparrPlotData                := ADR(arrPlotData),\r\n                    parrPlotAxisY1              := ADR(arrPlotAxisY1),\r\n                    parrPlotDiagram             := ADR(arrPlotDiagram),\r\n                    parrPlot                    := ADR(arrPlot),\r\n                    iCountVariables             := iCountVariables,\r\n                    parrCursorTimestampValues   := ADR(arrCursorTimestampValues),\r\n                    paxRelevantVariables        := ADR(axRelevantVariables),\r\n                    pArrItfTraceMgrVariables    := ADR(arrItfTraceMgrVariables),\r\n                    itfTrendStorageWriter       := itfTrendStorageWriter,\r\n                    pElementCallParam           := pElementCallParam,\r\n                    psApplication               := {0},\r\n                    psPacketName                := {1});", new object[]
            {
                arg,
                arg2
            });
            w.AppendWithoutPrefix("{{END_IF}}", new object[0]);
            if (TraceRecordingOnRemoteApplication && !CompilerVersions.GE_V35_10)
            {
                w.AppendWithoutPrefix("{{IF NOT defined(variable:__GVL_DataServer.g_DataServer)}}", new object[0]);
                w.AppendWithoutPrefix("     {{warning '{0}' show_compile}}", new object[]
                {
                    Strings.TrendNoDataserver_Warning
                });
                w.AppendWithoutPrefix("{{END_IF}}", new object[0]);
            }
            if (CompilerVersions.GE_V35_7_10 && _visuTargetSettings.IsTrendRecordingDisabled)
            {
                w.AppendWithoutPrefix("{{error '{0}' show_compile}}", new object[]
                {
                    Strings.TrendNotSupportedByDevice_Error
                });
            }
        }

        /// <summary>
        /// Trends add no Y-axis assignments, so this override writes nothing whatever axes and
        /// variables are passed.
        /// </summary>
        protected override void CreateAdditionalYAxesAssignments(CodeWriter w, IAxisSettings[] additionalYAxes, ITraceMgrVariable[] variables, int iCountVariables)
        {
        }

        protected override string VisuStyleKeySuppressWhiteBackground
        {
            get
            {
                return "Element-Trend-SuppressWhiteBackground";
            }
        }

        /// <summary>
        /// Remote recording depends only on DataSource being non-empty; RemoteApplication is not
        /// checked.
        /// </summary>
        protected override bool TraceRecordingOnRemoteApplication
        {
            get
            {
                return !string.IsNullOrEmpty(DataSource);
            }
        }

        /// <summary>
        /// Without the trailing dot the bare RemoteApplication is returned. With the dot, the base
        /// class's qualified form is used unchanged.
        /// </summary>
        protected override string GetQualifiedApplicationForTraceRecording(bool bIncludeDotAtEnd)
        {
            if (bIncludeDotAtEnd)
            {
                return base.GetQualifiedApplicationForTraceRecording(bIncludeDotAtEnd);
            }
            return RemoteApplication;
        }
    }
}
