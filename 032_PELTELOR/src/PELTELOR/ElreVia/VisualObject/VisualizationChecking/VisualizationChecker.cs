/*
 * Checks the expressions configured in a visualization's elements and hotkeys against the
 * compiler's type system and a selectable set of restrictions, and reports every expression and
 * every problem to a reporter. Initialize stores the visualization, compile context and reporter,
 * builds a placeholder replacer from the visualization's interface variables and resolves a
 * typifier scope. Check then creates a CheckingContext, which collects expression strings per
 * element into a CheckingResult. ProcessResult parses each string, substitutes placeholders,
 * typifies the result, runs ExprementChecker over it and reports it either as found or as an
 * error. The replacer is shared across all elements, and its INDEX entry is switched on only while
 * a Table element's result is processed.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualObjectChecking;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElement;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.HMI;
using System.Diagnostics;
using PELTELOR.ElreVia.VisualObjectLanguageModel;

namespace PELTELOR.ElreVia.VisualObject.VisualizationChecking
{
    /// <summary>
    /// Initialize must run before Check, because Check and every private helper read _visuToCheck,
    /// _comconForCheck, _replacer and _typifierScopeSignatureId, which only Initialize fills.
    /// Calling Check first dereferences null fields.
    /// </summary>
    [TypeGuid("{B384ACD6-759E-4b0c-84C4-A754C27EAD6E}")]
    public class VisualizationChecker : IVisualizationChecker
    {
        #region Methods

        /// <summary>
        /// Validates all arguments, including the visualization's MetaObject, and requires a
        /// primary project, since both ScopeHelper and CheckingContext compare project handles
        /// against it. The two optional reporter interfaces are detected here with as-casts and
        /// stay null when the reporter does not implement them. A null value later switches off
        /// element notifications and type node notifications.
        /// </summary>
        public void Initialize(IVisualObject visuToCheck, ICompileContext comconForCheck, IVisualizationCheckerResultReporter reporter)
        {
            if (visuToCheck == null) throw new ArgumentNullException("visuToCheck");
            if (visuToCheck.MetaObject == null) throw new ArgumentNullException("visuToCheck.MetaObject");
            if (comconForCheck == null) throw new ArgumentNullException("comconForCheck");
            if (reporter == null) throw new ArgumentNullException("reporter");
            // Fails before any field is assigned, so a rejected call leaves the previous state of
            // the checker untouched.
            if (APEnvironment.Engine.Projects.PrimaryProject == null)
                throw new InvalidOperationException("Primary project is necessary for visualization checks");

            _visuToCheck = visuToCheck;
            _comconForCheck = comconForCheck;
            _reporter = reporter;
            _reporter2 = reporter as IVisualizationCheckerResultReporter2;
            _optTypeNodeReporter = reporter as IVisualizationCheckerResultReporterForTypeNodes;

            // The replacer's constructor already gathers interface error messages and messages
            // about ambiguous interface variable names. They are forwarded right away, so they
            // reach the reporter even if Check later finds no expression at all.
            _replacer = new ExprementPlaceholderReplacer(_visuToCheck);
            foreach (IMessage msg in _replacer.InterfaceMessages)
                _reporter.MessageNotification(msg);


            // Computed once per Initialize and reused by every typifier that GetTypifier creates.
            // It is -1 when the visualization belongs to the primary project or when no matching
            // library signature is found.
            ScopeHelper scopeHelper = new ScopeHelper(_comconForCheck, visuToCheck);
            _typifierScopeSignatureId = scopeHelper.GetScopeSignatureId();
        }

        /// <summary>
        /// Builds a fresh CheckingContext on each call, which also creates a new collector,
        /// visualization factory and node processor. All elements are processed before the hotkeys.
        /// The checksToDo flags reach ExprementChecker only through ctx.ChecksToDo.
        /// </summary>
        public void Check(VisualizationChecks checksToDo)
        {
            CheckingContext ctx = new CheckingContext(this, checksToDo);
            CheckElements(ctx);
            CheckHotkeys(ctx);            
        }

        /// <summary>
        /// Hotkeys exist only for visualizations implementing IVisualObject4 that have a non-null
        /// configuration; otherwise nothing happens. Each configured hotkey gets its own
        /// CheckingResult, which is processed immediately rather than merged with the others.
        /// </summary>
        private void CheckHotkeys(CheckingContext ctx)
        {
            Debug.Assert(ctx != null, "ctx != null");

            IVisualObject4 vo4 = _visuToCheck as IVisualObject4;
            IHotkeysConfiguration hkConfig = (vo4 != null) ? vo4.Hotkeys : null;
            if (hkConfig != null)
                foreach (IHotkeyInput hkInput in hkConfig.ConfiguredHotkeys)
                {
                    CheckingResult result = ctx.CollectHotkeyExpressions(hkInput);
                    ProcessResult(ctx, result);
                }
        }

        /// <summary>
        /// Walks the entries of a FlatVisualElementList built from the visualization's element
        /// list. Each entry passes its element together with its index-or-id value, which
        /// CheckElement uses for positions and for collecting assignments.
        /// </summary>
        private void CheckElements(CheckingContext ctx)
        {
            foreach (FlatVisualElementEntry entry in new FlatVisualElementList(_visuToCheck.VisualElemList))
                CheckElement(entry.Element, entry.ElementIndexOrID._iElemIndexOrID, ctx);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Chooses PlaceholderExpressionInfo only when replacement positions exist, a replaced
        /// expression exists and it is a different object from the original. For example, with
        /// INDEX replaced in the expression arr[INDEX], there is one position and a reparsed
        /// expression, so both forms are reported together. Otherwise a plain ExprementInfo without
        /// a message is reported. The positions collection is the replacer's own list, which its
        /// next ReplacePlaceholders call clears.
        /// </summary>
        private void CallTypeNodeExprementFound(IExprement expr, IExprement exprReplaced, bool bCompiledCorrectly, ICollection<long> replacePositions, IVisualizationExprementContext ctx)
        {
            Debug.Assert(expr != null, "expr != null");
            Debug.Assert(ctx != null, "ctx != null");

            ExprementInfo exprInfo;
            if (replacePositions != null && replacePositions.Count > 0 && exprReplaced != null && expr != exprReplaced)
            {
                exprInfo = new PlaceholderExpressionInfo(expr, bCompiledCorrectly, exprReplaced, null, replacePositions);
            }
            else
                exprInfo = new ExprementInfo(expr, bCompiledCorrectly, null);
            _reporter.ExprementFound(exprInfo, ctx);
        }

        /// <summary>
        /// Builds an error message bound to the visualization object, taking position and length
        /// from the collected info. It reports the message through ExprementFound with
        /// compiled-correctly set to false rather than through MessageNotification, so the error
        /// stays attached to the expression's context.
        /// </summary>
        private void CallTypeNodeExprementError(IExprement expr, string stMsg, IExprementInfo exprInfo)
        {
            Debug.Assert(expr != null, "expr != null");
            Debug.Assert(stMsg != null, "stMsg != null");
            Debug.Assert(exprInfo != null, "exprInfo != null");            

            // VisualMessage is called here with the length before the position, the same argument
            // order used in the other calls in this class.
            IMessage msg = new VisualMessage(_visuToCheck.MetaObject.ObjectGuid, _visuToCheck.MetaObject.ProjectHandle, stMsg, PELTELOR.ElreVia.Core.Messages.Severity.Error, exprInfo.PositionLength, exprInfo.Position);
            ExprementInfo info = new ExprementInfo(expr, false, msg);
            _reporter.ExprementFound(info, exprInfo.ExprementContext);
        }        

        /// <summary>
        /// Wraps plain text into a VisualMessage addressed to the visualization's object guid and
        /// project handle. It then forwards the message through the IMessage overload, so every
        /// notification goes through one path.
        /// </summary>
        private void CallMessageNotification(string stText, long lSourcePos, short sPosLength, PELTELOR.ElreVia.Core.Messages.Severity sev)
        {
            Debug.Assert(stText != null, "stText != null");

            VisualMessage msg = new VisualMessage(_visuToCheck.MetaObject.ObjectGuid, _visuToCheck.MetaObject.ProjectHandle, stText, sev, sPosLength, lSourcePos);
            CallMessageNotification(msg);
        }        

        private void CallMessageNotification(PELTELOR.ElreVia.Core.Messages.IMessage msg)
        {
            Debug.Assert(msg != null, "msg != null");

            _reporter.MessageNotification(msg);
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the element name, so only an element named exactly
        /// Table switches the INDEX placeholder on.
        /// </summary>
        private bool IsTableElement(IVisualElem elem)
        {
            Debug.Assert(elem != null, "elem != null");

            return elem.ElementName == "Table";
        }

        /// <summary>
        /// Order matters here. The element is first announced to the optional reporters, then its
        /// expressions are collected, and finally they are typified and checked. The replacer's
        /// INDEX entry is active only while ProcessResult runs, because the replacement happens
        /// during processing, not during collection.
        /// </summary>
        private void CheckElement(IVisualElem elem, int iIndexOrID, CheckingContext ctx)
        {
            Debug.Assert(elem != null, "elem != null");
            Debug.Assert(ctx != null, "ctx != null");
            
            ITypeNodeTree tntElem = elem.DescriptionTree;
            // An element without a description tree cannot be collected, so it is reported as not
            // installed, at the element's compile position.
            if (tntElem != null)
            {
                ElementReference elemRef = new ElementReference(elem);

                if (_reporter2 != null)
                    _reporter2.ElementFound(elemRef);

                if (_optTypeNodeReporter != null)
                {
                    // The visitor walks the element's type nodes depth-first and stops completely
                    // as soon as the reporter returns false for a node.
                    TypeNodeReportingVisitor tnVisitor = new TypeNodeReportingVisitor(elemRef, tntElem, _optTypeNodeReporter);
                    tnVisitor.Visit();
                }
                                   
                CheckingResult result = ctx.CollectExpressions(elem, tntElem, iIndexOrID);

                // The INDEX placeholder must wrap exactly the ProcessResult call. Activating it
                // later would leave table expressions with an unresolved INDEX name. Leaving it
                // active afterwards would replace INDEX in non-table elements as well.
                if (IsTableElement(elem))
                    _replacer.ActivateTablePlaceholder();

                ProcessResult(ctx, result);

                if (IsTableElement(elem))
                    _replacer.DeactivateTablePlaceholder();              
            }
            else
                ElementNotInstalledError(elem.ElementName, iIndexOrID);
        }

        /// <summary>
        /// Processes all collected expressions first and the collected messages afterwards.
        /// Messages created without an owner are re-addressed to the visualization before they are
        /// passed on.
        /// </summary>
        private void ProcessResult(CheckingContext ctx, CheckingResult result)
        {
            Debug.Assert(result != null, "result != null");

            foreach (IExprementInfo exprInfo in result.AllExprements)
                ProcessExprement(exprInfo, ctx);

            foreach (PELTELOR.ElreVia.Core.Messages.IMessage msg in result.MessagesForVisu)
            {
                PELTELOR.ElreVia.Core.Messages.IMessage adaptedMsg = msg;
                // Example: a warning created in CheckingResult with Guid.Empty and handle -1 is
                // rebuilt with the visualization's ObjectGuid and ProjectHandle. Its text,
                // severity, length and position are kept. A message that already has a non-empty
                // guid and a non-negative handle passes through unchanged.
                if (msg.ObjectGuid == Guid.Empty || msg.ProjectHandle < 0)
                {
                    adaptedMsg = new VisualMessage(_visuToCheck.MetaObject.ObjectGuid, _visuToCheck.MetaObject.ProjectHandle, msg.Text, msg.Severity, msg.Length, msg.Position);
                }
                CallMessageNotification(adaptedMsg);
            }
        }

        /// <summary>
        /// Formats the localized not-installed pattern with the element type. Position length 0
        /// marks only a location, not a span. CheckingContext also calls this for sub-elements,
        /// passing the sub-element's type with the parent's id.
        /// </summary>
        private void ElementNotInstalledError(string stElemType, int iIndexOrID)
        {
            string stMsg = string.Format(Strings.VisuElemNotInstalled_Pattern, stElemType);

            VisualElemIndexOrID elemidx = new VisualElemIndexOrID();
            elemidx._iElemIndexOrID = iIndexOrID;
            CallMessageNotification(stMsg, GetElementPosition(elemidx), 0, Severity.Error);
        }

        /// <summary>
        /// Wraps the index-or-id into a VisualElemIndexOrID and sets AnyGeneratedMethod before
        /// reading Position, so the position is computed with that flag set.
        /// </summary>
        private long GetElementPosition(VisualElemIndexOrID elemIndexOrID)
        {
            VisualSourcePosition sourcePos = VisualSourcePosition.GetCompilePositionForElement(elemIndexOrID);
            sourcePos.AnyGeneratedMethod = true;
            return sourcePos.Position;
        }

        /// <summary>
        /// A string that does not parse yields a syntax-error message at the collected position. A
        /// parsed literal expression is dropped silently. Anything else is type-checked after
        /// placeholder replacement, and if it compiles, the restriction checker runs over it.
        /// </summary>
        private void ProcessExprement(IExprementInfo exprInfo, CheckingContext ctx)
        {
            Debug.Assert(exprInfo != null, "exprInfo != null");
            IExprement expr = ParseExprement(exprInfo.Exprement, exprInfo.IsStatement);
            if (expr != null)
            {
                IExpression expr3 = expr as IExpression;
                // Example: the string 42 parses to a literal and is neither typified nor reported.
                // A statement never takes this shortcut, because the cast to IExpression fails and
                // expr3 is null.
                if (expr3 == null || !expr3.IsLiteral)
                {
                    bool bPlaceHolder, bCompiledCorrectly;
                    ICollection<long> replacedPositions;
                    IExprement exprReplaced = TypeCheckExprementAndReplacePlaceholders(expr, exprInfo.IsStatement, out bCompiledCorrectly, out bPlaceHolder, out replacedPositions);                  
                    if (bCompiledCorrectly)
                    {
                        // A new checker is created for each expression, because its error list
                        // only grows. It visits the replaced form, so restrictions are checked on
                        // the text that was actually typified.
                        ExprementChecker checker = new ExprementChecker(ctx.ChecksToDo, _comconForCheck);
                        exprReplaced.AcceptVisitor(checker);
                        bool bChecksError = false;
                        // Each restriction violation becomes its own error report against the
                        // original expression. A single report through CallTypeNodeExprementFound
                        // follows only when there were no violations.
                        foreach (string str in checker.ErrorMessages)
                        {
                            CallTypeNodeExprementError(expr, str, exprInfo);
                            bChecksError = true;
                        }
                        // The compiled-correctly flag passed on is the inverse of the placeholder
                        // flag. An expression that needed substitution is therefore reported as
                        // not compiled correctly even though it type-checked.
                        if (!bChecksError)                        
                            CallTypeNodeExprementFound(expr, exprReplaced, !bPlaceHolder, replacedPositions, exprInfo.ExprementContext);                        
                    }
                    else
                        CallTypeNodeExprementError(expr, String.Format(Strings.VisuCheck_TypeErrorInExprement, exprInfo.Exprement), exprInfo);
                }
            }
            else
                CallMessageNotification(String.Format(Strings.VisuCheck_SyntaxErrorInExprement, exprInfo.Exprement), exprInfo.Position, exprInfo.PositionLength, PELTELOR.ElreVia.Core.Messages.Severity.Error);
        }

        /// <summary>
        /// Replaces placeholders, typifies the replaced form and derives bCorrectlyCompiled from
        /// its messages. When a replacement happened, it also typifies the original and returns the
        /// replaced form; otherwise it returns the original. Example: a table expression INDEX + 1
        /// becomes 1 + 1, is typified without errors, and is returned as the reparsed object, with
        /// bPlaceholdersReplaced true.
        /// </summary>
        private IExprement TypeCheckExprementAndReplacePlaceholders(IExprement expr, bool bIsStatement, out bool bCorrectlyCompiled, out bool bPlaceholdersReplaced, out ICollection<long> replacedPositions)
        {
            Debug.Assert(expr != null, "expr != null");

            bPlaceholdersReplaced = false;

            IExprement exprReplaced = ReplacePlaceholders(expr, bIsStatement, out replacedPositions);
            Debug.Assert(exprReplaced != null, "exprReplaced != null");
           
            // Detection relies on reference inequality. ReplacePlaceholders returns the very same
            // object when the replacer made no substitution.
            if (exprReplaced != expr)
            {
                bPlaceholdersReplaced = true;
            }
            
            // A new typifier is created for each expression, always with the scope signature id
            // resolved in Initialize.
            IExpressionTypifier2 typifier = GetTypifier();            
            Debug.Assert(typifier != null, "typifier != null");
                        
            IEnumerable<PELTELOR.ElreVia.Core.Messages.IMessage> typeMsgs;
            Typifiy(typifier, exprReplaced, bIsStatement, out typeMsgs);            

            // Any Error or FatalError message makes the expression incorrect, and warnings do not.
            // Example: the messages [Warning, Error] give false, and [Warning] gives true. An
            // empty message list, as produced by a typifier without IExpressionTypifier3, gives
            // true.
            bCorrectlyCompiled = true;
            foreach (PELTELOR.ElreVia.Core.Messages.IMessage msg in typeMsgs)
            {
                if (msg.Severity == PELTELOR.ElreVia.Core.Messages.Severity.Error || msg.Severity == PELTELOR.ElreVia.Core.Messages.Severity.FatalError)
                {                    
                    bCorrectlyCompiled = false;
                }
            }

            if (bPlaceholdersReplaced)
            {
                //Typifiy original expression again, failure possible
                Typifiy(typifier, expr, bIsStatement, out typeMsgs);                             
                return exprReplaced;
            }
            else
                return expr;            
        }        

        /// <summary>
        /// Uses IExpressionTypifier3 when it is available, because only that interface returns
        /// messages. The older path returns an empty array, so errors cannot be detected.
        /// bIsStatement must match the node kind: the asserts catch a mismatch only in debug
        /// builds, and the cast throws InvalidCastException otherwise.
        /// </summary>
        private void Typifiy(IExpressionTypifier2 typifier, IExprement expr, bool bIsStatement, out IEnumerable<IMessage> msgs)
        {
            Debug.Assert(typifier != null, "typifier != null");
            Debug.Assert(expr != null, "expr != null");

            IExpressionTypifier3 typifier3 = typifier as IExpressionTypifier3;
            if (typifier3 != null)
                if (bIsStatement)
                {
                    Debug.Assert(expr is IStatement, "expr is IStatement");
                    typifier3.TypifyStatement((IStatement)expr, out msgs);
                }
                else
                {
                    Debug.Assert(expr is IExpression, "expr is IExpression,");
                    typifier3.TypifyExpression((IExpression)expr, out msgs);
                }
            else
            {
                msgs = new IMessage[0];

                if (bIsStatement)
                {
                    Debug.Assert(expr is IStatement, "expr is IStatement");
                    typifier.TypifyStatement((IStatement)expr);
                }
                else
                {
                    Debug.Assert(expr is IExpression, "expr is IExpression,");
                    typifier.TypifyExpression((IExpression)expr);
                }
            }
        }        

        /// <summary>
        /// Lets the replacer visit the expression and rebuild its source text. If at least one name
        /// was replaced, the rebuilt text is parsed again in the same statement or expression mode.
        /// The positions are handed out in every case, even when nothing was replaced, in which
        /// case the list is empty.
        /// </summary>
        private IExprement ReplacePlaceholders(IExprement expr, bool bIsStatement, out ICollection<long> replacedPositions)
        {
            Debug.Assert(expr != null, "expr != null");

            _replacer.ReplacePlaceholders(expr);
            replacedPositions = _replacer.ReplacePositions;
            if (_replacer.ReplacementDone)
                return ParseExprement(_replacer.Result, bIsStatement);
            return expr;            
        }

        /// <summary>
        /// Throws when the language model returns a typifier that lacks IExpressionTypifier2.
        /// Nothing is cached, so each call creates a new typifier.
        /// </summary>
        private IExpressionTypifier2 GetTypifier()
        {            
            IExpressionTypifier2 typifier2 = APEnvironment.LanguageModelMgr.CreateTypifier(_comconForCheck.ApplicationGuid, _typifierScopeSignatureId, false, true) as IExpressionTypifier2;
            if (typifier2 == null)
                throw new InvalidOperationException("Implementation of IExpressionTypifier2 necessary");
            return typifier2;
        }

        /// <summary>
        /// Builds a scanner and parser for the raw text and parses it as a statement or an
        /// expression. A null result is what ProcessExprement treats as a syntax error. A parser
        /// without IParser2 throws instead.
        /// </summary>
        private IExprement ParseExprement(string stExpr, bool bIsStatment)
        {
            Debug.Assert(stExpr != null, "stExpr != null");
            
            IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stExpr, false, false, false, false);        
            IParser2 parser = APEnvironment.LanguageModelMgr.CreateParser(scanner) as IParser2;
            if (parser == null)
                throw new InvalidOperationException("IParser2 necessary");
            return bIsStatment ? parser.ParseStatement() : parser.ParseExpression();            
        }

        #endregion

        #region fields

        private IVisualObject _visuToCheck;
        private ICompileContext _comconForCheck;
        /// <summary>
        /// -1 when the visualization belongs to the primary project or when ScopeHelper finds no
        /// library signature.
        /// </summary>
        private int _typifierScopeSignatureId;
        private IVisualizationCheckerResultReporter _reporter;
        /// <summary>
        /// Null unless the reporter also implements the second reporter interface; when null, no
        /// ElementFound notifications are sent.
        /// </summary>
        private IVisualizationCheckerResultReporter2 _reporter2 = null;
        /// <summary>
        /// Null unless the reporter can receive type nodes; when null, TypeNodeReportingVisitor is
        /// never created.
        /// </summary>
        private IVisualizationCheckerResultReporterForTypeNodes _optTypeNodeReporter = null;

        /// <summary>
        /// Created once in Initialize and shared by all elements and hotkeys. Its dictionary of
        /// interface names persists, while its result text and positions are reset on each
        /// ReplacePlaceholders call.
        /// </summary>
        private ExprementPlaceholderReplacer _replacer;
        
        #endregion

        #region Nested Classes

        /// <summary>
        /// Accumulates the expression infos and messages collected for one element or one hotkey.
        /// Messages created here carry Guid.Empty and project handle -1, which ProcessResult
        /// replaces with the visualization's identity.
        /// </summary>
        private class CheckingResult
        {
            #region private Methods

            /// <summary>
            /// Lets AddAssignmentHelp run the common validation and leaves the choice of concrete
            /// info type to the caller's anonymous method.
            /// </summary>
            private delegate IExprementInfo CreateExpressionInfoDelegate(IAssignment2 assign);

            #endregion

            #region fields

            /// <summary>
            /// Messages in this list are consumed only through MessagesForVisu, in insertion order.
            /// </summary>
            private List<PELTELOR.ElreVia.Core.Messages.IMessage> _lstMessagesForVisu = new List<PELTELOR.ElreVia.Core.Messages.IMessage>();
            private List<IExprementInfo> _lstAllExprements = new List<IExprementInfo>();
            
            #endregion

            #region methods

            public void AddMessage(PELTELOR.ElreVia.Core.Messages.IMessage msg)
            {
                Debug.Assert(msg != null, "msg != null");
                _lstMessagesForVisu.Add(msg);
            }

            public IEnumerable<PELTELOR.ElreVia.Core.Messages.IMessage> MessagesForVisu
            {
                get
                {
                    return _lstMessagesForVisu;
                }
            }

            public IEnumerable<IExprementInfo> AllExprements
            {
                get
                {
                    return _lstAllExprements;
                }
            }

            /// <summary>
            /// Adds the trace entry without validation; the caller has already filtered out empty
            /// names and computed the indexed editor position.
            /// </summary>
            internal void AddTraceVariable(IVisualizationElementReference elem, string stVariable, PELTELOR.ElreVia.VisualElem.EEditorPosition eEditorPosition)
            {
                _lstAllExprements.Add(new TraceVariableExpressionInfo(elem, stVariable, eEditorPosition));
            }

            /// <summary>
            /// Init assignments are added first, then update assignments, each tagged with the
            /// complex input's name. Update assignments are added through the IAssignment overload,
            /// so both kinds take the same validation path.
            /// </summary>
            public void AddComplexInputInfo(string stComplexInputName, IVisualizationElementReference elem, IAssignment[] initAssigns, IUpdateAssignment[] updateAssigns)
            {
                Debug.Assert(stComplexInputName != null, "stComplexInputName != null");
                Debug.Assert(initAssigns != null, "initAssigns != null");
                Debug.Assert(updateAssigns != null, "updateAssigns != null");

                foreach (IAssignment assign in initAssigns)
                    AddComplexInputAssignment(stComplexInputName, elem, assign);
                foreach (IAssignment assign in updateAssigns)
                    AddComplexInputAssignment(stComplexInputName, elem, assign);
            }

            /// <summary>
            /// The anonymous method captures the complex input name and the element reference, so
            /// each created info records which complex input it came from.
            /// </summary>
            private void AddComplexInputAssignment(string stComplexInputName, IVisualizationElementReference elem, IAssignment assign)
            {                
                AddAssignmentHelp(assign, elem, 
                    delegate(IAssignment2 assign2)
                    {
                        return new ComplexInputExpressionInfo(assign2, elem, stComplexInputName);
                    });
            }

            /// <summary>
            /// Frame parameter assignments bypass GeneralAssignmentCheck; the node processor has
            /// already dropped empty values before they reach this point.
            /// </summary>
            public void AddFrameParamAssignment(FrameParameterAssignmentInfo assign, IVisualizationElementReference elem, int iElemIndex)
            {              
                _lstAllExprements.Add(new FrameExpressionInfo(assign, elem, iElemIndex));
            }

            /// <summary>
            /// Returns null, and records a warning, for assignments that lack IAssignment2 or whose
            /// value is null. The second warning keeps the assignment's source position, while the
            /// first has none.
            /// </summary>
            private IAssignment2 GeneralAssignmentCheck(IAssignment assign)
            {
                Debug.Assert(assign != null, "assign != null");

                IAssignment2 assign2 = assign as IAssignment2;
                if (assign2 == null)
                {                    
                    _lstMessagesForVisu.Add(new VisualMessage(Guid.Empty, -1, String.Format("Internal error: IAssignment2 not implemented, value '{0}' is ígnored", assign.Value), Severity.Warning));
                    return null;
                }

                if (assign2.Value == null)
                {                    
                    _lstMessagesForVisu.Add(new VisualMessage(Guid.Empty, -1, "Internal error: Unexpected expression value <null>", Severity.Warning, 0, assign2.SourcePosition));
                    return null;
                }

                return assign2;
            }

            /// <summary>
            /// After validation, only assignments whose ExpressionAllowed is true become expression
            /// infos. The others are dropped without any message.
            /// </summary>
            private void AddAssignmentHelp(IAssignment assign, IVisualizationElementReference elem, CreateExpressionInfoDelegate infoCreator)
            {
                Debug.Assert(assign != null, "assign != null");
                Debug.Assert(elem != null, "elem != null");
                                
                IAssignment2 assign2 = GeneralAssignmentCheck(assign);
                if (assign2 == null)
                    return;

                Debug.Assert(assign2.Value != null, "assign2.Value != null");

                if (assign2.ExpressionAllowed)
                {
                    IExprementInfo info = infoCreator(assign2);
                    Debug.Assert(info != null, "info != null");
                    _lstAllExprements.Add(info);
                }
            }

            /// <summary>
            /// Chooses the info type from the runtime type of the value. A value implementing
            /// IVariableWithConversion gets a conversion-aware info built from the original
            /// assignment's value and id; every other value gets a NormalElemExpressionInfo.
            /// </summary>
            public void AddAssignment(IAssignment assign, IVisualizationElementReference elem)
            {                            
                if (assign.Value is IVariableWithConversion)                                
                    AddAssignmentHelp(assign, elem, 
                        delegate(IAssignment2 assign2)
                        {
                            return new VariableWithConversionExprementInfo((IVariableWithConversion)assign.Value, assign.Id, elem, assign2);
                        });
                else                
                    AddAssignmentHelp(assign, elem, 
                        delegate(IAssignment2 assign2)
                        {
                            Debug.Assert(assign2 != null, "assign2 != null");
                            return new NormalElemExpressionInfo(assign2, elem);
                        });                    
            }

            /// <summary>
            /// Names the ignored action by its localized name when IInputAction2 is available, and
            /// otherwise by its CLR type name, then records a warning. The action itself
            /// contributes no expression.
            /// </summary>
            internal void AddIgnoredInputActionMessage(IInputAction action)
            {                
                string stMsg;
                IInputAction2 action2 = action as IInputAction2;
                if (action2 != null)
                    stMsg = action2.LocalizedName;
                else
                    stMsg = action.GetType().Name;
                AddMessage(new VisualMessage(Guid.Empty, -1, String.Format(Strings.VisuCheck_IgnoredInputAction, stMsg), Severity.Warning));
            }

            /// <summary>
            /// Records a code snippet together with the element, the element index, the event
            /// number and the action index, so that reports can point to the exact action that
            /// contains the snippet.
            /// </summary>
            internal void AddInputActionExprement(IInputCodeSnippet snippet, IVisualizationElementReference elem, int iElemIndex, int iEventNr, int iActionIndex)
            {                                
                Debug.Assert(elem != null, "elem != null");
                Debug.Assert(snippet != null, "snippet != null");

                _lstAllExprements.Add(new InputActionExprementInfo(snippet, elem, iElemIndex, iEventNr, iActionIndex));
            }

            /// <summary>
            /// Hotkey snippets carry only the hotkey id, because they belong to no element.
            /// </summary>
            internal void AddHotkeyInputExprement(IInputCodeSnippet snippet, long lHotkeyId)
            {
                Debug.Assert(snippet != null, "snippet != null");                

                _lstAllExprements.Add(new HotkeyInputActionExprementInfo(snippet, lHotkeyId));
            }

            #endregion //methods
        }

        /// <summary>
        /// Wraps the type node collector and the visualization factory setup needed to turn an
        /// element's description tree into assignments. It also gathers input snippets, sub-element
        /// assignments and trace variables into a fresh CheckingResult for each element or hotkey.
        /// One instance serves a single Check call.
        /// </summary>
        private class CheckingContext
        {
            #region Nested classes

            /// <summary>
            /// Element reference that additionally names the sub-element instance, so that
            /// expressions from sub-elements are reported against the parent element plus the
            /// instance name.
            /// </summary>
            private class SubElementReference : ElementReference, IVisualizationSubElementReference
            {
                public SubElementReference(IVisualElem elem, string stSubElemInstName)
                    : base(elem)
                {
                    Debug.Assert(stSubElemInstName != null, "stSubElemInstName != null");

                    _stSubElemInstName = stSubElemInstName;
                }

                #region IVisualizationSubElementReference Members

                public string SubElementInstanceName
                {
                    get { return _stSubElemInstName; }
                }

                #endregion

                private string _stSubElemInstName;
            }
            
            #endregion

            #region constructors + dtor

            /// <summary>
            /// Builds the collector chain in a fixed order. It creates the factory arguments, then
            /// the visualization, whose parameters are determined when supported, then the dynamic
            /// array and node processor delegates, and finally initializes the collector with all
            /// of them. The collector cannot be initialized before the other objects exist.
            /// </summary>
            public CheckingContext(VisualizationChecker checker, VisualizationChecks checksToDo)
            {
                Debug.Assert(checker != null, "checker != null");
                Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null, "APEnvironment.Engine.Projects.PrimaryProject != null");

                _checker = checker;
                _checksTodo = checksToDo;

                _collector = APEnvironment.CreateTypeNodeCollectorChecksOnly();

                IVisualisationFactoryCreateArgumentsBuilder2 createArgsFact = APEnvironment.CreateVisualisationFactoryCreateArgumentsBuilder();
                IVisualObjectSearchAlgorithms2 searchAlgorithms = APEnvironment.CreateCachingVisualizationAlgorithmHelper();
                IVisualisationFactory visuFact = APEnvironment.CreateVisualisationFactory();
                
                //3.5.1.0 and later: Use projectHandle to get information about other libraries and the primary project
                //before that: use dummy guid because of CR5726 
                Guid gdProjectForInts = _checker._comconForCheck.ApplicationGuid;
                // Only this combination, an old compiler together with a visualization outside the
                // primary project, passes Guid.Empty as the fourth create argument. All other
                // cases pass the application guid.
                if (CompilerVersions.LT_V35_1 && _checker._visuToCheck.MetaObject.ProjectHandle != APEnvironment.Engine.Projects.PrimaryProject.Handle)
                        gdProjectForInts = Guid.Empty;

                IVisualisationFactoryCreateArguments createArgs = createArgsFact.CreateInstance(
                    ((IObject)checker._visuToCheck).MetaObject.ProjectHandle, ((IObject)checker._visuToCheck).MetaObject.ObjectGuid, _checker._comconForCheck.ApplicationGuid,
                    gdProjectForInts);

                IVisualisationIEC visiu = visuFact.CreateVisualization(createArgs);

                // Optional step: visualizations without IVisualisationIECParameterAccess3 are used
                // as created.
                if (visiu is IVisualisationIECParameterAccess3)
                    ((IVisualisationIECParameterAccess3)visiu).DetermineVisualizationParameters();

                IDynamicArrayProcessorDelegate dynArrayProcDelegate = APEnvironment.CreateDynamicArrayProcessorDelegate();
                dynArrayProcDelegate.Initialize(createArgs);
                
                // A single node processor is shared by every collection in this context. Callers
                // reset it before each CollectAssignments call so that frame parameter assignments
                // do not carry over.
                _visuNodeProcessor = new VisuNodeProcessorDelegate();
                _visuNodeProcessor.Initialize(visuFact, createArgs);
                _collector.Initialize(createArgs, searchAlgorithms, visiu, dynArrayProcDelegate, _visuNodeProcessor, new ComplexElementCallProcessorDelegate());
            }                                    

            #endregion

            #region properties

            public VisualizationChecks ChecksToDo
            {
                get { return _checksTodo; }
            }
            #endregion

            #region methods

            /// <summary>
            /// Collects, in this order, the element's own assignments and frame parameters, its
            /// input configuration, its sub-elements and, for elements named Trace, the trace
            /// variables. Everything goes into one new result for the caller to process.
            /// </summary>
            public CheckingResult CollectExpressions(IVisualElem elem, ITypeNodeTree tntElem, int iElemIndex)
            {
                Debug.Assert(elem != null, "elem != null");
                Debug.Assert(tntElem != null, "tntElem != null");
                                
                CheckingResult result = new CheckingResult();
                ElementReference elemRef = new ElementReference(elem);
                
                AddSimpleExpressions(elemRef, elem, tntElem, iElemIndex, result);
                AddInputExpressions(elemRef, elem, tntElem, iElemIndex, result);
                
                AddSubElementExpressions(elem, iElemIndex, result);

                //CR-51697: Support Trace Variables
                if (elem.ElementName.Equals("Trace"))
                {
                    ITraceMgrPacket traceConfig = HMIUtilities.GetTraceMgrPacket(elem);
                    if (traceConfig != null)
                    {
                        // Trigger variable and condition are not list entries, so they use index
                        // -1, while each traced variable uses its own position in the array.
                        const int traceConfigVariableIndex = -1;

                        AddTraceVariable(result, elemRef, traceConfig.TriggerVariable, EEditorPosition.eP_TriggerVariable, traceConfigVariableIndex);
                        AddTraceVariable(result, elemRef, traceConfig.Condition, EEditorPosition.eP_NullTriggerCondition, traceConfigVariableIndex);

                        ITraceMgrVariable[] vars = traceConfig.Variables;
                        if (vars != null)
                            for(int i = 0; i < vars.Length; i++)
                            {
                                // For the variable at position 2, the name is reported with the
                                // trace-variable-name editor position combined with index 2. Its
                                // visibility variable, if IITraceMgrVariable3 is available, uses
                                // the condition position with the same index.
                                AddTraceVariable(result, elemRef, vars[i].VariableName, EEditorPosition.eP_TraceVariableName, i);
                                
                                ITraceMgrVariable3 traceVariable3 = vars[i] as ITraceMgrVariable3;
                                if (traceVariable3 != null)
                                {
                                    AddTraceVariable(result, elemRef, traceVariable3.VisibilityVariableName, EEditorPosition.eP_TraceVariableCondition, i);
                                }
                            }
                    }
                }

                return result;
            }

            /// <summary>
            /// Null or empty variable names are skipped without a message. Otherwise the base
            /// editor position is combined with the index by the environment's calculator before
            /// the entry is stored.
            /// </summary>
            private void AddTraceVariable(CheckingResult result, IVisualizationElementReference elem, string stVariable, EEditorPosition eEditorPosition, int iVariableIndex)
            {

                if (!String.IsNullOrEmpty(stVariable))
                {
                    EEditorPosition eIndexedPosition = APEnvironment.EditorPositionCalculator.CalculateEditorPosition(eEditorPosition, iVariableIndex);
                    result.AddTraceVariable(elem, stVariable, eIndexedPosition);
                }
            }
            
            /// <summary>
            /// Only hotkeys whose action is an IExecuteStandardAction are examined, and any other
            /// action type yields an empty result without a message. The inner action must support
            /// IInputAction4 to provide code snippets; otherwise an ignored-action warning is
            /// recorded.
            /// </summary>
            public CheckingResult CollectHotkeyExpressions(IHotkeyInput hkInput)
            {
                Debug.Assert(hkInput != null, "hkInput != null");

                CheckingResult result = new CheckingResult();

                IExecuteStandardAction exec = hkInput.InputAction as IExecuteStandardAction;
                if (exec != null)
                {
                    IInputAction4 inputAction4 = exec.InputAction as IInputAction4;
                    if (inputAction4 != null)
                    {
                        foreach (IInputCodeSnippet snippet in inputAction4.STSnippets)
                            result.AddHotkeyInputExprement(snippet, hkInput.Id);
                    }
                    else
                        result.AddIgnoredInputActionMessage(exec.InputAction);
                }
                return result;
            }

            /// <summary>
            /// Collects init and update assignments from the element's description tree, then the
            /// frame parameter assignments that the node processor captured during that same
            /// collection, and finally the processor's messages.
            /// </summary>
            private void AddSimpleExpressions(IVisualizationElementReference elemRef, IVisualElem elemToCheck, ITypeNodeTree tntElem, int iElemIndex, CheckingResult result)
            {
                Debug.Assert(elemRef != null, "elemRef != null");
                Debug.Assert(elemToCheck != null, "elemToCheck != null");
                Debug.Assert(tntElem != null, "tntElem != null");
                Debug.Assert(result != null, "result != null");

                // Clears the previous element's frame parameter assignments, because the collector
                // feeds the shared processor while it walks the tree.
                _visuNodeProcessor.Reset();

                IAssignment[] initAssigns;
                IUpdateAssignment[] updateAssigns;
                _collector.CollectAssignments(tntElem, iElemIndex, out initAssigns, out updateAssigns);
                foreach (IAssignment assign in initAssigns)
                    result.AddAssignment(assign, elemRef);
                foreach (IAssignment assign in updateAssigns)
                    result.AddAssignment(assign, elemRef);
                // Valid only right after CollectAssignments, because the next Reset empties this
                // list.
                foreach(FrameParameterAssignmentInfo info in _visuNodeProcessor.FrameParamAssigns)
                    result.AddFrameParamAssignment(info, elemRef, iElemIndex);

                // Reset does not clear the processor's message list, so this loop reads every
                // message gathered since the context was created.
                foreach (PELTELOR.ElreVia.Core.Messages.IMessage msg in _visuNodeProcessor.Messages)
                    result.AddMessage(msg);
            }

            /// <summary>
            /// Falls back to the unprefixed tree with a warning when IVisualElem11 is missing.
            /// Otherwise it returns null when no prefixed tree exists, and it updates each
            /// top-level node's CRC id with the prefix, adding a warning for each node lacking
            /// ITypeNode3. Example: sub-element instance b1 uses the prefix b1.
            /// </summary>
            private ITypeNodeTree GetPrefixedDescriptionTree(IVisualElem elem, string stPrefix, out IEnumerable<string> warnings)
            {
                Debug.Assert(elem != null, "elem != null");

                IVisualElem11 elem11 = elem as IVisualElem11;
                if (elem11 == null)
                {
                    warnings = new string[] { "Internal warning: Interface IVisualElem11 not implemented, some configurations are not converted" };
                    return elem.DescriptionTree;
                }
                
                List<string> lstWarnings = new List<string>();
                warnings = lstWarnings;

                ITypeNodeTree tnt = elem11.GetDescriptionTreeWithPrefix(VisualTargetType.VisualTarget, stPrefix);

                if (tnt == null)
                    return null;

                // Only the top-level type nodes are updated here; this loop does not descend into
                // child nodes.
                foreach (ITypeNode tn in tnt.TypeNodes)
                {
                    ITypeNode3 tn3 = tn as ITypeNode3;
                    if (tn3 != null)
                        tn3.UpdateCRCIdNumberWithPrefix(stPrefix);
                    else
                        lstWarnings.Add("Internal warning: Interface ITypeNode3 not implemented, some configurations are not converted");
                }


                return tnt;
            }

            /// <summary>
            /// Each sub-element of an IVisualElem8 is collected twice, once from its prefixed tree
            /// and once from its plain tree. Each time only assignments to members the sub-element
            /// declares are kept. Input expressions are then taken from the plain tree, all under a
            /// SubElementReference.
            /// </summary>
            private void AddSubElementExpressions(IVisualElem elem, int iElemIndex, CheckingResult result)
            {
                Debug.Assert(elem != null, "elem != null");
                Debug.Assert(result != null, "result != null");

                IVisualElem8 visuElem8 = elem as IVisualElem8;
                if (visuElem8 != null)
                    foreach (IVisualElem elemSub in visuElem8.GetSubElements())
                    {
                        // The reference points to the parent element, and the instance name
                        // distinguishes the sub-element.
                        SubElementReference elemRef = new SubElementReference(elem, elemSub.InstanceName);
                        //Prefixed tree is for instance path and global init
                        IEnumerable<string> warnings;
                        ITypeNodeTree tnt = GetPrefixedDescriptionTree(elemSub, elemSub.InstanceName + ".", out warnings);                        
                        foreach (string str in warnings)
                            result.AddMessage(new VisualMessage(Guid.Empty, -1, str, Severity.Warning));

                        // The return ends the whole loop, so the remaining sub-elements of this
                        // element are not collected. The not-installed error uses the
                        // sub-element's type name with the parent's id, which requires the parent
                        // to implement IVisualElem6.
                        if (tnt == null)
                        {                            
                            _checker.ElementNotInstalledError(elemSub.ElementName, ((IVisualElem6)elem).Id);
                            return;
                        }
                        
                        IAssignment[] initAssigns;
                        IUpdateAssignment[] updateAssigns;
                        _visuNodeProcessor.Reset();
                        _collector.CollectAssignments(tnt, iElemIndex, out initAssigns, out updateAssigns);
                        AddSubElementAssignmentIfContained(elemSub, result, elemRef, initAssigns, updateAssigns);

                        //Appearance Order Assignment
                        tnt = elemSub.DescriptionTree;
                        Debug.Assert(tnt != null, "tnt != null");
                        // Reset again, so that frame parameters from the prefixed pass do not
                        // remain in the processor for the plain pass.
                        _visuNodeProcessor.Reset();
                        _collector.CollectAssignments(tnt, iElemIndex, out initAssigns, out updateAssigns);
                        AddSubElementAssignmentIfContained(elemSub, result, elemRef, initAssigns, updateAssigns);
                        AddInputExpressions(elemRef, elemSub, tnt, iElemIndex, result);
                    }
            }

            /// <summary>
            /// Filters both assignment arrays by member id, keeping init assignments before update
            /// assignments. Example: an assignment with id 7 is added only if the sub-element's
            /// member list contains a member with id 7.
            /// </summary>
            private void AddSubElementAssignmentIfContained(IVisualElem elemSub, CheckingResult result, IVisualizationElementReference elemRef, IAssignment[] initAssigns, IUpdateAssignment[] updateAssigns)
            {
                Debug.Assert(elemSub != null, "elemSub != null");
                Debug.Assert(result != null, "result != null");
                Debug.Assert(elemRef != null, "elemRef != null");
                Debug.Assert(initAssigns != null, "initAssigns != null");
                Debug.Assert(updateAssigns != null, "updateAssigns != null");

                foreach (IAssignment assign in initAssigns)
                    if (ContainsVisualElemMember(elemSub, assign.Id))
                        result.AddAssignment(assign, elemRef);
                foreach (IAssignment assign in updateAssigns)
                    if (ContainsVisualElemMember(elemSub, assign.Id))
                        result.AddAssignment(assign, elemRef);
            }

            /// <summary>
            /// Linear scan over the member list. The direct cast requires the element to implement
            /// IVisualElem5 and throws InvalidCastException otherwise.
            /// </summary>
            private bool ContainsVisualElemMember(IVisualElem elem, long lID)
            {
                foreach (IVisualElemMember member in ((IVisualElem5)elem).MemberList)
                    if (member.Id == lID)
                        return true;
                return false;
            }

            /// <summary>
            /// Obtains the input configuration through IVisualElem4 using the given tree when
            /// available, so sub-elements use their own tree. Complex inputs are collected from
            /// their own description trees; every action of every event is then either added as
            /// code snippets or recorded as ignored.
            /// </summary>
            private void AddInputExpressions(IVisualizationElementReference elemRef, IVisualElem elemToCheck, ITypeNodeTree tntElem, int iElemIndex, CheckingResult result)
            {
                Debug.Assert(elemRef != null, "elemRef != null");
                Debug.Assert(elemToCheck != null, "elemToCheck != null");
                Debug.Assert(tntElem != null, "tntElem != null");
                Debug.Assert(result != null, "result != null");

                IInputConfiguration inputConfig;
                IVisualElem4 visuElem4 = elemToCheck as IVisualElem4;
                if (visuElem4 != null)
                    inputConfig = visuElem4.GetInputConfiguration(tntElem);
                else
                    inputConfig = elemToCheck.InputConfiguration;

                Debug.Assert(inputConfig != null, "inputConfig != null");
                
                // Each complex input has its own description tree, so the processor is reset and
                // the collector runs once for each complex input.
                foreach (IComplexInput complex in inputConfig.ComplexInputs)
                {
                    _visuNodeProcessor.Reset();
                    IAssignment[] initAssigns;
                    IUpdateAssignment[] updateAssigns;
                    _collector.CollectAssignments(complex.DescriptionTree, iElemIndex, out initAssigns, out updateAssigns);
                    result.AddComplexInputInfo(complex.Name, elemRef, initAssigns, updateAssigns);
                }

                // i and j are the event and action positions. Example: the second action of the
                // first event is recorded with event number 0 and action index 1.
                for (int i = 0; i < inputConfig.InputEvents.Length; i++)
                {
                    IInputEvent evt = inputConfig.InputEvents[i];
                    for (int j = 0; j < evt.Actions.Length; j++)
                    {
                        IInputAction4 action4 = evt.Actions[j] as IInputAction4;
                        if (action4 != null)
                            foreach (IInputCodeSnippet snippet in action4.STSnippets)
                                result.AddInputActionExprement(snippet, elemRef, iElemIndex, i, j);
                        else
                            result.AddIgnoredInputActionMessage(evt.Actions[j]);
                    }
                }

            }

            #endregion

            private VisuNodeProcessorDelegate _visuNodeProcessor;

            private VisualizationChecker _checker; //used in method ElementNotInstalledError

            private VisualizationChecks _checksTodo;

            private ITypeNodeCollector3 _collector;
        }

        /// <summary>
        /// Rebuilds an expression's source text while substituting interface variable names, and
        /// INDEX in tables, with type-compatible constants. This lets expressions from
        /// parameterized visualizations be type-checked without real values. Lookups ignore case,
        /// so index and INDEX match the same entry.
        /// </summary>
        private class ExprementPlaceholderReplacer : ExprementSTGeneratorBase
        {
            #region nested classes

            private const string TABLE_INDEX_PLACEHOLDER = "INDEX";

            private interface IReplacementInfo
            {                
                string GetReplacement();
            }

            /// <summary>
            /// Replacement for one interface variable, built from that variable's type.
            /// </summary>
            private class VisualizationInterfaceVarReplacementInfo : IReplacementInfo
            {
                #region constructors

                public VisualizationInterfaceVarReplacementInfo(IVisualInterfaceVariable itfVar)
                {
                    Debug.Assert(itfVar != null, "itfVar != null");
                    _itfVar = itfVar;
                }

                #endregion

                #region IReplacementInfo Members

                /// <summary>
                /// Example: an interface variable of type INT yields __CAST(1, INT).
                /// </summary>
                public string GetReplacement()
                {                    
                    //cast to fake type, because constant function does not accept all result types                    
                    return string.Format("__CAST(1, {0})", _itfVar.Type);
                }

                #endregion

                #region fields

                private IVisualInterfaceVariable _itfVar;

                #endregion                
            }

            /// <summary>
            /// Replacement that is active only while a Table element is processed: INDEX becomes
            /// the integer literal 1.
            /// </summary>
            private class TableIndexReplacementInfo : IReplacementInfo
            {

                #region IReplacementInfo Members

                public string GetReplacement()
                {
                    return "1";
                }

                #endregion
            }

            #endregion
            
            #region constructor + dtor
            
            /// <summary>
            /// Reports interface errors first, then registers each compile-relevant interface
            /// variable under its name. Messages go to the InterfaceMessages list, which Initialize
            /// forwards.
            /// </summary>
            public ExprementPlaceholderReplacer(IVisualObject vo)
            {
                Debug.Assert(vo != null, "vo != null");
                Debug.Assert(vo.MetaObject != null, "vo.MetaObject != null");
                _moMessageDest = vo.MetaObject;       
                 
                VisualInterfaceService visuInterface = new VisualInterfaceService();
                visuInterface.Initialize(vo);
                BuildMessages(visuInterface.GetErrorMessages());

                IVisualInterfaceVariable[] vars = visuInterface.GetVariables(GetVariablesRequest.OnlyCompilingRelevant);
                Debug.Assert(vars != null, "vars != null");
                foreach (IVisualInterfaceVariable var in vars)
                {
                    // Names that differ only by case count as duplicates because of the
                    // dictionary's comparer. The first variable keeps the entry, and each later
                    // one produces an ambiguity error at position 0.
                    if (_dictParam2Replacements.ContainsKey(var.Name))
                    {
                        AddMessage(String.Format(Strings.VisuCheck_AmbigousInterfaceVars, var.Name), PELTELOR.ElreVia.Core.Messages.Severity.Error, 0);
                        continue;
                    }
                    _dictParam2Replacements.Add(var.Name, new VisualizationInterfaceVarReplacementInfo(var));                        
                }
                
            }

            private void BuildMessages(IVisualInterfaceErrorMessage[] messages)
            {
                Debug.Assert(messages != null, "messages != null");

                foreach (IVisualInterfaceErrorMessage msg in messages)
                    AddMessage(msg.Message, msg.Severity, msg.SourcePosition);
            }

            /// <summary>
            /// Every interface message is addressed to the visualization's meta object and has
            /// length 0, so only its source position locates it.
            /// </summary>
            private void AddMessage(string stText, PELTELOR.ElreVia.Core.Messages.Severity sev, long sourcePos)
            {
                _Interfacemessages.Add(new VisualMessage(_moMessageDest.ObjectGuid, _moMessageDest.ProjectHandle, stText, sev, 0, sourcePos));
            }
            
            #endregion

            #region public methods

            /// <summary>
            /// Clears the output text, the positions and the done flag before visiting, so that
            /// each call describes only the given expression.
            /// </summary>
            public void ReplacePlaceholders(IExprement expr)
            {
                Debug.Assert(expr != null, "expr != null");

                _sbResult.Remove(0, _sbResult.Length);
                _lstReplacements.Clear();
                _bReplacementDone = false;
                expr.AcceptVisitor(this);                
            }

            /// <summary>
            /// Saves any existing INDEX entry, for example an interface variable named INDEX,
            /// before overriding it with the table replacement.
            /// </summary>
            public void ActivateTablePlaceholder()
            {
                IReplacementInfo repInfo;
                if (_dictParam2Replacements.TryGetValue(TABLE_INDEX_PLACEHOLDER, out repInfo))
                    _lstOverriddenPlaceholders.Add(new KeyValuePair<string, IReplacementInfo>(TABLE_INDEX_PLACEHOLDER, repInfo));
                _dictParam2Replacements[TABLE_INDEX_PLACEHOLDER] = new TableIndexReplacementInfo();
            }

            /// <summary>
            /// Removes the table entry and restores a saved entry if one exists. Find returns a
            /// default pair with a null key when nothing was saved, which is why the key is tested.
            /// </summary>
            public void DeactivateTablePlaceholder()
            {
                _dictParam2Replacements.Remove(TABLE_INDEX_PLACEHOLDER);
                KeyValuePair<string, IReplacementInfo> oldEntry = _lstOverriddenPlaceholders.Find(IsTableIndexEntry);
                if (oldEntry.Key != null)
                {
                    _dictParam2Replacements[TABLE_INDEX_PLACEHOLDER] = oldEntry.Value;
                    _lstOverriddenPlaceholders.RemoveAll(IsTableIndexEntry);
                }
            }

            private bool IsTableIndexEntry(KeyValuePair<string, IReplacementInfo> entry)
            {
                return entry.Key == TABLE_INDEX_PLACEHOLDER;
            }                       

            #endregion
            
            #region properties
            
            /// <summary>
            /// Returns the internal list itself, so callers see its contents change on the next
            /// ReplacePlaceholders call.
            /// </summary>
            public ICollection<long> ReplacePositions
            {
                get { return _lstReplacements; }
            }          
            
            public bool ReplacementDone
            {
                get { return _bReplacementDone; }
            }            
            public ICollection<PELTELOR.ElreVia.Core.Messages.IMessage> InterfaceMessages
            {
                get { return _Interfacemessages; }
            }
            #endregion

            #region overrides

            /// <summary>
            /// Replaces a variable name only when the inherited LeftMost flag is set and the name
            /// is registered. Each replacement records the variable's position and appends the
            /// replacement text; any other variable is written unchanged by the base generator.
            /// </summary>
            public override void visit(IVariableExpression variable)
            {
                IReplacementInfo repInfo;
                if (LeftMost && _dictParam2Replacements.TryGetValue(variable.Name, out repInfo))
                {
                    _bReplacementDone = true;
                    Debug.Assert(variable.Position != null, "variable.Position != null");
                    _lstReplacements.Add(variable.Position.PositionCombination);
                    // The replacement string is used as a format string, so it must not contain
                    // braces.
                    _sbResult.AppendFormat(repInfo.GetReplacement());
                }
                else
                    base.visit(variable); //stays the same
            }

            #endregion

            #region fields

            private bool _bReplacementDone;

            private List<IMessage> _Interfacemessages = new List<IMessage>();
            private IMetaObject _moMessageDest;
            /// <summary>
            /// Key = Value of visu element parameter, Value = Replacement
            /// </summary>
            private Dictionary<string, IReplacementInfo> _dictParam2Replacements = new Dictionary<string, IReplacementInfo>(StringComparer.OrdinalIgnoreCase);            
            private List<long> _lstReplacements = new List<long>();
            /// <summary>
            /// Holds entries displaced by ActivateTablePlaceholder until DeactivateTablePlaceholder
            /// restores them.
            /// </summary>
            private List<KeyValuePair<string, IReplacementInfo>> _lstOverriddenPlaceholders = new List<KeyValuePair<string,IReplacementInfo>>();
            #endregion
        }

        /// <summary>
        /// Receives callbacks from the type node collector and keeps the frame parameter
        /// assignments of referenced visualizations, plus warnings. The array callbacks build plain
        /// object arrays so that the collector can proceed.
        /// </summary>
        private class VisuNodeProcessorDelegate : IVisualizationNodeProcessorDelegate
        {
            #region IVisualizationNodeProcessorDelegate Members

            public void Reset()
            {
                _lstAssignments.Clear();                
            }

            public ICollection<FrameParameterAssignmentInfo> FrameParamAssigns
            {
                get { return _lstAssignments; }
            }

            public IEnumerable<PELTELOR.ElreVia.Core.Messages.IMessage> Messages
            {
                get { return _lstMessages; }
            }

            public void Initialize(IVisualisationFactory visualisationFactory, IVisualisationFactoryCreateArguments createArguments)
            {
            }

            /// <summary>
            /// Allocates an object array with one slot per child. StoreArrayElement later fills it
            /// by index, and an index outside the array throws.
            /// </summary>
            public
            object CreateArray(int iChildCount)
            {
                return new object[iChildCount];
            }

            public
            object CreateArrayElement(object array, int iIndex, int iProjectHandle, Guid gdVisualObject, string stVisualizationName)
            {
                // Returns a fresh object that carries no data; none of the arguments are used.
                return new object();
            }

            public
            void ProcessVisualizationParameters(IVisualisationIEC referencingVisualisation, object referencedVisualisation, IVisualisationParameters2 visualisationParameters)
            {
                Debug.Assert(visualisationParameters != null, "visualisationParameters != null");
                Debug.Assert(visualisationParameters.Assignments != null, "visualisationParameters.Assignments != null");

                // Skips instance path assignments and empty values. Assignments lacking
                // IFrameParameterAssignment3 add a warning instead of an entry, because the type
                // node id and the CRC id are needed.
                foreach (IFrameParameterAssignment itfAssign in visualisationParameters.Assignments)
                {
                    if (itfAssign is IInstancePathFrameParameterAssignment)
                        continue;
                    if (string.IsNullOrEmpty(itfAssign.Value))
                        continue;

                    IFrameParameterAssignment3 itfAssign3 = itfAssign as IFrameParameterAssignment3;
                    if (itfAssign3 != null)
                        _lstAssignments.Add(new FrameParameterAssignmentInfo(itfAssign3.Value, itfAssign3.TypeNodeId, itfAssign3.TypeNodeCRCId));
                    else
                        _lstMessages.Add(new VisualMessage(Guid.Empty, -1, "Internal warning: IFrameParameterAssignment3 not implemented, parameters might be assigned incorrectly", Severity.Warning));
                }
            }

            public
            void StoreArrayElement(object array, int iIndex, object arrayElement)
            {
                ((object[])array)[iIndex] = arrayElement;
            }                   
            #endregion


            private List<FrameParameterAssignmentInfo> _lstAssignments = new List<FrameParameterAssignmentInfo>();
            private List<PELTELOR.ElreVia.Core.Messages.IMessage> _lstMessages = new List<PELTELOR.ElreVia.Core.Messages.IMessage>();

        }

        /// <summary>
        /// Accepts every instance during collection and leaves obj unchanged.
        /// </summary>
        private class ComplexElementCallProcessorDelegate : PELTELOR.ElreVia.VisuGenerated.IComplexElementCallProcessorDelegate
        {
            #region IComplexElementCallProcessorDelegate Members

            public bool IsValidInstance(ref object obj)
            {
                return true;
            }
            #endregion
        }
        private class ExprementChecker : IExprVisitor
        {
            #region constructors

            public ExprementChecker(VisualizationChecks checks, ICompileContext comcon)
            {
                if (comcon == null) throw new ArgumentNullException("comcon");

                _checks = checks;
                _comcon = comcon;
            }

            #endregion

            #region properties

            /// <summary>
            /// Errors accumulate over the checker's lifetime, which is why ProcessExprement creates
            /// one per expression.
            /// </summary>
            public IEnumerable<string> ErrorMessages
            {
                get
                {
                    return _lstErrors;
                }
            }
            #endregion

            #region IExprVisitor Members

            public void visit(IWhileStatement whilst)
            {
                whilst.Condition.AcceptVisitor(this);
                whilst.Controlled.AcceptVisitor(this);
            }

            public void visit(IRepeatStatement repeat)
            {
                repeat.Condition.AcceptVisitor(this);
                repeat.Controlled.AcceptVisitor(this);
            }

            /// <summary>
            /// The counter, the upper bound, the optional step and the body are visited.
            /// </summary>
            public void visit(IForStatement forloop)
            {
                forloop.Counter.AcceptVisitor(this);
                forloop.UpperBound.AcceptVisitor(this);
                if (forloop.By != null)
                    forloop.By.AcceptVisitor(this);
                forloop.Controlled.AcceptVisitor(this);
            }

            public void visit(IExitStatement exit)
            {
                //Noop
            }

            public void visit(IContinueStatement cont)
            {
                //Noop
            }

            public void visit(ISequenceStatement seq)
            {
                foreach (IStatement state in seq.Statements)
                    state.AcceptVisitor(this);
            }

            public void visit(IAssignmentExpression assign)
            {
                assign.LValue.AcceptVisitor(this);
                assign.RValue.AcceptVisitor(this);
            }

            public void visit(IIfStatement ifst)
            {
                ifst.Condition.AcceptVisitor(this);
                ifst.IfThen.AcceptVisitor(this);
                if (ifst.ElseIf != null)
                    foreach (IElseIf elseIf in ifst.ElseIf)
                    {
                        elseIf.Condition.AcceptVisitor(this);
                        elseIf.Controlled.AcceptVisitor(this);
                    }
                if (ifst.IfElse != null)
                    ifst.IfElse.AcceptVisitor(this);
            }

            public void visit(IReturnStatement returnst)
            {
                if (returnst.Condition != null)
                    returnst.Condition.AcceptVisitor(this);
            }

            public void visit(IJumpStatement gotost)
            {
                if (gotost.Condition != null)
                    gotost.Condition.AcceptVisitor(this);
            }

            public void visit(ILabelStatement label)
            {
                //Noop
            }

            public void visit(ICommentStatement comment)
            {
                //Noop
            }

            public void visit(IPragmaStatement pragma)
            {
                //Noop
            }

            public void visit(IExpressionStatement expstat)
            {
                expstat.Expr.AcceptVisitor(this);
            }

            /// <summary>
            /// One calls error is added for each call, and the callee, condition and parameter
            /// assignments are still visited, so nested calls add their own errors.
            /// </summary>
            public void visit(ICallExpression call)
            {
                if (CallsForbidden)
                    _lstErrors.Add(String.Format(Strings.ExprCheck_CallsNotAlllowed, call));
                call.Callee.AcceptVisitor(this);
                if (call.Condition != null)
                    call.Condition.AcceptVisitor(this);
                foreach (IAssignmentExpression expr in call.InputAssigns)
                    expr.AcceptVisitor(this);
                foreach (IAssignmentExpression expr in call.OutputAssigns)
                    expr.AcceptVisitor(this);

            }

            public void visit(IOperatorExpression op)
            {
                foreach (IExpression exp in op.Operands)
                    exp.AcceptVisitor(this);
            }

            public void visit(IConversionExpression conv)
            {
                conv.Exp.AcceptVisitor(this);
            }

            /// <summary>
            /// THIS and SUPER count as pointer use, so each adds an error when pointers are
            /// forbidden.
            /// </summary>
            public void visit(IThisExpression thisexp)
            {
                if (PointerForbidden)
                    _lstErrors.Add(String.Format(Strings.ExprCheck_PointersNotAllowed, "THIS"));
            }

            public void visit(IBaseExpression baseexp)
            {
                if (PointerForbidden)
                    _lstErrors.Add(String.Format(Strings.ExprCheck_PointersNotAllowed, "SUPER"));
            }

            public void visit(ILiteralExpression literal)
            {
                //Noop
            }

            public void visit(IAddressExpression address)
            {                
                if (DirectAddressesForbidden)
                    _lstErrors.Add(String.Format(Strings.ExprCheck_DirectAddressesNotAllowed, address));
            }

            /// <summary>
            /// A variable without a type is reported as a type error, and no further checks are
            /// made for it.
            /// </summary>
            public void visit(IVariableExpression variable)
            {
                if (variable.Type == null)
                {
                    _lstErrors.Add(String.Format(Strings.VisuCheck_TypeErrorInExprement, variable));
                    return;
                }
                
                if (variable.Type.Class == TypeClass.Reference && ReferencesForbidden)
                    _lstErrors.Add(String.Format(Strings.ExprCheck_ReferencesNotAllowed, variable));

                // Only variables resolved to both a signature and a variable id are tested; -1 in
                // either one skips the test.
                if (LibraryGlobalsForbidden && variable.VariableId != -1 && variable.SignatureId != -1)
                {                    
                    ISignature signature = _comcon.GetSignatureById(variable.SignatureId);
                    Debug.Assert(signature != null, String.Format("Internal error: No signature found for expression '{0}'", variable));
                    
                    // Only signatures with a library path are considered. Within them, global
                    // variables are rejected unless they carry the preventlibraryusagecheck
                    // attribute. Example: global g in signature Lib reports Lib.g together with
                    // the library path.
                    if (!String.IsNullOrEmpty(signature.LibraryPath))
                    {                        
                        IVariable var = signature[variable.VariableId];
                        Debug.Assert(signature != null, String.Format("Internal error: No variable found in signature for expression '{0}'", variable));
                        if (var.HasFlag(VarFlag.Global) && !var.HasAttribute("preventlibraryusagecheck"))
                        {                            
                            string userType = signature.OrgName + "." + variable.Name;                            
                            _lstErrors.Add(String.Format(Strings.VisuCheck_LibraryGlobalsNotSupported, userType, signature.LibraryPath));
                        }
                    }
                    
                }
            }            

            /// <summary>
            /// At most one error is recorded per index access, however many indices are
            /// non-literal. Example: arr[i, j] yields one error. All indices and the base are still
            /// visited.
            /// </summary>
            public void visit(IIndexAccessExpression indexaccess)
            {
                bool bErrReported = false;
                foreach (IExpression index in indexaccess.Accesses)
                {
                    if (!(index is ILiteralExpression) && VariableIndicesForbidden && !bErrReported)
                    {
                        bErrReported = true;
                        _lstErrors.Add(String.Format(Strings.ExprCheck_NonConstantArrayAccessNotAllowed, indexaccess));                        
                    }
                    index.AcceptVisitor(this);
                }
                indexaccess.Var.AcceptVisitor(this);
            }

            /// <summary>
            /// The right part is visited before the left part, which determines the order of the
            /// error messages.
            /// </summary>
            public void visit(ICompoAccessExpression compo)
            {                
                compo.Right.AcceptVisitor(this);
                compo.Left.AcceptVisitor(this);
            }

            /// <summary>
            /// Dereferencing adds a pointer error when pointers are forbidden, and the dereferenced
            /// base is still checked.
            /// </summary>
            public void visit(IDeRefAccessExpression deref)
            {
                if (PointerForbidden)
                    _lstErrors.Add(String.Format(Strings.ExprCheck_PointersNotAllowed, deref));                
                deref.Base.AcceptVisitor(this);
            }

            public void visit(IGlobalScopeExpression globexp)
            {
                globexp.Base.AcceptVisitor(this);
            }

            public void visit(IEmptyStatement empty)
            {                
                //Noop
            }

            public void visit(ICaseRangeExpression caserange)
            {
                caserange.Low.AcceptVisitor(this);
                caserange.High.AcceptVisitor(this);
            }

            public void visit(ICaseLabelStatement caselabel)
            {
                foreach (IExpression exp in caselabel.cases)
                    exp.AcceptVisitor(this);
            }

            public void visit(ICaseStatement casest)
            {
                casest.Switch.AcceptVisitor(this);
                foreach (ICase caseLabel in casest.Cases)
                {
                    caseLabel.Label.AcceptVisitor(this);
                    caseLabel.Controlled.AcceptVisitor(this);
                }
                if (casest.Else != null)
                    casest.Else.AcceptVisitor(this);
            }

            public void visit(IBreakPointStatement bpstate)
            {
                //Noop
            }

            public void visit(IDefineReference defref)
            {
                //Noop
            }

            public void visit(IVariableReference varref)
            {
                //Noop
            }

            public void visit(ITypeReference typeref)
            {
                //Noop
            }

            public void visit(IPouReference pouref)
            {
                //Noop
            }

            public void visit(IDefinedExpression defexp)
            {
                //Noop
            }

            public void visit(IPragmaOperatorExpression popexp)
            {
                //Noop
            }

            public void visit(IPragmaIfStatement pifst)
            {
                //Noop
            }

            public void visit(IDefineStatement defstate)
            {
                //Noop
            }

            public void visit(IHasTypeExpression hastype)
            {
                //Noop
            }

            public void visit(IHasAttributeExpression hasattribute)
            {
                //Noop                
            }

            public void visit(IHasValueExpression hasvalue)
            {
                //Noop
            }

            public void visit(IPragmaAssertion assertion)
            {
                //Noop
            }
            #endregion

            #region private properties
            /// <summary>
            /// Each property tests one bit of the flags. Example: checks set to Calls and Pointers
            /// forbid calls, THIS, SUPER and dereferencing, while references, variable indices,
            /// library globals and direct addresses stay allowed.
            /// </summary>
            private bool CallsForbidden
            {
                get
                {
                    return (_checks & VisualizationChecks.Calls) != 0;
                }
            }

            private bool PointerForbidden
            {
                get
                {
                    return (_checks & VisualizationChecks.Pointers) != 0;
                }
            }

            private bool ReferencesForbidden
            {
                get
                {
                    return (_checks & VisualizationChecks.References) != 0;
                }
            }

            private bool VariableIndicesForbidden
            {
                get
                {
                    return (_checks & VisualizationChecks.VariableIndices) != 0;
                }
            }

            private bool LibraryGlobalsForbidden
            {
                get
                {
                    return (_checks & VisualizationChecks.LibraryGlobalsAccess) != 0;
                }
            }

            private bool DirectAddressesForbidden
            {
                get
                {
                    return (_checks & VisualizationChecks.DirectAddresses) != 0;
                }
            }            
            #endregion

            #region fields

            private VisualizationChecks _checks;
            private List<string> _lstErrors = new List<string>();          
            private ICompileContext _comcon;
            #endregion
        }

        /// <summary>
        /// Finds the signature id that scopes typification for a visualization stored in a library
        /// project. The library id is taken from the visualization's project when the helper is
        /// created.
        /// </summary>
        private class ScopeHelper
        {
            #region constructors

            /// <param name="objContext">For example visualization or visualization manager, </param>
            public ScopeHelper(ICompileContext comcon, IObject objContext)
            {
                Debug.Assert(comcon != null, "comcon != null");
                Debug.Assert(objContext != null, "objContext != null");
                Debug.Assert(objContext.MetaObject != null, "objContext.MetaObject != null");
                // The project is looked up by handle once, and only its Id is kept for later
                // signature matching.
                _comcon = comcon;
                _moContext = objContext.MetaObject;
                IProject pro = APEnvironment.Engine.Projects.GetProjectByHandle(_moContext.ProjectHandle);
                Debug.Assert(pro != null, "pro != null");
                _stLibraryId = pro.Id;
            }

            #endregion

            /// <returns>-1 if not found</returns>
            public int GetScopeSignatureId()
            {
                Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null, "APEnvironment.Engine.Projects.PrimaryProject != null");

                // Visualizations in the primary project need no library scope and get -1.
                // Otherwise the search tries the signature of the object guid, then the
                // library-qualified visualization type name, then the first of all signatures in
                // the library; when none matches, the result is -1.
                if (_moContext.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
                    return -1;                       

                ISignature sign = _comcon.GetSignature(_moContext.ObjectGuid);

                if (IsValidScopeSignature(sign))
                    return sign.Id;
                
                // Example: library id L and visualization type name T give the lookup name L.T.
                sign = _comcon.GetSignature(_stLibraryId + '.' + Common.GetVisuTypename(_moContext.Name));
                if (IsValidScopeSignature(sign))
                    return sign.Id;
                
                foreach(ISignature signCheck in _comcon.AllSignatures)
                    if (IsValidScopeSignature(signCheck))
                        return signCheck.Id;                                                
                return -1;
            }

            /// <summary>
            /// Rejects null signatures and signatures with an empty library path. A signature is
            /// accepted only when its library path equals the project's library id, ignoring case.
            /// </summary>
            private bool IsValidScopeSignature(ISignature sign)
            {
                if (sign == null)
                    return false;
                if (sign.LibraryPath == String.Empty)
                    return false;
                return sign.LibraryPath.Equals(_stLibraryId, StringComparison.OrdinalIgnoreCase);
            }


            #region fields

            private ICompileContext _comcon;
            private IMetaObject _moContext;
            private string _stLibraryId;

            #endregion
        }

        /// <summary>
        /// Reports each type node of an element to the type node reporter, depth-first. Children
        /// are visited only after their parent was accepted, and the first rejection ends the whole
        /// traversal.
        /// </summary>
        private class TypeNodeReportingVisitor : ITypeNodeVisitor
        {
            #region constructors

            internal TypeNodeReportingVisitor(IVisualizationElementReference elemRef, ITypeNodeTree tree, IVisualizationCheckerResultReporterForTypeNodes reporter)
            {
                Debug.Assert(elemRef != null, "elemRef != null");
                Debug.Assert(tree != null, "tree != null");
                Debug.Assert(reporter != null, "reporter != null");

                _elemRef = elemRef;
                _tree = tree;
                _reporter = reporter;
            }

            #endregion

            /// <summary>
            /// Starts from the tree's top-level nodes directly and does not go through
            /// AcceptVisitor.
            /// </summary>
            internal void Visit()
            {
                foreach(ITypeNode tn in _tree.TypeNodes)                
                    HelpVisit(tn);                
            }
            
            private void HelpVisit(ITypeNode node)
            {
                if (_cancelled)
                    return;

                // A false return both skips this node's children and cancels every node not yet
                // visited, including later top-level nodes.
                if (_reporter.TypeNodeFound(_elemRef, node))
                {
                    foreach (ITypeNode subNode in node)
                    {
                        HelpVisit(subNode);
                        if (_cancelled)
                            return;
                    }
                }
                else
                    _cancelled = true;
            }

            #region ITypeNodeVisitor Members

            /// <summary>
            /// All typed visit methods route to HelpVisit, so every node kind follows the same
            /// accept-or-cancel rule.
            /// </summary>
            public void visit(IStructuredTypeNode node)
            {
                HelpVisit(node);
            }

            public void visit(IArrayTypeNode node)
            {
                HelpVisit(node);
            }

            public void visit(IPointerTypeNode node)
            {
                HelpVisit(node);
            }

            public void visit(IBasicTypeNode node)
            {
                HelpVisit(node);
            }

            public void visit(IDynamicArrayNode node)
            {
                HelpVisit(node);
            }

            public void visit(IVisualizationNode node)
            {
                HelpVisit(node);
            }
            #endregion

            #region fields

            private IVisualizationElementReference _elemRef;
            private ITypeNodeTree _tree;
            private IVisualizationCheckerResultReporterForTypeNodes _reporter;
            private bool _cancelled;            

            #endregion
        }

        #endregion

    }
}
