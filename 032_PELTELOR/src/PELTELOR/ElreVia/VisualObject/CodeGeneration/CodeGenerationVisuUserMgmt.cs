/*
 * Generates the user-management part of a visualization function block's language model. It
 * collects the access rights configured on the visual elements, gives ids to groups that have
 * none, and then fills or removes HasInputAccess, HasVisibilityAccess, their Intern variants and
 * GetLocalUsergroup. Element offsets and group tables built in the first pass feed the case
 * statements built later. The group-name and group-id arrays of GetLocalUsergroup both come from
 * ListGroupIdAndName, so their indices line up. When GE_V35_6 is set and a user may be in several
 * groups, an extra path maps additional global group ids to local ones and moves the group checks
 * into the Intern methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    partial class CodeGenerationVisu
    {
        /// <summary>
        /// Sets bGenerateCode when at least one processed element carries an input or visibility
        /// right. Sets bForHotkeys when hotkey generation was requested with a non-empty group
        /// list. There are three outcomes. If rights are found, the access methods are filled. If
        /// only bCreateForHotkeys is set, the access methods are removed, but GetLocalUsergroup is
        /// still built if any group is known. If neither holds, every user-management method is
        /// removed.
        /// </summary>
        private void GenerateUserManagementAccess(out bool bGenerateCode, out bool bForHotkeys, bool bCreateForHotkeys, List<GroupIdAndName> HotkeyGroupIdAndName, bool bMoreThanOneGroupPerUserPossible)
        {
            bGenerateCode = false;
            bool bIsRootVisu = false;

            // A visualization whose meta object has no parent counts as the root. Only the root
            // gets the per-group compile-time checks inside GetLocalUsergroup.
            if (APEnvironment.ObjectMgr.GetMetaObjectStub(_context.VisualObject.MetaObject.ProjectHandle, _context.VisualObject.MetaObject.ObjectGuid).ParentObjectGuid == Guid.Empty)
            {
                bIsRootVisu = true;
            }
            // ListInputAccess and ListVisibilityAccess hold one entry per right, pairing a group
            // id with an element index. The ListAll lists hold each group id once. ListGroupIds
            // mirrors the ids in ListGroupIdAndName and is used to test whether a group is already
            // known.
            List<UserGroupandElement> ListInputAccess = new List<UserGroupandElement>();
            List<UserGroupandElement> ListVisibilityAccess = new List<UserGroupandElement>();
            List<int> ListAllInputAccessGroupIds = new List<int>();
            List<int> ListAllVisibilityAccessGroupIds = new List<int>();
            List<GroupIdAndName> ListGroupIdAndName = new List<GroupIdAndName>();
            List<int> ListGroupIds = new List<int>();
            List<GroupIdAndOffset> ListGroupIdAndOffset = new List<GroupIdAndOffset>();
            Hashtable ListGroupsPerVisuElement = new Hashtable();
            // Maps each element object to its position in _context.AllElementsFlat, counted from
            // 0.
            Hashtable VisuElementToFlatListOffset = new Hashtable();
            int iOffset = 0;

            foreach (FlatVisualElementEntry flatEntry in _context.AllElementsFlat)
            {
                // Hashtable.Add throws if the same element object appears twice in the flat list.
                VisuElementToFlatListOffset.Add(flatEntry.Element, iOffset++);
            }

            // FillGroupIDAndOffsetList receives the element list with static elements removed,
            // together with ListGroupIdAndOffset, the offset map and ListGroupsPerVisuElement. The
            // loop below only handles elements found as keys in ListGroupsPerVisuElement.
            IVisualElemList vel = StaticElementOptimizer.GetElementListWithoutStaticElements(_context.VisualObject.VisualElemList, _context.VisualObject.MetaObject.ProjectHandle, _context.VisualObject.MetaObject.ObjectGuid);
            FillGroupIDAndOffsetList(ListGroupIdAndOffset, VisuElementToFlatListOffset, ListGroupsPerVisuElement, vel);

            bool bGenerateCodeInput = false;
            bool bGenerateCodeVisibility = false;
            // Ids for groups that have neither an id nor a known name start at 0 and count up by
            // one per new group.
            int iAnonymousGroupIdRunningNumber = 0;
            bool bExistingGroupFound = false;
            // Stays -1 unless some right names a group "None", compared case-insensitively.
            // GetLocalUsergroup returns this value as its default result.
            int iNoneGroupId = -1;

            bForHotkeys = false;

            // The hotkey list is assigned by reference, not copied, so groups added further down
            // also end up in the caller's HotkeyGroupIdAndName. Without hotkeys,
            // ListGroupIdAndName starts empty.
            if (bCreateForHotkeys)
            {
                ListGroupIdAndName = HotkeyGroupIdAndName;
                foreach (GroupIdAndName Hotkey in HotkeyGroupIdAndName)
                {
                    // The hotkey ids seed ListGroupIds, so rights naming those ids do not add a
                    // second entry for the same group.
                    ListGroupIds.Add(Hotkey.GroupId);
                }
                if (HotkeyGroupIdAndName.Count > 0)
                {
                    bForHotkeys = true;
                }
            }
            foreach (FlatVisualElementEntry flatEntry in _context.AllElementsFlat)
            {
                // Only IVisualElem14 elements expose UserMgmtAccesRights; every other element type
                // is skipped.
                if (flatEntry.Element is IVisualElem14)
                {
                    IVisualElem14 c = flatEntry.Element as IVisualElem14;

                    ArrayList RightList = new ArrayList();
                    // The Hashtable indexer yields null for an element missing from
                    // ListGroupsPerVisuElement, so such elements contribute no rights. The stored
                    // int becomes the element index in each UserGroupandElement.
                    object o = ListGroupsPerVisuElement[c];

                    if (o != null)
                    {
                        int i = (int)o;

                        RightList = c.UserMgmtAccesRights;
                        if (RightList != null)
                        {
                            foreach (IVisuAccessRightInfo info in RightList)
                            {
                                // GroupId -1 marks a right without a resolved id. It is first
                                // matched by name against the groups collected so far, and
                                // otherwise gets the next anonymous number. The id is written back
                                // into the right object itself. Example: -1 rights for "A" and
                                // then "B", with no known names, get 0 and 1. A later -1 right for
                                // "A" finds "A" in ListGroupIdAndName and reuses 0, provided no
                                // earlier group already held id 0.
                                if (info.GroupId == -1)
                                {
                                    bExistingGroupFound = false;
                                    if (ListGroupIdAndName.Count > 0)
                                    {
                                        foreach (GroupIdAndName groupIdAndName in ListGroupIdAndName)
                                        {
                                            if (groupIdAndName.GroupName == info.GroupName)
                                            {
                                                info.GroupId = groupIdAndName.GroupId;
                                                bExistingGroupFound = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (!bExistingGroupFound)
                                    {
                                        // The running number only advances when a new anonymous id
                                        // is actually handed out.
                                        info.GroupId = iAnonymousGroupIdRunningNumber;
                                        ++iAnonymousGroupIdRunningNumber;
                                    }
                                }
                                UserGroupandElement GroupAndElement = new UserGroupandElement(info.GroupId, i);
                                GroupIdAndName TempGroupIdAndName = new GroupIdAndName(info.GroupId, info.GroupName);
                                // Remembers the id of the group named "None". If several rights
                                // carry that name, the last one processed wins.
                                if (info.GroupName.Equals("None", StringComparison.OrdinalIgnoreCase))
                                {
                                    iNoneGroupId = info.GroupId;
                                }
                                // A group id is recorded only the first time it is seen, so the
                                // first name paired with an id is the one that ends up in the
                                // generated name and id arrays.
                                if (!ListGroupIds.Contains(info.GroupId))
                                {
                                    ListGroupIdAndName.Add(TempGroupIdAndName);
                                    ListGroupIds.Add(info.GroupId);
                                }

                                // Input rights feed only the input tables.
                                if (info.AccessRight == VisuAccessRightType.InputAccess)
                                {
                                    ListInputAccess.Add(GroupAndElement);
                                    if (!ListAllInputAccessGroupIds.Contains(info.GroupId))
                                    {
                                        ListAllInputAccessGroupIds.Add(info.GroupId);
                                    }
                                    // Any recorded right, of either kind, makes the method report
                                    // that access code is needed.
                                    bGenerateCode = true;
                                }
                                else if (info.AccessRight == VisuAccessRightType.VisibilityAccess)
                                {
                                    // Visibility rights go into the visibility tables. Their group
                                    // ids are also added to the input group ids, so the input case
                                    // generation receives those groups as well.
                                    ListVisibilityAccess.Add(GroupAndElement);
                                    if (!ListAllVisibilityAccessGroupIds.Contains(info.GroupId))
                                    {
                                        ListAllVisibilityAccessGroupIds.Add(info.GroupId);
                                    }
                                    if (!ListAllInputAccessGroupIds.Contains(info.GroupId))
                                    {
                                        ListAllInputAccessGroupIds.Add(info.GroupId);
                                    }
                                    bGenerateCode = true;
                                }
                            }
                        }
                    }
                }
            }
            // The non-short-circuit | evaluates both flags. The block runs when rights were found
            // or hotkey support was requested, and every path inside it returns, so the code after
            // it runs only when neither holds.
            if (bGenerateCode | bCreateForHotkeys)
            {
                if (bGenerateCode)
                {
                    // Every recorded right adds its id to the input ids, so bGenerateCodeInput is
                    // always true here. Visibility code only follows when a visibility right
                    // exists.
                    if (ListAllInputAccessGroupIds.Count > 0)
                    {
                        bGenerateCodeInput = true;
                    }
                    if (ListAllVisibilityAccessGroupIds.Count > 0)
                    {
                        bGenerateCodeVisibility = true;
                    }
                    // Both right lists are ordered with GroupComparer, and both id lists are
                    // sorted ascending, before the case generators read them.
                    ListVisibilityAccess.Sort(new GroupComparer());
                    ListInputAccess.Sort(new GroupComparer());
                    ListAllVisibilityAccessGroupIds.Sort();
                    ListAllInputAccessGroupIds.Sort();

                    // The access methods must already exist on _visuFb. Debug.Assert checks this
                    // only in debug builds.
                    Method InputAccessMethod = this._visuFb.GetMethod("HasInputAccess");
                    System.Diagnostics.Debug.Assert(InputAccessMethod != null, "InputAccessMethod != null");
                    Method VisibilityAccessMethod = this._visuFb.GetMethod("HasVisibilityAccess");
                    System.Diagnostics.Debug.Assert(VisibilityAccessMethod != null, "VisibilityAccessMethod != null");

                    VarInfo vi;
                    // _dwLocalUserGroup is a DWORD member of the function block. Under GE_V35_6
                    // its vartype is set to Operator.VarInOut.
                    vi = VarInfo.Create("_dwLocalUserGroup", "DWORD");
                    if(CompilerVersions.GE_V35_6)
                    {
                        vi.vartype = Operator.VarInOut;
                    }
                    this._visuFb.DeclareVariable(vi);

                    // By default the group case statements switch on _dwLocalUserGroup; in
                    // multi-group mode this becomes dwUserGroupID.
                    IExpression userGroupExpr = LMHelp.CreateVarExpr("_dwLocalUserGroup");
                    // The first input argument of each access method selects the element-offset
                    // case. The second argument is handed to the case generators.
                    IExpression inputAccessMethodFirstArgument = GetNthInputArgument(InputAccessMethod, 0);
                    IExpression inputAccessMethodSecondArgument = GetNthInputArgument(InputAccessMethod, 1);
                    IExpression visibilityAccessMethodFirstArgument = GetNthInputArgument(VisibilityAccessMethod, 0);
                    IExpression visibilityAccessMethodSecondArgument = GetNthInputArgument(VisibilityAccessMethod, 1);
                    // AssureImplementation returns the statement sequence that holds the method
                    // body. Later AddStatement calls append to it in call order, so the order of
                    // the calls below is the order of the generated code.
                    ISequenceStatement InputAccessMethodStatement = InputAccessMethod.AssureImplementation(LMBuilder);
                    ISequenceStatement VisibilityAccessMethodStatement = VisibilityAccessMethod.AssureImplementation(LMBuilder);

                    ISequenceStatement InputAccessMethodStatement2 = null;
                    ISequenceStatement VisibilityAccessMethodStatement2 = null;

                    // Multi-group mode needs both the compiler flag and
                    // bMoreThanOneGroupPerUserPossible, and & evaluates both operands. This mode
                    // declares the count and the local-id array used by GetLocalUsergroup, and
                    // fetches the Intern methods that then carry the group checks.
                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        vi = VarInfo.Create("_iCurrentAdditionalUserGroupCount","INT","0");
                        vi.vartype = Operator.VarInOut;
                        this._visuFb.DeclareVariable(vi);

                        // One BYTE per known group; three groups give ARRAY [0..2] OF BYTE. The
                        // list cannot be empty here, because each recorded right either added its
                        // id to ListGroupIdAndName or found it already there.
                        vi = VarInfo.Create("_arrCurrentAdditionalLocalUserGroupIds", string.Format("ARRAY [0..{0}] OF BYTE", ListGroupIdAndName.Count - 1));
                        vi.vartype = Operator.VarInOut;
                        this._visuFb.DeclareVariable(vi);

                        userGroupExpr = LMHelp.CreateVarExpr("dwUserGroupID");

                        Method InputAccessMethod2 = this._visuFb.GetMethod("HasInputAccessIntern");
                        System.Diagnostics.Debug.Assert(InputAccessMethod2 != null, "InputAccessInternMethod != null");
                        Method VisibilityAccessMethod2 = this._visuFb.GetMethod("HasVisibilityAccessIntern");
                        System.Diagnostics.Debug.Assert(VisibilityAccessMethod2 != null, "VisibilityAccessInternMethod != null");
                        InputAccessMethodStatement2 = InputAccessMethod2.AssureImplementation(LMBuilder);
                        VisibilityAccessMethodStatement2 = VisibilityAccessMethod2.AssureImplementation(LMBuilder);
                    }

                    // The offset case is only built when FillGroupIDAndOffsetList left entries. It
                    // switches on the first method argument, and its branches come from
                    // GenerateCaseListForGroupOffset.
                    if (ListGroupIdAndOffset.Count > 0)
                    {
                        if (bGenerateCodeInput)
                        {
                            IExpression inputCaseSelector = GetNthInputArgument(InputAccessMethod, 0);
                            List<ICase> l2ICase = new List<ICase>();
                            GenerateCaseListForGroupOffset(l2ICase, ListGroupIdAndOffset, inputCaseSelector, inputAccessMethodSecondArgument);
                            // A case statement with no ELSE part; selector values without a branch
                            // fall through without action.
                            ICaseStatement element = LMBuilder.CreateCaseStatement(null, inputCaseSelector, l2ICase, null);
                            InputAccessMethodStatement.AddStatement(element);
                        }
                        if (bGenerateCodeVisibility)
                        {
                            IExpression visibilityCaseSelector = GetNthInputArgument(VisibilityAccessMethod, 0);
                            List<ICase> ICaseArray = new List<ICase>();
                            GenerateCaseListForGroupOffset(ICaseArray, ListGroupIdAndOffset, visibilityCaseSelector, visibilityAccessMethodSecondArgument);
                            ICaseStatement element2 = LMBuilder.CreateCaseStatement(null, visibilityCaseSelector, ICaseArray, null);
                            VisibilityAccessMethodStatement.AddStatement(element2);
                        }
                    }

                    IExpression HasInputAccessExpr = LMHelp.CreateVarExpr("HasInputAccess");

                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        HasInputAccessExpr = LMHelp.CreateVarExpr("HasInputAccessIntern");
                    }

                    bool bVal = true;
                    // Assigns TRUE to the method result. In HasInputAccess this lands after the
                    // offset case but before the group case, so TRUE remains the result whenever
                    // the group case assigns nothing.
                    IStatement HasInputAccessTrue = LMBuilder.CreateAssignmentStatement(null, HasInputAccessExpr, LMBuilder.CreateLiteralExpression(null, bVal));

                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        // Add loop var for loops
                        this._visuFb.GetMethod("HasInputAccess").DeclareVariable(VarInfo.Create(LOOP_VAR, "INT"));

                        // In multi-group mode the TRUE default belongs to HasInputAccessIntern.
                        // GenerateMoreThanOneGroupPerUserCode then appends its code to
                        // HasInputAccess, after the offset case.
                        InputAccessMethodStatement2.AddStatement(HasInputAccessTrue);
                        GenerateMoreThanOneGroupPerUserCode(InputAccessMethodStatement, "HasInputAccess" ,"HasInputAccessIntern");
                    }
                    else
                    {
                        InputAccessMethodStatement.AddStatement(HasInputAccessTrue);
                    }

                    // userMgmtDefinedExpr is the compile-time test for
                    // defined(Visu__VisualManager__GVL__3.__VisuUserMgmt_Exist). The group case
                    // statements are wrapped in it, so without user management only the TRUE
                    // default remains.
                    IExpression userMgmtExistExpr = LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("Visu__VisualManager__GVL__3"), LMHelp.CreateVarExpr("__VisuUserMgmt_Exist"));
                    var userMgmtDefinedExpr = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, userMgmtExistExpr));

                    if (bGenerateCodeInput)
                    {
                        List<ICase> l11ICase = new List<ICase>();
                        // The branches are built from all input group ids and both right lists,
                        // and the case switches on userGroupExpr. The case is placed in
                        // HasInputAccessIntern in multi-group mode, otherwise in HasInputAccess
                        // itself.
                        GenerateCaseListForHasInputAccess(ListAllInputAccessGroupIds, l11ICase, inputAccessMethodSecondArgument, HasInputAccessExpr, ListVisibilityAccess, ListInputAccess);
                        ICaseStatement element11 = LMBuilder.CreateCaseStatement(null, userGroupExpr, l11ICase, null);
                        ISequenceStatement2 inputCaseSequence = LMHelp.CreateSequenceStatement(new IStatement[] { element11 });

                        if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                        {
                            InputAccessMethodStatement2.AddStatement(LMBuilder.CreatePragmaIfStatement(null, userMgmtDefinedExpr, inputCaseSequence, null));
                        }
                        else
                        {
                            InputAccessMethodStatement.AddStatement(LMBuilder.CreatePragmaIfStatement(null, userMgmtDefinedExpr, inputCaseSequence, null));
                        }
                    }

                    IExpression HasVisibilityAccessExpr = LMHelp.CreateVarExpr("HasVisibilityAccess");

                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        HasVisibilityAccessExpr = LMHelp.CreateVarExpr("HasVisibilityAccessIntern");
                    }
                    bVal = true;
                    // Mirrors the input path. The TRUE default is added first; in multi-group mode
                    // it goes to HasVisibilityAccessIntern, and HasVisibilityAccess receives the
                    // generated multi-group code.
                    IStatement HasVisibilityAccessTrue = LMBuilder.CreateAssignmentStatement(null, HasVisibilityAccessExpr, LMBuilder.CreateLiteralExpression(null, bVal));

                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        // Add loop var for loops
                        this._visuFb.GetMethod("HasVisibilityAccess").DeclareVariable(VarInfo.Create(LOOP_VAR, "INT"));

                        VisibilityAccessMethodStatement2.AddStatement(HasVisibilityAccessTrue);
                        GenerateMoreThanOneGroupPerUserCode(VisibilityAccessMethodStatement, "HasVisibilityAccess", "HasVisibilityAccessIntern");
                    }
                    else
                    {
                        VisibilityAccessMethodStatement.AddStatement(HasVisibilityAccessTrue);
                    }

                    if (bGenerateCodeVisibility)
                    {
                        List<ICase> l20ICase = new List<ICase>();
                        // Unlike the input case, the visibility case generator receives only ids
                        // that came from visibility rights.
                        GenerateCaseListForHasVisibilityAccess(ListAllVisibilityAccessGroupIds, l20ICase, visibilityAccessMethodSecondArgument, HasVisibilityAccessExpr, ListVisibilityAccess, ListInputAccess);
                        ICaseStatement element20 = LMBuilder.CreateCaseStatement(null, userGroupExpr, l20ICase, null);
                        ISequenceStatement2 visibilityCaseSequence = LMHelp.CreateSequenceStatement(new IStatement[] { element20 });

                        if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                        {
                            VisibilityAccessMethodStatement2.AddStatement(LMBuilder.CreatePragmaIfStatement(null, LMHelp.Duplicate(userMgmtDefinedExpr), visibilityCaseSequence, null));
                        }
                        else
                        {
                        VisibilityAccessMethodStatement.AddStatement(LMBuilder.CreatePragmaIfStatement(null, LMHelp.Duplicate(userMgmtDefinedExpr), visibilityCaseSequence, null));
                        }

                    }
                }
                else
                {
                    // Reached when hotkey support was requested but no element has rights. The
                    // access methods are dropped, the Intern ones only under GE_V35_6, while
                    // GetLocalUsergroup may still be generated below.
                    this._visuFb.RemoveMethod("HasInputAccess");
                    this._visuFb.RemoveMethod("HasVisibilityAccess");

                    if (CompilerVersions.GE_V35_6)
                    {
                        this._visuFb.RemoveMethod("HasInputAccessIntern");
                        this._visuFb.RemoveMethod("HasVisibilityAccessIntern");
                    }
                }
                // GetLocalUsergroup is built whenever any group is known, from hotkeys or from
                // rights. It looks up the name of the global group id and returns the local id
                // stored under the same name.
                if (ListGroupIdAndName.Count > 0)
                {
                    //Einbau der Declaration der Methode GetLocalUsergroup()

                    //declare method:GetLocalUsergroup();                  
                    // returns local user group
                    //GetLocalUsergroup := <id of group 'None'>;
                    //stGlobalGroupName := g_VisuUserMgmt_inst.GetGroupNameFromID(dwUserGroupID);
                    //for (Fi = 0 TO n BY 1)
                    //{
                    //    IF(ArrayGroupName[Fi] = stGlobalGroupName)
                    //    {
                    //        GetLocalUsergroup := ArrayGroupId[Fi];
                    //        Exit;
                    //    }
                    //}
                    if (!bGenerateCode)
                    {
                        // _dwLocalUserGroup was only declared in the access-method branch. When
                        // that branch did not run, it is declared here, without the VarInOut
                        // setting.
                        this._visuFb.DeclareVariable(VarInfo.Create("_dwLocalUserGroup", "DWORD"));
                    }
                    
                    Method GetLocalUsergroupMethod = this._visuFb.GetMethod("GetLocalUsergroup");
                    System.Diagnostics.Debug.Assert(GetLocalUsergroupMethod != null, "GetLocalUserGroup != null");

                    ISequenceStatement GetLocalUsergroupStatement = GetLocalUsergroupMethod.AssureImplementation(LMBuilder);

                    // This first input argument is the global group id passed to
                    // GetGroupNameFromID.
                    IExpression GetLocalUsergroupFirstArgument = GetNthInputArgument(GetLocalUsergroupMethod, 0);

                    // For counter.
                    GetLocalUsergroupMethod.DeclareVariable(VarInfo.Create(LOOP_VAR, "INT"));

                    // LOOP_VAR2 is only needed by the nested loops of the multi-group code.
                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        // Add loop var for intern loops
                        GetLocalUsergroupMethod.DeclareVariable(VarInfo.Create(LOOP_VAR2, "INT"));
                    }
                    string strGroupNameArrayInit = string.Empty;
                    var strGroupIdArrayType = string.Empty;
                    // Builds two parallel array declarations from ListGroupIdAndName, so index k
                    // of ArrayGroupName and index k of ArrayGroupId describe the same group.
                    // Example: groups (0, "Admin") and (3, "None") give ARRAY [0..1] OF WSTRING
                    // initialised with ["Admin","None"], and ids [0,3].
                    strGroupNameArrayInit += "ARRAY [0.." + (ListGroupIdAndName.Count - 1) + "] OF WSTRING";
                    // Ids are BYTE in multi-group mode, matching the BYTE slots of
                    // _arrCurrentAdditionalLocalUserGroupIds they are copied into, and DWORD
                    // otherwise.
                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        strGroupIdArrayType += string.Format("ARRAY [0..{0}] OF BYTE", ListGroupIdAndName.Count - 1);
                    }
                    else
                    {
                        strGroupIdArrayType += string.Format("ARRAY [0..{0}] OF DWORD", ListGroupIdAndName.Count - 1);
                    }
                    var strGroupNameArrayValue = "[";
                    var strGroupIdArrayValue = "[";
                    // Every entry but the last gets a trailing comma. The last is appended after
                    // the loop, which needs a non-empty list; the enclosing Count check provides
                    // that.
                    for (int i = 0; i < ListGroupIdAndName.Count - 1; i++)
                    {
                        strGroupNameArrayValue += string.Format("\"{0}\",", ListGroupIdAndName[i].GroupName);
                        strGroupIdArrayValue += string.Format("{0},", ListGroupIdAndName[i].GroupId);
                    }
                    strGroupNameArrayValue += string.Format("\"{0}\"", ListGroupIdAndName[ListGroupIdAndName.Count - 1].GroupName);
                    strGroupNameArrayValue += "]";
                    strGroupIdArrayValue += string.Format("{0}", ListGroupIdAndName[ListGroupIdAndName.Count - 1].GroupId);
                    strGroupIdArrayValue += "]";

                    VarInfo arrayGroupName = VarInfo.Create("ArrayGroupName", strGroupNameArrayInit, strGroupNameArrayValue);
                    GetLocalUsergroupMethod.DeclareVariable(arrayGroupName);
                    IExpression arrayGroupNameAccessExpr = LMHelp.CreateVarExpr("ArrayGroupName");

                    VarInfo arrayGroupId = VarInfo.Create("ArrayGroupId", strGroupIdArrayType, strGroupIdArrayValue);
                    GetLocalUsergroupMethod.DeclareVariable(arrayGroupId);
                    IExpression arrayGroupIdAccessExpr = LMHelp.CreateVarExpr("ArrayGroupId");

                    IExpression assignGetLocalUsergroup = LMHelp.CreateVarExpr("GetLocalUsergroup");
                    // The first statement of the method sets the result to the None group id, or
                    // to -1 when no right was named "None". This value remains when no name
                    // matches or user management is absent.
                    IStatement assignGetLocalUsergroupNone = LMBuilder.CreateAssignmentStatement(null,
                        assignGetLocalUsergroup,        //left hand side
                        LMBuilder.CreateLiteralExpression(null, (long)iNoneGroupId)     //right hand side
                        );
                    GetLocalUsergroupStatement.AddStatement(assignGetLocalUsergroupNone);

                    //Anweisungen für if"Zweig der GetLocalUserGroup()-Methode erstellen:
                    ISequenceStatement2 ElseStatements = LMHelp.CreateSequenceStatement();

                    #region check if the corresponding user group outside of the visu exists
                    if (bIsRootVisu)
                    {
                        for (int i = 0; i < ListGroupIdAndName.Count; i++)
                        {
                            string sFBName = _visuFb.Name;
                            // Drops the last five characters of the function block name. A name
                            // shorter than five characters would make String.Remove throw
                            // ArgumentOutOfRangeException.
                            sFBName = sFBName.Remove(sFBName.Length - 5);
                            IStatement element5 = LMHelp.CreateMessageStatement(String.Format(CultureInfo.CurrentCulture, Strings.VisuUserMgmt_Error_Groupname, ListGroupIdAndName[i].GroupName, sFBName), Severity.Error, true);
                            string encodedGroupName = null;
                            var sb = new StringBuilder();
                            foreach (var ch in ListGroupIdAndName[i].GroupName)
                            {
                                // Turns the group name into part of an identifier. ASCII letters,
                                // digits and underscore are kept, any other char is replaced by
                                // its UTF-16 code written in decimal, and the result is
                                // lower-cased. Example: "Ops Team" becomes "Ops32Team", giving the
                                // symbol __VisuUserMgmt_ops32team.
                                if (   ('0' <= ch && ch <= '9')
                                    || ('A' <= ch && ch <= 'Z')
                                    || ('a' <= ch && ch <= 'z')
                                    ||  '_' == ch)
                                {
                                    sb.Append(ch);
                                }
                                else
                                {
                                    sb.Append(System.Convert.ToUInt16(ch));
                                }
                            }
                            encodedGroupName = sb.ToString();
                            IExpression element2_1 = LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("Visu__VisualManager__GVL__3"), LMHelp.CreateVarExpr(string.Format("__VisuUserMgmt_{0}",encodedGroupName.ToLowerInvariant())));
                            IExpression element12 = LMBuilder.CreatePragmaOperatorExpression(null, Operator.PragmaDefined, LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, element2_1)), null);
                            IStatement element17 = LMBuilder.CreatePragmaIfStatement(null, element12, LMHelp.CreateSequenceStatement(new IStatement[] { element5 }), null);
                            ElseStatements.AddStatement(element17);
                        }
                    }
                    #endregion

                    GetLocalUsergroupMethod.DeclareVariable(VarInfo.Create("stGlobalGroupName", "WSTRING"));
                    IExpression groupNameExpr = LMHelp.CreateVarExpr("stGlobalGroupName");
                    IExpression getGroupNameCallExpr;
                    if (CompilerVersions.GE_V35_5_20)
                    {
                        getGroupNameCallExpr = LMHelp.CreateFunctionCallExpression("Visu__VisualManager__GVL__3" + ".g_VisuUserMgmt_inst.GetGroupNameFromID", new IExpression[] { GetLocalUsergroupFirstArgument });
                    }
                    else
                    {
                        getGroupNameCallExpr = LMHelp.CreateFunctionCallExpression("Visu__VisualManager__GVL__2" + ".g_VisuUserMgmt_inst.GetGroupNameFromID", new IExpression[] { GetLocalUsergroupFirstArgument });
                    }
                    // The name of the global group is fetched once, and then compared against
                    // every local name in the loop.
                    IStatement assignGroupNameStatement = LMBuilder.CreateAssignmentStatement(null, groupNameExpr, getGroupNameCallExpr);
                    ElseStatements.AddStatement(assignGroupNameStatement);

                    // Forms IF ArrayGroupName[LOOP_VAR] = stGlobalGroupName THEN result :=
                    // ArrayGroupId[LOOP_VAR]; EXIT; END_IF. The first matching name wins, and EXIT
                    // ends the loop.
                    IExpression arrayGroupNameExpr = LMHelp.CreateVariableArrayAccess("ArrayGroupName", LOOP_VAR);
                    IExpression groupNameMatchesExpr = LMBuilder.CreateOperatorExpression(null, Operator.Equal, arrayGroupNameExpr, groupNameExpr);

                    IExpression arrayGroupIdExpr = LMHelp.CreateVariableArrayAccess("ArrayGroupId", LOOP_VAR);
                    IStatement assignGroupIdStatement = LMBuilder.CreateAssignmentStatement(null, assignGetLocalUsergroup, arrayGroupIdExpr);
                    IStatement exitStatement = LMBuilder.CreateExitStatement(null);
                    List<IStatement> stlist = new List<IStatement>();
                    stlist.Add(assignGroupIdStatement);
                    stlist.Add(exitStatement);
                    IStatement element3 = LMBuilder.CreateIfStatement(null, groupNameMatchesExpr, LMBuilder.CreateSequenceStatement(null, 
                        stlist
                    ));

                    //Aufbau der For - Schleife
                    ElseStatements.AddStatement(CreateRangeElementLoop(element3, 0, (ListGroupIdAndName.Count - 1)));

                    // Ab V35.SP6 gibt es die Möglichkeit für einen Benutzer in verschiedenen Gruppen enthalten sein zu können.
                    if (CompilerVersions.GE_V35_6 & bMoreThanOneGroupPerUserPossible)
                    {
                        // Code zur Ermittlung der zusätzlichen Benutzergruppen anlegen.
                        // _iCurrentAdditionalUserGroupCount := 0;
                        var iCurrentAdditionalUserGroupCount = LMHelp.CreateVarExpr("_iCurrentAdditionalUserGroupCount");
                        // Resets the local count to 0 on each call; it only becomes non-zero
                        // inside the guarded block below.
                        IStatement statementIiCurrentAdditionalUserGroupCount = LMBuilder.CreateAssignmentStatement(null,
                            iCurrentAdditionalUserGroupCount,
                            LMBuilder.CreateLiteralExpression(null, 0L)
                            );
                        ElseStatements.AddStatement(statementIiCurrentAdditionalUserGroupCount);

                        //    IF(GlobalData.CurrentAdditionalUserGroupCount > 0
                        //       AND GlobalData.CurrentAdditionalUserGroupCount < NumberOfConfiguredUserGroupsForUsermanagement)
                        //    THEN
                        //        FOR Fi := 0 TO ConfigurationCount-1 BY 1 DO
                        //            _arrCurrentAdditionalLocalUserGroupIds[Fi] := 0;
                        //        END_FOR;
                        //        FOR Fj := 0 TO GlobalData.CurrentAdditionalUserGroupCount BY 1 DO
                        //            stGlobalGroupName := g_VisuUserMgmt_inst.GetGroupNameFromID(GlobalData.CurrentAdditionalUserGroupIds[Fj]);
                        //            _iCurrentAdditionalUserGroupCount := NumberOfConfiguredUserGroupsForUsermanagement;
                        //            FOR Fi := 0 TO ConfigurationCount-1 BY 1 DO
                        //                IF(ArrayGroupName[Fi] = stGlobalGroupName)
                        //                THEN
                        //                    _arrCurrentAdditionalLocalUserGroupIds[Fj] := ArrayGroupId[Fi];
                        //                    EXIT;
                        //                END_IF;
                        //            END_FOR;
                        //        END_FOR;
                        //    END_IF;
                        {
                            //    GlobalData.CurrentAdditionalUserGroupCount
                            var leftExpr = LMBuilder.CreateCompoAccessExpression(null,
                                LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(_variables.ClientDataVar), "GlobalData"), LMHelp.CreateVarExpr("CurrentAdditionalUserGroupCount"));

                            // The block runs only when the client's additional group count is
                            // above 0 and below the number of known groups. Example: with 3
                            // groups, counts 1 and 2 run it, while 0, 3 or more skip it and leave
                            // the local array unchanged.
                            var listWhileExpr = new List<IExpression>();
                            //    GlobalData.CurrentAdditionalUserGroupCount > 0
                            listWhileExpr.Add(
                                LMBuilder.CreateOperatorExpression(null, Operator.Greater, this.DUP(leftExpr), LMHelp.Value_0_Literal));
                            //    GlobalData.CurrentAdditionalUserGroupCount < NumberOfConfiguredUserGroupsForUsermanagement
                            listWhileExpr.Add(
                                LMBuilder.CreateOperatorExpression(null, Operator.Smaller, this.DUP(leftExpr),
                                LMBuilder.CreateLiteralExpression(null, (long)ListGroupIdAndName.Count)
                                ));
                            var whileExpr = LMBuilder.CreateOperatorExpression(null, Operator.LogicalAnd,
                                listWhileExpr[0],
                                listWhileExpr[1]);
                            //
                            //    _arrCurrentAdditionalLocalUserGroupIds[Fi] := 0;
                            var whileStatements = new List<IStatement>();
                            {
                                // Before mapping, every slot of
                                // _arrCurrentAdditionalLocalUserGroupIds from 0 to group count
                                // minus one is set to 0.
                                var leftAssigneExpr = LMHelp.CreateVariableArrayAccess("_arrCurrentAdditionalLocalUserGroupIds", LOOP_VAR);
                                IStatement lefttAssignStatement = LMBuilder.CreateAssignmentStatement(null, leftAssigneExpr,
                                    LMBuilder.CreateLiteralExpression(null, 0L));
                                var forLoopStatement = CreateRangeElementLoop(lefttAssignStatement, 0, (ListGroupIdAndName.Count - 1));
                                whileStatements.Add(forLoopStatement);
                            }
                            //
                            //    CurrentAdditionalUserGroupIds[Fj]
                            var currentGroupId = LMBuilder.CreateIndexAccessExpression(null,
                                LMBuilder.CreateCompoAccessExpression(null,
                                    LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(_variables.ClientDataVar), "GlobalData"), LMHelp.CreateVarExpr("CurrentAdditionalUserGroupIds")),
                                LMBuilder.CreateVariableExpression(null, LOOP_VAR2)
                                );
                            //
                            //    stGlobalGroupName := GetGroupNameFromID(CurrentAdditionalUserGroupIds[Fj]);
                            var assignFunction = new List<IStatement>();
                            {
                                // The name of that additional group is looked up through the same
                                // GVL choice as the primary lookup, and overwrites
                                // stGlobalGroupName.
                                var methodnode = new List<IExpression>();
                                methodnode.Add(currentGroupId);
                                IExpression getNameFromIdFncExpr;
                                if (CompilerVersions.GE_V35_5_20)
                                {
                                    getNameFromIdFncExpr = LMHelp.CreateFunctionCallExpression("Visu__VisualManager__GVL__3" + ".g_VisuUserMgmt_inst.GetGroupNameFromID", methodnode.ToArray());
                                }
                                else
                                {
                                    getNameFromIdFncExpr = LMHelp.CreateFunctionCallExpression("Visu__VisualManager__GVL__2" + ".g_VisuUserMgmt_inst.GetGroupNameFromID", methodnode.ToArray());
                                }
                                assignFunction.Add(LMBuilder.CreateAssignmentStatement(null, groupNameExpr /*stGlobalGroupName*/, getNameFromIdFncExpr));
                            }
                            //
                            //    IF(ArrayGroupName[Fi] = stGlobalGroupName)
                            //    THEN
                            //        _arrCurrentAdditionalLocalUserGroupIds[Fj] := ArrayGroupId[Fi];
                            //        EXIT;
                            //    END_IF;
                            var secondIfExpr = LMBuilder.CreateOperatorExpression(null, Operator.Equal, arrayGroupNameExpr/*ArrayGroupName[Fi]*/, groupNameExpr/*stGlobalGroupName*/);
                            var assignLocalIdFromGroupId = new List<IStatement>();
                            {
                                //
                                //    _arrCurrentAdditionalLocalUserGroupIds[Fj] := ArrayGroupId[Fi];
                                var rightOfFirstAssignExpr = LMHelp.CreateVariableArrayAccess("_arrCurrentAdditionalLocalUserGroupIds", LOOP_VAR2);
                                var leftOfFirstAssignExpr = LMHelp.CreateVariableArrayAccess("ArrayGroupId", LOOP_VAR);
                                IStatement firstAssignStatement = LMBuilder.CreateAssignmentStatement(null, rightOfFirstAssignExpr,
                                    leftOfFirstAssignExpr);
                                assignLocalIdFromGroupId.Add(firstAssignStatement);
                            }
                            //    EXIT;
                            assignLocalIdFromGroupId.Add(LMBuilder.CreateExitStatement(null));
                            // The inner IF copies the local id of the group whose name matches
                            // into slot LOOP_VAR2. EXIT only leaves the inner name loop, so the
                            // outer loop goes on with the next additional group.
                            IStatement trueStatement = LMBuilder.CreateIfStatement(null, secondIfExpr, LMBuilder.CreateSequenceStatement(null, assignLocalIdFromGroupId));
                            //        _iCurrentAdditionalUserGroupCount := NumberOfConfiguredUserGroupsForUsermanagement;
                            assignFunction.Add(
                                LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("_iCurrentAdditionalUserGroupCount"), LMBuilder.CreateLiteralExpression(null, (long)ListGroupIdAndName.Count))
                            );
                            //    FOR Fi := 0 TO ConfigurationCount-1 BY 1 DO .... END_FOR;
                            var innerLoop = CreateRangeElementLoop(trueStatement, 0, (ListGroupIdAndName.Count - 1));
                            assignFunction.Add(innerLoop);

                            // The outer FOR runs LOOP_VAR2 from 0 up to and including
                            // CurrentAdditionalUserGroupCount, in steps of 1. Because the guard
                            // keeps that count below the group count, the highest index still fits
                            // the local array. With 3 groups and a count of 2, LOOP_VAR2 takes 0,
                            // 1 and 2 against ARRAY [0..2].
                            var forLoopExpr = LMBuilder.CreateAssignmentExpression(null, LMHelp.CreateVarExpr(LOOP_VAR2),
                                    LMBuilder.CreateLiteralExpression(null, 0L));
                            #region for loop with limitation (i.e. CurrentAdditionalUserGroupCount)
                            var forLoopStatement2 = LMBuilder.CreateForStatement(null, 
                                forLoopExpr, 
                                this.DUP(leftExpr), 
                                LMBuilder.CreateLiteralExpression(null, 1L), 
                                LMBuilder.CreateSequenceStatement(null, assignFunction)
                                );
                            #endregion
                            whileStatements.Add(forLoopStatement2);
                            //
                            //    IF(GlobalData.CurrentAdditionalUserGroupCount > 0
                            //       AND GlobalData.CurrentAdditionalUserGroupCount < NumberOfConfiguredUserGroupsForUsermanagement) .... END_IF;
                            var whileStatement = LMBuilder.CreateIfStatement(null, whileExpr
                                , LMBuilder.CreateSequenceStatement(null, 
                                    whileStatements
                                    )
                                );
                            // Appended after the primary lookup loop, so the primary result is
                            // already settled when the additional groups are mapped.
                            ElseStatements.AddStatement(whileStatement);
                        }
                    }

                    // A fresh expression for Visu__VisualManager__GVL__3.__VisuUserMgmt_Exist,
                    // since the earlier one only exists inside the access-method branch.
                    var VisuUserMgmtExists = LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("Visu__VisualManager__GVL__3"), LMHelp.CreateVarExpr("__VisuUserMgmt_Exist"));

                    #region Der IF-Block, nur wenn es die Benutzerverwaltung gibt
                    IExpression UmMacroExists = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, VisuUserMgmtExists));
                    IStatement element15 = LMBuilder.CreatePragmaIfStatement(null, LMHelp.Duplicate(UmMacroExists), ElseStatements, null);
                    GetLocalUsergroupStatement.AddStatement(element15);
                    #endregion

                    return;
                }
                else
                {
                    // Only reachable when hotkey support was requested with an empty group list
                    // and no element has rights.
                    this._visuFb.RemoveMethod("GetLocalUsergroup");
                    return;
                }
            }
            // Reached only when no element has rights and no hotkey support was requested. Each
            // method name is paired with a flag; the Intern methods' flag follows GE_V35_6, as in
            // the hotkey-only branch.
            RemoveUserMgmtLanguageModel(new Tuple<string, bool>("GetLocalUsergroup", true),
                                        new Tuple<string, bool>("HasInputAccess", true),
                                        new Tuple<string, bool>("HasVisibilityAccess", true),
                                        new Tuple<string, bool>("HasInputAccessIntern", CompilerVersions.GE_V35_6),
                                        new Tuple<string, bool>("HasVisibilityAccessIntern", CompilerVersions.GE_V35_6));

        }
    }
}
