/*
 * Fills in the bodies of fixed helper methods on the generated visualization function block by
 * appending language-model statements built with LMBuilder and LMHelp. Most Generate methods look
 * up a method on _visuFb by name and assert that it exists. They then get its statement sequence
 * from AssureImplementation and append statements that return values taken from _context, such as
 * the version, size, element count or names. SetVisuFlagsInternal and ElementInfo hand their
 * bodies to helper objects that receive this instance and the method. RemoveUserMgmtLanguageModel
 * drops selected methods, and GenerateMoreThanOneGroupPerUserCode writes into a sequence supplied
 * by the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    internal partial class CodeGenerationVisu
    {
        /// <summary>
        /// Only tuples whose Item2 is true are handled; tuples with false leave their method in
        /// place. The language model GUID is read through GetMethod, so the project's language
        /// model for that method is removed before the method itself is removed from _visuFb.
        /// </summary>
        private void RemoveUserMgmtLanguageModel(params Tuple<string, bool>[] toRemove)
        {
            foreach (Tuple<string, bool> tuple in toRemove)
            {
                if (tuple.Item2)
                {
                    APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(_context.VisualObject.MetaObject.ProjectHandle, _visuFb.GetMethod(tuple.Item1).LanguageModelGuid, false);
                    _visuFb.RemoveMethod(tuple.Item1);
                }
            }
        }

        /// <summary>
        /// Emits code that first calls stMethodIntern with the local user group and stores the
        /// result in the variable named stMethod. If that result is FALSE and there are additional
        /// groups, a FOR loop calls stMethodIntern once per entry of
        /// _arrCurrentAdditionalLocalUserGroupIds. The emitted code returns as soon as one call
        /// yields TRUE, so stMethod ends TRUE if any group matches.
        /// </summary>
        private void GenerateMoreThanOneGroupPerUserCode(ISequenceStatement code, string stMethod, string stMethodIntern)
        {
            IExpression iCurrentAdditionalUserGroupCountVar = LMHelp.CreateVarExpr("_iCurrentAdditionalUserGroupCount");
            IExpression stMethodVar = LMHelp.CreateVarExpr(stMethod);
            // The local group is passed through a DWORD-to-BYTE conversion expression, so this
            // call receives a BYTE argument.
            IExpression initialStateLocalandAdditionalGroupsCall = LMHelp.CreateFunctionCallExpression(stMethodIntern, LMHelp.CreateVarExpr("diParentElemID"), LMHelp.CreateVarExpr("diElemNr"), LMHelp.Builder.CreateConversionExpression(null, TypeClass.DWord, TypeClass.Byte, LMHelp.CreateVarExpr("_dwLocalUserGroup")));
            code.AddStatement(LMBuilder.CreateAssignmentStatement(null, stMethodVar, initialStateLocalandAdditionalGroupsCall));

            List<IStatement> ifLocalGroupIsNotSetInitializeStatements = new List<IStatement>();
            // A RETURN with no value leaves the emitted method at the first group that gives TRUE,
            // keeping that TRUE in stMethod.
            ifLocalGroupIsNotSetInitializeStatements.Add(LMBuilder.CreateReturnStatement(null, null));
            IStatement ifLocalGroupIsNotSet = LMBuilder.CreateIfStatement(null,
                                        DUP(stMethodVar),
                                        LMBuilder.CreateSequenceStatement(null,
                                        ifLocalGroupIsNotSetInitializeStatements));

            List<IStatement> loopStatements = new List<IStatement>();
            IExpression elementOfAdditionalGoupIds = LMHelp.CreateVariableArrayAccess("_arrCurrentAdditionalLocalUserGroupIds", LOOP_VAR);
            IExpression initialStateAdditionalGroupsCall = LMHelp.CreateFunctionCallExpression(stMethodIntern, LMHelp.CreateVarExpr("diParentElemID"), LMHelp.CreateVarExpr("diElemNr"), elementOfAdditionalGoupIds);

            loopStatements.Add(LMBuilder.CreateAssignmentStatement(null, DUP(stMethodVar), initialStateAdditionalGroupsCall));
            loopStatements.Add(ifLocalGroupIsNotSet);

            IAssignmentExpression loopVarInitialization = LMBuilder.CreateAssignmentExpression(null, LMHelp.CreateVarExpr(LOOP_VAR), LMBuilder.CreateLiteralExpression(null, 0L));
            // The loop index starts at 0 and its upper bound is count minus 1, with step 1. For
            // example, with _iCurrentAdditionalUserGroupCount = 3 the index runs 0, 1, 2.
            IExpression condition = LMBuilder.CreateOperatorExpression(null, Operator.Minus, DUP(iCurrentAdditionalUserGroupCountVar),
                                LMBuilder.CreateLiteralExpression(null, 1L));
            IForStatement forStatement = LMBuilder.CreateForStatement(null, loopVarInitialization, condition, LMBuilder.CreateLiteralExpression(null, 1L), LMBuilder.CreateSequenceStatement(null, loopStatements));
            List<IStatement> ifLocalGroupIsNotSetStatements = new List<IStatement>();
            ifLocalGroupIsNotSetStatements.Add(forStatement);
            IExpression isLocalGroupNotSet = LMBuilder.CreateOperatorExpression(null, Operator.LogicalNot, DUP(stMethodVar));
            // The loop runs only when the first call gave FALSE and the additional group count is
            // not 0.
            IExpression conditionWhenTheLocalGroupIsNotIntialized = LMBuilder.CreateOperatorExpression(null, Operator.LogicalAnd,
                isLocalGroupNotSet,
                LMBuilder.CreateOperatorExpression(null, Operator.NotEqual, DUP(iCurrentAdditionalUserGroupCountVar), LMBuilder.CreateLiteralExpression(null, 0L)));
            code.AddStatement(LMBuilder.CreateIfStatement(null,
                conditionWhenTheLocalGroupIsNotIntialized, LMBuilder.CreateSequenceStatement(null, ifLocalGroupIsNotSetStatements)));
        }

        /// <summary>
        /// The emitted method returns the visual object version as an integer literal fixed at
        /// generation time.
        /// </summary>
        private void GenerateGetInitializeVersion()
        {
            Method method = _visuFb.GetMethod("GetInitializeVersion");
            Debug.Assert(method != null, "initializeVersionMethod != null");

            ISequenceStatement2 statement = method.AssureImplementation(LMBuilder);
            // The version is cast to uint and then widened to long, because the literal expression
            // takes a long.
            uint version = (uint) _context.VisualObjectVersion;
            statement.AddStatement(LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("GetInitializeVersion"), LMBuilder.CreateLiteralExpression(null, (long)version)));
        }

        /// <summary>
        /// Emits the body of FB_Reinit, which calls Initialize with the literal 0.
        /// </summary>
        private void GenerateReinit()
        {
            Method reinitMethod = _visuFb.GetMethod("FB_Reinit");
            Debug.Assert(reinitMethod != null, "reinit != null");

            ISequenceStatement body = reinitMethod.AssureImplementation(LMBuilder);

            IStatement initializeCall = LMHelp.CreateFunctionCallStatement("Initialize", LMHelp.Value_0_Literal);
            // On compilers at version 3.5.7 or newer, the call is wrapped in IF NOT on the
            // first-call flag, so reinit does not initialize during the first cycle. Older
            // compilers get the call without a condition.
            if (CompilerVersions.GE_V35_7)
            {
                IExpression notFirstCall = LMBuilder.CreateOperatorExpression(null, Operator.LogicalNot, LMHelp.CreateObjectExpression(_context.Identifiers.Visu_PRG_bFirstCall));
                body.AddStatement(LMBuilder.CreateIfStatement(null, notFirstCall, LMHelp.CreateSequenceStatement(initializeCall)));
            }
            else
            {
                body.AddStatement(initializeCall);
            }
        }

        /// <summary>
        /// Uses an address assignment, so GetNamespace returns a reference to the namespace
        /// variable rather than its value.
        /// </summary>
        private void GenerateGetNamespace()
        {
            Method method = _visuFb.GetMethod("GetNamespace");
            Debug.Assert(method != null, "getNamespaceMethod != null");

            ISequenceStatement body = method.AssureImplementation(LMBuilder);
            body.AddStatement(LMHelp.CreateAddressAssignStatment(LMHelp.CreateVarExpr("GetNamespace"), LMHelp.CreateVarExpr(_variables.NamespaceVar), false));
        }

        /// <summary>
        /// The emitted GetName has two cases. If the first input argument is TRUE, it returns the
        /// namespace-qualified path; if it is FALSE, it returns the bare visu name. For example,
        /// namespace 'Lib' and path 'Main' give 'Lib.Main', while an empty namespace gives just
        /// 'Main'.
        /// </summary>
        private void GenerateGetName()
        {
            Method method = _visuFb.GetMethod("GetName");
            Debug.Assert(method != null, "getNameMethod != null");

            ISequenceStatement body = method.AssureImplementation(LMBuilder);
            IExpression inputArg = GetNthInputArgument(method, 0);
            string visuName = _context.VisualObject.MetaObject.Name;
            string visuPath;

            // In library projects the path is the plain visu name; otherwise the full visu name is
            // built with an empty GUID.
            if (APEnvironment.Engine.Projects.GetProjectByHandle(_context.VisualObject.MetaObject.ProjectHandle).Library)
            {
                visuPath = visuName;
            }
            else
            {
                visuPath = VisuNameUtils.GetFullVisuname(_context.VisualObject, Guid.Empty, false);
            }
            // If the path or the name is longer than 80 characters, only a warning message
            // statement is added. Generation then goes on with the full strings.
            const int MAX_LENGTH = 80;
            if (visuPath.Length > MAX_LENGTH || visuName.Length > MAX_LENGTH)
            {
                body.AddStatement(LMHelp.CreateMessageStatement(Strings.TooLongVisuPath_Warning, PELTELOR.ElreVia.Core.Messages.Severity.Warning, true));
            }

            IExpression getNameRef = LMHelp.CreateVarExpr("GetName");
            IExpression namespaceRef = LMHelp.CreateVarExpr(_variables.NamespaceVar); 
            IStatement ifNotEmpty = LMBuilder.CreateAssignmentStatement(null, getNameRef,
                LMHelp.CreateFunctionCallExpression(_context.Identifiers.StandardConcat, namespaceRef, LMBuilder.CreateLiteralExpression(null, "." + visuPath)));

            IStatement ifEmpty = LMBuilder.CreateAssignmentStatement(null, DUP(getNameRef), LMBuilder.CreateLiteralExpression(null, visuPath));
            IStatement isNamepsacePlcOpened = LMBuilder.CreateAssignmentStatement(null, DUP(getNameRef), LMBuilder.CreateLiteralExpression(null, visuName));

            // The namespace counts as empty when LEN of it equals 0.
            IExpression namespaceSizeRef = LMBuilder.CreateOperatorExpression(null, Operator.NotEqual, LMHelp.CreateFunctionCallExpression(_context.Identifiers.StandardLen, DUP(namespaceRef)), LMHelp.Value_0_Literal);
            IStatement innerIf = LMBuilder.CreateIfStatement(null, namespaceSizeRef, LMHelp.CreateSequenceStatement(ifNotEmpty), LMHelp.CreateSequenceStatement(ifEmpty));
            body.AddStatement(LMBuilder.CreateIfStatement(null, inputArg, LMHelp.CreateSequenceStatement(innerIf), LMHelp.CreateSequenceStatement(isNamepsacePlcOpened)));
        }

        /// <summary>
        /// The whole statement body comes from SetVisuFlagsInternalHelper, which gets this
        /// generator and the method.
        /// </summary>
        private void GenerateSetVisuFlagsInternal()
        {
            Method method = _visuFb.GetMethod("SetVisuFlagsInternal");
            Debug.Assert(method != null, "setVisuFlagsInternalMethod != null");

            ISequenceStatement2 body = method.AssureImplementation(LMBuilder);

            var helper = new SetVisuFlagsInternalHelper(this, method);
            body.AddStatement(helper.GetResult());
        }

        /// <summary>
        /// Emits a getter that returns the address of arrayVar. It also sets the nElementCount
        /// output to the number of visual elements counted at generation time, so 12 elements give
        /// nElementCount := 12.
        /// </summary>
        private void GenerateGetArbitraryArrayHelp(string methodName, string arrayVar)
        {
            Debug.Assert(methodName != null, "methodName != null");
            Debug.Assert(arrayVar != null, "arrayVar != null");
            Method method = _visuFb.GetMethod(methodName);
            Debug.Assert(method != null, "getElementArray != null");

            ISequenceStatement2 body = method.AssureImplementation(LMBuilder);
            body.AddStatement(LMHelp.CreateAddressAssignStatment(LMHelp.CreateVarExpr(methodName), LMHelp.CreateVarExpr(arrayVar), false));
            body.AddStatement(LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("nElementCount"), LMBuilder.CreateLiteralExpression(null, (long)_context.VisualElemList.Count)));
        }

        /// <summary>
        /// The emitted method returns the dynamic text translator instance reference named in the
        /// context identifiers.
        /// </summary>
        private void GenerateGetTranslator()
        {
            Method method = _visuFb.GetMethod("GetTranslator");
            Debug.Assert(method != null, "getTranslatorMethod != null");

            ISequenceStatement body = method.AssureImplementation(LMBuilder);
            body.AddStatement(LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("GetTranslator"),
                                                 LMHelp.CreateObjectExpression(_context.Identifiers.DynamicTextTranslatorInstRef)));
        }

        /// <summary>
        /// ElementInfoHelper builds the body from this generator, the method and the variables
        /// passed in as usedVariables.
        /// </summary>
        private void GenerateElementInfo(IEnumerable<string> usedVariables)
        {
            Method method = _visuFb.GetMethod("ElementInfo");
            Debug.Assert(method != null, "elementInfoMethod != null");

            ISequenceStatement2 body = method.AssureImplementation(LMBuilder);

            var helper = new ElementInfoHelper(this, method, usedVariables);
            body.AddStatement(helper.GetResult());
        }

        private void GenerateGetSize()
        {
            Method method = _visuFb.GetMethod("GetSize");
            Debug.Assert(method != null, "getSizeMethod != null");

            ISequenceStatement2 body = method.AssureImplementation(LMBuilder);

            Size size = _context.VisuSize;
            // A size equal to Size.Empty (0 by 0) is treated as unset and replaced by the size
            // calculated from the visual object.
            if (Size.Empty == size)
            {
                size = _context.VisualObject.CalculateSize();
            }
            // Width and height are written to the iX and iY components of the GetSize result. For
            // example, 800 by 600 becomes iX := 800 and iY := 600.
            body.AddStatement(LMHelp.CreateAssignStatementLiteral2Compo("GetSize", "iX", LMBuilder.CreateLiteralExpression(null, (long)size.Width)));
            body.AddStatement(LMHelp.CreateAssignStatementLiteral2Compo("GetSize", "iY", LMBuilder.CreateLiteralExpression(null, (long)size.Height)));
        }
    }
}
