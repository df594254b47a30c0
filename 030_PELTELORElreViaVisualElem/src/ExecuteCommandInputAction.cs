/*
 * Holds an ordered list of commands, each a command name with two parameter strings, and serves it
 * to the editor control, to ST code and declaration generation, to search and replace, to
 * refactoring and to direct online execution. Save and Load move the list between this object and
 * an ExecuteCommandInputActionControl, and every other member reads the same _executeCommandList
 * field. For online execution, GetVariables builds two input variables per client-program or
 * recipe command, and Execute later consumes them in exactly that order, so both switches must
 * stay in step. Parameters are addressed by packed positions: a flat index of 3*item+field for
 * search and replace, and a byte tag from ExecuteCommandItem.CodeGenerationHelper for snippets,
 * refactoring and consistency warnings.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    #region Imports

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using PELTELOR.ElreVia.LanguageModelUtilities;
    using PELTELOR.ElreVia.ObjectManagerUtilities;
    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.Components;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisuGenerated;
    using PELTELOR.ElreVia.ConvertedIECCode;
    using PELTELOR.ElreVia.Controls;
    using System.Windows.Forms;
    using PELTELOR.ElreVia.Utilities;
    using PELTELOR.ElreVia.VisualElemRepository;
    using System.Diagnostics;
    using PELTELOR.ElreVia.Refactoring;

    using PELTELOR.ElreVia.DeviceObject;
    using PELTELOR.ElreVia.Compression;
    using PELTELOR.ElreVia.RecipeManObject;

    #endregion

    [TypeGuidAttribute("{EBDD563B-12AC-4fdd-BB3F-2346A2C4B5F8}")]
    [StorageVersion("3.3.0.0")]
    public partial class ExecuteCommandInputAction : GenericObject2, IValidatableInputAction, IInputAction, IInputActionHasDeclaration, IInputActionHasDeclaration2, IFindReplace, IIntegratedVisuInputAction, IInputAction2, IInputActionHasDeclaration3, IInputAction3, IInputActionReferencesVisualizations, IInputAction4, IInputActionSupportsRefactoring, IInputActionSupportsConsistencyCheck, IInputActionSupportsGenericRefactoring
    {
        /// <summary>
        /// Null until Save stores the control's list or stored data is loaded. ToString and
        /// AppendConfigurationXmlSnippet test for null, while the other members read Count directly
        /// and so expect it to be set.
        /// </summary>
        [DefaultSerialization("ExecuteCommand")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        ExecuteCommandList _executeCommandList = null;

        public static readonly Guid AddRecipeCommand = new Guid("{237B4C62-B131-4961-B2DC-5574CD16584D}");
        public static readonly Guid RemoveRecipesCommand = new Guid("{0BE2AEE7-875A-47B9-858F-62611D759911}");
        public static readonly Guid LoadWriteRecipeFileCommand = new Guid("{8DAEE6AC-3DFF-452d-9601-C8F369702979}");
        public static readonly Guid ReadRecipeCommand = new Guid("{BFE30CA3-69E4-4181-809E-B2B584628B51}");
        public static readonly Guid ReadSaveRecipeFileCommand = new Guid("{370D5925-EB68-4491-9822-74C6FC685BE4}");
        public static readonly Guid WriteRecipeCommand = new Guid("{2C0EA133-3BF5-459c-A209-B227EA2D0675}");


        /// <summary>
        /// Case-insensitive set of the command names that the Available property accepts; only the
        /// keys matter, and every value is null.
        /// </summary>
        private static Hashtable s_htAvailable;

        static ExecuteCommandInputAction()
        {
            s_htAvailable = new CaseInsensitiveHashtable();

            s_htAvailable.Add("ExecuteClientProgram", null);
            s_htAvailable.Add("Print", null);
            s_htAvailable.Add("CreateRecipe", null);
            s_htAvailable.Add("DeleteRecipe", null);
            s_htAvailable.Add("ReadRecipe", null);
            s_htAvailable.Add("WriteRecipe", null);
            s_htAvailable.Add("LoadRecipeFrom", null);
            s_htAvailable.Add("SaveRecipeAs", null);
        }

        #region Overrides
        /// <summary>
        /// Shows the first command's text, or an empty string when the list is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (_executeCommandList != null && _executeCommandList.Count > 0)
            {
                return _executeCommandList[0].ToString();
            }
            else
                return String.Empty;
        }

        #endregion

        internal ExecuteCommandList CommandList
        {
            get
            {
                return _executeCommandList;
            }
        }

        #region IValidatableInputAction Members

        /// <summary>
        /// Accepts every configuration without checking any field.
        /// </summary>
        public bool Validate(Control control, ref string stMessage, ref Control failedControl)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Throws for a null control or a control of another type; otherwise replaces the current
        /// list with whatever the control's ExecuteCommandList property returns.
        /// </summary>
        public void Save(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            if (!(control is ExecuteCommandInputActionControl))
                throw new ArgumentException("control");

            ExecuteCommandInputActionControl eicc = (ExecuteCommandInputActionControl)control;
            _executeCommandList = eicc.ExecuteCommandList;
        }

        /// <summary>
        /// Resolves the project handle from the primary project and the owner from the element,
        /// then uses the four-argument Load.
        /// </summary>
        public void Load(Control control, IVisualElem elem)
        {
            Load(control, APEnvironment.Engine.Projects.PrimaryProject.Handle, elem.OwningObjectGuid, elem);
        }

        /// <summary>
        /// Passes the base position on; data that does not implement IInputCodeGenerationData2
        /// reaches the helper as null.
        /// </summary>
        public string GenerateSTCode(IInputCodeGenerationData data)
        {
            return GenerateCodeHelp(data.BasePosition, data as IInputCodeGenerationData2);

        }


        #region IInputAction Members


        /// <summary>
        /// Emits three blocks per item, in the order command, Parameter1, Parameter2, so block k
        /// belongs to item k / 3. The second PositionIds entry is this flat index; for example,
        /// item 1's Parameter2 gets 5. Empty strings become a single space so that each block has
        /// text.
        /// </summary>
        public SearchableTextBlock[] GetSearchableTextBlocks()
        {
            SearchableTextBlock[] BlocksToSearch = new SearchableTextBlock[_executeCommandList.Count * 3]; //every command has currently 3 strings: command, param1, param2

            int nIndex = 0;
            for (int i = 0; i < _executeCommandList.Count; ++i)
            {
                ExecuteCommandItem item = _executeCommandList[i];

                BlocksToSearch[nIndex] = new SearchableTextBlock();
                BlocksToSearch[nIndex].Text = item.Command.Length > 0 ? item.Command : " ";
                BlocksToSearch[nIndex].PositionIds = new long[] { -1, nIndex };
                BlocksToSearch[nIndex].PositionOffsets = new int[2];
                ++nIndex;


                BlocksToSearch[nIndex] = new SearchableTextBlock();
                BlocksToSearch[nIndex].Text = item.Parameter1.Length > 0 ? item.Parameter1 : " ";
                BlocksToSearch[nIndex].PositionIds = new long[] { -1, nIndex };
                BlocksToSearch[nIndex].PositionOffsets = new int[2];
                ++nIndex;


                BlocksToSearch[nIndex] = new SearchableTextBlock();
                BlocksToSearch[nIndex].Text = item.Parameter2.Length > 0 ? item.Parameter2 : " ";
                BlocksToSearch[nIndex].PositionIds = new long[] { -1, nIndex };
                BlocksToSearch[nIndex].PositionOffsets = new int[2];
                ++nIndex;
            }
            return BlocksToSearch;
        }

        /// <summary>
        /// Undoes the flat index from GetSearchableTextBlocks. The low six bits of the position
        /// give the index, so 7 means item 2, field 1 (Parameter1). Only indexes 0 to 63 survive
        /// the mask, which covers items 0 to 21, and an index past the list is ignored. The matched
        /// text is cut out at the offset, the replacement is inserted there, and the result is
        /// written back to the same field.
        /// </summary>
        public void Replace(long nPosition, int nLength, string stReplacement)
        {
            //Just get rid of the combination
            long lPosition;
            short sOffset;
            PositionHelper.SplitPosition(nPosition, out lPosition, out sOffset);

            int parameterIndex = (int)lPosition & 0x3F;//the last 6 filled with the parameter index
            int localStringIndex = parameterIndex / 3;//the index in the modified string array
            if (localStringIndex >= _executeCommandList.Count)
                return;

            ExecuteCommandItem item = _executeCommandList[localStringIndex];
            string modifiedString = string.Empty;
            switch (parameterIndex % 3)
            {
                case 0://command
                    modifiedString = item.Command;
                    break;
                case 1://parameter1
                    modifiedString = item.Parameter1;
                    break;
                case 2://parameter2
                    modifiedString = item.Parameter2;
                    break;
            }

            //first replace the string
            modifiedString = modifiedString.Remove(sOffset, nLength);
            modifiedString = modifiedString.Insert(sOffset, stReplacement);

            switch (parameterIndex % 3)
            {
                case 0://command
                    item.Command = modifiedString;
                    break;
                case 1://parameter1
                    item.Parameter1 = modifiedString;
                    break;
                case 2://parameter2
                    item.Parameter2 = modifiedString;
                    break;
            }
        }

        /// <summary>
        /// Concatenates each item's declaration text, passing the item's position in the list.
        /// </summary>
        public string GenerateDeclarationSnippet(IVisualElem elem)
        {
            string declarationSnippet = string.Empty;

            for (int i = 0; i < _executeCommandList.Count; ++i)
                declarationSnippet += _executeCommandList[i].GenerateDeclarationSnippet(i);

            return declarationSnippet;
        }

        /// <summary>
        /// Walks the list like GenerateDeclarationSnippet, but collects each item's
        /// IVariableToDeclare objects into one array.
        /// </summary>
        public IVariableToDeclare[] GetVariablesToDeclare(IVisualElem elem)
        {
            List<IVariableToDeclare> listVarsToDecl = new List<IVariableToDeclare>();
            for (int i = 0; i < _executeCommandList.Count; ++i)
            {
                listVarsToDecl.AddRange(_executeCommandList[i].GenerateDeclarationSnippet2(i));
            }

            return listVarsToDecl.ToArray();
        }

        /// <summary>
        /// Concatenates each item's ST code, handing every item its index, the base position and
        /// the generation data.
        /// </summary>
        private string GenerateCodeHelp(long lBasePos, IInputCodeGenerationData2 data)
        {
            string actionStmts = String.Empty;

            for (int i = 0; i < _executeCommandList.Count; ++i)
                actionStmts += _executeCommandList[i].GenerateSTCode(i, lBasePos, data);

            return actionStmts;
        }

        /// <summary>
        /// Case-sensitive match on the two file-based recipe commands; ReferencedVisuNames uses it.
        /// </summary>
        private bool ContainsLoadSaveRecipeAction()
        {
            for (int i = 0; i < _executeCommandList.Count; ++i)
            {
                String command = _executeCommandList[i].Command;
                if (command == "LoadRecipeFrom" ||
                    command == "SaveRecipeAs")
                    return true;
            }
            return false;
        }
        #endregion

        #region IIntegratedVisuInputAction Members

        public void Initialize(IVisualElem visualElem, IVariablePreprocessor variablePreprocessor, Guid guidApplication)
        {

        }

        /// <summary>
        /// Full while every command name is in s_htAvailable, compared case-insensitively. The
        /// first unknown name makes the result None and stops the loop, and an empty list stays
        /// Full.
        /// </summary>
        public IIntegratedVisuInputActionAvailability Available
        {
            get
            {
                IIntegratedVisuInputActionAvailability avail = IIntegratedVisuInputActionAvailability.Full;
                int nCount = _executeCommandList.Count;
                for (int i = 0; (i < nCount) && (avail == IIntegratedVisuInputActionAvailability.Full); ++i)
                {
                    if (s_htAvailable.ContainsKey(_executeCommandList[i].Command))
                    {
                        continue; // avail already Full
                    }
                    else
                    {
                        avail = IIntegratedVisuInputActionAvailability.None;
                    }
                }

                return avail;
            }
        }

        public string Message
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Builds the variables that Execute reads by position: two per ExecuteClientProgram or
        /// recipe command, and none for Print or any other name. For example, the list
        /// ExecuteClientProgram, Print, ReadRecipe gives four variables: indexes 0 and 1 belong to
        /// the first command and indexes 2 and 3 to the third.
        /// </summary>
        public IInputVariable[] GetVariables(IVisualElem visualElem, IVariablePreprocessor variablePreprocessor, Guid guidApplication)
        {
            List<IInputVariable> listInputVars = new List<IInputVariable>();

            int nExecuteCommandCount = _executeCommandList.Count;
            for (int i = 0; i < nExecuteCommandCount; ++i)
            {
                string stCommand = _executeCommandList[i].Command;
                switch (stCommand)
                {
                    case "ExecuteClientProgram":
                        listInputVars.Add(new InputVariable(_executeCommandList[i].Parameter1, InputVariableType.StdLengthStringType, variablePreprocessor));
                        // A null or empty second parameter becomes the ST empty string literal '',
                        // so this command always contributes two expressions.
                        string stParam2 = "''";
                        if (!string.IsNullOrEmpty(_executeCommandList[i].Parameter2))
                        {
                            stParam2 = _executeCommandList[i].Parameter2;
                        }
                        listInputVars.Add(new InputVariable(stParam2, InputVariableType.StdLengthStringType, variablePreprocessor));
                        break;


                    case "CreateRecipe":
                    case "DeleteRecipe":
                    case "ReadRecipe":
                    case "WriteRecipe":
                    case "LoadRecipeFrom":
                    case "SaveRecipeAs":

                        listInputVars.Add(new InputVariable(_executeCommandList[i].Parameter1, InputVariableType.StdLengthStringType, variablePreprocessor));
                        listInputVars.Add(new InputVariable(_executeCommandList[i].Parameter2, InputVariableType.StdLengthStringType, variablePreprocessor));
                        break;
                    default://all other commands
                        break;
                }
            }
            IInputVariable[] variables = new IInputVariable[listInputVars.Count];
            listInputVars.CopyTo(variables);
            return variables;
        }

        public bool FinalCheckHasErrors(IInputVariable[] variables, IVariablePreprocessor variablePreprocessor)
        {
            return false;
        }

        private void RecipeCommandExecuted(object sender, Core.CommandExecutedEventArgs e)
        {
            if (!e.ExcecutionCancelled)
            {
            }
        }

        /// <summary>
        /// Walks the commands in order with a running variable index, which must advance exactly as
        /// GetVariables added entries. Client-program and print commands go to the internal command
        /// manager under a tag read from the global context. Recipe commands are resolved to a
        /// dotted path and passed to ExecuteOnlineRecipeCommand.
        /// </summary>
        public void Execute(IIntegratedVisuInputActionExecuteArguments arguments, IInputVariable[] variables, IVariablePreprocessor variablePreprocessor, IIntegratedVisuOnlineManager onlineManager)
        {
            IGlobalContext globalContext = arguments.GeneratedVisualizationInstance.GlobalContext;
            IInternCommandManagerBase manager = arguments.GeneratedVisualizationInstance.VisuManager.GetInternCommandManagerBase(globalContext);
            IVisu_InternCommandParameters commandParameters = null;

            int nVarIndex = 0;
            short tag = 0;

            for (int i = 0, nCount = _executeCommandList.Count; i < nCount; ++i)
            {
                string stCommand = _executeCommandList[i].Command;

                switch (stCommand)
                {
                    case "ExecuteClientProgram":
                        tag = globalContext.GetVisuItcTagExecuteapplicationClientValue();
                        commandParameters = arguments.ObjectFactory.CreateIVisu_InternCommandParameters(arguments.ClientData, globalContext);
                        // Each variable's online value is turned into text before it is set as a
                        // command parameter.
                        string stItcCommand = variables[nVarIndex++].OnlineVarRef.Value.ToString();
                        commandParameters.Set_dwparam1(stItcCommand);
                        string stParameter2 = variables[nVarIndex++].OnlineVarRef.Value.ToString();
                        commandParameters.Set_dwparam2(stParameter2);
                        manager.ExecuteByTag(tag, commandParameters, globalContext);
                        break;

                    case "Print":
                        tag = globalContext.GetVisuItcTagPrintcommandValue();
                        commandParameters = arguments.ObjectFactory.CreateIVisu_InternCommandParameters(arguments.ClientData, globalContext);
                        //set no params
                        manager.ExecuteByTag(tag, commandParameters, globalContext);
                        break;

                    case "CreateRecipe":
                    case "DeleteRecipe":
                    case "ReadRecipe":
                    case "WriteRecipe":
                    case "LoadRecipeFrom":
                    case "SaveRecipeAs":

                        // Reads this command's two variables in order: the first goes into the
                        // dotted path and the second is passed on as group.
                        string recipe = variables[nVarIndex++].OnlineVarRef.Value.ToString();
                        string group = variables[nVarIndex++].OnlineVarRef.Value.ToString();


                        Guid currentOnlineApplication = arguments.OnlineApplication;
                        int handle = APEnvironment.Engine.Projects.PrimaryProject.Handle;


                        // Keeps this default name unless the query returns exactly one recipe
                        // manager stub for the online application; zero or several stubs leave the
                        // default in place.
                        string recipeManName = "RecipeManager";
                        List<IMetaObjectStub> names = APEnvironment.ObjectMgrUtilities.GetAllMetaObjectStubs(APEnvironment.Engine.Projects.PrimaryProject.Handle, typeof(IRecipeManObject), currentOnlineApplication);
                        if (null != names && 1 == names.Count)
                        {
                            recipeManName = names[0].Name;
                        }

                        // Prefixes the names of the application object and each ancestor up to the
                        // object whose parent guid is empty, and that object's name is added after
                        // the loop. For example, recipe R1 in application App under a parentless
                        // Dev gives Dev.App.RecipeManager.R1.
                        String alldots = string.Format("{0}.{1}", recipeManName, recipe);
                        IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(handle, currentOnlineApplication);
                        while (stub.ParentObjectGuid != Guid.Empty)
                        {
                            alldots = stub.Name + "." + alldots;
                            stub = APEnvironment.ObjectMgr.GetMetaObjectStub(handle, stub.ParentObjectGuid);
                        }

                        alldots = stub.Name + "." + alldots;

                        ExecuteOnlineRecipeCommand(_executeCommandList[i].Command, alldots, group);
                        break;

                    default://all other commands
                        break;
                }
            }
        }

        #endregion

        #region IInputAction Members

        /// <summary>
        /// Prepares intellisense for the given project and owner before handing this object's list
        /// to the control.
        /// </summary>
        public void Load(Control control, int nProjectHandle, Guid gdOwningObject, IVisualElem elem)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            if (!(control is ExecuteCommandInputActionControl))
                throw new ArgumentException("control");

            ExecuteCommandInputActionControl eicc = (ExecuteCommandInputActionControl)control;
            eicc.InitializeIntellisense(nProjectHandle, gdOwningObject);
            eicc.ExecuteCommandList = _executeCommandList;
        }

        public bool RequiresElementInstance
        {
            get { return false; }
        }

        #endregion

        #region IInputActionHasDeclaration Members

        /// <summary>
        /// Ignores the project and owner and delegates to the element overload.
        /// </summary>
        public IVariableToDeclare[] GetVariablesToDeclare(int nProjectHandle, Guid gdOwningObject, IVisualElem optionalElem)
        {
            return GetVariablesToDeclare(optionalElem);
        }

        #endregion

        #region IElementWithLocalizedTypeName Members

        public string LocalizedName
        {
            get { return Strings.ExecuteCommandInput_Name; }
        }

        #endregion

        #region IWebVisualizationInputAction Members


        /// <summary>
        /// Writes no XML. A non-empty list only adds a not-supported warning to the generator, and
        /// the returned collection is null.
        /// </summary>
        public ICollection<string> AppendConfigurationXmlSnippet(IVisualElem visualElem, IWebVisualizationXmlGenerator xmlGenerator, XmlTextWriter xmlwriter)
        {
            if (_executeCommandList != null)
            {
                if (0 < _executeCommandList.Count)
                {
                    xmlGenerator.AddWarning(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ExecuteCommandNotSupported_Warning"));
                }
            }

            return null;
        }

        #endregion

        #region IInputActionReferencesVisualizations Members

        /// <summary>
        /// Dialog visualizations are needed only when a LoadRecipeFrom or SaveRecipeAs command is
        /// present. GE_V35_11 is checked first, so when it holds, the message box is listed as
        /// well; otherwise the array is empty.
        /// </summary>
        public string[] ReferencedVisuNames
        {
            get
            {
                if (ContainsLoadSaveRecipeAction() && CompilerVersions.GE_V35_11)
                    return new string[] { "VisuDialogs.FileOpenSave", "VisuDialogs.MessageBox" };
                else if (ContainsLoadSaveRecipeAction() && CompilerVersions.GE_34)
                    return new string[] { "VisuDialogs.FileOpenSave" };
                else
                    return new string[] { };
            }
        }

        #endregion

        #region IVisuInputActionIndirection Members

        /// <summary>
        /// Offers each non-empty parameter as an ST snippet, tagged with one byte combining the
        /// item index and the parameter index (0 for Parameter1, 1 for Parameter2). Only the first
        /// 128 items are covered; beyond that, a debug message is written and nothing else happens.
        /// </summary>
        public IEnumerable<IInputCodeSnippet> STSnippets
        {
            get
            {
                List<IInputCodeSnippet> listExpressions = new List<IInputCodeSnippet>();

                if (_executeCommandList.Count >= 128)
                {
                    Debug.Write("Too many execute command input actions configured. Some might not be converted correctly! ");
                }

                for (int i = 0; i < Math.Min(128, _executeCommandList.Count); ++i)
                {
                    byte bSourcePos = 0;
                    ExecuteCommandItem command = _executeCommandList[i];
                    if (!String.IsNullOrEmpty(command.Parameter1))
                    {
                        bSourcePos = ExecuteCommandItem.CodeGenerationHelper.CombineSourcePosition(i, 0);
                        listExpressions.Add(new InputCodeSnippet(command.Parameter1, bSourcePos, false));
                    }
                    if (!String.IsNullOrEmpty(command.Parameter2))
                    {
                        bSourcePos = ExecuteCommandItem.CodeGenerationHelper.CombineSourcePosition(i, 1);
                        listExpressions.Add(new InputCodeSnippet(command.Parameter2, bSourcePos, false));
                    }
                }

                return listExpressions;
            }
        }

        /// <summary>
        /// Decodes a tag made by STSnippets and writes the snippet into that parameter. It returns
        /// false only for an item index past the list; a parameter index other than 0 or 1 changes
        /// nothing and still returns true.
        /// </summary>
        public bool SetSnippetValue(string stSnippet, byte btTag)
        {
            int nCommandIndex = 0;
            byte bParameterIndex = 0;
            ExecuteCommandItem.CodeGenerationHelper.SplitSourcePosition(btTag, out nCommandIndex, out bParameterIndex);

            if (nCommandIndex >= _executeCommandList.Count)
            {
                return false;
            }

            ExecuteCommandItem command = _executeCommandList[nCommandIndex];

            switch (bParameterIndex)
            {
                case 0:
                    command.Parameter1 = stSnippet;
                    break;
                case 1:
                    command.Parameter2 = stSnippet;
                    break;
            }

            return true;
        }
        #endregion

        #region IInputActionSupportsRefactoring Members

        /// <summary>
        /// Decodes the node position as SetSnippetValue does and lets Utilities.Replace rewrite the
        /// addressed parameter. The result flag comes from that call and stays false when the index
        /// is out of range.
        /// </summary>
        public bool Rename(IRefactoringRenameOperation renameOperation, ICrossReferenceNode node)
        {
            bool bResult = false;
            int nCommandIndex;
            byte bParameterIndex;
            ExecuteCommandItem.CodeGenerationHelper.SplitSourcePosition(node.Position, out nCommandIndex, out bParameterIndex);

            if (nCommandIndex < _executeCommandList.Count)
            {
                ExecuteCommandItem command = _executeCommandList.GetItem(nCommandIndex);
                switch (bParameterIndex)
                {
                    case 0:
                        command.Parameter1 = Utilities.Replace(command.Parameter1, renameOperation, node, out bResult);
                        break;
                    case 1:
                        command.Parameter2 = Utilities.Replace(command.Parameter2, renameOperation, node, out bResult);
                        break;
                    default:
                        break;
                }
                
            }

            return bResult;
        }

        #endregion

        #region IInputActionSupportsGenericRefactoring Members

        /// <summary>
        /// Decodes the position the same way. The helper edits a copy of the parameter, and that
        /// copy is written back only when the helper reports success.
        /// </summary>
        public bool Refactor(IRefactoringHelper3 refactoringHelper3, RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, ICrossReferenceNode node)
        {
            bool bResult = false;
            int nCommandIndex;
            byte bParameterIndex;
            ExecuteCommandItem.CodeGenerationHelper.SplitSourcePosition(node.Position, out nCommandIndex, out bParameterIndex);

            if (nCommandIndex < _executeCommandList.Count)
            {
                string snippet = null;
                ExecuteCommandItem command = _executeCommandList.GetItem(nCommandIndex);
                switch (bParameterIndex)
                {
                    case 0:
                        snippet = command.Parameter1;
                        bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref snippet);
                        if (bResult)
                        {
                            command.Parameter1 = snippet;
                        }
                        break;
                    case 1:
                        snippet = command.Parameter2;
                        bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref snippet);
                        if (bResult)
                        {
                            command.Parameter2 = snippet;
                        }
                        break;
                    default:
                        break;
                }
            }

            return bResult;
        }

        #endregion
        #region IInputActionSupportsConsistencyCheck Members

        /// <summary>
        /// Returns null for integrated visualizations. Otherwise it finds the first LoadRecipeFrom,
        /// SaveRecipeAs or SaveRecipe command and warns when anything follows it, either later
        /// commands in this action or later actions in the event.
        /// </summary>
        public IInputActionConsistencyCheckResult CheckConsistency(IInputEvent inputEvent, int iActionNr, long lPosition, bool bIntegratedVisualization)
        {
            if (bIntegratedVisualization)// => ST
                return null;

            IInputAction[] actions = inputEvent.Actions;
            if (actions != null)
            {
                bool found = false;
                int index = 0;
                while (!found && index < _executeCommandList.Count)
                {
                    ExecuteCommandItem item = _executeCommandList[index];
                    found = item.Command.Equals("LoadRecipeFrom") || item.Command.Equals("SaveRecipeAs") || item.Command.Equals("SaveRecipe");
                    if (!found)
                        index++;
                }

                if (found)
                {
                    bool inconsistent = false;
                    // fn is the action number that gets reported: this action when later commands
                    // follow, or the next action when only later actions follow. For example,
                    // SaveRecipeAs as item 1 of 3 reports iActionNr, while as the last item of
                    // action 0 in a two-action event it reports 1.
                    int fn = iActionNr;
                    if (index < _executeCommandList.Count - 1)
                    {
                        // following Commands in this ExecuteAction
                        inconsistent = true;
                    }
                    else if (iActionNr < actions.Length - 1)
                    {
                        // following Actions in this Event
                        inconsistent = true;
                        fn = iActionNr + 1;
                    }
                    if (inconsistent)
                    {
                        // The reported position ORs the caller's position with the tag for the
                        // found item's first parameter.
                        return new InputActionConsistencyCheckResult(Strings.InputCommandInconsistent_Warning,
                                            PELTELOR.ElreVia.Core.Messages.Severity.Warning,
                                            lPosition | ExecuteCommandItem.CodeGenerationHelper.CombineSourcePosition(index, 0),
                                            fn,
                                            false);
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
