using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Diagnostics;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Visu;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition
{
	/// <summary>
	/// Implementation of <see cref="IComplexElementInitializationProvider"/> to create the code running on the target which displays the alarms (alarm table/-banner).
	/// </summary>
	[TypeGuid("{A07B08D1-A8F1-41b0-B1DB-B01B8A7472E3}")]
    public class AlarmTableElementInitialization : IComplexElementInitializationProvider
    {
        #region Public methods

        /// <summary>
        /// <see cref="IComplexElementInitializationProvider.Initialize"/>
        /// </summary>
        public void Initialize(IMetaObject moVisu, IVisualElem elem, object initData, string stFbName, bool bImplicit)
        {
            // These checks run only in debug builds. initData is not checked and is used only when
            // the HMI helper is created.
            Debug.Assert(moVisu != null);
            Debug.Assert(elem != null);
            Debug.Assert (stFbName != null);

            // The function block name is kept for GenerateInitFbDeclaration, which writes it as
            // the FUNCTION_BLOCK name.
            _stFbName = stFbName;
            this._visuElem = elem;

            // Library identifiers are resolved once for this visualization and then used in almost
            // every generated string as type, interface and function names.
            _identifiers = LibraryIdentifiersFactory.CreateLibraryIdentifiers (moVisu);

            // Reading the property creates the toolkit on first use. If creation fails,
            // NoAlarmManagerToolkit_Error is recorded, and that error later replaces the whole
            // generated body.
            IAlarmManagerToolkit alarmManagerToolkit = AlarmManagerToolkit;

            // Without a delegate or a toolkit nothing below runs. Groups and classes stay null and
            // fonts stay empty, and the generators fall back to single-entry placeholder arrays.
            _alarmTableComplexElementDelegate = APEnvironment.TryCreateAlarmTableComplexElementDelegate();
            if (_alarmTableComplexElementDelegate != null && alarmManagerToolkit != null)
            {
                // The delegate must be bound to the element before any of its Get methods are
                // called below.
                _alarmTableComplexElementDelegate.Initialize(elem);

                string stGeneratedAlarmGVL = GeneratedAlarmGVL;

                IAlarmTableComplexElementDelegate3 alarmTableComplexElementDelegate3 = _alarmTableComplexElementDelegate as IAlarmTableComplexElementDelegate3;
                // The owning application is found in one of two ways: by searching up the object
                // tree, or by asking a delegate that supports IAlarmTableComplexElementDelegate3
                // (only on 3.5.1 and later).
                if (alarmTableComplexElementDelegate3 == null || CompilerVersions.LT_V35_1)
                {
                    // Older versions may not use the delegate - they always search for the application.
                    _mosAppl = APEnvironment.ObjectManagerUtilities.FindOwningObject(moVisu.ProjectHandle, moVisu.ObjectGuid, typeof(IApplicationObject));
                }
                else
                {
                    // The delegate decides which application holds the alarm configuration, and it
                    // may differ from the one that directly owns the visualization.
                    _mosAppl = alarmTableComplexElementDelegate3.GetAlarmConfigurationContainingApplication(moVisu);
                }

                // From 3.5.10 on, a non-empty m_sDatasource value switches the element to the HMI
                // call path.
                if (CompilerVersions.GE_V35_10)
                {
                    IVisualElemMember memberDatasourceElementName = elem.GetVisualElemMember("m_sDatasource");
                    if (memberDatasourceElementName != null && memberDatasourceElementName.Value != null)
                    {
                        string stDataSourceElementName = memberDatasourceElementName.Value as string;
                        if (!String.IsNullOrEmpty(stDataSourceElementName))
                        {
                            _alarmTableComplexElementCallHMI = new AlarmTableComplexElementCallHMI(_identifiers, stDataSourceElementName);
                            _alarmTableComplexElementCallHMI.Initialize(moVisu, elem, initData, stFbName, bImplicit);
                            return;
                        }
                    }
                }

                string stAlarmGroups = _alarmTableComplexElementDelegate.GetAlarmGroups();
                string stError = null;

                // From 3.5.8 on, an element with no owning application (for example one placed in
                // a POU) only gets a compile error. The message is chosen by whether the element
                // is named AlarmBanner.
                if (CompilerVersions.GE_V35_8 && null == _mosAppl)
                {
                    if (_visuElem.ElementName.Equals("AlarmBanner"))
                    {
                        stError = Strings.AlarmbannerInPouNotSupported_Error;
                    }
                    else
                    {
                        stError = Strings.AlarmtableInPouNotSupported_Error;
                    }

                    _lstCompileErrors.Add(stError);
                    _usedFonts = new AlarmFontDescription[] {};
                    // Returning here skips the group and class setup. _alarmGroups and
                    // _alarmClasses stay null, and the recorded error later replaces the generated
                    // body.
                    return;
                }

                // The toolkit parses the delegate's group string against the application. It fills
                // _alarmGroups and the all-selected flag. An error is recorded, but processing
                // continues.
                stError = alarmManagerToolkit.DetermineAlarmGroups(stAlarmGroups, _mosAppl, out _alarmGroups, out _bAllAlarmGroupsSelected);
                if (!String.IsNullOrEmpty(stError))
                {
                    _lstCompileErrors.Add(stError);
                }

                if (!_bAllAlarmGroupsSelected && null != stAlarmGroups)
                {
                    StringBuilder sbAlarmGroupsCheckPragmaBuilder = new StringBuilder();
                    sbAlarmGroupsCheckPragmaBuilder.AppendLine("{implicit on}");
                    foreach (string stCurAlarmGroupName in stAlarmGroups.Split(','))
                    {
                        // Trimming removes the blanks after commas, so "A, B" yields the names A
                        // and B.
                        string stTrimmedAlarmGroupName = stCurAlarmGroupName.Trim();
                        stError = String.Format(Strings.AlarmGroupNotFound_Error, stTrimmedAlarmGroupName);
                        sbAlarmGroupsCheckPragmaBuilder.AppendLine(String.Format(@"
{{IF NOT defined(variable:{0}.g_inst.gen_Inst_{1}_AlarmGroup)}}
	{{error '{2}' show_compile}}
{{END_IF}}", stGeneratedAlarmGVL, stTrimmedAlarmGroupName, stError));
                    }
                    sbAlarmGroupsCheckPragmaBuilder.AppendLine("{implicit of}");
                    _stAlarmGroupsCheckPragma = sbAlarmGroupsCheckPragmaBuilder.ToString();
                }

                string stAlarmClasses = _alarmTableComplexElementDelegate.GetAlarmClasses();
                stError = alarmManagerToolkit.DetermineAlarmClasses(stAlarmClasses, _mosAppl, out _alarmClasses, out _bAllAlarmClassesSelected);
                if (!String.IsNullOrEmpty(stError))
                {
                    _lstCompileErrors.Add(stError);
                }

                // Fonts are collected only from 3.5.2 on and only when classes were resolved. The
                // dictionary acts as a set keyed by AlarmFontDescription, which ensures no font
                // appears twice in the generated gen_arrFonts array.
                if (CompilerVersions.GE_V35_2 && (_alarmClasses != null))
                {
                    Dictionary<AlarmFontDescription, Object> usedFonts = new Dictionary<AlarmFontDescription, Object>();
                    // Arial, 12, style 0 is always entered first and stays in the set even if the
                    // element defines its own default font.
                    AlarmFontDescription defaultFontDescription = new AlarmFontDescription("Arial", 12.0f, 0);
                    usedFonts.Add(defaultFontDescription, null);

                    if (CompilerVersions.GE_V35_6)
                    {
                        // From 3.5.6 on, the first entry of the element's static-text font list is
                        // added as well. It goes only into the set; it does not replace the Arial
                        // entry.
                        IVisualElemMember propertyFont = elem.GetVisualElemMember("m_pStaticTextProperties..Font");
                        if (null != propertyFont)
                        {
                            if (propertyFont.Value is ArrayList)
                            {
                                ArrayList arrFonts = (ArrayList) propertyFont.Value;
                                if (arrFonts[0] is IFontDescription)
                                {
                                    IFontDescription defaultFont = (IFontDescription) arrFonts[0];
                                    defaultFontDescription = new AlarmFontDescription(defaultFont.Name, defaultFont.Size, (int) defaultFont.Style);
                                    if (!usedFonts.ContainsKey (defaultFontDescription))
                                    {
                                        usedFonts.Add(defaultFontDescription, null);
                                    }
                                }
                            }
                        }
                    }

                    // For each alarm class, every AlarmState value from free through ready is
                    // visited by incrementing the enum. Each state with display options and a
                    // non-empty font name adds that font.
                    for (int i = 0; i < _alarmClasses.Length; i++)
                    {
                        for (AlarmState alarmState = AlarmState.free; alarmState <= AlarmState.ready; alarmState++)
                        {
                            IDisplayOptions displayOptions = _alarmClasses[i].GetDisplayOptions(alarmState);
                            if (displayOptions != null)
                            {
                                if (!String.IsNullOrEmpty(displayOptions.FontName))
                                {
                                    AlarmFontDescription fontDescription = new AlarmFontDescription(displayOptions.FontName, displayOptions.FontSize, (int) displayOptions.Style);
                                    if (!usedFonts.ContainsKey(fontDescription))
                                    {
                                        usedFonts.Add(fontDescription, null);
                                    }
                                }
                            }
                        }
                    }

                    // Sorting with AlarmFontDescriptionComparer fixes the order of the fonts,
                    // because dictionary key enumeration order is not guaranteed. The gen_arrFonts
                    // indices written in the implementation follow this order.
                    List<AlarmFontDescription> lstUsedFonts = new List<AlarmFontDescription>();
                    lstUsedFonts.AddRange(usedFonts.Keys);
                    lstUsedFonts.Sort(AlarmFontDescriptionComparer.Instance);

                    _usedFonts = lstUsedFonts.ToArray ();
                }

                // The same compile-time name check is built for alarm classes, using the
                // gen_Inst_<name>_AlarmClass variables in the generated GVL.
                if (!_bAllAlarmClassesSelected && null != stAlarmClasses)
                {
                    StringBuilder sbAlarmClassesCheckPragmaBuilder = new StringBuilder();
                    sbAlarmClassesCheckPragmaBuilder.AppendLine("{implicit on}");
                    foreach (string stCurAlarmClassName in stAlarmClasses.Split(','))
                    {
                        string stTrimmedAlarmClassName = stCurAlarmClassName.Trim();
                        stError = String.Format(Strings.AlarmClassNotFound_Error, stTrimmedAlarmClassName);
                        sbAlarmClassesCheckPragmaBuilder.AppendLine(String.Format(@"
{{IF NOT defined(variable:{0}.g_inst.gen_Inst_{1}_AlarmClass)}}
	{{error '{2}' show_compile}}
{{END_IF}}", stGeneratedAlarmGVL, stTrimmedAlarmClassName, stError));
                    }
                    sbAlarmClassesCheckPragmaBuilder.AppendLine("{implicit of}");
                    _stAlarmClassesCheckPragma = sbAlarmClassesCheckPragmaBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// <see cref="IComplexElementInitializationProvider.GenerateInitFbDeclaration"/>
        /// </summary>
        public string GenerateInitFbDeclaration()
        {
            // Once the HMI helper exists, it owns all generated code.
            if (null != _alarmTableComplexElementCallHMI)
            {
                return _alarmTableComplexElementCallHMI.GenerateInitFbDeclaration();
            }

            // The active-alarm array holds one slot per alarm across all selected groups. For
            // example, groups with 3 alarms and with null alarms give a total of 3, an upper bound
            // of 2 and a group-information bound of 1. When no groups were resolved, both counts
            // become 1, so each array is declared [0..0].
            int iArrayUpperBoundIndexActive = 0;
            int iCountAlarms = 0;
            if (_alarmGroups == null)
            {
                iArrayUpperBoundIndexActive = 1;
                iCountAlarms = 1;
            }
            else
            {
                iCountAlarms = _alarmGroups.Length;
                for (int i = 0; i < iCountAlarms; i++)
                {
                    IAlarm[] alarms = _alarmGroups[i].Alarms;
                    if (null != alarms)
                    {
                        iArrayUpperBoundIndexActive += alarms.Length;
                    }
                }
            }

            // Bounds are stored in fields because CreateRegisterStatements,
            // CreateInitializationStatements and the SetRelevantAlarms strings embed them later.
            _iArrayUpperBoundIndexActive = iArrayUpperBoundIndexActive - 1;

            _iArrayUpperBoundIndexAlarmGroupInformation = iCountAlarms - 1;
            // The storage arrays get one slot per visible row plus one. For example, 20 maximum
            // visible rows gives ARRAY [0..20], which is 21 entries, used as display rows by the
            // storage stubs.
            _iArrayUpperBoundIndexAlarmStorage = _alarmTableComplexElementDelegate != null ? _alarmTableComplexElementDelegate.GetMaximumNumberOfVisibleRows() : 0;

            string stArraysAlarmGroups = CreateAlarmGroupDeclarations();
            string stArraysAlarmClasses = CreateAlarmClassDeclarations();
            // The priority range becomes the initial values of byPriorityFrom and byPriorityTo,
            // which SetFilterCriteria passes at run time.
            byte byPriorityFrom = _alarmTableComplexElementDelegate != null ? _alarmTableComplexElementDelegate.GetPriorityFrom() : (byte)0;
            byte byPriorityTo = _alarmTableComplexElementDelegate != null ? _alarmTableComplexElementDelegate.GetPriorityTo() : (byte)0;
            string stOptionalStubArrayDeclAlarmGroup = String.Empty;
            // From 3.5.1 on, per-group name and count arrays are added, which the register
            // statements fill. A second storage stub array, filled in the initialization loop, is
            // added too.
            if (CompilerVersions.GE_V35_1)
            {
                stOptionalStubArrayDeclAlarmGroup = string.Format(@"gen_sarrName :  ARRAY [0..{0}] OF STRING;
                      gen_iarrCountAlarms : ARRAY [0..{0}] OF INT;
                      gen_iarrCountEvents : ARRAY [0..{0}] OF INT;
                      genp_ArrAlarmStorageAlarmStubs2 : ARRAY [0..{1}] OF AlarmManager.IAlarmMetaObjectStub3Setter2;", _iArrayUpperBoundIndexAlarmGroupInformation,
                                                                                                                       _iArrayUpperBoundIndexAlarmStorage);
            }

            string stDeclarationRowSpanArray = string.Empty;
            string stDeclarationFontArray = string.Empty;
            if (CompilerVersions.GE_V35_2)
            {
                // From 3.5.11 on, the row-span array is not declared and its bound is -1. That
                // makes FunctionCallVisuFctSetRelevantAlarms2 pass 0 for both the address and the
                // count.
                _iArrayUpperBoundIndexRowSpan = CompilerVersions.GE_V35_11 ? -1 : _iArrayUpperBoundIndexAlarmStorage;

                stDeclarationRowSpanArray = CompilerVersions.GE_V35_11 ? string.Empty : string.Format(@"gen_iarrRowSpans : ARRAY [0..{0}] OF USINT;", _iArrayUpperBoundIndexRowSpan);
                // The font array is sized from the collected fonts, so three fonts give ARRAY
                // [0..2].
                stDeclarationFontArray = string.Format(@"  gen_arrFonts : ARRAY [0..{0}] OF VisuElemsAlarm.VisuStructFont;", _usedFonts.Length - 1);
            }

            string stDeclarationLatchVariablesActive = string.Empty;
            string stDeclarationLatchVariablesStorage = string.Empty;
            // For each alarm, the scan tracks two values. _iMaxCountLatchVariables is the largest
            // number of latch slots any alarm declares; an alarm without IAlarm3 counts as 2.
            // _iMaxUsedLatchVarIndex is the highest slot that actually holds a variable. Both
            // values only grow through Math.Max and are never reset here.
            if (CompilerVersions.GE_V35_8)
            {
                if (null != _alarmGroups)
                {
                    for (int iCurAlarmGroup = 0; iCurAlarmGroup < _alarmGroups.Length; iCurAlarmGroup++)
                    {
                        IAlarm[] alarms = _alarmGroups[iCurAlarmGroup].Alarms;
                        if (null != alarms)
                        {
                            for (int iCurAlarm = 0; iCurAlarm < alarms.Length; iCurAlarm++)
                            {
                                IAlarm3 alarm3 = alarms[iCurAlarm] as IAlarm3;
                                if (null == alarm3)
                                {
                                    _iMaxCountLatchVariables = Math.Max(_iMaxCountLatchVariables, 2);
                                    // For an alarm without IAlarm3, the highest filled slot is 2
                                    // if LatchVariable2 is set, otherwise 1 if LatchVariable1 is
                                    // set, otherwise none.
                                    if (!String.IsNullOrEmpty(alarms[iCurAlarm].LatchVariable2))
                                    {
                                        _iMaxUsedLatchVarIndex = Math.Max(_iMaxUsedLatchVarIndex, 2);
                                    }
                                    else if (!String.IsNullOrEmpty(alarms[iCurAlarm].LatchVariable1))
                                    {
                                        _iMaxUsedLatchVarIndex = Math.Max(_iMaxUsedLatchVarIndex, 1);
                                    }
                                }
                                else
                                {
                                    _iMaxCountLatchVariables = Math.Max(_iMaxCountLatchVariables, alarm3.CountLatchVariables);
                                    // The scan runs downward from the declared count to 1 and
                                    // stops at the first non-empty slot. For example, with count 4
                                    // and variables in slots 1 and 3, it stops at 3. If every slot
                                    // is empty, bFound stays false and the maximum is unchanged.
                                    int iIndex = alarm3.CountLatchVariables;
                                    bool bFound = false;
                                    while (!bFound && 1 <= iIndex)
                                    {
                                        if (String.IsNullOrEmpty(alarm3.GetLatchVariable(iIndex)))
                                        {
                                            iIndex--;
                                        }
                                        else
                                        {
                                            bFound = true;
                                        }
                                    }

                                    if (bFound)
                                    {
                                        _iMaxUsedLatchVarIndex = Math.Max(_iMaxUsedLatchVarIndex, iIndex);
                                    }
                                }
                            }
                        }
                    }
                }

                // The active latch array is declared only when some alarm actually uses a latch
                // variable. Its outer index matches the active stub array and its inner range is 1
                // to the highest used slot.
                if (0 < _iMaxUsedLatchVarIndex)
                {
                    stDeclarationLatchVariablesActive = string.Format(@"
                    m_aLatchVariablesActive : ARRAY [0..{0}] OF ARRAY [1..{1}] OF {2};", _iArrayUpperBoundIndexActive, _iMaxUsedLatchVarIndex, _identifiers.AlarmTableIdentifiers.ValueTypeBundle);
                }

                // Do not check whether _iMaxCountLatchVariables is 0 - it should always be used for AlarmHistoryTable or
                // AlarmHistoryBanner.
                stDeclarationLatchVariablesStorage = string.Format(@"
                    m_aLatchVariablesStorage : ARRAY [0..{0}] OF ARRAY [1..{1}] OF {2};", _iArrayUpperBoundIndexAlarmStorage, _iMaxCountLatchVariables, _identifiers.AlarmTableIdentifiers.ValueTypeBundle);
            }

            // The placeholders are: {0} to {2} are the block name, base block and interface. {3}
            // is the active bound and {8} the storage bound. {9} and {10} are the group and class
            // filter declarations, {11} and {12} the priority range, and {13} to {17} the optional
            // version-dependent declarations. An optional part can be an empty string, which
            // leaves a blank line.
            return string.Format(@"{{implicit}}FUNCTION_BLOCK {0} EXTENDS {1} IMPLEMENTS {2}
VAR
	genp_ArrAlarms : ARRAY [0..{3}] OF POINTER TO VisuElemsAlarm.{4};
    iCountAlarms : INT;
	generatedCodeCallback : {5};
	genp_ArrActiveAlarmStubs : ARRAY [0..{3}] OF VisuElemsAlarm.{6};
	genp_ArrActiveAlarmStubsImpl : ARRAY [0..{3}] OF {7};
	genp_ArrAlarmStorageAlarmStubs : ARRAY [0..{8}] OF VisuElemsAlarm.{6};
	genp_ArrAlarmStorageAlarmStubsImpl : ARRAY [0..{8}] OF {7};
	{9}
	{10}
	byPriorityFrom : BYTE := {11};
	byPriorityTo : BYTE := {12};
    {13}
    {14}
    {15}
    {16}
    {17}
END_VAR
", _stFbName, _identifiers.Visu_FbComplexElementCallBase, _identifiers.Interfaces.IComplexElementCall, _iArrayUpperBoundIndexActive, _identifiers.AlarmTableIdentifiers.Alarm, _identifiers.AlarmTableIdentifiers.IGeneratedCodeCallback, _identifiers.AlarmTableIdentifiers.IAlarmMetaObjectStub3, _identifiers.AlarmTableIdentifiers.VisuFbAlarmMetaObjectStub, _iArrayUpperBoundIndexAlarmStorage, stArraysAlarmGroups, stArraysAlarmClasses, byPriorityFrom, byPriorityTo, stOptionalStubArrayDeclAlarmGroup, stDeclarationRowSpanArray, stDeclarationFontArray, stDeclarationLatchVariablesActive, stDeclarationLatchVariablesStorage);
        }

        /// <summary>
        /// <see cref="IComplexElementInitializationProvider.GenerateInitFbInitializeDeclaration"/>
        /// </summary>
        public string GenerateInitFbInitializeDeclaration(string stMethodName, bool bImplicit)
        {
            // The HMI helper supplies its own method declaration.
            if (null != _alarmTableComplexElementCallHMI)
            {
                return _alarmTableComplexElementCallHMI.GenerateInitFbInitializeDeclaration(stMethodName, bImplicit);
            }

            // The implementation assigns dwFlags straight to pElementCallParam. This type
            // therefore carries the call-parameter pointer: __XWORD from 3.5.5 on, DWORD before
            // that.
            string stQWORD = "__XWORD";
            if (!CompilerVersions.GE_V35_5)
            {
                stQWORD = "DWORD";
            }

            string stAlarmClass = string.Empty;
            // These locals are used only by the 3.5.7 branch in
            // CreateInitializationStatementsGE3_5_1, which reads the class and priority through an
            // interface.
            if (CompilerVersions.GE_V35_7)
            {
                stAlarmClass = string.Format(@"itfAlarmClass : {0}; usiPriority : USINT; sAlarmClassName : STRING;", _identifiers.AlarmTableIdentifiers.IAlarmClass);
            }

            return string.Format(@"METHOD {0} : BOOL

VAR_INPUT
      pVisElement : POINTER TO BYTE;
      parentVis : {1};
      dwFlags : {4};
END_VAR
VAR
    pAlarmTabularElement : POINTER TO {2};
	pElementCallParam : POINTER TO {3};
    iTargetIndex : INT;
    i : INT;
{5}
END_VAR
", stMethodName, _identifiers.Interfaces.IVisualization, _identifiers.AlarmTableIdentifiers.VisuFbElemAlarmTabularElement, _identifiers.AlarmTableIdentifiers.VisuStructAlarmTableElementCallParam3, stQWORD, stAlarmClass);
        }

        /// <summary>
        /// <see cref="IComplexElementInitializationProvider.GenerateInitFbInitializeImplementation"/>
        /// </summary>
        public string GenerateInitFbInitializeImplementation(string stMethodName, bool bImplicit)
        {
            // The HMI helper supplies its own method body.
            if (null != _alarmTableComplexElementCallHMI)
            {
                return _alarmTableComplexElementCallHMI.GenerateInitFbInitializeImplementation(stMethodName, bImplicit);
            }

            StringBuilder sbImplementation = new StringBuilder();
            if (!String.IsNullOrEmpty(_stAlarmGroupsCheckPragma))
            {
                sbImplementation.Append(_stAlarmGroupsCheckPragma);
            }
            if (!String.IsNullOrEmpty(_stAlarmClassesCheckPragma))
            {
                sbImplementation.Append(_stAlarmClassesCheckPragma);
            }
            // dwFlags is reinterpreted as the pointer to the element call parameters that every
            // CASE branch dereferences.
            sbImplementation.AppendLine(@"pElementCallParam := dwFlags;");
            sbImplementation.AppendLine("{implicit on}");
            // The whole dispatch is compiled only if the generated alarm GVL instance exists.
            // Otherwise the ELSE branch emits AlarmConfigurationMissing_Error.
            sbImplementation.AppendLine(String.Format("{{IF defined(variable:{0}.g_inst)}}", GeneratedAlarmGVL));
            // Each CASE label is written as the integer value of an AlarmManager.AlarmCallType
            // member, followed by a colon.
            sbImplementation.AppendLine("CASE pElementCallParam^.iCallType OF");
            if (CompilerVersions.GE_V35_1)
            {
                sbImplementation.Append((int) AlarmManager.AlarmCallType.registerAlarmVariables).AppendLine(":");
                // CreateRegisterStatements can add to _lstCompileErrors. Because the error list is
                // checked only at the end of this method, such an error still replaces the body.
                sbImplementation.Append(CreateRegisterStatements());
            }

            sbImplementation.Append((int) AlarmManager.AlarmCallType.initializePointerTable).AppendLine(":");
            // CreateInitializationStatements returns an empty string unless groups, classes,
            // delegate, toolkit and application are all present, which leaves this label with no
            // statements.
            sbImplementation.Append(CreateInitializationStatements());
            sbImplementation.Append((int) AlarmManager.AlarmCallType.updateMainVariable).AppendLine(":");
            sbImplementation.Append(CreateUpdateStatements());
            sbImplementation.Append((int) AlarmManager.AlarmCallType.retrieveData).AppendLine(":");
            // The callback is copied into the block variable so that this branch and later ones
            // can call it.
            sbImplementation.AppendLine(@"generatedCodeCallback := pElementCallParam^.generatedCodeCallback;");
            sbImplementation.AppendLine(@"generatedCodeCallback.RetrieveData(pElementCallParam);");
            sbImplementation.Append((int) AlarmManager.AlarmCallType.getStateTransitionCounter).AppendLine(":");
            // Before 3.5.1 the counters are read from the unqualified AlarmGlobals. Later they are
            // prefixed with the containing application and a dot, as in App.AlarmGlobals, or left
            // unqualified when no application name is known.
            if (CompilerVersions.LT_V35_1)
            {
                sbImplementation.AppendLine(@"pElementCallParam^.diAlarmStateTransitionCounter := AlarmManager.AlarmGlobals.g_diAlarmStateTransitionCounter;");
                sbImplementation.Append((int) AlarmManager.AlarmCallType.getAlarmStorageDataCounter).AppendLine(":");
                sbImplementation.AppendLine(@"pElementCallParam^.diAlarmStorageCounter := AlarmManager.AlarmGlobals.g_diAlarmStorageCounter;");
            }
            else
            {
                string stApplPrefix = AlarmConfigurationContainingApplication;
                sbImplementation.AppendLine(string.Format(@"pElementCallParam^.diAlarmStateTransitionCounter := {0}AlarmGlobals.g_diAlarmStateTransitionCounter;", stApplPrefix));
                sbImplementation.Append((int)AlarmManager.AlarmCallType.getAlarmStorageDataCounter).AppendLine(":");
                sbImplementation.AppendLine(string.Format(@"pElementCallParam^.diAlarmStorageCounter := {0}AlarmGlobals.g_diAlarmStorageCounter;", stApplPrefix));
            }
            sbImplementation.Append((int) AlarmManager.AlarmCallType.getNumberOfRowsInAlarmStorage).AppendLine(":");

            // From 3.5.1 on, the asynchronous row-count function is used when the library and the
            // call-parameter structure both provide it. Otherwise the synchronous callback method
            // is used.
            if (CompilerVersions.GE_V35_1)
            {
                sbImplementation.AppendLine("{IF defined(pou:VisuFctGetNumberOfRowsInAlarmStorage) AND defined(variable:pElementCallParam^.bGetCountReplyPending) AND defined(variable:pElementCallParam^.diRequestID)}");
                sbImplementation.AppendLine("pElementCallParam^.diCountRowsInAlarmStorage := VisuFctGetNumberOfRowsInAlarmStorage(generatedCodeCallback, diRequestID:=pElementCallParam^.diRequestID, xReplyPending=>pElementCallParam^.bGetCountReplyPending);");
                sbImplementation.AppendLine("{ELSE}");
                sbImplementation.AppendLine("pElementCallParam^.diCountRowsInAlarmStorage := generatedCodeCallback.GetNumberOfRowsInAlarmStorage();");
                sbImplementation.AppendLine("{END_IF}");
            }
            else
            {
                sbImplementation.AppendLine("pElementCallParam^.diCountRowsInAlarmStorage := generatedCodeCallback.GetNumberOfRowsInAlarmStorage();");
            }

            sbImplementation.Append((int) AlarmManager.AlarmCallType.setRelevantAlarms).AppendLine(":");

            // This is the last-resort form of SetRelevantAlarms. The storage upper bound is
            // embedded as a literal number, so the string must be built after
            // GenerateInitFbDeclaration has set it.
            string stFunctionCallGeneratedCodeCallback = "generatedCodeCallback.SetRelevantAlarms(ADR(genp_ArrAlarms),\r\n\tiCountAlarms, \r\n\tADR(genp_ArrActiveAlarmStubs),\r\n\tADR(pAlarmTabularElement^.m_ElementCallParam), \r\n\tADR(genp_ArrAlarmStorageAlarmStubs),\r\n\t" + _iArrayUpperBoundIndexAlarmStorage + ");";

            sbImplementation.AppendLine("generatedCodeCallback := pElementCallParam^.generatedCodeCallback;");
            // From 3.5.2 on, the generated code prefers VisuFctSetRelevantAlarms2, then
            // VisuFctSetRelevantAlarms, then the callback method, depending on which one the
            // linked library defines.
            if (CompilerVersions.GE_V35_2)
            {
                sbImplementation.AppendLine("{IF defined(pou:VisuFctSetRelevantAlarms2)}");
                sbImplementation.AppendLine(FunctionCallVisuFctSetRelevantAlarms2);
                sbImplementation.AppendLine("{ELSIF defined(pou:VisuFctSetRelevantAlarms)}");
                sbImplementation.AppendLine(FunctionCallVisuFctSetRelevantAlarms);
                sbImplementation.AppendLine("{ELSE}");
                sbImplementation.AppendLine(stFunctionCallGeneratedCodeCallback);
                sbImplementation.AppendLine("{END_IF}");

                // Each font is written into gen_arrFonts by index in sorted order. The name goes
                // between quotes unchanged, and the size is truncated to an integer, so 12.5
                // becomes 12.
                for (int i = 0; i < _usedFonts.Length; i++)
                {
                    sbImplementation.AppendLine(string.Format("gen_arrFonts[{0}].Name := '{1}';", i, _usedFonts[i].Name));
                    sbImplementation.AppendLine(string.Format("gen_arrFonts[{0}].Height := {1};", i, (int)_usedFonts[i].Size));
                    sbImplementation.AppendLine(string.Format("gen_arrFonts[{0}].Flags := {1};", i, _usedFonts[i].Style));
                }
                // The font table is handed over only if the library defines the font-information
                // function. The count passed equals the number of entries written above.
                sbImplementation.AppendLine(string.Format("{{IF defined(pou:{0})}}", _identifiers.AlarmTableIdentifiers.VisuFctSetFontInformation));
                sbImplementation.AppendLine(string.Format("{0}(generatedCodeCallback,\r\n                            ADR(gen_arrFonts),\r\n                            {1});", _identifiers.AlarmTableIdentifiers.VisuFctSetFontInformation, _usedFonts.Length));
                sbImplementation.AppendLine("{END_IF}");
            }
            else if (CompilerVersions.GE_V35_1)
            {
                sbImplementation.AppendLine("{IF defined(pou:VisuFctSetRelevantAlarms)}");
                sbImplementation.AppendLine(FunctionCallVisuFctSetRelevantAlarms);
                sbImplementation.AppendLine("{ELSE}");
                sbImplementation.AppendLine(stFunctionCallGeneratedCodeCallback);
                sbImplementation.AppendLine("{END_IF}");
            }
            else
            {
                sbImplementation.AppendLine(stFunctionCallGeneratedCodeCallback);
            }

            // This call always follows the SetRelevantAlarms variant within the same CASE branch.
            // It passes the group and class ID arrays, counts and all-selected flags declared by
            // CreateAlarmGroupDeclarations and CreateAlarmClassDeclarations.
            sbImplementation.AppendLine("generatedCodeCallback.SetFilterCriteria(ADR(gen_ArrAlarmGroups),\r\n\tiCountAlarmGroups,\r\n\tbAllAlarmGroups,\r\n\tADR(gen_ArrAlarmClasses),\r\n\tiCountAlarmClasses,\r\n\tbAllAlarmClasses,\r\n\tbyPriorityFrom,\r\n\tbyPriorityTo);");

            if (CompilerVersions.GE_V35_2)
            {
                // From 3.5.2 on, a branch returns a string measurer from the library, when both
                // the function and the call-parameter field exist.
                sbImplementation.Append((int) AlarmManager.AlarmCallType.getStringApproxMeasurer).AppendLine(":");
                sbImplementation.AppendLine(string.Format("{{IF defined(pou:{0}) AND defined(variable:pElementCallParam^.itfStringApproxMeasurer)}}", _identifiers.AlarmTableIdentifiers.VisuFctGetStringApproxMeasurer));
                sbImplementation.AppendLine(string.Format("  pElementCallParam^.itfStringApproxMeasurer := {0}(generatedCodeCallback);", _identifiers.AlarmTableIdentifiers.VisuFctGetStringApproxMeasurer));
                sbImplementation.AppendLine("{END_IF}");
            }

            if (CompilerVersions.GE_V35_9)
            {
                // From 3.5.9 on, a branch reports the alarm storage error code through the call
                // parameters.
                sbImplementation.Append((int)AlarmManager.AlarmCallType.getAlarmStorageErrorCode).AppendLine(":");
                sbImplementation.AppendLine(string.Format("{{IF defined(pou:{0})}}", _identifiers.AlarmTableIdentifiers.VisuFctGetAlarmStorageErrorCode));
                sbImplementation.AppendLine(string.Format("  pElementCallParam^.error := {0}(generatedCodeCallback);", _identifiers.AlarmTableIdentifiers.VisuFctGetAlarmStorageErrorCode));
                sbImplementation.AppendLine("{END_IF}");
            }

            if (CompilerVersions.GE_V35_10)
            {
                // From 3.5.10 on, a branch tells the caller that historic alarms can be sorted, if
                // the parameter structure has that flag.
                sbImplementation.Append((int)AlarmManager.AlarmCallType.setSortHistoricAlarmsActions).AppendLine(":");
                sbImplementation.AppendLine("{IF defined(variable:pElementCallParam^.xCanSortHistoricAlarms)}");
                sbImplementation.AppendLine("pElementCallParam^.xCanSortHistoricAlarms := TRUE;");
                sbImplementation.AppendLine("{END_IF}");
            }

            if (CompilerVersions.GE_V35_12)
            {
                // From 3.5.12 on, a branch queries the callback for its multiple-datablock
                // interface and stores the result in the call parameters.
                sbImplementation.Append((int)AlarmManager.AlarmCallType.setSupportsMultipleDatablocks).AppendLine(":");
                sbImplementation.AppendLine("{IF defined(variable:pElementCallParam^.itfGeneratedCodeCallbackSupportsMultipleDatablocks)}");
                sbImplementation.AppendLine("__QUERYINTERFACE(pElementCallParam^.generatedCodeCallback, pElementCallParam^.itfGeneratedCodeCallbackSupportsMultipleDatablocks);");
                sbImplementation.AppendLine("{END_IF}");
            }

            sbImplementation.AppendLine("END_CASE");
            sbImplementation.AppendLine("{ELSE}");
            sbImplementation.AppendLine(string.Format("{{error '{0}' show_compile}}", Strings.AlarmConfigurationMissing_Error));
            sbImplementation.AppendLine("{END_IF}");
            sbImplementation.AppendLine("{implicit off}");
            StringBuilder sbReturnValue = new StringBuilder();
            if (_lstCompileErrors.Count > 0)
            {
                foreach (string stCurError in _lstCompileErrors)
                {
                    sbReturnValue.AppendFormat("{{error '{0}' show_compile}}", stCurError);
                }
                return sbReturnValue.ToString();
            }

            // The element pointer is assigned before the CASE because the setRelevantAlarms branch
            // takes the address of pAlarmTabularElement^.m_ElementCallParam.
            return string.Format(@"
pAlarmTabularElement := pVisElement;

{0}
",
                sbImplementation);
        }

        #endregion

        #region Private properties

        /// <summary>
        /// This is the richest update variant. It issues an asynchronous request, reports whether a
        /// reply is pending, and returns the row spans into the call parameters.
        /// </summary>
        private string FunctionCallDetermineActiveAlarms2
        {
            get
            {
                return @"pElementCallParam^.alarmDataBlock := DetermineActiveAlarms2(
                                generatedCodeCallback, 
                                diRequestID     := pElementCallParam^.diRequestID, 
                                xReplyPending   => pElementCallParam^.bGetAlarmsReplyPending,
                                pausiRowSpans   => pElementCallParam^.pausiRowSpans,
                            	iCountRowSpans  => pElementCallParam^.iCountRowSpans);";
            }
        }

        /// <summary>
        /// This asynchronous update variant has no row-span outputs and is used when
        /// DetermineActiveAlarms2 or the row-span fields are not defined.
        /// </summary>
        private string FunctionCallDetermineActiveAlarms
        {
            get
            {
                return @"pElementCallParam^.alarmDataBlock := DetermineActiveAlarms(
                                generatedCodeCallback, 
                                diRequestID         := pElementCallParam^.diRequestID, 
                                xReplyPending       => pElementCallParam^.bGetAlarmsReplyPending);";
            }
        }

        /// <summary>
        /// This synchronous method call on the callback is the fallback when neither update
        /// function is available.
        /// </summary>
        private string MethodCallDetermineActiveAlarms
        {
            get
            {
                return @"pElementCallParam^.alarmDataBlock := generatedCodeCallback.DetermineActiveAlarms();";
            }
        }

        /// <summary>
        /// The row-span argument and count follow the bound set in GenerateInitFbDeclaration.
        /// Before 3.5.11 with a bound of 20, they are ADR(gen_iarrRowSpans) and 21. From 3.5.11 on,
        /// they are 0 and 0.
        /// </summary>
        private string FunctionCallVisuFctSetRelevantAlarms2
        {
            get
            {
                string stRowSpanArray = "ADR(gen_iarrRowSpans)";
                if (CompilerVersions.GE_V35_11)
                {
                    stRowSpanArray = "0";
                }

                return @"VisuFctSetRelevantAlarms2(generatedCodeCallback,
                            ADR(genp_ArrAlarms),
	                        iCountAlarms, 
	                        ADR(genp_ArrActiveAlarmStubs),
	                        ADR(pAlarmTabularElement^.m_ElementCallParam), 
	                        ADR(genp_ArrAlarmStorageAlarmStubs),
                            ADR(genp_ArrAlarmStorageAlarmStubs2),
	                        " + _iArrayUpperBoundIndexAlarmStorage + @",
                            " + stRowSpanArray + @",
                            " + (_iArrayUpperBoundIndexRowSpan + 1) + @");";
            }
        }

        /// <summary>
        /// This is the same call without the row-span arguments, for libraries that define only
        /// VisuFctSetRelevantAlarms.
        /// </summary>
        private string FunctionCallVisuFctSetRelevantAlarms
        {
            get
            {
                return @"VisuFctSetRelevantAlarms(generatedCodeCallback,
                            ADR(genp_ArrAlarms),
	                        iCountAlarms, 
	                        ADR(genp_ArrActiveAlarmStubs),
	                        ADR(pAlarmTabularElement^.m_ElementCallParam), 
	                        ADR(genp_ArrAlarmStorageAlarmStubs),
                            ADR(genp_ArrAlarmStorageAlarmStubs2),
	                        " + _iArrayUpperBoundIndexAlarmStorage + ");";
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Each alarm of the group is counted as an event if its observation type is an
        /// IEventObservation, and as an alarm otherwise. A null alarm list yields zero for both.
        /// </summary>
        private void DetermineAlarmAndEventCount(IAlarmGroupObject alarmGroup, out int iCountAlarms, out int iCountEvents)
        {
            IAlarm[] alarms = alarmGroup.Alarms;
            iCountAlarms = 0;
            iCountEvents = 0;

            if (null != alarms)
            {
                for (int i = 0; i < alarms.Length; i++)
                {
                    if (alarms[i].ObservationType is IEventObservation)
                    {
                        iCountEvents++;
                    }
                    else
                    {
                        iCountAlarms++;
                    }
                }
            }
        }

        /// <summary>
        /// For each selected group, the statements fill the name and alarm and event counts at that
        /// group's index in the arrays declared by GenerateInitFbDeclaration. They then register
        /// the arrays with the library. Nothing is produced when no groups were resolved.
        /// </summary>
        private string CreateRegisterStatements()
        {
            StringBuilder sbRegStatements = new StringBuilder();

            if (_alarmGroups != null)
            {
                IAlarmManagerToolkit2 alarmManagerToolkit2 = AlarmManagerToolkit as IAlarmManagerToolkit2;
                if (null == alarmManagerToolkit2)
                {
                    _lstCompileErrors.Add(Strings.NoAlarmManagerToolkit2_Error);
                }
                else
                {
                    for (int i = 0; i < _alarmGroups.Length; i++)
                    {
                        int iCountAlarms = 0;
                        int iCountEvents = 0;
                        DetermineAlarmAndEventCount (_alarmGroups[i], out iCountAlarms, out iCountEvents);
                        sbRegStatements.AppendLine(String.Format("gen_sarrName[{0}] := '{1}';", i, _alarmGroups[i].MetaObject.Name));
                        sbRegStatements.AppendLine(String.Format("gen_iarrCountAlarms[{0}] := {1};", i, iCountAlarms));
                        sbRegStatements.AppendLine(String.Format("gen_iarrCountEvents[{0}] := {1};", i, iCountEvents));
                    }
                    
                    string stAlarmsSuffix = string.Empty;
                    string stEventsSuffix = string.Empty;
                    string stTransitionsSuffix = string.Empty;
                    alarmManagerToolkit2.GetGeneratedArraySubstrings(out stAlarmsSuffix, out stEventsSuffix, out stTransitionsSuffix);

                    sbRegStatements.AppendLine("generatedCodeCallback := pElementCallParam^.generatedCodeCallback;");

                    if (CompilerVersions.GE_V35_8)
                    {
                        sbRegStatements.AppendLine("{IF defined(pou:VisuFctSetNumberOfLatchVariables)}");
                        // From 3.5.8 on, the library is told the highest latch slot in use, which
                        // GenerateInitFbDeclaration computed.
                        sbRegStatements.AppendLine(string.Format("VisuFctSetNumberOfLatchVariables(generatedCodeCallback, {0});", _iMaxUsedLatchVarIndex));
                        sbRegStatements.AppendLine("{END_IF}");
                    }

                    // Before 3.5.11, the group arrays, the group-information upper bound, the
                    // application prefix and the array-name substrings are passed so the library
                    // can register the alarm variables.
                    if (!CompilerVersions.GE_V35_11)
                    {
                        sbRegStatements.AppendLine("{IF defined(pou:VisuFctRegisterAlarmVariables) AND defined(variable:pElementCallParam^.bUnregister)}");
                        sbRegStatements.AppendLine(string.Format("VisuFctRegisterAlarmVariables(generatedCodeCallback, ADR(gen_sarrName), ADR(gen_iarrCountAlarms), ADR(gen_iarrCountEvents), {0}, '{1}', '{2}', '{3}', '{4}', pElementCallParam^.bUnregister);",
                            _iArrayUpperBoundIndexAlarmGroupInformation, AlarmConfigurationContainingApplication, stAlarmsSuffix, stEventsSuffix, stTransitionsSuffix));
                        sbRegStatements.AppendLine("{END_IF}");
                    }
                }
            }

            return sbRegStatements.ToString();
        }

        /// <summary>
        /// The generated statements collect pointers to every alarm that passes the class and
        /// priority filters into genp_ArrAlarms. iTargetIndex serves as the write cursor and ends
        /// up as iCountAlarms. The stubs are then wired to their implementations.
        /// </summary>
        private string CreateInitializationStatements()
        {
            StringBuilder sbAssignments = new StringBuilder();
            IAlarmManagerToolkit alarmManagerToolkit = AlarmManagerToolkit;

            if (_alarmGroups != null && _alarmClasses != null && _alarmTableComplexElementDelegate != null && alarmManagerToolkit != null && _mosAppl != null)
            {
                byte byPriorityFrom = _alarmTableComplexElementDelegate.GetPriorityFrom();
                byte byPriorityTo = _alarmTableComplexElementDelegate.GetPriorityTo();
                string stGVLName = GeneratedAlarmGVL;
                IAlarmManagerToolkit2 alarmManagerToolkit2 = alarmManagerToolkit as IAlarmManagerToolkit2;
                int i = 0;

                sbAssignments.AppendLine(@"iTargetIndex := 0;");
                sbAssignments.AppendLine("{implicit on}");

                for (i = 0; i < _alarmGroups.Length; i++)
                {
                    // The group's GetAlarms method is called before its generated array is read in
                    // the filter loop that follows.
                    sbAssignments.AppendLine(String.Format("{0}.g_inst.gen_Inst_{1}_AlarmGroup.GetAlarms();", stGVLName, _alarmGroups[i].MetaObject.Name));

                    if (CompilerVersions.LT_V35_1)
                    {
                        CreateInitializationStatementsLT3_5_1(_alarmGroups[i], sbAssignments, byPriorityFrom, byPriorityTo, alarmManagerToolkit2, alarmManagerToolkit);
                    }
                    else
                    {
                        CreateInitializationStatementsGE3_5_1(_alarmGroups[i], sbAssignments, byPriorityFrom, byPriorityTo, alarmManagerToolkit2);
                    }
                }
                sbAssignments.AppendLine("{implicit off}");

                // Only filtered alarms are counted, so iCountAlarms can be smaller than the
                // declared array length.
                sbAssignments.AppendLine("iCountAlarms := iTargetIndex;");

                // Every active stub interface is pointed at its implementation instance, over the
                // same bound the arrays were declared with.
                sbAssignments.AppendLine(String.Format("FOR i := 0 TO {0} DO", _iArrayUpperBoundIndexActive));
                sbAssignments.AppendLine("genp_ArrActiveAlarmStubs[i] := genp_ArrActiveAlarmStubsImpl[i];");
                bool bUsesLatchVars = 0 < _iMaxUsedLatchVarIndex;
                // The latch-slot count written here is the highest used slot, which matches the
                // inner range of m_aLatchVariablesActive.
                if (CompilerVersions.GE_V35_8 && bUsesLatchVars) // do not perform the assignment if we do not use the latch variables
                {
                    sbAssignments.AppendLine("genp_ArrActiveAlarmStubsImpl[i].m_paLatchVariables := ADR(m_aLatchVariablesActive[i]);");
                    sbAssignments.AppendLine(string.Format("genp_ArrActiveAlarmStubsImpl[i].m_usiCountLatchVariables := {0};", _iMaxUsedLatchVarIndex));
                }

                sbAssignments.AppendLine("END_FOR");

                sbAssignments.AppendLine(String.Format("FOR i := 0 TO {0} DO", _iArrayUpperBoundIndexAlarmStorage));
                // Each array element serves as one row displayed by the visualization.
                sbAssignments.AppendLine("genp_ArrAlarmStorageAlarmStubs[i] := genp_ArrAlarmStorageAlarmStubsImpl[i];");
                // Storage stubs always get a latch array sized by _iMaxCountLatchVariables,
                // matching the unconditional m_aLatchVariablesStorage declaration.
                if (CompilerVersions.GE_V35_8)
                {
                    sbAssignments.AppendLine("genp_ArrAlarmStorageAlarmStubsImpl[i].m_paLatchVariables := ADR(m_aLatchVariablesStorage[i]);");
                    sbAssignments.AppendLine(string.Format("genp_ArrAlarmStorageAlarmStubsImpl[i].m_usiCountLatchVariables := {0};", _iMaxCountLatchVariables));
                }

                if (CompilerVersions.GE_V35_1)
                {
                    // The second interface array refers to the same implementation instances as
                    // the first one.
                    sbAssignments.AppendLine("genp_ArrAlarmStorageAlarmStubs2[i] := genp_ArrAlarmStorageAlarmStubsImpl[i];");
                }

                sbAssignments.AppendLine("END_FOR");
            }

            return sbAssignments.ToString();
        }

        /// <summary>
        /// The generated code keeps only priorities inside the inclusive range. For example, from 2
        /// to 5 gives "IF p &gt;= 2 AND p &lt;= 5 THEN", which stores the address of element i and
        /// advances iTargetIndex.
        /// </summary>
        private void AddPriorityFilter(StringBuilder sbAssignments, string stPriority, string stArrayVariable, byte byPriorityFrom, byte byPriorityTo)
        {
            sbAssignments.AppendFormat("IF {0} >= {1} AND {0} <= {2} THEN", stPriority, byPriorityFrom, byPriorityTo);
            sbAssignments.AppendLine();
            sbAssignments.AppendFormat("genp_ArrAlarms[iTargetIndex] := ADR({0}[i]);", stArrayVariable);
            sbAssignments.AppendLine();
            sbAssignments.AppendLine("iTargetIndex := iTargetIndex + 1;");
            sbAssignments.AppendLine("END_IF");
        }

        /// <summary>
        /// When a subset of classes is selected, this opens an IF that matches any selected class
        /// name. For example, classes Err and Warn give "IF x = 'Err' OR x = 'Warn'THEN". The
        /// caller must close it with END_IF under the same condition.
        /// </summary>
        private void AddAlarmClassFilter(StringBuilder sbAssignments, string stVariableToCompare)
        {
            if (!_bAllAlarmClassesSelected && _alarmClasses != null)
            {
                sbAssignments.Append("IF ");
                for (int i = 0; i < _alarmClasses.Length; i++)
                {
                    if (0 < i)
                    {
                        sbAssignments.Append(" OR ");
                    }
                    sbAssignments.AppendFormat("{0} = '{1}'", stVariableToCompare, _alarmClasses[i].MetaObject.Name);
                }
                sbAssignments.AppendLine("THEN");
            }
        }

        /// <summary>
        /// The generated array name is the application prefix, the given prefix, the group name and
        /// the given suffix joined together, and the loop runs over 0 to count minus 1.
        /// </summary>
        private void CreateInitializationStatementsGE3_5_1(IAlarmGroupObject alarmGroup, StringBuilder sbAssignments, string stArrayPrefix, string stArraySuffix, int iCountAlarms, byte byPriorityFrom, byte byPriorityTo, IAlarmManagerToolkit2 alarmManagerToolkit2)
        {
            string stGeneratedArrayName = String.Format("{0}{1}{2}{3}", AlarmConfigurationContainingApplication, stArrayPrefix, alarmGroup.MetaObject.Name, stArraySuffix);

            sbAssignments.AppendLine(string.Format("FOR i := 0 TO {0} DO", iCountAlarms - 1));

            string stVariableToCompare = String.Format("{0}[i].m_alarmClass.m_sName", stGeneratedArrayName);

            string stPriority1 = String.Format("{0}[i].m_AlarmClass.m_usiPriority", stGeneratedArrayName);
            if (CompilerVersions.GE_V35_7)
            {
                // From 3.5.7 on, the generated code checks the alarm manager version at compile
                // time. Newer libraries give the class and priority through GetAlarmClass, and
                // older ones fall back to direct field access in the ELSE branch.
                sbAssignments.AppendLine(string.Format("{{IF defined(variable:{0})}}", _identifiers.AlarmTableIdentifiers._ALARMMANAGER_VERSION_LARGEROREQUAL_3_5_7_0_));
                sbAssignments.AppendLine(string.Format("itfAlarmClass := {0}[i].GetAlarmClass();", stGeneratedArrayName));
                sbAssignments.AppendLine("usiPriority := itfAlarmClass.GetPriority();");
                sbAssignments.AppendLine("sAlarmClassName := itfAlarmClass.GetName();");

                AddAlarmClassFilter(sbAssignments, "sAlarmClassName");

                string stPriority = String.Format("usiPriority", stGeneratedArrayName);
                AddPriorityFilter(sbAssignments, stPriority, stGeneratedArrayName, byPriorityFrom, byPriorityTo);

                // The END_IF closes the class filter opened by AddAlarmClassFilter, and the
                // condition must stay identical to the one in that method.
                if (!_bAllAlarmClassesSelected && _alarmClasses != null)
                {
                    sbAssignments.AppendLine("END_IF");
                }

                sbAssignments.AppendLine("{ELSE}");

                AddAlarmClassFilter(sbAssignments, stVariableToCompare);

                AddPriorityFilter(sbAssignments, stPriority1, stGeneratedArrayName, byPriorityFrom, byPriorityTo);

                if (!_bAllAlarmClassesSelected && _alarmClasses != null)
                {
                    sbAssignments.AppendLine("END_IF");
                }

                sbAssignments.AppendLine("{END_IF}");
            }
            else
            {
                AddAlarmClassFilter(sbAssignments, stVariableToCompare);

                AddPriorityFilter(sbAssignments, stPriority1, stGeneratedArrayName, byPriorityFrom, byPriorityTo);

                if (!_bAllAlarmClassesSelected && _alarmClasses != null)
                {
                    sbAssignments.AppendLine("END_IF");
                }
            }

            sbAssignments.AppendLine("END_FOR");
        }

        /// <summary>
        /// A group's alarms and events sit in separate generated arrays, so a filter loop is
        /// emitted only for each kind with at least one entry. Without IAlarmManagerToolkit2
        /// nothing is emitted for the group, although its GetAlarms call was already written.
        /// </summary>
        private void CreateInitializationStatementsGE3_5_1(IAlarmGroupObject alarmGroup, StringBuilder sbAssignments, byte byPriorityFrom, byte byPriorityTo, IAlarmManagerToolkit2 alarmManagerToolkit2)
        {
            if (null != alarmManagerToolkit2)
            {
                string stAlarmsSuffix = string.Empty;
                string stEventsSuffix = string.Empty;
                string stTransitionsSuffix = string.Empty;

                alarmManagerToolkit2.GetGeneratedArraySubstrings(out stAlarmsSuffix, out stEventsSuffix, out stTransitionsSuffix);

                int iCountAlarms = 0;
                int iCountEvents = 0;
                DetermineAlarmAndEventCount(alarmGroup, out iCountAlarms, out iCountEvents);
                if (0 < iCountAlarms)
                {
                    // Alarms are read from the array named with the events substring as suffix.
                    CreateInitializationStatementsGE3_5_1(alarmGroup, sbAssignments, stAlarmsSuffix, stEventsSuffix, iCountAlarms, byPriorityFrom, byPriorityTo, alarmManagerToolkit2);
                }

                if (0 < iCountEvents)
                {
                    // Events are read from the array named with the transitions substring as
                    // suffix.
                    CreateInitializationStatementsGE3_5_1(alarmGroup, sbAssignments, stAlarmsSuffix, stTransitionsSuffix, iCountEvents, byPriorityFrom, byPriorityTo, alarmManagerToolkit2);
                }
            }
        }

        /// <summary>
        /// Before 3.5.1, the generated array holds pointers, so elements are dereferenced with ^
        /// and stored directly without ADR. The array name comes from IAlarmManagerToolkit2 with
        /// the GVL name when it is available, and from the basic toolkit otherwise.
        /// </summary>
        private void CreateInitializationStatementsLT3_5_1(IAlarmGroupObject alarmGroup, StringBuilder sbAssignments, byte byPriorityFrom, byte byPriorityTo, IAlarmManagerToolkit2 alarmManagerToolkit2, IAlarmManagerToolkit alarmManagerToolkit)
        {
            string stGeneratedArrayName = null;
            if (null == alarmManagerToolkit2)
            {
                stGeneratedArrayName = alarmManagerToolkit.GetGeneratedArrayName(alarmGroup);
            }
            else
            {
                stGeneratedArrayName = alarmManagerToolkit2.GetGeneratedArrayName(alarmGroup, GeneratedAlarmGVL);
            }

            IAlarm[] alarms = alarmGroup.Alarms;
            if (null != alarms)
            {
                // The loop covers all alarms of the group, so a null alarm list emits no loop at
                // all.
                sbAssignments.AppendLine(String.Format("FOR i := 0 TO {0} DO", alarms.Length - 1));
                if (!_bAllAlarmClassesSelected && _alarmClasses != null)
                {
                    sbAssignments.Append("IF ");
                    for (int i = 0; i < _alarmClasses.Length; i++)
                    {
                        if (0 < i)
                        {
                            sbAssignments.Append(" OR ");
                        }
                        sbAssignments.AppendFormat("{0}[i]^.m_alarmClass.m_sName = '{1}'",
                                                   stGeneratedArrayName, _alarmClasses[i].MetaObject.Name);
                    }
                    sbAssignments.AppendLine("THEN");
                }

                string stPriority = String.Format("{0}[i]^.m_AlarmClass.m_usiPriority", stGeneratedArrayName);
                sbAssignments.AppendFormat("IF {0} >= {1} AND {0} <= {2} THEN",
                        stPriority, byPriorityFrom, byPriorityTo);
                sbAssignments.AppendLine();
                sbAssignments.AppendFormat("genp_ArrAlarms[iTargetIndex] := {0}[i];", stGeneratedArrayName);
                sbAssignments.AppendLine();
                sbAssignments.AppendLine("iTargetIndex := iTargetIndex + 1;");
                sbAssignments.AppendLine("END_IF");

                if (!_bAllAlarmClassesSelected && _alarmClasses != null)
                {
                    sbAssignments.AppendLine("END_IF");
                }
                sbAssignments.AppendLine("END_FOR");
            }
        }

        /// <summary>
        /// The update branch prefers DetermineActiveAlarms2 (from 3.5.2), then
        /// DetermineActiveAlarms (from 3.5.1), then the synchronous method, as the library and
        /// parameter structure allow.
        /// </summary>
        private string CreateUpdateStatements()
        {
            StringBuilder sbAssignments = new StringBuilder();

            if (CompilerVersions.GE_V35_2)
            {
                sbAssignments.AppendLine("{IF defined(pou:DetermineActiveAlarms2) AND defined(variable:pElementCallParam^.bGetAlarmsReplyPending) AND defined(variable:pElementCallParam^.diRequestID) AND defined(variable:pElementCallParam^.pausiRowSpans) AND defined(variable:pElementCallParam^.iCountRowSpans)}");
                sbAssignments.AppendLine(FunctionCallDetermineActiveAlarms2);
                sbAssignments.AppendLine("{ELSIF defined(pou:DetermineActiveAlarms) AND defined(variable:pElementCallParam^.bGetAlarmsReplyPending) AND defined(variable:pElementCallParam^.diRequestID)}");
                sbAssignments.AppendLine(FunctionCallDetermineActiveAlarms);
                sbAssignments.AppendLine("{ELSE}");
                sbAssignments.AppendLine(MethodCallDetermineActiveAlarms);
                sbAssignments.AppendLine("{END_IF}");
            }
            else if (CompilerVersions.GE_V35_1)
            {
                sbAssignments.AppendLine("{IF defined(pou:DetermineActiveAlarms) AND defined(variable:pElementCallParam^.bGetAlarmsReplyPending) AND defined(variable:pElementCallParam^.diRequestID)}");
                sbAssignments.AppendLine(FunctionCallDetermineActiveAlarms);
                sbAssignments.AppendLine("{ELSE}");
                sbAssignments.AppendLine(MethodCallDetermineActiveAlarms);
                sbAssignments.AppendLine("{END_IF}");
            }
            else
            {
                sbAssignments.AppendLine(MethodCallDetermineActiveAlarms);
            }

            return sbAssignments.ToString();
        }

        /// <summary>
        /// When all groups are selected or none were resolved, the declaration is a one-slot array
        /// with no initializer and a count of 0. Otherwise the internal IDs are listed, so IDs 7
        /// and 9 give ARRAY[0..1] OF UDINT := [7,9] and a count of 2.
        /// </summary>
        private string CreateAlarmGroupDeclarations()
        {
            int iArrayUpperBound = 0;
            int iCountElements = 0;
            string stContent = string.Empty;
            if (!_bAllAlarmGroupsSelected && _alarmGroups != null)
            {
                iCountElements = _alarmGroups.Length;
                iArrayUpperBound = Math.Max(0, iCountElements - 1);
                StringBuilder sbContent = new StringBuilder();
                for (int i = 0; i < iCountElements; i++)
                {
                    if (0 < i)
                    {
                        sbContent.Append (",");
                    }
                    sbContent.Append(_alarmGroups[i].InternalID);
                }
                if (0 < sbContent.Length)
                {
                    stContent = String.Format(" := [{0}]", sbContent.ToString());
                }
            }

            // The flag is written with the .NET bool formatting, as True or False.
            return String.Format(@"gen_ArrAlarmGroups : ARRAY[0..{0}] OF UDINT{3};
	iCountAlarmGroups : INT := {1};
	bAllAlarmGroups : BOOL := {2};
", iArrayUpperBound, iCountElements, _bAllAlarmGroupsSelected, stContent);
        }

        /// <summary>
        /// This is built the same way as the group declarations, but from the internal IDs of the
        /// alarm classes.
        /// </summary>
        private string CreateAlarmClassDeclarations()
        {
            int iArrayUpperBound = 0;
            int iCountElements = 0;
            string stContent = string.Empty;
            if (!_bAllAlarmClassesSelected && _alarmClasses != null)
            {
                iCountElements = _alarmClasses.Length; 
                iArrayUpperBound = Math.Max(0, iCountElements - 1);
                StringBuilder sbContent = new StringBuilder();
                for (int i = 0; i < iCountElements; i++)
                {
                    if (0 < i)
                    {
                        sbContent.Append (",");
                    }
                    // InternalID comes from IAlarmClassObject2, so a class that does not implement
                    // it throws an InvalidCastException here.
                    sbContent.Append (((IAlarmClassObject2)_alarmClasses[i]).InternalID);
                }
                if (0 < sbContent.Length)                
                {
                    stContent = String.Format(" := [{0}]", sbContent.ToString());
                }
            }

            return String.Format(@"gen_ArrAlarmClasses : ARRAY[0..{0}] OF UDINT{3};
	iCountAlarmClasses : INT := {1};
	bAllAlarmClasses : BOOL := {2};
", iArrayUpperBound, iCountElements, _bAllAlarmClassesSelected, stContent);
        }

        /// <summary>
        /// The prefix is recomputed on each read from a delegate that supports
        /// IAlarmTableComplexElementDelegate3. A name such as App becomes "App.", and no name gives
        /// an empty prefix.
        /// </summary>
        private string AlarmConfigurationContainingApplication
        {
            get
            {
                string _stAlarmConfigurationContainingApplication = string.Empty;
                IAlarmTableComplexElementDelegate3 alarmTableComplexElementDelegate3 = _alarmTableComplexElementDelegate as IAlarmTableComplexElementDelegate3;
                if (alarmTableComplexElementDelegate3 != null)
                {
                    _stAlarmConfigurationContainingApplication = alarmTableComplexElementDelegate3.GetAlarmConfigurationContainingApplication();
                }

                if (!string.IsNullOrEmpty(_stAlarmConfigurationContainingApplication))
                {
                    _stAlarmConfigurationContainingApplication = _stAlarmConfigurationContainingApplication + ".";
                }

                return _stAlarmConfigurationContainingApplication;
            }
        }

        /// <summary>
        /// From 3.5.1 on, the GVL name is qualified with the application prefix, as in
        /// App.__Alm__GVL. Before that it stays unqualified.
        /// </summary>
        private string GeneratedAlarmGVL
        {
            get
            {
                string stGVLName = "__Alm__GVL";
                if (CompilerVersions.GE_V35_1)
                {
                    stGVLName = AlarmConfigurationContainingApplication + stGVLName;
                }
                return stGVLName;
            }
        }

        /// <summary>
        /// The toolkit is created on first use. While creation keeps failing, each read tries again
        /// and adds the error message once more.
        /// </summary>
        private IAlarmManagerToolkit AlarmManagerToolkit
        {
            get
            {
                if (_alarmManagerToolkit == null)
                {
                    _alarmManagerToolkit = APEnvironment.TryCreateAlarmManagerToolkit();

                    if (_alarmManagerToolkit == null)
                    {
                        _lstCompileErrors.Add (Strings.NoAlarmManagerToolkit_Error);
                    }
                }
                return _alarmManagerToolkit;
            }
        }

        #endregion

        #region Private fields

        private string _stFbName;
        private IVisualElem _visuElem;
        private ILibraryIdentifiers _identifiers;
        /// <summary>
        /// This field stays null unless Initialize resolved groups. A null value makes the
        /// declarations fall back to one-entry arrays and makes the initialization and register
        /// statements empty.
        /// </summary>
        private IAlarmGroupObject[] _alarmGroups = null;
        private bool _bAllAlarmGroupsSelected;
        private IAlarmClassObject[] _alarmClasses = null;
        private bool _bAllAlarmClassesSelected;
        /// <summary>
        /// The field is declared as IAlarmTableComplexElementDelegate2, and the code casts it to
        /// IAlarmTableComplexElementDelegate3 where the containing application is needed.
        /// </summary>
        private IAlarmTableComplexElementDelegate2 _alarmTableComplexElementDelegate;
        private IAlarmManagerToolkit _alarmManagerToolkit;
        /// <summary>
        /// The owning application stub is a precondition for the initialization statements. From
        /// 3.5.8 on, a null value also stops Initialize early with an error.
        /// </summary>
        private IMetaObjectStub _mosAppl;
        /// <summary>
        /// The bounds below are set by GenerateInitFbDeclaration and read by the implementation
        /// generators. Until that call they keep their zero defaults.
        /// </summary>
        private int _iArrayUpperBoundIndexActive = 0;
        private int _iArrayUpperBoundIndexAlarmStorage = 0;
        private int _iArrayUpperBoundIndexAlarmGroupInformation = 0;
        private int _iArrayUpperBoundIndexRowSpan = 0;
        private string _stAlarmGroupsCheckPragma = null;
        private string _stAlarmClassesCheckPragma = null;
        /// <summary>
        /// The font list starts empty and is filled only on 3.5.2 or later when classes were
        /// resolved. Its length sizes gen_arrFonts.
        /// </summary>
        private AlarmFontDescription[] _usedFonts = new AlarmFontDescription[] {};
        /// <summary>
        /// This is the highest latch slot holding a variable across all alarms. Zero means no latch
        /// variables are used.
        /// </summary>
        private int _iMaxUsedLatchVarIndex = 0;
        /// <summary>
        /// This is the largest declared latch count across all alarms. It sizes the inner range of
        /// the storage latch arrays.
        /// </summary>
        private int _iMaxCountLatchVariables = 0;
        private List<string> _lstCompileErrors = new List<string>();
        /// <summary>
        /// This field is non-null only on the data-source path, and every public Generate method
        /// then forwards to it.
        /// </summary>
        private AlarmTableComplexElementCallHMI _alarmTableComplexElementCallHMI;

        #endregion
    }
}
