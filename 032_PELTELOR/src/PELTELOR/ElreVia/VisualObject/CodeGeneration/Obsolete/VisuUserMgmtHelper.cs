namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    using System;
    using System.Text;
    using System.Xml;
    using System.IO;

    using PELTELOR.ElreVia.Core.LanguageModel;
    using PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition;
    using PELTELOR.ElreVia.Compression.Checksums;
    using PELTELOR.ElreVia.UserManagement;

    internal class VisuUserMgmtHelper
	{
		public static string GenerateLanguageModelSnippet(GenericFbDescription fbDesc, string stPouName, int iCountGroups, IVisuGroupList Groups, bool bLocalUserMgmt, 
			string stRemotePath, bool bIsVisualizationUsedInInternalMode, VisualManagerViewSettings viewSettings, bool bAddCodeForLoginRestriction, int iMaxAttempts, 
			int iLockout, string NameDummyVar)
		{
			// Overwrites the caller's description name with stPouName.
			fbDesc.FbName = stPouName;
			FbHelper fb = new FbHelper(stPouName, true);

			#region Declaration
			// Upper bounds are iCountGroups - 1: with 3 groups both arrays are declared as
			// ARRAY[0..2].
			fb.Declaration.AddVariable(Operator.Var, string.Format("ARRAY[0..{0}] OF VisuUserManagement.VUM_UserGroup", iCountGroups - 1), 
				"UserGroups");
			fb.Declaration.AddVariable(Operator.Var, string.Format("ARRAY[0..{0}] OF DWORD", iCountGroups - 1), "UserGroupsTextIds");

			if (NameDummyVar != string.Empty)
			{
				fb.Declaration.AddVariable(Operator.VarInOut, "BOOL", NameDummyVar);
			}

			// Runs before the CRC-named variable is declared further down, so that variable is not
			// part of this loop.
			foreach (VarInfo var in fb.Declaration.GetLocalVars())
			{
				var.AddAttribute(CompileAttributes.ATTRIBUTE_NO_COPY);
			}
			#endregion

			#region FB_Init
			MethodHelper metInit = new MethodHelper("FB_Init", "BOOL");
			metInit.Declaration.AddVariable(Operator.VarInConst, "BOOL", "bInitRetains");
			metInit.Declaration.AddVariable(Operator.VarInConst, "BOOL", "bInCopyCode");
            StatementList st = new StatementList();

		    string sGroupInit = string.Empty;
		    string sRightToChangeGroups = string.Empty;
		    StringBuilder sRightToChangeGroupBuilder = new StringBuilder();
		    // Running array index for the generated statements. It advances once per group, so
		    // Groups must not yield more entries than iCountGroups, or the indices pass the
		    // declared upper bound.
		    int len = 0;

		    foreach (IVisuGroup group in Groups)
			{
                if (CompilerVersions.GE_V35_12)
                {
                    // The fields are appended without separators into one string whose CRC later
                    // names a dummy declaration, so changing any of them changes the FB interface.
                    sRightToChangeGroupBuilder.Append(group.Id);
                    sRightToChangeGroupBuilder.Append(group.Name);
                    sRightToChangeGroupBuilder.Append(group.AutoLogOff);
                    sRightToChangeGroupBuilder.Append(group.LogOffTimeValue);
                    sRightToChangeGroupBuilder.Append(group.LogOffTimeUnit);
                    sRightToChangeGroupBuilder.Append(group.RightToChangeUser);
                }

				// The four cases differ only in the TIME literal suffix. A group with Id 5, Name
				// Admin, AutoLogOff true, value 10 and unit minute at index 0 yields dwID := 5,
				// wstGroupName := "Admin", xAutoLogout := True and tAutoLogout := T#10M. dwFlags
				// is reset to 0 and then ORed with the right-to-change-user flag only when that
				// right is set; otherwise {5} leaves an empty line.
				switch (group.LogOffTimeUnit)
				{
					case TimeUnit.millisecond:
						sGroupInit = string.Format("UserGroups[{0}].dwID := {1};\r\n" +
                            "UserGroups[{0}].wstGroupName := {2};\r\n" +
                            "UserGroups[{0}].xAutoLogout := {3};\r\n" +
                            "UserGroups[{0}].tAutoLogout := T#{4}MS;\r\n" +
                            "UserGroups[{0}].dwFlags := 0;\r\n" +
					        "{5}\r\n" +
							"UserGroupsTextIds[{0}] := {6};",
							len, group.Id, "\"" + group.Name + "\"", group.AutoLogOff, group.LogOffTimeValue,
							group.RightToChangeUser ? string.Format("UserGroups[{0}].dwFlags := UserGroups[{0}].dwFlags OR VisuUserManagement.VUM_GVL_Constant.USERGROUPFLAG_RIGHT_TO_CHANGE_USER;", len) : "",
							group.GroupNameIndex);
						break;
					case TimeUnit.second:
						sGroupInit = string.Format("UserGroups[{0}].dwID := {1};\r\n" +
                            "UserGroups[{0}].wstGroupName := {2};\r\n" +
                            "UserGroups[{0}].xAutoLogout := {3};\r\n" +
                            "UserGroups[{0}].tAutoLogout := T#{4}S;\r\n" +
                            "UserGroups[{0}].dwFlags := 0;\r\n" +
                            "{5}\r\n" +
						    "UserGroupsTextIds[{0}] := {6};",
							len, group.Id, "\"" + group.Name + "\"", group.AutoLogOff, group.LogOffTimeValue,
                            group.RightToChangeUser ? string.Format("UserGroups[{0}].dwFlags := UserGroups[{0}].dwFlags OR VisuUserManagement.VUM_GVL_Constant.USERGROUPFLAG_RIGHT_TO_CHANGE_USER;", len) : "",
							group.GroupNameIndex);
						break;
					case TimeUnit.minute:
						sGroupInit = string.Format("UserGroups[{0}].dwID := {1};\r\n" +
                            "UserGroups[{0}].wstGroupName := {2};\r\n" +
                            "UserGroups[{0}].xAutoLogout := {3};\r\n" + 
                            "UserGroups[{0}].tAutoLogout := T#{4}M;\r\n" +
                            "UserGroups[{0}].dwFlags := 0;\r\n" +
                            "{5}\r\n" + 
						    "UserGroupsTextIds[{0}] := {6};",
							len, group.Id, "\"" + group.Name + "\"", group.AutoLogOff, group.LogOffTimeValue,
							group.RightToChangeUser ? string.Format("UserGroups[{0}].dwFlags := UserGroups[{0}].dwFlags OR VisuUserManagement.VUM_GVL_Constant.USERGROUPFLAG_RIGHT_TO_CHANGE_USER;", len) : "",
							group.GroupNameIndex);
						break;
					case TimeUnit.hour:
						sGroupInit = string.Format("UserGroups[{0}].dwID := {1};\r\n" +
                            "UserGroups[{0}].wstGroupName := {2};\r\n" +
                            "UserGroups[{0}].xAutoLogout := {3};\r\n" +
                            "UserGroups[{0}].tAutoLogout := T#{4}H;\r\n" +
                            "UserGroups[{0}].dwFlags := 0;\r\n" +
                            "{5}\r\n" + 
						    "UserGroupsTextIds[{0}] := {6};",
							len, group.Id, "\"" + group.Name + "\"", group.AutoLogOff, group.LogOffTimeValue,
							group.RightToChangeUser ? string.Format("UserGroups[{0}].dwFlags := UserGroups[{0}].dwFlags OR VisuUserManagement.VUM_GVL_Constant.USERGROUPFLAG_RIGHT_TO_CHANGE_USER;", len) : "",
							group.GroupNameIndex);

						break;
				}
				st.AddStatement(sGroupInit);
				len++;
			}

            if (CompilerVersions.GE_V35_12)
            {
                Crc32 hash = new Crc32();
                byte[] hashInput = Encoding.UTF8.GetBytes(sRightToChangeGroupBuilder.ToString());
                hash.Update(hashInput);
                // The name embeds the CRC value of the concatenated group fields, so a different
                // group set yields a different variable name.
                sRightToChangeGroups = string.Format("s_dummyVar2_{0}", hash.Value);
                fb.Declaration.AddVariable(Operator.VarInOut, "BOOL", sRightToChangeGroups); //must be var_inout, else "group list changed"-compiler message
            }

		    // The cyclic-call interface is assigned only when the visualization is not used in
		    // internal mode.
		    if (!bIsVisualizationUsedInInternalMode)
			{
				st.AddStatement("VisuElems.g_itfUserMgmtCyclicCall := g_VisuUserMgmtCyclicCall;");
			}

			st.AddStatement("VisuUserManagement.VUM_GVL.g_VisuUserMgmt := g_VisuUserMgmt_Inst;");

			if (CompilerVersions.GE_V35_6)
			{
				st.AddStatement("{IF defined(variable:VisuUserManagement.VUM_GVL.g_VisuUserMgmtIntern)}\r\n");
				st.AddStatement("VisuUserManagement.VUM_GVL.g_VisuUserMgmtIntern := g_VisuUserMgmt_Inst;");
				st.AddStatement("{END_IF}");
			}

			if (CompilerVersions.GE_V35_7)
			{
				st.AddStatement("{IF defined(variable:VisuUserManagement.VUM_GVL.g_VisuUserMgmt2)}\r\n");
				st.AddStatement("VisuUserManagement.VUM_GVL.g_VisuUserMgmt2 := g_VisuUserMgmt_Inst;");
				st.AddStatement("{END_IF}");
			}

			if (CompilerVersions.GE_V35_7 && viewSettings != null)
			{
                // Because && binds tighter than ||, the block is emitted when at least one dialog
                // is set and differs from its default library dialog.
                if (!String.IsNullOrEmpty(viewSettings.LoginDialog) && viewSettings.LoginDialog != "VisuUserManagement.VUM_Login" ||
                    !String.IsNullOrEmpty(viewSettings.ChangePasswordDialog) && viewSettings.ChangePasswordDialog != "VisuUserManagement.VUM_ChangePassword" ||
                    !String.IsNullOrEmpty(viewSettings.ChangeConfigDialog) && viewSettings.ChangeConfigDialog != "VisuUserManagement.VUM_UserManagement")
                {
                    st.AddStatement("{IF defined(variable:VisuUserManagement.VUM_GVL.g_VisuUserMgmtLoginDialogName)}\r\n");

                    if (!String.IsNullOrEmpty(viewSettings.LoginDialog) && viewSettings.LoginDialog != "VisuUserManagement.VUM_Login")
                    {
                        st.AddStatement(String.Format("VisuUserManagement.VUM_GVL.g_VisuUserMgmtLoginDialogName := '{0}';",
                            viewSettings.LoginDialog));
                    }

                    // Password and configuration dialog names also need a non-empty function GUID.
                    // If only these were customized without a GUID, an empty IF/END_IF pair
                    // results.
                    if (!String.IsNullOrEmpty(viewSettings.ChangePasswordDialog) && viewSettings.ChangePasswordDialog != "VisuUserManagement.VUM_ChangePassword" &&
                        viewSettings.GuidShowChangePasswordDialogFunction != Guid.Empty)
                    {
                        st.AddStatement(String.Format("VisuUserManagement.VUM_GVL.g_VisuUserMgmtChangePasswordDialogName := '{0}';",
                            viewSettings.ChangePasswordDialog));
                    }

                    if (!String.IsNullOrEmpty(viewSettings.ChangeConfigDialog) && viewSettings.ChangeConfigDialog != "VisuUserManagement.VUM_UserManagement" &&
                        viewSettings.GuidShowChangeConfigDialogFunction != Guid.Empty)
                    {
                        st.AddStatement(String.Format("VisuUserManagement.VUM_GVL.g_VisuUserMgmtUserManagementDialogName := '{0}';",
                            viewSettings.ChangeConfigDialog));
                    }

                    st.AddStatement("{END_IF}");
                }
			}


			// Both limits sit inside one block guarded only by the existence of
			// g_siLoginMaxAttempts.
			if (bAddCodeForLoginRestriction)
			{
				st.AddStatement("{IF defined(variable:VisuUserManagement.VUM_GVL.g_siLoginMaxAttempts)}\r\n");
				st.AddStatement(string.Format("VisuUserManagement.VUM_GVL.g_siLoginMaxAttempts := {0};", iMaxAttempts));
				st.AddStatement(string.Format("VisuUserManagement.VUM_GVL.g_iLoginLockoutTime := {0};", iLockout));
				st.AddStatement("{END_IF}");
			}


			string sUserMgmtInit = string.Empty;
			if (bLocalUserMgmt)
			{
				sUserMgmtInit = string.Format("g_VisuUserMgmt_Inst.Initialize(ADR(UserGroups), ADR(UserGroupsTextIds), {0});", iCountGroups);
			}
			else
			{
                if (CompilerVersions.GE_V35_12)
                {
                    sUserMgmtInit = string.Format("{{error '{0}' show_compile}}", Strings.Error_UsingRemoteUserMgmt);
                }
                else
                {
                    sUserMgmtInit = string.Format("g_VisuUserMgmt_Inst.Initialize('{0}', ADR(UserGroups), ADR(UserGroupsTextIds), {1});",
                        stRemotePath, iCountGroups);
                }
			}
			st.AddStatement(sUserMgmtInit);

			metInit.Statements = st;
			fb.AddMethod(metInit);
			#endregion

			// Called after FB_Init and all declarations are in place, so it receives the complete
			// FB.
			GenericFbGenerator.AdaptFbToDescription(fb, fbDesc);

			StringWriter sw = new StringWriter();
			XmlWriter writer = null;
			try
			{
				writer = new XmlTextWriter(sw);
				LanguageModelGenerator gen = new LanguageModelGenerator(writer);
				fb.Generate(gen);
			}
			finally
			{
				// Closing flushes the XML into sw before it is read and also runs when Generate
				// throws.
				if (writer != null)
					writer.Close();
			}
			return sw.ToString();
		}
	}
}
