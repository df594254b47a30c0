/*
 * Generates the IEC declaration text and language model fragments that a visualization manager
 * adds before compiling. FillBeforeCompileLanguageModel drives the process: it instantiates and
 * constraint-checks the visualizations, then writes GVLs, the after-init POU and the registration
 * program into the LanguageModelMixture. AddTextlistInfo and its helpers turn combobox text lists
 * into sorted id arrays plus a compact info table. The helpers share _metaObject and a
 * VisualConstraintCheckerCache. CheckConstraints starts checks on that cache and the finally block
 * in FillBeforeCompileLanguageModel ends them. TargetVisualizationInstantiation also records
 * missing default dialogs in _stWarningDialogs and _bAddWarningDefaultDialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Attributes;
using PELTELOR.ElreVia.Core.Setup;

using PELTELOR.ElreVia.LanguageModelUtility;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.OnlineCommands;
using PELTELOR.ElreVia.ImagePool;

using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.TextList;
using VisuGenerated;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using System.Linq;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.Simulation;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.VisualPaintCommands.PaintElements;


namespace PELTELOR.ElreVia.VisualObject
{
    partial class VisualManagerObject
    {
        /// <summary>
        /// Resolves the project holding each text list, reads the list, and lets
        /// AddExpressionToFilterIdsWithoutTextListEntry append a "&lt;name&gt;_TextIds" declaration
        /// to sb and one initializer to arrayInit. Afterwards it declares the compactInfo array
        /// over all initializers and an InstTextlistInfo instance that points to it. If no text
        /// list produced an entry, nothing is appended after the loop.
        /// </summary>
        private void AddTextlistInfo(IEnumerable<IComboboxTextlistInfo> infosTextlist, StringBuilder sb)
        {
            // Holds one "(sName:=..., iNumberEntries:=..., pTextIdsArray:=...)" initializer per
            // emitted text list, in input order. Its count sets the bounds of compactInfo and the
            // value of iNumberEntries.
            List<string> arrayInit = new List<string>();
            int iPrimaryProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            // Only successful lookups are cached, keyed case-insensitively by project id. An id
            // that matches no project is scanned again on each occurrence, and projHandle stays 0
            // for it.
            Dictionary<string, int> dictProjectIdToHandle = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var info in infosTextlist)
            {
                IMetaObject textListObj = null;
                int projHandle = 0;
                if (info is IComboboxTextlistInfo2)
                {
                    IComboboxTextlistInfo2 information = info as IComboboxTextlistInfo2;

                    // An empty ProjectId means the text list is taken from the primary project.
                    if (string.IsNullOrEmpty(information.ProjectId))
                        projHandle = iPrimaryProjectHandle;
                    else
                    {
                        if (dictProjectIdToHandle.ContainsKey(information.ProjectId))
                        {
                            projHandle = dictProjectIdToHandle[information.ProjectId];
                        }
                        else
                        {
                            // The first open project whose Id matches case-insensitively and that
                            // contains the text list guid wins. Its stub's ProjectHandle is used
                            // and cached under that project's Id.
                            foreach (var pro in APEnvironment.Engine.Projects.Projects)
                            {
                                if (string.Compare(pro.Id, information.ProjectId, StringComparison.OrdinalIgnoreCase) == 0 && APEnvironment.ObjectMgr.ExistsObject(pro.Handle, information.TextlistGuid))
                                {
                                    IMetaObjectStub metaStub = APEnvironment.ObjectMgr.GetMetaObjectStub(pro.Handle, information.TextlistGuid);
                                    projHandle = metaStub.ProjectHandle;
                                    dictProjectIdToHandle.Add(pro.Id, metaStub.ProjectHandle);
                                    break;
                                }
                            }

                        }
                    }

                    // The object is read only if it exists under the resolved handle, so a text
                    // list that cannot be found leaves textListObj null and is skipped.
                    if (APEnvironment.ObjectMgr.ExistsObject(projHandle, information.TextlistGuid))
                        textListObj = APEnvironment.ObjectMgr.GetObjectToRead(projHandle, information.TextlistGuid);
                }
                else
                {
                    // Infos without IComboboxTextlistInfo2 carry no project id and are always read
                    // from the primary project.
                    projHandle = iPrimaryProjectHandle;
                    textListObj = APEnvironment.ObjectMgr.GetObjectToRead(projHandle, info.TextlistGuid);
                }


                if (textListObj != null)
                {
                    // A container bundles several text list implementations and each one gets its
                    // own entry. The continue keeps the single-list branch below from also running
                    // for the container.
                    ITextListObjectContainer compTxtObj = textListObj.Object as ITextListObjectContainer;
                    if (compTxtObj != null)
                    {
                        foreach (ITextListObjectImplementation txtListObj in compTxtObj.TextListObjectImplementations)
                        {
                            // When an implementation's TextListObject is not ITextListObject2, the
                            // cast yields null and the callee adds nothing.
                            AddExpressionToFilterIdsWithoutTextListEntry(sb, arrayInit, info, txtListObj.TextListObject as ITextListObject2);
                        }
                        continue;
                    }


                    if (textListObj.Object is ITextListObject2)
                    {
                        ITextListObject2 textObj = textListObj.Object as ITextListObject2;
                        AddExpressionToFilterIdsWithoutTextListEntry(sb, arrayInit, info, textObj);
                    }
                }
            }

            // For example, with entries for lists A and B this writes "compactInfo : ARRAY[0..1]
            // OF VisuElems.Visu_StructTextlistInfos := [(sName:='A',...),(sName:='B',...)];". The
            // InstTextlistInfo declaration with iNumberEntries:=2 follows on the same line,
            // because the array part uses Append and not AppendLine.
            if (arrayInit.Count > 0)
            {
                sb.Append(string.Format("compactInfo : ARRAY[0..{0}] OF VisuElems.Visu_StructTextlistInfos := [", arrayInit.Count - 1));
                for (int i = 0; i < arrayInit.Count; i++)
                {
                    sb.Append(arrayInit[i]);
                    if (i < arrayInit.Count - 1)
                        sb.Append(",");
                }
                sb.Append("];");
                sb.AppendLine(string.Format("InstTextlistInfo : VisuElems.VisuFb_CompactTextListInfoSingleton := (pTextListinfo:=ADR(compactInfo),iNumberEntries:={0});", arrayInit.Count));


            }
        }


        /// <summary>
        /// Collects the numeric ids of one text list and sorts them. It then writes
        /// "&lt;name&gt;_TextIds : ARRAY[0..n-1] of LINT or DINT := [...]" to sb and adds the
        /// matching initializer to arrayInit. A null list or a list with no rows adds nothing.
        /// </summary>
        private void AddExpressionToFilterIdsWithoutTextListEntry(StringBuilder sb, List<string> arrayInit, IComboboxTextlistInfo info, ITextListObject2 textObj)
        {

            if (textObj != null)
            {
                string sInitCode = string.Empty;
                if (textObj.Count > 0)
                {
                    IComboboxTextlistInfo3 info3 = info as IComboboxTextlistInfo3;
                    List<long> textids;
                    // Text lists that belong to an enumeration take their ids from the Default
                    // column through GetTextIdsForTextListEnumeration. All other lists parse the
                    // ID column.
                    if (info3 != null && info3.BelongsToTextListEnumeration)
                        GetTextIdsForTextListEnumeration(textObj, out textids);                        
                    else
                    {
                        textids = new List<long>();
                        for (int i = 0; i < textObj.Count; i++)
                        {
                            ITextListRow row = textObj.GetTextListRowAt(i);
                            if (!string.IsNullOrEmpty(row.ID))
                            {
                                if (Utilities.GetCurrentVisuElemBaseVersion() >= new Version(3, 5, 11, 0))
                                {
                                    long iTextId;
                                    if (long.TryParse(row.ID, out iTextId))
                                        textids.Add(iTextId);
                                }
                                else
                                {
                                    int iTextId;
                                    if (int.TryParse(row.ID, out iTextId))
                                        textids.Add(iTextId); //the implicit cast is intended
                                }
                            }
                        }
                    }

                    // Sorts the ids ascending, so ids 30, 5, 12 are emitted as [5,12,30].
                    textids.Sort();

                    if (CompilerVersions.GE_V35_8_30 && textids.Count == 0)
                    {
                        //Empty textlists are not supported any more. 
                        //In old textlist wizard they could only be created via DCF (NE can only use textlists which are not empty)
                        return;
                    }

                    // Dots become underscores because the name forms part of a variable
                    // identifier. For example, "Lib.List" yields "Lib_List_TextIds", and the
                    // replaced name is also what appears in sName.
                    string sVarName = info.TextlistName;
                    if (sVarName.Contains("."))
                        sVarName = sVarName.Replace('.', '_');

                    // The initializer refers to the id array by ADR. Both the array and the
                    // initializer derive their names from sVarName, so they stay paired.
                    string sArrayInit = string.Format("(sName:='{0}', iNumberEntries:={1}, pTextIdsArray:=ADR({2}_TextIds))", sVarName, textids.Count, sVarName);
                    arrayInit.Add(sArrayInit);

                    if (Utilities.GetCurrentVisuElemBaseVersion() >= new Version(3, 5, 11, 0))
                    {
                        sInitCode += string.Format("{0}_TextIds : ARRAY[0..{1}] of LINT := [", sVarName, textids.Count - 1);
                    }
                    else
                    {
                        sInitCode += string.Format("{0}_TextIds : ARRAY[0..{1}] of DINT := [", sVarName, textids.Count - 1);
                    }

                    // Every id is followed by a comma, and the trailing one is removed next. For
                    // example, [5,12,30] first becomes "...:= [5,12,30," and then "...:=
                    // [5,12,30];".
                    foreach (long iTextId in textids)
                    {
                        sInitCode += iTextId;
                        sInitCode += ",";
                    }

                    sInitCode = sInitCode.Remove(sInitCode.Length - 1, 1);
                    sInitCode += "];";
                    sb.AppendLine(sInitCode);
                }
            }
        }

        /// <summary>
        /// Computes ids the way enumeration values are numbered. Each row with a non-empty ID takes
        /// the constant evaluated from its Default column, or the previous value plus one when
        /// Default is empty. For example, Defaults "", "", "10", "" give 0, 1, 10, 11.
        /// </summary>
        private void GetTextIdsForTextListEnumeration(ITextListObject2 textObj, out List<long> textids)
        {
            textids = new List<long>();
            // Without IPreCompileUtilities4 the method asserts in debug builds and returns an
            // empty list.
            IPreCompileUtilities4 utilities = APEnvironment.LanguageModelUtilities.PreCompileUtils as IPreCompileUtilities4;
            if (utilities == null)
            {
                Debug.Assert(false);
                return;
            }
            // Constants in Default are evaluated in a context built from the text list's project,
            // this manager's project, the text list guid and a freshly created buffer library
            // info.
            IEvaluationContext3 ctx = utilities.CreateContext3(textObj.MetaObject.ProjectHandle, _metaObject.ProjectHandle, textObj.MetaObject.ObjectGuid, utilities.CreateBufferLibInfo());
            
            IConstantEvaluator evaluator = utilities.CreateConstantEvaluator(ctx);

            // Starting at -1 makes the first implicit row 0 after the pre-increment.
            long currTextValue = -1;
            for (int i = 0; i < textObj.Count; i++)
            {
                ITextListRow row = textObj.GetTextListRowAt(i);
                if (!string.IsNullOrEmpty(row.ID))
                {
                    if (string.IsNullOrEmpty(row.Default))
                        textids.Add(++currTextValue);
                    else
                    {
                        ILiteralValue lv = evaluator.Evaluate(row.Default);
                        // Only signed or unsigned numeric results add an id. Any other kind adds
                        // nothing and leaves currTextValue unchanged, so the next implicit row
                        // continues from the last numeric value.
                        switch (lv.KindOf)
                        {
                            case KindOfLiteral.SignedNumerical:
                                lv.GetSignedLong(ref currTextValue);
                                textids.Add(currTextValue);
                                break;
                            case KindOfLiteral.UnsignedNumerical:
                                ulong currTextValue2 = 0;
                                lv.GetUnsignedLong(ref currTextValue2);
                                currTextValue = (long)currTextValue2;
                                textids.Add(currTextValue);
                                break;
                            default:
                                break;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// With GE_V35_12 it looks for exactly one library manager under the manager's parent and
        /// searches its libraries for "#VisuGlobalClientManager"; a hit also returns that library's
        /// namespace. Otherwise it falls back to the referenced-library list, and stNamespace stays
        /// empty on that path.
        /// </summary>
        private bool HasVisuGlobalClientManagerLib(out string stNamespace)
        {
            stNamespace = string.Empty;
            int primaryprojecthandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            if (CompilerVersions.GE_V35_12)
            {
                System.Collections.Generic.List<IObject> lstOfObjs = APEnvironment.ObjectManagerUtilities.GetAllObjects(primaryprojecthandle, typeof(ILibManObject), _metaObject.ParentObjectGuid);
                // If there are zero or several library managers, the fallback below decides.
                if (lstOfObjs != null && lstOfObjs.Count == 1)
                {
                    ILibManObject libmanobj = (ILibManObject)lstOfObjs[0];
                    var libitems = libmanobj.GetAllLibraries(true);
                    bool bFound = false;
                    int i_libitem = 0;
                    // The linear search stops at the first match, so i_libitem then indexes the
                    // found library.
                    while (!bFound && i_libitem < libitems.Length)
                    {
                        bFound = "#VisuGlobalClientManager".Equals(libitems[i_libitem].Name);
                        if (!bFound)
                            i_libitem++;
                    }

                    if (bFound)
                    {
                        // The library file's absolute path gives the loaded library's project
                        // handle. The namespace is then looked up for that handle as seen from the
                        // primary project and the manager's parent object.
                        int foundlibhandle = APEnvironment.LibraryLoader.GetProjectHandle(libitems[i_libitem].FileReference.GetAbsolutePath(false));
                        stNamespace = ProjectHandleToNamespaceMapping.Singleton.CachedSearcher.GetNamespaceFromProject(primaryprojecthandle, _metaObject.ParentObjectGuid, foundlibhandle);
                        return true;
                    }
                }
            }

            //There are V3513 projects, which reference VisuGlobalClientManager via LRL (The path of LRL VisuGlobalClientManager is changed automatically during opening). 
            //In those cases the libmoarry is empty. So we use still LibraryLoader.GetReferencedLibraries to find out the mapping
            string[] stLibs = APEnvironment.LibraryLoader.GetReferencedLibraries(primaryprojecthandle, _metaObject.ParentObjectGuid, null, null, false, true);
            bool bDummy;
            return VisualModeHelperUtilities.FindCorrelatingLibIf("VisuGlobalClientManager, 3.5.0.0 (System)", stLibs, out bDummy) != null;
        }

        /// <summary>
        /// Instantiation and constraint checking come first because lstVisusToRegister,
        /// lstAllUsedVisus, provider and the checker cache feed every later step. Integrated visu
        /// builds stop after the license and global client manager GVLs. Target builds go on to
        /// drawing commands, the after-init POU, the common GVL and registration. TargetVisuLight
        /// builds instead generate their code through TargetVisuLightHelper.
        /// </summary>
        private void FillBeforeCompileLanguageModel(LanguageModelMixture lmmixture, ILibraryIdentifiers idents, long lNecessaryProfileId, bool bForIntegratedVisu)
        {
            Debug.Assert(idents != null);

            // Stays null unless DoTimeMeasurement finds the VISUMANAGER_MEASURETIME define, and
            // every MeasureStep call is guarded by that.
            TimeMeasurement localTimer = null;

            if (DoTimeMeasurement())
            {
                localTimer = new TimeMeasurement("VisualManagerObject.FillBeforeCompileLanguageModel");
            }
            //List of all Visualizations, which should be registered (or instantiated)
            List<VisuRegistrationObject> lstVisusToRegister = new List<VisuRegistrationObject>();
            // CheckConstraints fills this list with the registered visualizations plus those
            // referenced through frames. GetStaticElementDrawingCommandsGVL consumes it later.
            List<VisuRegistrationObject> lstAllUsedVisus = new List<VisuRegistrationObject>();

            IAvailableTargetConstraintsProvider2 provider;
            VisualConstraintCheckerCache constraintCheckerCache = null; //via event established in the A&M (e.g. Visual Manager), via which Visualizations are checked for constraints.
            try
            {
                // provider and constraintCheckerCache come back null when constraints are not
                // checked. Every later use therefore tests them for null.
                VisuInstantiationAndConstraintChecking(bForIntegratedVisu, lstVisusToRegister, lstAllUsedVisus, out provider, out constraintCheckerCache, localTimer);

                var TargetVisuLight = new PELTELOR.ElreVia.VisualObject.CodeGeneration.TargetVisuLight(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
                bool bIsTargetVisuLight = TargetVisuLight.IsTargetVisuLight();
                if (!bForIntegratedVisu && !bIsTargetVisuLight)
                {
                    // Compilers from GE_V35_7 on use DoInstantiateImagePoolsTextListsAndSettings;
                    // older ones go through FillBothStandardAndBeforeCompile_Obsolete.
                    if (CompilerVersions.GE_V35_7)
                    {
                        DoInstantiateImagePoolsTextListsAndSettings(lmmixture, idents);
                    }
                    else
                    {
                        FillBothStandardAndBeforeCompile_Obsolete(lmmixture, idents);
                    }
                }

                //Only fill the arrays for TextLists and Bitmaps if not in VisuLight persistence case. For this fill the TextLists and Bitmaps list with the values of the VisuLight Visu Manager External Objects. 
                //Fill the codelines in a pragma and write this to the external code. 
                if (bIsTargetVisuLight)
                {
                    IEnumerable<IMetaObjectStub> allImages = GetAllImagePoolsAndTextLists();
                    PELTELOR.ElreVia.VisualObject.CodeGeneration.TargetVisuLightHelper.GenerateVisuPrgForTargetVisuLight(MessageGuidPragma, lmmixture.LMHelp, _metaObject, allImages, true);
                }

                // Stays null for TargetVisuLight and when neither profile condition below holds.
                INamespacesMappingTable mappingTable = null;

                List<string> lstTextlistsGeneratedVarname = new List<string>();
                List<string> lstBitmapsGeneratedVarname = new List<string>();
                List<string> lstBitmapsGeneratedNamespace = new List<string>();

                if (!bIsTargetVisuLight) //Might be superfluous because bIsTargetVisuLight should imply no Snippets inserted. 
                {
                    if (VisualizationProfileVersions.GE_V35_10 && CompilerVersions.GE_V35_10_10)
                        mappingTable = new NamespacesMappingTable(ProjectHandleToNamespaceMapping.Singleton.CachedSearcher);
                    else if (VisualizationProfileVersions.GE_V35_8)
                        mappingTable = new NamespacesMappingTableOld(ProjectHandleToNamespaceMapping.Singleton.CachedSearcher);

                    // Fills the lists of generated text list and bitmap variable names. A
                    // non-empty text list name list alone is enough to trigger the registration
                    // code further down.
                    InstantiateImagePoolsAndTextlists(null, lstTextlistsGeneratedVarname, lstBitmapsGeneratedVarname, lstBitmapsGeneratedNamespace, true, constraintCheckerCache, provider, mappingTable);
                }

                // Constraint errors are written only when CheckConstraints actually ran and found
                // a provider.
                if (CompilerVersions.GE_V34 && (provider != null) && (constraintCheckerCache != null))
                {
                    constraintCheckerCache.GetVisualConstraintErrorsGVL(lmmixture.XmlWriter, MessageGuidPragma, _bIsVisualizationUsedInInternalMode);
                }

                if (!bIsTargetVisuLight)
                {
                    ClientsCollection allClients = new ClientsCollection(_metaObject.ProjectHandle, _metaObject.ObjectGuid);

                    // The license GVL is written only for integrated visu builds that have at
                    // least one web client.
                    if ((CompilerVersions.GE_V35) && (allClients.GetWebVisus().Count > 0) && bForIntegratedVisu)
                    {
                        CreateLicenseGVL(lmmixture.XmlWriter, MessageGuidPragma);
                    }

                    string stVisuGlobalClientManagerNamespace = null;
                    // The flag passed on is true only for non-integrated builds that register a
                    // visualization or a text list, the same condition as
                    // bAtLeastOneActiveDownloadVisu below.
                    if (CompilerVersions.GE_V35 && HasVisuGlobalClientManagerLib(out stVisuGlobalClientManagerNamespace))
                        CreateGlobalClientManagerGVL(lmmixture.XmlWriter, MessageGuidPragma, !bForIntegratedVisu && (lstVisusToRegister.Count > 0 || lstTextlistsGeneratedVarname.Count > 0), lstBitmapsGeneratedVarname, idents, stVisuGlobalClientManagerNamespace);

                    // The finally block still ends the constraint checks on this early return.
                    if (bForIntegratedVisu)
                        return; //Integratedvisu does not need any other languagemodel

                    if (CompilerVersions.GE_V35_1 && constraintCheckerCache != null)
                    {
                        constraintCheckerCache.GetStaticElementDrawingCommandsGVL(lmmixture.LMHelp, MessageGuidPragma, _bIsVisualizationUsedInInternalMode, lstAllUsedVisus);
                    }

                    if (CompilerVersions.GE_V35_4)
                    {
                        WriteAfterInitPou(lmmixture, "Visu__VisualManager__AfterInitProgram", _guidAfterInit, allClients, idents);
                    }

                    if (CompilerVersions.GE_V35_5)
                    {
                        CreateCommonVisuManagerGVL(lmmixture.XmlWriter, MessageGuidPragma, constraintCheckerCache, mappingTable, idents);
                    }

                    bool bAtLeastOneActiveDownloadVisu = lstVisusToRegister.Count > 0 || lstTextlistsGeneratedVarname.Count > 0;
                    if (bAtLeastOneActiveDownloadVisu)
                    {
                        // Receives the sorted visualization list, the generated text list and
                        // bitmap names and the required profile id. Its LanguageModelEntry is
                        // written raw into the XML writer.
                        VisuRegistrationCodeGeneration registrationProgram = new VisuRegistrationCodeGeneration(_fbDescRegistration, _guidVisuRegisterGVL, lstVisusToRegister, MessageGuidPragma, false, lstTextlistsGeneratedVarname.ToArray(), lstBitmapsGeneratedVarname.ToArray(), lstBitmapsGeneratedNamespace.ToArray(), true, idents, lNecessaryProfileId);
                        lmmixture.XmlWriter.WriteRaw(registrationProgram.LanguageModelEntry);

                    }
                    else
                    {
                        // Caller may have cached the language model. deleting the information from the language model in the object data base is not enough. 
                        CodeGeneration.LanguageModelUtils.RemoveLanguageModelOfFbDesc(_fbDescRegistration, MetaObject.ProjectHandle);
                        CodeGeneration.LanguageModelUtils.RemoveLanguageModelOfObject(MetaObject.ProjectHandle, _guidVisuRegisterGVL);
                    }
                }


                if (localTimer != null)
                {
                    localTimer.MeasureStep("Finished");
                }
            }
            finally
            {
                // EndChecks runs on every exit path, including the early return and exceptions. It
                // pairs with the StartChecks call in CheckConstraints, which is the only place the
                // cache gets assigned.
                if (constraintCheckerCache != null)
                    constraintCheckerCache.EndChecks();
            }
        }


        /// <summary>
        /// Instantiates all visualizations which are referenced by the client. Adds all visualizations to the list lstVisusToRegister
        /// Checks the constraints of all visualizations or all visualizations reachable via OpenIntegratedVisu.
        /// The constraints of visualizations which are not reachable via OpenIntegratedVisu are conserved. If these visualizations are opened via OpenIntegratedVisu during runtime, 
        /// it has to be guaranteed, that they are visible on the device target
        /// </summary>
        private void VisuInstantiationAndConstraintChecking(bool bForIntegratedVisu, List<VisuRegistrationObject> lstVisusToRegister, List<VisuRegistrationObject> lstAllUsedVisus, out IAvailableTargetConstraintsProvider2 provider,  out VisualConstraintCheckerCache constraintCheckerCache, TimeMeasurement optTimer)
        {
            Debug.Assert(lstVisusToRegister != null);
            Debug.Assert(lstAllUsedVisus != null);
            // The out values default to null, so callers see null whenever checking is skipped.
            provider = null;
            constraintCheckerCache = null;

            if (CompilerVersions.GE_V34)
            {
                // Integrated builds and target builds fill lstVisusToRegister by different rules.
                if (bForIntegratedVisu)
                {
                    IntegratedVisuInstantiation(lstVisusToRegister);
                }
                else
                {
                    TargetVisualizationInstantiation(lstVisusToRegister);
                }

                if (optTimer != null)
                {
                    optTimer.MeasureStep("Instantiation of Visualizations");
                }

                // Constraints are checked for every target build. For integrated builds they are
                // checked only while LT_V35_1_20 holds; otherwise the shared checker cache is
                // cleared and both out values stay null.
                if (CompilerVersions.LT_V35_1_20 || !bForIntegratedVisu) //If a newer CWA 3.5.1.20 % added OpenIntegratedVisu for CE+ETS Arm with (minimal changes to have the feature), this clause does not keep. 
                {
                    CheckConstraints(lstVisusToRegister, lstAllUsedVisus, out provider, out constraintCheckerCache);
                }
                else
                    VisualObjectEventWatcher.ClearVisualConstraintCheckerCache();

                if (optTimer != null)
                {
                    optTimer.MeasureStep("Checking Constraints");
                }
            }
            else
            {
                // Before GE_V34 only compatibility instantiation runs, with no constraint checking
                // and no time measurement.
                CompatibilityInstantiation(lstVisusToRegister);
            }
        }


        /// <summary>
        /// Check, whether profiling for CodeGeneration of Visu Manager is turned on. 
        /// </summary>
        private bool DoTimeMeasurement()
        {
            // Returns true as soon as any build property's compiler defines contain
            // "VISUMANAGER_MEASURETIME".
            foreach (IObjectProperty prop in _metaObject.Properties)
            {
                IBuildProperty compilerdefine = prop as IBuildProperty;
                if (compilerdefine != null && compilerdefine.CompilerDefines != null && compilerdefine.CompilerDefines.Contains("VISUMANAGER_MEASURETIME"))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Checks all constraints and fills the contraint checker cache with the visualizations from the list.
        /// </summary>
        /// <param name="lstVisusToCheck">A list of visualizations to check.</param>
        /// <param name="lstAllUsedVisus">A list of visualizations which are used (i.e. "referenced") by the client(s).</param>
        private void CheckConstraints(List<VisuRegistrationObject> lstVisusToCheck, List<VisuRegistrationObject> lstAllUsedVisus, out IAvailableTargetConstraintsProvider2 provider, out VisualConstraintCheckerCache constraintCheckerCache)
        {
            Debug.Assert(lstVisusToCheck != null);
            bool bOneVisuChecked = false;
            provider = null;

            // The cache comes from VisualObjectEventWatcher for this manager's meta object.
            constraintCheckerCache = VisualObjectEventWatcher.GetVisualConstraintCheckerCache(_metaObject);

            constraintCheckerCache.ByteOrder = _ViewSettings.ByteOrderDevice; //first set the following properties, before calling StartChecks 
            constraintCheckerCache.ApplicationGuid = ApplicationGuid;
            constraintCheckerCache.ProjectHandle = _metaObject.ProjectHandle;

            constraintCheckerCache.StartChecks();

            // Without IVisualizationTargetProperties2 the provider stays null. The cache is then
            // started but nothing is checked.
            if (TargetProperties is IVisualizationTargetProperties2)
            {
                provider = ((IVisualizationTargetProperties2)TargetProperties).AvailableTargetConstraints as IAvailableTargetConstraintsProvider2;
            }

            if (provider != null)
            {
                constraintCheckerCache.ClearGeneralErrors();

                if ((ViewSettings != null) && (_ViewSettings.VisualizationStyle != null))
                {
                    IVisualizationStyle style = APEnvironment.VisualizationStylesRepository.FindStyle(_ViewSettings.VisualizationStyle);
                    constraintCheckerCache.SetActiveStyle(style);
                }

                // Used as a set keyed by project handle and guid, so a visualization that is both
                // registered and frame-referenced is counted once against the limit.
                // lstAllUsedVisus, however, receives it from both loops.
                Dictionary<ProjectObjectKey, Object> mapProhandleObjectToType = new Dictionary<ProjectObjectKey, Object>(); //contains all visualizations, which are visible on the target visu

                // These stubs serve as the roots from which VisualizationCollector gathers
                // frame-referenced visualizations.
                IEnumerable<IMetaObjectStub> stubstocheck = lstVisusToCheck.ConvertAll(delegate(VisuRegistrationObject vro) { return APEnvironment.ObjectMgr.GetMetaObjectStub(vro.ProjectHandle, vro.ObjectGuid); }); //Watch out: C# 2.0 does not understands lambda expressions

                foreach (VisuRegistrationObject vro in lstVisusToCheck)
                {
                    mapProhandleObjectToType[new ProjectObjectKey(vro.ProjectHandle, vro.ObjectGuid)] = null; //visualizations, which are visible on the target visu
                    lstAllUsedVisus.Add(vro);
                }

                foreach (var vro in new VisualizationCollector(this._metaObject.ProjectHandle, this._metaObject.ParentObjectGuid, stubstocheck).AllFrameReferencedVisualizations)
                {
                    mapProhandleObjectToType[new ProjectObjectKey(vro.ProjectHandle, vro.VisualObject)] = null; //visualizations, which are visible on the target visu
                    lstAllUsedVisus.Add(new VisuRegistrationObject(vro, ApplicationGuid));

                }

                int iMaxNumOfVisualizations = provider.MaxNumOfVisualizations;
                // A limit of 0 or less means no limit. For example, with a limit of 10 and 12
                // distinct visualizations, a single error is added.
                if ((iMaxNumOfVisualizations > 0) && (mapProhandleObjectToType.Count > iMaxNumOfVisualizations))
                {
                    constraintCheckerCache.AddError(new VisualError(VisualErrorSeverity.Error, Strings.MaxNumOfVisualizations_Error, 0, MessageGuidPragma, this._metaObject.ProjectHandle, _metaObject.ObjectGuid)); 
                }

                foreach (ProjectObjectKey key in mapProhandleObjectToType.Keys)
                {
                    IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(key.ProjectHandle, key.ObjectGuid);
                    // Compares each visualization's maximal element count with the
                    // per-visualization limit. One error naming the visualization is added for
                    // each one over the limit.
                    int iMaxNumOfElements = provider.MaxNumOfElementsPerVisualization;
                    if ((iMaxNumOfElements > 0) && (ObsoleteUtilities.CalculateMaximalElementCountInObject((IVisualObject)mo.Object, mo.ProjectHandle, null, true) > iMaxNumOfElements))
                    {
                        string message = string.Format(Strings.MaxNumOfElements_Error, mo.Name);
                        constraintCheckerCache.AddError(new VisualError(VisualErrorSeverity.Error, message, 0, ((VisualObject)mo.Object).MessageGuidPragma, this._metaObject.ProjectHandle, _metaObject.ObjectGuid));
                    }

                    // Only visual objects are checked, and UpdateAfterCheck runs only if at least
                    // one was checked.
                    if ((mo != null) && (mo.Object is IVisualObject))
                    {
                        constraintCheckerCache.Check(mo, new IAvailableTargetProvider[] { provider }, this._metaObject.ProjectHandle, ApplicationGuid, _metaObject.ObjectGuid);
                        bOneVisuChecked = true;
                    }
                }
                if (bOneVisuChecked)
                    constraintCheckerCache.UpdateAfterCheck();
            }
        }


        /// <summary>
        /// Fills the list of visualizations and profiling values for visualization-instantiation. The instantiation of the visualizations and 
        /// the profiling data is defined exactly as it will be at runtime. This means: all visualizations accessed via Visu_OpenIntegratedVisu or visualizations 
        /// with activation always. 
        /// </summary>
        /// <param name="lstVisusToRegister">The list of visualization to fill</param>
        private void TargetVisualizationInstantiation(List<VisuRegistrationObject> lstVisusToRegister)
        {
            VisualizationInstantiation calculationHelper = new VisualizationInstantiation(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            // The instantiation information is calculated from this manager's stored instantiation
            // settings.
            IVisualizationClientInstantiationInformation info = calculationHelper.GetInstantiationInformation(this._instantiationStorage);

            // The visualizations and instance counts are taken from the first client that requires
            // a downloaded visualization.
            IMetaObjectStub stubClient = FindFirstTargetClient();
            Debug.Assert(stubClient != null);

            Guid parentGuid = _metaObject.ParentObjectGuid;
            ICollection<IVisualObjectId> visus = info.GetActiveVisualizationsForClient(stubClient.ProjectHandle, stubClient.ObjectGuid);
            Dictionary<IVisualObjectId, int> dictInstCounts = null;
            IVisualizationClientInstantiationInformation4 info4;
            // Instance counts are available only through
            // IVisualizationClientInstantiationInformation4. Visualizations missing from the
            // dictionary are registered without an explicit count.
            if ((info4 = info as IVisualizationClientInstantiationInformation4) != null)
                dictInstCounts = info4.GetNumbersOfInstances(stubClient.ProjectHandle, stubClient.ObjectGuid);

            var TargetVisuLight = new PELTELOR.ElreVia.VisualObject.CodeGeneration.TargetVisuLight(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            int iPrimaryProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;


            foreach (IVisualObjectId vis in visus)
            {
                //Each VizObjectId must be added to internal list of all Source-Visus, such that all visus get registered. (Must be done after the language model is generated). 
                int iInstanceCount;
                if (dictInstCounts != null && dictInstCounts.TryGetValue(vis, out iInstanceCount))
                {
                    lstVisusToRegister.Add(new VisuRegistrationObject(vis, parentGuid, iInstanceCount));
                    
                }
                else
                {
                    lstVisusToRegister.Add(new VisuRegistrationObject(vis, parentGuid));                    
                }
            }

            
            
            // The default-dialog checks below are skipped for TargetVisuLight.
            if (!TargetVisuLight.IsTargetVisuLight())
            {
                IVisualizationClientInstantiationInformation2 info2 = info as IVisualizationClientInstantiationInformation2;

                // Each configured input dialog, or its built-in default name when none is
                // configured, must be among the registered dialogs. Every missing one is recorded
                // for a warning.
                if (info2.StandardInputDialogsReferenced(stubClient.ProjectHandle, stubClient.ObjectGuid))
                {
                    IVisualManagerViewSettings8 vmViewSettings = ViewSettings as IVisualManagerViewSettings8;
                    
                    string stDefaultInputWithLimitsDialog;
                    if( string.IsNullOrEmpty(vmViewSettings.InputWithLimitsDialog))
                        stDefaultInputWithLimitsDialog = "VisuDialogs.TextinputWithLimits";
                    else
                        stDefaultInputWithLimitsDialog = vmViewSettings.InputWithLimitsDialog;

                    string stKeypadDialog;
                    if( string.IsNullOrEmpty(vmViewSettings.KeypadDialog))
                        stKeypadDialog = "VisuDialogs.Keypad";
                    else
                        stKeypadDialog = vmViewSettings.KeypadDialog;

                    string stNumpadDialog;
                    if( string.IsNullOrEmpty(vmViewSettings.NumpadDialog))
                        stNumpadDialog = "VisuDialogs.Numpad";
                    else
                        stNumpadDialog = vmViewSettings.NumpadDialog;

                    bool bDefaultInputWithLimitsDialogIsInList = false;
                    bool bKeypadDialogIsInList = false;
                    bool bNumpadDialogIsInList = false;

                    foreach (VisuRegistrationObject vro in lstVisusToRegister)
                    {
                        if (vro.Usage == VisualUsageType.dialog)
                        {
                            // Matches the POU name, which is the dialog name plus
                            // Common.VISU_FB_EXTENSION, with case-sensitive Equals.
                            if (vro.PouName.Equals(stDefaultInputWithLimitsDialog + Common.VISU_FB_EXTENSION))
                                bDefaultInputWithLimitsDialogIsInList = true;
                            else if (vro.PouName.Equals(stKeypadDialog + Common.VISU_FB_EXTENSION))
                                bKeypadDialogIsInList = true;
                            else if (vro.PouName.Equals(stNumpadDialog + Common.VISU_FB_EXTENSION))
                                bNumpadDialogIsInList = true;

                            if (bDefaultInputWithLimitsDialogIsInList && bKeypadDialogIsInList && bNumpadDialogIsInList)
                                break;
                        }
                    }

                    // Slots 0 to 2 receive the missing input dialogs here, and slots 3 to 5
                    // receive the missing user management dialogs below.
                    _stWarningDialogs = new string[6];
                    if (!bDefaultInputWithLimitsDialogIsInList)
                    {
                        _bAddWarningDefaultDialogs = true;
                        _stWarningDialogs[0] = stDefaultInputWithLimitsDialog;
                    }

                    if (!bKeypadDialogIsInList)
                    {
                        _bAddWarningDefaultDialogs = true;
                        _stWarningDialogs[1] = stKeypadDialog;
                    }

                    if (!bNumpadDialogIsInList)
                    {
                        _bAddWarningDefaultDialogs = true;
                        _stWarningDialogs[2] = stNumpadDialog;
                    }
                }

                //Check, if the user management dialogs are referenced
                IVisualizationClientInstantiationInformation3 infoUserManagementdialog = info as IVisualizationClientInstantiationInformation3;
                // User management dialogs are checked only with GE_V35_8 and
                // IVisualizationClientInstantiationInformation3.
                if (CompilerVersions.GE_V35_8 && (infoUserManagementdialog != null) && infoUserManagementdialog.UserManagementDialogsReferenced(stubClient.ProjectHandle, stubClient.ObjectGuid))
                {
                    IVisualManagerViewSettings11 vmViewSettings = ViewSettings as IVisualManagerViewSettings11;

                    string stDefaultLoginDialog;
                    if (string.IsNullOrEmpty(vmViewSettings.LoginDialog))
                        stDefaultLoginDialog = "VisuUserManagement.VUM_Login";
                    else
                        stDefaultLoginDialog = vmViewSettings.LoginDialog;

                    string stDefaultChangePasswordDialog;
                    if (string.IsNullOrEmpty(vmViewSettings.ChangePasswordDialog))
                        stDefaultChangePasswordDialog = "VisuUserManagement.VUM_ChangePassword";
                    else
                        stDefaultChangePasswordDialog = vmViewSettings.ChangePasswordDialog;

                    string stDefaultChangeConfigDialog;
                    if (string.IsNullOrEmpty(vmViewSettings.ChangeConfigDialog))
                        stDefaultChangeConfigDialog = "VisuUserManagement.VUM_UserManagement";
                    else
                        stDefaultChangeConfigDialog = vmViewSettings.ChangeConfigDialog;

                    bool bLoginIsInList = false;
                    bool bPasswordIsInList = false;
                    bool bConfigIsInList = false;

                    foreach (VisuRegistrationObject vro in lstVisusToRegister)
                    {
                        // User management dialogs are registered with the usage userdialog, not
                        // dialog.
                        if (vro.Usage == VisualUsageType.userdialog)
                        {
                            if (vro.PouName.Equals(stDefaultLoginDialog + Common.VISU_FB_EXTENSION))
                                bLoginIsInList = true;
                            else if (vro.PouName.Equals(stDefaultChangePasswordDialog + Common.VISU_FB_EXTENSION))
                                bPasswordIsInList = true;
                            else if (vro.PouName.Equals(stDefaultChangeConfigDialog + Common.VISU_FB_EXTENSION))
                                bConfigIsInList = true;

                            if (bLoginIsInList && bPasswordIsInList && bConfigIsInList)
                                break;
                        }

                    }

                    if (!bLoginIsInList)
                    {
                        _bAddWarningDefaultDialogs = true;
                        _stWarningDialogs[3] = stDefaultLoginDialog;
                    }

                    if (!bPasswordIsInList)
                    {
                        _bAddWarningDefaultDialogs = true;
                        _stWarningDialogs[4] = stDefaultChangePasswordDialog;
                    }

                    if (!bConfigIsInList)
                    {
                        _bAddWarningDefaultDialogs = true;
                        _stWarningDialogs[5] = stDefaultChangeConfigDialog;
                    }
                }
            }

            // Sorts the registration list by POU name, ignoring case, regardless of the order the
            // instantiation information delivered.
            lstVisusToRegister.Sort(delegate(VisuRegistrationObject vro1, VisuRegistrationObject vro2) { return string.Compare(vro1.PouName, vro2.PouName, true); }); //Watch out: C# 2.0 does not understands lambda expressions

        }

        /// <summary>
        /// Get the first (sorted by name) VisualizationClient, which requires download.
        /// </summary>
        private IMetaObjectStub FindFirstTargetClient()
        {
            // Walks SubObjectGuids in their stored order and returns the first client with
            // RequiresDownloadedVisualization, or null if there is none.
            foreach (Guid guidclient in _metaObject.SubObjectGuids)
            {
                IMetaObjectStub mostub = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, guidclient);
                // The type is checked on the stub so that only visualization clients are loaded.
                if (typeof(IVisualizationClientObject).IsAssignableFrom(mostub.ObjectType))
                {
                    IVisualizationClientObject comp = (IVisualizationClientObject)APEnvironment.ObjectMgr.GetObjectToRead(mostub.ProjectHandle, mostub.ObjectGuid).Object;
                    if (comp.RequiresDownloadedVisualization)
                        return mostub;
                }
            }
            return null;
        }
    }
}
