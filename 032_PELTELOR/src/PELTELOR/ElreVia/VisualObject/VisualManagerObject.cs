/*
 * Builds the generated IEC code that a visualization manager adds to an application. It writes
 * declarations, POUs and global variable lists as raw language-model XML through the
 * LanguageModelMixture's XmlWriter. FillStandardLanguageModel drives the run: unless the target is
 * a TargetVisu Light, it emits target and web visu POUs, memory-manager initialization, three
 * global variable lists, hotkey tables and init/exit POUs, and calls CreateVisuUserManagementCode
 * along the way. That method resolves the local or remote user management through
 * GetLocalOrRemoteVisuUserManagement, emits its init snippet and optional dialog-opening
 * functions, and adds variables to the two DeclarationHelper instances it is handed. The caller
 * writes those helpers only after it returns, and most steps are gated by CompilerVersions or
 * VisualizationProfileVersions flags.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using System.Linq;

using PELTELOR.ElreVia.AlarmConfigObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Application;
using APObj = PELTELOR.ElreVia.Core.Application.Objects;
using Obj = PELTELOR.ElreVia.Core.Objects;
using Proj = PELTELOR.ElreVia.Core.Projects;
using Cmd = PELTELOR.ElreVia.Core.Commands;
using LM = PELTELOR.ElreVia.Core.LanguageModel;
using Lng = PELTELOR.ElreVia.Core.Languages;
using OLEConn = PELTELOR.ElreVia.Core.OLEConnector;
using ExtPrp = PELTELOR.ElreVia.Core.ExtendablePropertyPages;
using PELTELOR.ElreVia.Core.AcceleratorActions;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.BrowserView;
using PELTELOR.ElreVia.Editor;
using PELTELOR.ElreVia.EditorUtilities;
using PELTELOR.ElreVia.FilteredPropertyEditorControl;
using PELTELOR.ElreVia.Core.Messaging;
using PELTELOR.ElreVia.Core.ObjectManager;
using PELTELOR.ElreVia.Compression;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.VisOLECmdExecutor;
using PELTELOR.ElreVia.VisualObject.VisualEditor;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObjectUtilities;
using PELTELOR.ElreVia.RevisionControlSystemHooks;
using PELTELOR.ElreVia.BrowserResources;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.Properties;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.Hotkeys;
using PELTELOR.ElreVia.Core.SystemBaseObject;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.POUObject;

using VisualElems;
using ObjectInterfaces;
using IViewSettings = PELTELOR.ElreVia.VisualObject.IVisualManagerViewSettings2;
using PELTELOR.ElreVia.VisualObject.VarCache;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.UserManagement;
using PELTELOR.ElreVia.VersionCompatibilityManager;
using System.Linq.Expressions;
using PELTELOR.ElreVia.VersionCompatibilityManager.UI;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.TextualLanguageModel;
using PELTELOR.ElreVia.SimulationManagement;
using PELTELOR.ElreVia.VisualObject.Generated;
using PELTELOR.ElreVia.Core.LanguageModel.Visitor;
using PELTELOR.ElreVia.Utilities.SingleFileDataContainer;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.TextualLanguageModel.Declarations;
using PELTELOR.ElreVia.VisualObject.VisualElementType;
using PELTELOR.ElreVia.VisualObject.NgPropertyPages;
using PELTELOR.ElreVia.Core.CmpConfigurationInterfaces;
using PELTELOR.ElreVia.RepositoryElementsResolver;
using PELTELOR.ElreVia.UserManagement;
using PELTELOR.ElreVia.DataSourceObject;

namespace PELTELOR.ElreVia.VisualObject
{
    public partial class VisualManagerObject : GenericObject2, IVisualManagerObject10
    {
        private void CreateShowChangePasswordDialogFunction(LanguageModelMixture lmmixture, String stChangePasswordDialog, Guid guidChangePasswordDialog)
        {
            String stDecl = String.Format("{{implicit on}}FUNCTION __VisuShowChangePasswordDialog : BOOL{{implicit off}}\r\n" +
                "VAR_INPUT\r\n" +
                "	pClientData			: POINTER TO VisuElems.VisuStructClientData;\r\n" +
                "	itfVisualElement	: VisuElems.IVisualElement;\r\n" +
                "END_VAR\r\n" +
                "VAR\r\n" +
                "	itfDialogManager	: VisuElems.IDialogManager;\r\n" +
                "	itfDialog			: VisuElems.IVisualisationDialog;\r\n" +
                "	\r\n" +
                "	{{implicit on}}\r\n" +
                "	pChangePassword		: POINTER TO {0}__vis;\r\n" +
                "	{{implicit off}}\r\n" +
                "	\r\n" +
                "	itfDialogManagerSupportsCallingElement	: VisuElems.IDialogManagerSupportsCallingElement;\r\n" +
                "END_VAR\r\n"
                , stChangePasswordDialog);
            // The generated body returns early in this order. First, when the internal user
            // management is 0, it sets g_udiLastError directly, since there is no instance to call
            // SetLastError on. Next, when either user-management dialog is already open. Last,
            // when no user is logged in, meaning the first character of the current user name is
            // 0. Only when the dialog is found and the pointer query succeeds does it initialize
            // the provider, bind it by REF= to the dialog and to its GenInp, open the dialog
            // modally and set the open flag. OpenDialog4 is used when the manager supports the
            // calling-element interface and an element was passed; otherwise plain OpenDialog is
            // used.
            String stBody = "IF VisuUserManagement.g_VisuUserMgmtIntern = 0 THEN\r\n" +
                "	VisuUserManagement.g_udiLastError := VisuUserManagement.VUM_ErrorCodes.ERR_VUM_NO_USER_MANAGEMENT;\r\n" +
                "	RETURN;\r\n" +
                "END_IF\r\n" +
                "\r\n" +
                "IF VisuUserManagement.g_bVisuUserMgmtDialogOpen OR VisuUserManagement.g_bVisuChangePasswordDialogOpen THEN\r\n" +
                "	VisuUserManagement.g_VisuUserMgmtIntern.SetLastError(VisuUserManagement.VUM_ErrorCodes.ERR_VUM_ANOTHER_CLIENT_EDITS_UM); \r\n" +
                "	RETURN;\r\n" +
                "END_IF\r\n" +
                "\r\n" +
                "IF pClientData^.GlobalData.CurrentUserName[0] = 0 THEN\r\n" +
                "	VisuUserManagement.g_VisuUserMgmtIntern.SetLastError(VisuUserManagement.VUM_ErrorCodes.ERR_VUM_NO_USER_LOGGED_IN); \r\n" +
                "	RETURN;\r\n" +
                "END_IF\r\n" +
                "\r\n" +
                "{implicit on}\r\n" +
                "itfDialogManager := VisuElems.g_VisuManager.GetDialogManager();\r\n" +
                "itfDialog := itfDialogManager.GetDialog(VisuUserManagement.g_VisuUserMgmtChangePasswordDialogName);\r\n" +
                "IF itfDialog <> 0 THEN\r\n" +
                "	IF __QUERYPOINTER(itfDialog, pChangePassword) THEN\r\n" +
                "		VisuUserManagement.g_VisuChangePasswordProvider.Initialize(VisuUserManagement.g_VisuUserMgmtIntern, pClientData);\r\n" +
                "		VisuUserManagement.g_VisuChangePasswordProvider();\r\n" +
                "		pChangePassword^.changePasswordProvider REF= VisuUserManagement.g_VisuChangePasswordProvider;\r\n" +
                "		pChangePassword^.GenInp.changePasswordProvider REF= VisuUserManagement.g_VisuChangePasswordProvider;\r\n" +
                "		\r\n" +
                "		IF __QUERYINTERFACE(itfDialogManager, itfDialogManagerSupportsCallingElement) AND itfVisualElement <> 0 THEN\r\n" +
                "			itfDialogManagerSupportsCallingElement.OpenDialog4(\r\n" +
                "				itfDialog			:= itfDialog,\r\n" +
                "				pClient				:= pClientData,\r\n" +
                "				xModal				:= TRUE,\r\n" +
                "				pRect				:= 0,\r\n" +
                "				pOutputInfoList		:= 0,\r\n" +
                "				dwDialogFlags		:= VisuElems.Visu_InputFlags.None,\r\n" +
                "				itfVisualElement	:= itfVisualElement\r\n" +
                "			);\r\n" +
                "		ELSE\r\n" +
                "			itfDialogManager.OpenDialog(itfDialog, pClientData, TRUE, 0);\r\n" +
                "		END_IF\r\n" +
                "		\r\n" +
                "		VisuUserManagement.g_bVisuChangePasswordDialogOpen := TRUE;\r\n" +
                "	END_IF\r\n" +
                "END_IF\r\n" +
                "{implicit off}\r\n";
            // The POU is stored under the GUID from the view settings. This is the same GUID whose
            // language model CreateVisuUserManagementCode removes when no custom password dialog
            // is configured.
            WritePou(lmmixture.XmlWriter, guidChangePasswordDialog, "__VisuShowChangePasswordDialog", stDecl, stBody, null);
        }

        /// <summary>
        /// Uses the same pattern for __VisuShowChangeConfigDialog, which opens a user-chosen
        /// user-management dialog. stChangeConfigDialog supplies {0} in POINTER TO {0}__vis, and an
        /// extra pUserGroup local holds the current user's group.
        /// </summary>
        private void CreateShowChangeConfigDialogFunction(LanguageModelMixture lmmixture, String stChangeConfigDialog, Guid guidChangeConfigDialog)
        {
            String stDecl = String.Format("{{implicit on}}FUNCTION __VisuShowChangeConfigDialog : BOOL{{implicit off}}\r\n" +
                "VAR_INPUT\r\n" +
                "	pClientData			: POINTER TO VisuElems.VisuStructClientData;\r\n" +
                "	itfVisualElement	: VisuElems.IVisualElement;\r\n" +
                "END_VAR\r\n" +
                "VAR\r\n" +
                "	itfDialogManager	: VisuElems.IDialogManager;\r\n" +
                "	itfDialog			: VisuElems.IVisualisationDialog;\r\n" +
                "	\r\n" +
                "	{{implicit on}}\r\n" +
                "	pUserManagement		: POINTER TO {0}__vis;\r\n" +
                "	{{implicit off}}\r\n" +
                "\r\n" +
                "    pUserGroup			: POINTER TO VisuUserManagement.VUM_UserGroup;\r\n" +
                "	\r\n" +
                "	itfDialogManagerSupportsCallingElement	: VisuElems.IDialogManagerSupportsCallingElement;\r\n" +
                "END_VAR\r\n"
                , stChangeConfigDialog);
            // Instead of checking for a logged-in user, this body looks up the group by the
            // client's CurrentUserGroupID and requires USERGROUPFLAG_RIGHT_TO_CHANGE_USER in its
            // dwFlags. A missing group or a missing right sets the matching error and returns.
            // Unlike the password variant, OpenDialog4 is chosen whenever the calling-element
            // interface is supported, without testing itfVisualElement. Success sets
            // g_bVisuUserMgmtDialogOpen rather than the password flag.
            String stBody = "IF VisuUserManagement.g_VisuUserMgmtIntern = 0 THEN\r\n" +
                "	VisuUserManagement.g_udiLastError := VisuUserManagement.VUM_ErrorCodes.ERR_VUM_NO_USER_MANAGEMENT;\r\n" +
                "	RETURN;\r\n" +
                "END_IF\r\n" +
                "\r\n" +
                "IF VisuUserManagement.g_bVisuUserMgmtDialogOpen OR VisuUserManagement.g_bVisuChangePasswordDialogOpen THEN\r\n" +
                "	VisuUserManagement.g_VisuUserMgmtIntern.SetLastError(VisuUserManagement.VUM_ErrorCodes.ERR_VUM_ANOTHER_CLIENT_EDITS_UM); \r\n" +
                "	RETURN;\r\n" +
                "END_IF\r\n" +
                "\r\n" +
                "pUserGroup := VisuUserManagement.g_VisuUserMgmtIntern.GetGroupFromID(pClientData^.GlobalData.CurrentUserGroupID);\r\n" +
                "IF pUserGroup = 0 THEN\r\n" +
                "	VisuUserManagement.g_VisuUserMgmtIntern.SetLastError(VisuUserManagement.VUM_ErrorCodes.ERR_VUM_NO_VALID_USERGROUP_SET); \r\n" +
                "	RETURN;\r\n" +
                "END_IF\r\n" +
                "\r\n" +
                "IF (pUserGroup^.dwFlags AND VisuUserManagement.USERGROUPFLAG_RIGHT_TO_CHANGE_USER) = 0 THEN\r\n" +
                "	VisuUserManagement.g_VisuUserMgmtIntern.SetLastError(VisuUserManagement.VUM_ErrorCodes.ERR_VUM_NO_RIGHT_TO_CHANGE_USERS); \r\n" +
                "	RETURN;\r\n" +
                "END_IF\r\n" +
                "\r\n" +
                "{implicit on}\r\n" +
                "itfDialogManager := VisuElems.g_VisuManager.GetDialogManager();\r\n" +
                "itfDialog := itfDialogManager.GetDialog(VisuUserManagement.g_VisuUserMgmtUserManagementDialogName);\r\n" +
                "IF itfDialog <> 0 THEN\r\n" +
                "	IF __QUERYPOINTER(itfDialog, pUserManagement) THEN\r\n" +
                "		VisuUserManagement.g_VisuUserMgmtProvider.Initialize(VisuUserManagement.g_VisuUserMgmtIntern, pClientData);\r\n" +
                "		VisuUserManagement.g_VisuUserMgmtProvider();\r\n" +
                "		pUserManagement^.userManagementProvider REF= VisuUserManagement.g_VisuUserMgmtProvider;\r\n" +
                "		pUserManagement^.GenInp.userManagementProvider REF= VisuUserManagement.g_VisuUserMgmtProvider;\r\n" +
                "		\r\n" +
                "		IF __QUERYINTERFACE(itfDialogManager, itfDialogManagerSupportsCallingElement) THEN\r\n" +
                "			itfDialogManagerSupportsCallingElement.OpenDialog4(\r\n" +
                "				itfDialog			:= itfDialog,\r\n" +
                "				pClient				:= pClientData,\r\n" +
                "				xModal				:= TRUE,\r\n" +
                "				pRect				:= 0,\r\n" +
                "				pOutputInfoList		:= 0,\r\n" +
                "				dwDialogFlags		:= VisuElems.Visu_InputFlags.None,\r\n" +
                "				itfVisualElement	:= itfVisualElement\r\n" +
                "			);\r\n" +
                "		ELSE\r\n" +
                "			itfDialogManager.OpenDialog(itfDialog, pClientData, TRUE, 0);\r\n" +
                "		END_IF\r\n" +
                "		\r\n" +
                "		VisuUserManagement.g_bVisuUserMgmtDialogOpen := TRUE;\r\n" +
                "	END_IF\r\n" +
                "END_IF\r\n" +
                "{implicit off}\r\n";
            WritePou(lmmixture.XmlWriter, guidChangeConfigDialog, "__VisuShowChangeConfigDialog", stDecl, stBody, null);
        }

        /// <summary>
        /// Writes a global variable list named "VisuElems" with a single STRING variable
        /// CURRENTVISU, stored under _guidVisuGVL0_or_CURRENTVISU_SimulatingGVL and flagged
        /// LinkAlways.
        /// </summary>
        private void Add_CURRENTVISU_SimulatingGVL(LanguageModelMixture lmMix)
        {
            var helper = new DeclarationHelper(true);
            helper.AddVariable(LM.Operator.Assign, "STRING", "CURRENTVISU");
            
            TextualLanguageModelUtils.WriteGlobalVarList(lmMix.XmlWriter, _guidVisuGVL0_or_CURRENTVISU_SimulatingGVL, "VisuElems", helper, MessageGuidPragma, String.Empty, VisuSignatureFlag.LinkAlways);
        }

        /// <summary>
        /// True only when view settings exist, implement IVisualManagerViewSettings3 and have
        /// UseCurrentVisuGlobally set. Settings objects without that interface yield false.
        /// </summary>
        private bool IsCurrentVisuVariableActivated
        {
            get
            {
                bool result = false;
                if (_viewSettings != null)
                {
                    IVisualManagerViewSettings3 viewSettings3 = _viewSettings as IVisualManagerViewSettings3;
                    if (viewSettings3 != null)
                    {
                        result = viewSettings3.UseCurrentVisuGlobally;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Does nothing below compiler 3.5.2, and nothing when no user management resolves. With
        /// zero groups it only adds __VisuUserMgmt_Exist. normalVars and superGlobalVars are only
        /// filled here; the caller writes them, so it must call this before writing its lists.
        /// </summary>
        private void CreateVisuUserManagementCode(LanguageModelMixture lmmixture, ILibraryIdentifiers idents, DeclarationHelper normalVars, DeclarationHelper superGlobalVars, bool bIsVisualizationUsedInInternalMode)
        {
            if (!CompilerVersions.GE_V35_2)
                return;
            IVisuUserManagement localOrRemoteVisuUserManagement = GetLocalOrRemoteVisuUserManagement();
            if (localOrRemoteVisuUserManagement != null)
            {
                if (localOrRemoteVisuUserManagement.GetNumberofGroups() > 0)
                {
                    var visualManagerViewSettings = _viewSettings as VisualManagerViewSettings;
                    if (CompilerVersions.GE_V35_7 && visualManagerViewSettings != null)
                    {
                        // A custom change-password function is generated only when three things
                        // hold: a dialog name is set, it differs from the library default
                        // VisuUserManagement.VUM_ChangePassword, and a GUID is assigned. Otherwise
                        // the language model stored under that GUID is removed, so going back to
                        // the default dialog drops a previously generated function.
                        if (!String.IsNullOrEmpty(visualManagerViewSettings.ChangePasswordDialog) &&
                            visualManagerViewSettings.ChangePasswordDialog != "VisuUserManagement.VUM_ChangePassword" &&
                            visualManagerViewSettings.GuidShowChangePasswordDialogFunction != Guid.Empty)
                        {
                            CreateShowChangePasswordDialogFunction(lmmixture,
                                                                   visualManagerViewSettings.ChangePasswordDialog,
                                                                   visualManagerViewSettings.GuidShowChangePasswordDialogFunction);
                        }
                        else
                        {
                            LanguageModelUtils.RemoveLanguageModelOfObject(APEnvironment.Engine.Projects.PrimaryProject.Handle,
                                                                           visualManagerViewSettings.GuidShowChangePasswordDialogFunction);
                        }
                        // Applies the same rule to the configuration dialog, compared with the
                        // default VisuUserManagement.VUM_UserManagement.
                        if (!String.IsNullOrEmpty(visualManagerViewSettings.ChangeConfigDialog) &&
                            visualManagerViewSettings.ChangeConfigDialog != "VisuUserManagement.VUM_UserManagement" &&
                            visualManagerViewSettings.GuidShowChangeConfigDialogFunction != Guid.Empty)
                        {
                            CreateShowChangeConfigDialogFunction(lmmixture,
                                                                 visualManagerViewSettings.ChangeConfigDialog,
                                                                 visualManagerViewSettings.GuidShowChangeConfigDialogFunction);
                        }
                        else
                        {
                            LanguageModelUtils.RemoveLanguageModelOfObject(APEnvironment.Engine.Projects.PrimaryProject.Handle,
                                                                           visualManagerViewSettings.GuidShowChangeConfigDialogFunction);
                        }
                    }
                    String stStartPou = "__VisuUserMgmt_Init";
                    String stDummyVariableName = String.Empty;
                    bool bApplyLoninRestrictions = false;
                    // -1 means the setting was not read. These defaults and the empty dummy name
                    // reach the snippet generator unchanged when the profile or compiler is older
                    // than 3.5.10, or when the user management does not implement
                    // IVisuUserManagement3.
                    int iMaxNumberOfAutenthicationAttempts = -1;
                    int iUserLockout = -1;
                    if (VisualizationProfileVersions.GE_V35_10 && 
                        CompilerVersions.GE_V35_10 &&
                        localOrRemoteVisuUserManagement is IVisuUserManagement3)
                    {
                        // The values are read from localOrRemoteVisuUserManagement, which passed
                        // the IVisuUserManagement3 check.
                        bApplyLoninRestrictions = ((IVisuUserManagement3)localOrRemoteVisuUserManagement).ApplyLoginRestrictions;
                        iMaxNumberOfAutenthicationAttempts = ((IVisuUserManagement3)localOrRemoteVisuUserManagement).MaxNumberOfAutenthicationAttempts;
                        iUserLockout = ((IVisuUserManagement3)localOrRemoteVisuUserManagement).UserLockout;
                        
                        // Packs the three settings into one decimal number: the restriction flag
                        // in the ones place, the attempts times 10 and the lockout times 1000.
                        // Example: restrictions on, 3 attempts and lockout 5 give 1 + 30 + 5000 =
                        // 5031, so the name is s_dummyVar_5031. If either value is still -1, the
                        // name stays empty.
                        if (iMaxNumberOfAutenthicationAttempts != -1 && iUserLockout != -1)
                        {
                            //create "stDummyVariableName" from information
                            int loginSettingsCode = Convert.ToInt32(bApplyLoninRestrictions);
                            loginSettingsCode += iMaxNumberOfAutenthicationAttempts * 10;
                            loginSettingsCode += iUserLockout * 1000;

                            stDummyVariableName = String.Format("s_dummyVar_{0}", loginSettingsCode);
                        }
                    }
                    // The snippet defines the POU named by stStartPou (__VisuUserMgmt_Init) from
                    // the groups, the local or remote choice and path, the internal-mode flag, the
                    // view settings, the login restrictions and the dummy name. normalVars then
                    // declares an instance of it below as g_VisuUserMgmt_Init.
                    lmmixture.XmlWriter.WriteRaw(VisuUserMgmtHelper.GenerateLanguageModelSnippet(CreateVisuUserMgmtPou(),
                                                                                                 stStartPou,
                                                                                                 localOrRemoteVisuUserManagement.GetNumberofGroups(),
                                                                                                 localOrRemoteVisuUserManagement.GetGroups(),
                                                                                                 UseLocalUserMgmt, RemoteUserMgmtPath,
                                                                                                 bIsVisualizationUsedInInternalMode,
                                                                                                 visualManagerViewSettings,
                                                                                                 bApplyLoninRestrictions,
                                                                                                 iMaxNumberOfAutenthicationAttempts,
                                                                                                 iUserLockout,
                                                                                                 stDummyVariableName));
                    // The cyclic-call instance is declared only outside internal mode. The call in
                    // FillStandardLanguageModel passes false, so there it is declared.
                    if (!bIsVisualizationUsedInInternalMode)
                    {
                        normalVars.AddVariable(LM.Operator.Assign, "VisuUserManagement.VisuUserMgmtCyclicCall", "g_VisuUserMgmtCyclicCall");
                    }
                    if (CompilerVersions.GE_V35_5_20)
                    {
                        if (UseLocalUserMgmt)
                        {
                            superGlobalVars.AddVariable(LM.Operator.Assign, "VisuUserManagement.VisuUserMgmt", "g_VisuUserMgmt_Inst");
                        }
                        else
                        {
                            superGlobalVars.AddVariable(LM.Operator.Assign, "VisuUserManagement.VisuUserMgmtProxy", "g_VisuUserMgmt_Inst");
                        }
                    }
                    else
                    {
                        if (UseLocalUserMgmt)
                        {
                            normalVars.AddVariable(LM.Operator.Assign, "VisuUserManagement.VisuUserMgmt", "g_VisuUserMgmt_Inst");
                        }
                        else
                        {
                            normalVars.AddVariable(LM.Operator.Assign, "VisuUserManagement.VisuUserMgmtProxy", "g_VisuUserMgmt_Inst");
                        }
                    }
                    normalVars.AddVariable(LM.Operator.Assign, stStartPou, "g_VisuUserMgmt_Init");

                    //Add VisuUserMgmt Group Flags as global Variables, so we can get Rights of a user from watch window
                    IVisuGroup[] Groups = localOrRemoteVisuUserManagement.GetGroups().GetAll();
                    for (int i = 0; i < Groups.Length; i++)
                    {
                        // Turns each trimmed group name into an identifier. ASCII letters, digits
                        // and underscore are kept, and every other character is replaced by its
                        // decimal UTF-16 code. Example: "Admin 1" becomes "Admin321", then the
                        // BOOL constant __VisuUserMgmt_admin321 set to TRUE. Names that differ
                        // only in letter case map to the same lower-cased variable name.
                        String s_VisuUserMgmtGroupName = Groups[i].Name.Trim();
                        String s_NormalizedUmGroupName;
                        StringBuilder sb_NumStrings = new StringBuilder();
                        foreach (Char mychar in s_VisuUserMgmtGroupName)
                        {
                            if ((mychar >= '0' && mychar <= '9') || (mychar >= 'A' && mychar <= 'Z') || (mychar >= 'a' && mychar <= 'z') || (mychar == '_'))
                            {
                                sb_NumStrings.Append(mychar);
                            }
                            else
                            {
                                sb_NumStrings.Append(Convert.ToUInt16(mychar));
                            }
                        }
                        s_NormalizedUmGroupName = sb_NumStrings.ToString();

                        string strAppName = String.Format("__VisuUserMgmt_{0}", s_NormalizedUmGroupName.ToLowerInvariant());
                        superGlobalVars.AddVariable(LM.Operator.Assign, "BOOL", strAppName, "TRUE", true);
                    }
                    
                    // The language-group-names flag and the group-count constant list are only
                    // added outside internal mode.
                    if (!bIsVisualizationUsedInInternalMode)
                    {
                        superGlobalVars.AddVariable(LM.Operator.Assign, "BOOL", "__VisuUserMgmt_FillLanguageGroupNames");

                        //language variables
                        if (Groups.Length > 11 && CompilerVersions.GE_V35_10)
                        {
                            bool bConstantsInElementFiles = false;
                            IMetaObject visuManagerObj = null;
                            try
                            {
                                // Reads the build property of this object's parent. If its
                                // compiler defines contain VUM_NO_SUPER_GLOBAL_VUM_CONSTANTS, the
                                // separate constant list is skipped. Any exception while reading
                                // is swallowed and leaves the flag false, so the list is still
                                // generated.
                                visuManagerObj = ((IObjectManager)APEnvironment.ObjectMgr).GetObjectToRead(_metaObject.ProjectHandle, _metaObject.ParentObjectGuid);
                                if (visuManagerObj != null)
                                {
                                    IBuildProperty prop = (visuManagerObj.GetProperty(APEnvironment.BuildPropertyTypeGuid)) as IBuildProperty;
                                    if (prop != null && prop.CompilerDefines.Contains("VUM_NO_SUPER_GLOBAL_VUM_CONSTANTS"))
                                        bConstantsInElementFiles = true;
                                }
                            }
                            catch (Exception)
                            {
                                //visu manager probably can't be read
                            }

                            if (!bConstantsInElementFiles)
                            {
                                //add constants to have size of VisuUserMgmt Groups data type minimum 12*4*20 Bytes (define's now) = 960 Byte
                                Guid VUMConstantsGUID = GuidHelper.CreateNameBasedGuid(VisualManagerObject.MyPluginGuid, _metaObject.ObjectGuid, "VUM_Constants", GuidHelper.UUIDVersion.NameBasedGuidVersion5);

                                DeclarationHelper VisuUserConstant = new DeclarationHelper(true);

                                // VISU_VUM_MAX_GROUPS_PER_USER is set to the actual group count
                                // (15 groups give 15). It is written as a super-global list named
                                // VUM_Constants that is checked even though it is super-global.
                                VisuUserConstant.AddVariable(LM.Operator.Assign, "INT", "VISU_VUM_MAX_GROUPS_PER_USER", String.Format("{0}", Groups.Length), true);

                                TextualLanguageModelUtils.WriteGlobalVarList(lmmixture.XmlWriter, VUMConstantsGUID, "VUM_Constants", VisuUserConstant, MessageGuidPragma, String.Empty, VisuSignatureFlag.LinkAlways | VisuSignatureFlag.SuperGlobal | VisuSignatureFlag.CheckEvenIfSuperGlobal);
                            }
                        }
                    }
                }
                // Added whenever a user management resolves, including one with zero groups.
                superGlobalVars.AddVariable(LM.Operator.Assign, "BOOL", "__VisuUserMgmt_Exist", "TRUE", true);
            }
        }

        /// <summary>
        /// Returns null below compiler 3.5.2, or when local management is selected but
        /// _VisuUserMgmt is null. A remote path has the form Device.Application: the first segment
        /// finds the device in the primary project, the second finds the application below it, and
        /// then that application's visualization manager is looked up. The result is null if any
        /// step finds nothing or the manager does not implement IVisualManagerObject5. When remote
        /// is selected but the path is null or empty, the else branch returns the local
        /// _VisuUserMgmt instead.
        /// </summary>
        private IVisuUserManagement GetLocalOrRemoteVisuUserManagement()
        {
            if (CompilerVersions.GE_V35_2 && (_VisuUserMgmt != null || !UseLocalUserMgmt))
            {
                IVisuUserManagement LocalOrRemoteVisuUMGMT = null;
                if (!UseLocalUserMgmt && RemoteUserMgmtPath != null && RemoteUserMgmtPath.Length > 0)
                {
                    string[] astrPath = RemoteUserMgmtPath.Split(new char[] { '.' });
                    int iProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
                    IMetaObjectStub deviceStub = Utilities.FindDeviceObject(astrPath[0], iProjectHandle);
                    if (deviceStub != null)
                    {
                        IMetaObjectStub applicationStub = Utilities.FindApplicationObject(deviceStub, astrPath[1]);
                        if (applicationStub != null)
                        {
                            IVisualManagerObject remoteVisuManagerObject = Utilities.FindAccordingVisualManager(applicationStub.ProjectHandle, applicationStub.ObjectGuid);
                            if (remoteVisuManagerObject is IVisualManagerObject5)
                            {
                                LocalOrRemoteVisuUMGMT = ((IVisualManagerObject5)remoteVisuManagerObject).VisuUserMgmt;
                            }
                        }
                    }
                }
                else
                    LocalOrRemoteVisuUMGMT = _VisuUserMgmt;

                return LocalOrRemoteVisuUMGMT;
            }
            return null;
        }

        /// <summary>
        /// idents supplies the library type and instance names used in the declarations. It is
        /// asserted non-null in debug builds only.
        /// </summary>
        private void FillStandardLanguageModel(LanguageModelMixture lmmixture, ILibraryIdentifiers idents)
        {
            Debug.Assert(idents != null, "idents != null");

            // Test for TargetVisu Light
            var targetVisuLightHelper = new TargetVisuLight(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            // For a TargetVisu Light, only a dedicated visu program built from the image pools and
            // text lists is generated. The method then returns, so none of the lists, user
            // management or hotkey code below is produced.
            if (targetVisuLightHelper.IsTargetVisuLight())
            {
                var imageAndTextlists = this.GetAllImagePoolsAndTextLists();
                TargetVisuLightHelper.GenerateVisuPrgForTargetVisuLight(MessageGuidPragma, lmmixture.LMHelp, _metaObject, imageAndTextlists, false);

                return;
            }

            ClientsCollection clients = new ClientsCollection(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            ICollection<TargetVisuClientInfo> vtargetvisus = clients.GetTargetVisus();

            // Info if the visu is used with user management and if the visu should go back to 
            // the start visu if the user logs out.
            bool visuUserMgmtAndBackToStartVisuAtLogout = false;
            IVisuUserManagement visuUserMgmt = GetLocalOrRemoteVisuUserManagement();
            // True only when a user management resolves, has at least one group and has
            // ChangeToStartVisuAtLogout set.
            if (visuUserMgmt != null && visuUserMgmt.GetNumberofGroups() > 0 && visuUserMgmt != null &&
                ((IVisuUserManagement2)visuUserMgmt).ChangeToStartVisuAtLogout)
            {
                visuUserMgmtAndBackToStartVisuAtLogout = true;
            }

            // remotevisu call
            HMIClientInfo remoteClientInfo = clients.GetRemoteTargetVisu();

            // The webvisu start page and the SSL flag are only queried when a webvisu client
            // exists. Otherwise an empty string and false are passed to
            // GenerateTargetAndWebVisuPous.
            bool containsWebVisu = false;
            bool isSSL = false;
            String htmStart = String.Empty;
            containsWebVisu = clients.ContainsWebvisu;
            if (containsWebVisu)
            {
                htmStart = clients.GetWebVisuStartHtm(out isSSL);
            }

            GenerateTargetAndWebVisuPous(lmmixture, vtargetvisus, containsWebVisu, idents, visuUserMgmtAndBackToStartVisuAtLogout, remoteClientInfo, htmStart, isSSL);

            // The memory-manager init POU is named after this manager's POU name, as
            // __VisuMemory_Init_ followed by GetPOUName(). Its snippet is sized by
            // MemoryBufferSize from the view settings, and it is instantiated below as
            // g_LinMemManInit in list 1.
            String stStartPou = "__VisuMemory_Init_" + GetPOUName();
            lmmixture.XmlWriter.WriteRaw(VisuMemManHelper.GenerateLanguageModelSnippet(CreateMemManInitPou(), stStartPou, _viewSettings.MemoryBufferSize, idents));

            // Compilers older than 3.5.7 also get the code from the obsolete generation path.
            if (CompilerVersions.LT_V35_7)
            {
                FillBothStandardAndBeforeCompile_Obsolete(lmmixture, idents);
            }

            DeclarationHelper normalVars = new DeclarationHelper(true);
            normalVars.AddVariable(LM.Operator.Assign, idents.VisuGlobalDynamicTextTranslator, idents.DynamicTextTranslatorInstDecl);
            // The linear memory manager instance is only declared for visualization profiles older
            // than 3.5.12.
            if (!VisualizationProfileVersions.GE_V35_12)
            {
                normalVars.AddVariable(LM.Operator.Assign, idents.LinearMemoryManager, "g_LinearMemMan");
            }
            normalVars.AddVariable(LM.Operator.Assign, stStartPou, "g_LinMemManInit");

            if (CompilerVersions.GE_V35_7)
            {
                DeclareStyleInstances(lmmixture, normalVars, idents);
            }

            // The initialization callback instance and its generated code are only emitted from
            // compiler 3.5.10, and only when initialization code is present.
            if (CompilerVersions.GE_V35_10 && !String.IsNullOrEmpty(_stVisuInitializationCode))
            {
                var creator = new VisualizationStartupCallbackGenerator(this, idents);
                normalVars.AddVariable(LM.Operator.Assign, "Visu__VisualManager__VisualizationInitialization_Callback", "g_InitializationCallback");
                lmmixture.XmlWriter.WriteRaw(creator.GenerateCode());
            }

            // List 1 is written here, so every normalVars addition has to happen above this call;
            // anything added later is not written.
            TextualLanguageModelUtils.WriteGlobalVarList(lmmixture.XmlWriter, _guidVisuGVL1, "Visu__VisualManager__GVL__1", normalVars,
                                      MessageGuidPragma, String.Empty, VisuSignatureFlag.LinkAlways);

            String stStartUpPOU = "__StartVisu_Init_" + GetPOUName();
            String stDefInpVar = "VisualManager__DefInp";
            DeclarationHelper superGlobals = new DeclarationHelper(true);
            // The start-visu instance is declared when exactly one target visu client exists, or
            // for compilers older than 3.3. From 3.3 on, zero or several target visus leave it
            // out.
            if (vtargetvisus.Count == 1 || CompilerVersions.LT_V33)
            {
                superGlobals.AddVariable(LM.Operator.Assign, stStartUpPOU, "g_VisuManagerStartVisu2");
            }

            // The default key handler instance exists only from 3.3.1 with at least one configured
            // hotkey. This matches the branch below that writes the POU for the same stDefInpVar
            // name.
            if (CompilerVersions.GE_V33_1_0 && _hotkeys.ConfiguredHotkeys.Count > 0)
            {
                superGlobals.AddVariable(LM.Operator.Assign, Common.GetVisuInputFbName(stDefInpVar), "g_VisuManagerDefaultKeyHandler");
            }

            if (CompilerVersions.GE_V34)
            {
                if (_instantiationStorage != null)
                {
                    // The instantiation storage checksum becomes a LINT constant initialized with
                    // its decimal string.
                    superGlobals.AddVariable(LM.Operator.Assign, "LINT", "__VisualManagerInstantiationStorageChecksum", _instantiationStorage.CalculateChecksum().ToString(), true);
                }
            }

            if (CompilerVersions.GE_V35_6_20)
            {
                AddWebvisuChecksums(superGlobals);
            }

            if (CompilerVersions.GE_V35_8 && _FontDownloadConfig != null)
            {
                // The variable name carries the integer value of the font download setting: a
                // setting value of 2 gives g__SpecialFontDownload__2.
                superGlobals.AddVariable(LM.Operator.Assign, "BOOL", String.Format("g__SpecialFontDownload__{0}", (int)_FontDownloadConfig.FontDownloadSetting));
            }

            DeclarationHelper superGlobalsScalable = new DeclarationHelper(true);
            // Argument order matters. superGlobals is passed as the method's normalVars and
            // superGlobalsScalable as its superGlobalVars, so the "normal" user-management
            // variables end up in list 2 and the super-global ones in list 3.
            CreateVisuUserManagementCode(lmmixture, idents, superGlobals, superGlobalsScalable, false);
            DeclareImageHelpVars(superGlobalsScalable, clients.ContainsTargetvisu);

            if (CompilerVersions.GE_V35_6 && _viewSettings is IVisualManagerViewSettings4 && TransferFilesToPlc)
                superGlobalsScalable.AddVariable(LM.Operator.Assign, "BOOL", "g_bTransferFilesToPlc");

            if (CompilerVersions.GE_V35_8 && _ViewSettings.UseStandardKeyboardHandling)
                superGlobalsScalable.AddVariable(LM.Operator.Assign, "BOOL", "g_bUseStandardKeyboardHandling");

            // List 3 is written as super-global only from compiler 3.5.2. Below that, entries
            // added to superGlobalsScalable, such as those from DeclareImageHelpVars, are not
            // written.
            if (CompilerVersions.GE_V35_2)
            {
                TextualLanguageModelUtils.WriteGlobalVarList(lmmixture.XmlWriter, _guidVisuGVL3, "Visu__VisualManager__GVL__3", superGlobalsScalable, MessageGuidPragma, String.Empty,
                    VisuSignatureFlag.LinkAlways | VisuSignatureFlag.SuperGlobal | VisuSignatureFlag.CheckEvenIfSuperGlobal);
            }
            // List 2 is written after the user-management and checksum additions above. It passes
            // "55000" where the other lists pass String.Empty.
            TextualLanguageModelUtils.WriteGlobalVarList(lmmixture.XmlWriter, _guidVisuGVL2, "Visu__VisualManager__GVL__2", superGlobals, MessageGuidPragma, "55000", VisuSignatureFlag.LinkAlways);

            CreateSuperGlobalCommonGVL(lmmixture);

            // The init and exit POUs are generated from the same client collection once all lists
            // exist.
            CreateInitExitPous(lmmixture, idents, clients);

            if (CompilerVersions.GE_V33_1_0)
            {
                // From 3.3.1 a key-mapping list is built from the target's available hotkeys, with
                // no signature flags. The default hotkey POU is written when hotkeys are
                // configured. Otherwise the language model of its FB description is removed, so no
                // earlier handler remains.
                IAvailableHotkeysProvider provider = TargetProperties.AvailableHotkeys;
                TextualLanguageModelUtils.WriteGlobalVarList(
                    lmmixture.XmlWriter,
                    _guidVisuKeymappingGVL,
                    "KEYMAP52CCF8F172854",
                    HotkeysMappingTable.GetMappingTableDeclaration(provider),
                    MessageGuidPragma,
                    String.Empty,
                    VisuSignatureFlag.None
                );

                if (_hotkeys.ConfiguredHotkeys.Count > 0)
                {
                    WriteDefaultHotkeysPou(lmmixture.XmlWriter, stDefInpVar, _fbDescDefaultInputHandler, idents);
                }
                else
                {
                    LanguageModelUtils.RemoveLanguageModelOfFbDesc(_fbDescDefaultInputHandler, _metaObject.ProjectHandle);
                }
            }
        }
    }

}
