using System;
using System.Diagnostics;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
    public partial class VisualManagerObject :
        GenericObject2,
        IVisualManagerObject10,
        IStructuredLanguageModelProvider,
        IMergeableObject,
        IFindReplace
    {
        /// <summary>
        /// meant for accumulating state to be used during code-generation
        /// </summary>
        private class FeatureUsageCache
        {
            /// <summary>
            /// Stays false until Reset has been called.
            /// </summary>
            private bool _onlinechangeWithFullInit;
            #region compiler-features
            internal bool SupportsSyncronizedFiles(VisualManagerObject vmo)
            {
                return CompilerVersions.GE_V35_8 &&
                    RuntimeVersion(vmo) >= new Version(3, 5, 8, 0);
            }

            #endregion compiler-features

            internal void Reset(VisualManagerObject vmo)
            {
                Debug.Assert(vmo != null, "vmo != null");

                _onlinechangeWithFullInit = CompilerVersions.GE_V35_6 &&
                    RuntimeVersion(vmo) >= new Version(3, 5, 5, 0);
            }
            internal bool OnlineChangeWithFullInit { get { return _onlinechangeWithFullInit; } }

            #region helper methods
            /// <summary>
            /// Builds fresh target settings from the object's MetaObject on each call, so it
            /// reflects the current target configuration.
            /// </summary>
            private Version RuntimeVersion(VisualManagerObject vmo)
            {
                Debug.Assert(vmo != null, "vmo != null");
                Debug.Assert(vmo.MetaObject != null, "vmo.MetaObject != null");

                VisualizationTargetsettings vts = new VisualizationTargetsettings(vmo.MetaObject);
                return vts.RuntimeVersion;
            }
            #endregion helper methods
        }

        #region Public enums

        /// <summary>
        /// Bit values combine, so both features together give 0x03.
        /// </summary>
        [Flags]
        public enum FeatureFlags
        {
            None = 0x00,
            SemiTransparencyActive = 0x01,
            AutoFontSizeReduction = 0x02
        }


        #endregion Public enums
        private partial class OnlineChangeWithFullInitHelp
        {
            #region helper methods for creating lm-expressions/statements
            private IStatement CreateConditionalCallIfPouDefined(IExpression pouToCall, params IExpression[] arguments)
            {
                Debug.Assert(pouToCall != null, "pouToCall != null");

                IStatement call = LMBuilder.CreateNonFormalCallStatement(null,
                        pouToCall,
                        null,
                        null,
                        arguments,
                        new IAssignmentExpression[0]);

                IExpression pouDefined = LMBuilder.CreateDefinedExpression(null,
                    LMBuilder.CreatePouReference(null, _lmHelp.Duplicate(pouToCall)));

                IStatement result = LMBuilder.CreatePragmaIfStatement(null,
                    pouDefined,
                    _lmHelp.CreateSequenceStatement(call),
                    null);

                return result;
            }

            private IStatement ConditionallyLog(string msg)
            {
                Debug.Assert(!string.IsNullOrEmpty(msg), "!string.IsNullOrEmpty(msg)");

                // VisuElems.VisuElemBase.Visu_Output("{msg}", VisuElems.VisuElemBase.LogClass.LOG_INFO);
                // the unqualified reference VisuElemBase.Visu_Output("{msg}", VisuElemBase.LogClass.LOG_INFO) would actually
                // reference ApplicationObject.VisuElemBase.Visu_Output(), which does not exist. Therefore the namespace
                // resolution must be part of the name being references...
                IExpression visuOutputExpr = _lmHelp.CreateObjectExpression("VisuElems.VisuElemBase.Visu_Output");

                IExpression logLevelExpr = _lmHelp.CreateObjectExpression("VisuElems.VisuElemBase.LogClass.LOG_INFO");

                IExpression[] visuOutputArgs = new IExpression[]
                {
                    LMBuilder.CreateLiteralExpression(null, msg),
                    logLevelExpr
                };

                IStatement visuOutputCall = LMBuilder.CreateNonFormalCallStatement(null,
                    visuOutputExpr,
                    null,
                    null,
                    visuOutputArgs,
                    new IAssignmentExpression[0]);

                IStatement result = LMBuilder.CreatePragmaIfStatement(
                    null,
                    _lmHelp.CreateCompilerDefineDefined(DumpLogMessagesDefine),
                    _lmHelp.CreateSequenceStatement(visuOutputCall),
                    null);

                return result;
            }

            /// <summary>
            /// Adds CodeOnlyChangedVar to fct as a BOOL input.
            /// </summary>
            private void DeclareCodeOnlyChangedVar(Function fct)
            {
                DeclareBoolVarInput(fct, CodeOnlyChangedVar);
            }

            private void DeclareBoolVarInput(Function fct, string name)
            {
                DeclareVar(fct, Operator.VAR_INPUT, name, "BOOL");
            }

            private void DeclareLocalVar(Function fct, string name, string type)
            {
                DeclareVar(fct, Operator.VAR, name, type);
            }

            /// <summary>
            /// Shared path for all declarations: fills a VarInfo with section, type and name, then
            /// declares it on fct.
            /// </summary>
            private void DeclareVar(Function fct, Operator varType, string name, string type)
            {
                Debug.Assert(fct != null, "fct != null");

                VarInfo vi = VarInfo.Create();
                vi.vartype = varType;
                vi.type = type;
                vi.name = name;
                fct.DeclareVariable(vi);
            }

            /// <summary>
            /// Creates a function returning BOOL, tagged with lmGuid, the given call attribute and
            /// a signature flag attribute whose value is 0x40000000 written in decimal as
            /// "1073741824".
            /// </summary>
            private Function CreateGloballyCalledFunction(string name,
                                                          Guid lmGuid,
                                                          string callAttribute,
                                                          string callAttributeValue)
            {
                Debug.Assert(!string.IsNullOrEmpty(name), "!string.IsNullOrEmpty(name)");
                Debug.Assert(!string.IsNullOrEmpty(callAttribute), "!string.IsNullOrEmpty(callAttribute)");
                Debug.Assert(!string.IsNullOrEmpty(callAttributeValue), "!string.IsNullOrEmpty(callAttributeValue)");

                Function result = new Function(name, LMBuilder.ParseType("BOOL")) { LanguageModelGuid = lmGuid };
                result.AddAttribute(callAttribute, callAttributeValue);
                result.AddAttribute(CompileAttributes.ATTRIBUTE_SIGNATURE_FLAG, 0x40000000L.ToString());

                return result;
            }

            #endregion helper methods for creating lm-expressions/statements

            /// <summary>
            /// Resolves the task name once at construction. Single tasking uses the updater's task
            /// name, multi tasking always uses "VISU_TASK", and the POU name adds a "__" prefix,
            /// giving "__VISU_TASK" in the default case.
            /// </summary>
            private class TaskingInfo
            {
                private readonly string _taskPOUName;
                private readonly string _taskName;
                private readonly bool _singleTasking;

                internal TaskingInfo(int projectHandle, Guid appGuid)
                {
                    VisuTaskUpdater vtu = VisuTaskUpdater.FromApplication(projectHandle, appGuid);
                    _singleTasking = vtu.IsSingleTaskingSystem();

                    if (_singleTasking)
                    {
                        string taskName = vtu.SingleTaskingGetTaskName();
                        // A null task name from the updater falls back to the default "VISU_TASK".
                        _taskName = taskName ?? "VISU_TASK";
                    }
                    else
                    {
                        _taskName = "VISU_TASK";
                    }

                    _taskPOUName = "__" + _taskName;
                }

                internal bool SingleTasking { get { return _singleTasking; } }
                internal string TaskPOUName { get { return _taskPOUName; } }
                internal string TaskName { get { return _taskName; } }
            }
        }

        /// <summary>
        /// Bit flags for touch handling; Active is the only value set beyond None.
        /// </summary>
        [Flags]
        private enum TouchHandlingFlags
        {
            None = 0x00,
            Active = 0x01
        }
    }

}
