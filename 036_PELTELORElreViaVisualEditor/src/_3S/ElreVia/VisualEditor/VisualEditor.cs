using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using System.Resources;
using System.Xml;

namespace PELTELOR.ElreVia.VisualEditor
{
    public partial class VisualEditor : System.Windows.Forms.UserControl, IVisualEditor3
    {        
        # region Members for Trend Configuration

        /// <summary>
        /// Opens the TrendRecording editor, if a TrendRecording Element is selected.
        /// </summary>
        private void OpenTrendRecordingEditor()
        {
            IVisualElem[] selectedElements = CurrentVisualElemList.SelectedElements;

            // Only if exactly 1 (one) element is selected
            if ((1 == selectedElements.Length)
                && (selectedElements[0].ElementName == "Trend")
                && selectedElements[0].TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
            {
                IVisualElemMember member = selectedElements[0].GetVisualElemMember("m_sTrendRecording");

                if (null != member)
                {
                    // The recording object is linked only by the name stored in the element's
                    // m_sTrendRecording member. A value that is not a string reads as null and
                    // nothing opens.
                    string sTrmName = member.Value as String;

                    if (!string.IsNullOrEmpty(sTrmName))
                    {
                        IMetaObject metaObj = APEnvironment.ObjectMgrUtilities.FindObject(_nProjectHandle,                                                                                          
                                                                                          typeof(TrendRecordingObjects.ITrendRecordingObject2),
                                                                                          sTrmName);

                        if (null != metaObj)
                        {
                            // Make some preparations and get the object to modify
                            IMetaObject trmToModify = null;

                            // An object that is already open for modification is reused rather
                            // than requested a second time.
                            if (metaObj.IsToModify)
                            {
                                trmToModify = metaObj;
                            }
                            else
                            {
                                try
                                {
                                    // A failure here is swallowed. trmToModify then stays null,
                                    // and the editor does not open.
                                    trmToModify = APEnvironment.ObjectMgr.GetObjectToModify(metaObj.ProjectHandle, metaObj.ObjectGuid);
                                }
                                catch (Exception)
                                {
                                    // Ignore if we can't retrieve the object to modify
                                }
                            }

                            if (null != trmToModify)
                            {
                                // This flag is false unless the dialog returns OK. SetObject below
                                // runs whenever an object to modify is held, also when the cast
                                // fails or the packet is null, and receives this flag.
                                bool bObjectModified = false;

                                TrendRecordingObjects.ITrendRecordingObject2 trmObj = trmToModify.Object as TrendRecordingObjects.ITrendRecordingObject2;

                                if ((null != trmObj) && (null != trmObj.Packet))
                                {                                    
                                    // Open (Trend Recording) Editor
                                    VisualElem.ITraceConfigDialog4 traceConfigDialog = APEnvironment.CreateTraceConfigDialog();
                                    VisualElem.ITraceConfigEditor editor = traceConfigDialog as VisualElem.ITraceConfigEditor; // OEM Version?

                                    // Without ITraceConfigEditor the dialog is set up with the
                                    // element itself and shows no storage configuration.
                                    if (null == editor) // OEM Version?
                                    {
                                        traceConfigDialog.Initialize(_nProjectHandle,                                                                     
                                                                     _gdApplicationForTrendRecording,
                                                                     _objectGuid,            
                                                                     trmObj.Packet,
                                                                     selectedElements[0]);
                                    }
                                    else
                                    {
                                        // extend the dialog to also display the Trend Storage Configuration
                                        VisualElem.ITrendStorageConfigurator2 trendStorage = APEnvironment.CreateStandaloneTrendStorageConfigurator();                                        
                                        // The configurator starts from the recording object's
                                        // current storage settings, so the dialog shows what is
                                        // stored.
                                        trendStorage.Initialize(trmObj); // initialize the configurator with the current settings                                       

                                        editor.Initialize(_nProjectHandle,                                                             
                                                          _gdApplicationForTrendRecording,
                                                          _objectGuid,            
                                                          trmObj.Packet,
                                                          VisualElem.ETraceMgrPacketConsumer.TrendStorage,
                                                          trendStorage,
                                                          true);
                                    }

                                    DialogResult dlgResult = traceConfigDialog.ShowDialogAndStorePosition(this);

                                    bObjectModified = (DialogResult.OK == dlgResult);
                                    
                                    if (bObjectModified)
                                    {
                                        VisualElem.IConfigurationDialog2 cfgDlg = editor as VisualElem.IConfigurationDialog2;
                                        
                                        // Take over the packet modified in the editor
                                        if (null != cfgDlg)
                                        {
                                            // Only dialogs that implement IConfigurationDialog2
                                            // replace the packet. Otherwise OK still marks the
                                            // object modified, but Packet is not reassigned here.
                                            trmObj.Packet = cfgDlg.ModifiedPacket;
                                        }
                                    }
                                }

                                // Make some cleanup
                                APEnvironment.ObjectMgr.SetObject(trmToModify, bObjectModified);
                            }
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// opens the TrendRecording editor, if the given element is a trend element.
        /// This function will return immediately and the editor will be opened from the main thread.
        /// </summary>
        /// <param name="visElem"></param>
        private void ScheduleOpenTrendRecordingEditorIfNecessary(VisualElem.IVisualElem visElem)
        {
            // Both the element name and the type name must match, the same test
            // OpenTrendRecordingEditor applies to the selection.
            if (visElem.ElementName == "Trend" && visElem.TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
            {
                APEnvironment.Engine.InvokeInPrimaryThread(new VoidDelegate(() =>
                    {
                        try
                        {
                            // Show buzy cursor
                            this.Cursor = Cursors.WaitCursor;
                            // The lambda runs later on the primary thread, so the caller does not
                            // wait for the dialog. Only InvalidOperationException is swallowed,
                            // while the cursor is reset on every path.
                            OpenTrendRecordingEditor();
                        }
                        catch (InvalidOperationException)
                        {
                            // Catch possible exception when something had unexpectedly changed the object
                        }
                        finally
                        {
                            // Reset cursor
                            this.Cursor = Cursors.Default;
                        }
                    }),
                    null,
                    true);
            }
        }

        /// <summary>
        /// Inserts a new TrendRecording object into the current application, if the given element is a trend element and no other (than the supplied object) has the same name.
        /// </summary>
        /// <param name="visElem">The the newly added element.</param>
        private void InsertTrendRecordingIfNecessary(VisualElem.IVisualElem visElem)
        {
            if (visElem.ElementName == "Trend" && visElem.TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
            {
                // Determine the select Application
                ElreVia.Core.Objects.IMetaObjectStub applicationStub = APEnvironment.ObjectMgrUtilities.FindOwningObject(_metaObject.ProjectHandle,
                                                                                                                          _metaObject.ObjectGuid,
                                                                                                                          typeof(ApplicationObject.IApplicationObject));
                if (null != applicationStub)
                {
                    // Reads the application given by _gdApplicationForTrendRecording. The stub
                    // above only establishes that the editor lies inside an application, and
                    // appToRead is used only for the full name written into m_sApplication.
                    ElreVia.Core.Objects.IMetaObject appToRead = APEnvironment.ObjectMgr.GetObjectToRead(applicationStub.ProjectHandle,
                                                                                                         _gdApplicationForTrendRecording);


                    List<ElreVia.Core.Objects.IObject> trmMgrs = APEnvironment.ObjectMgrUtilities.GetAllObjects
                                                                     (applicationStub.ProjectHandle,
                                                                      typeof(TrendRecordingObjects.ITrendRecordingManagerObject),
                                                                      _gdApplicationForTrendRecording);

                    // OEM dictate that only 1 TRM is allowed.
                    Debug.Assert(1 == trmMgrs.Count, "Please call InsertTrendRecordingManagerIfNecessary before calling InsertTrendRecordingIfNecessary");
                    
                    // Recording objects are created only when exactly one manager exists.
                    // InsertTrendRecordingManagerIfNecessary has to run first. In a release build
                    // the assert above is not compiled, and with zero or several managers this
                    // method adds nothing and leaves the element unlinked.
                    if (1 == trmMgrs.Count)
                    {
                        // The manager is the parent of every recording object. The uniqueness
                        // check and AddObject below both use this guid, so names are unique among
                        // the manager's children.
                        Guid gdTrmObject = trmMgrs[0].MetaObject.ObjectGuid;

                        // Get the names of all TRMs, count those beginning with the same name and make a unique name out of it


                        string newTrendObjectName = null; 
                        
                        VisualElem.IVisualElemMember member = visElem.GetVisualElemMember("Trace");

                        VisualElem.ITraceMgrPacketContainer packetContainer = null;                        
                        VisualElem.ITraceMgrPacket packet = null;


                        if ((null != member) && (null != member.Value))
                        {
                            packetContainer = member.Value as VisualElem.ITraceMgrPacketContainer;
                        }                        

                        if (null != packetContainer && null != packetContainer.Packet)
                        {
                            packet = packetContainer.Packet;
                            newTrendObjectName = packet.PacketName;
                        }

                        

                        // With no packet or an empty packet name, no recording object is created,
                        // and the element's m_sTrendRecording member is left unset.
                        if (!string.IsNullOrEmpty(newTrendObjectName))
                        {
                            //
                            // Determine object name that should be used for the Trend Recording Object
                            //
                            List<ElreVia.Core.Objects.IObject> trmList = APEnvironment.ObjectMgrUtilities.GetAllObjects
                                                                             (applicationStub.ProjectHandle,
                                                                              typeof(TrendRecordingObjects.ITrendRecordingObject2),
                                                                              gdTrmObject);

                            Dictionary<string, object> trmDic = new Dictionary<string, object>();


                            foreach(ElreVia.Core.Objects.IObject metaObj in trmList)
                            {
                                try
                                {
                                    // Dictionary.Add throws on a repeated key, and the catch keeps
                                    // the first entry. The names are only needed as a set for the
                                    // uniqueness loop below, so the null values are never read.
                                    trmDic.Add(metaObj.MetaObject.Name, null);
                                }
                                catch
                                {
                                    // ignore duplicates 
                                }
                            }

                            bool bNameChanged = false;

                            // Repeats until the candidate is not among the existing recording
                            // names. Each pass only increments the trailing number, so "Trend3"
                            // with "Trend4" and "Trend5" taken tries "Trend4", then "Trend5", then
                            // settles on "Trend6". The lookup uses the dictionary's default
                            // case-sensitive string comparer.
                            while (trmDic.ContainsKey(newTrendObjectName))
                            {
                                bNameChanged = true;
                            // generate a new poual object name
                            char[] nameChars = newTrendObjectName.ToCharArray();
                            // Worked example: "Trend9" scans back over "9" and stops at the 'd',
                            // giving prefix "Trend" and number "9", so the next candidate is
                            // "Trend10". A name with no trailing digits, such as "Trend", becomes
                            // "Trend_1", and on a further collision "Trend_2".
                            int nIndex = nameChars.Length - 1;

                            // move back while the current character is a digit
                            while (char.IsDigit(nameChars[nIndex]) && nIndex > 0)
                            {
                                nIndex--;

                                // The scan never tests index 0, so the first character always
                                // stays in the prefix. "123" gives prefix "1" and number "23", so
                                // the result is "124". A one-character name such as "5" finds no
                                // digit run and becomes "5_1".
                                if (0 == nIndex)
                                    break;
                            }

                            // check, if we found at least 1 digit
                            if ((nIndex < nameChars.Length - 1))
                            {
                                // calc the length of the number
                                int nNumberLen = (nameChars.Length - 1) - nIndex;

                                // determine the name prefix
                                string newNameNumber = newTrendObjectName.Substring(nIndex + 1, nNumberLen);
                                string newNamePrefix = newTrendObjectName.Substring(0, nIndex + 1);


                                // parse the number and increase it
                                int nNewNameNumber = int.Parse(newNameNumber);
                                // Leading zeros are not kept: "Trend09" becomes "Trend10" and
                                // "Trend007" becomes "Trend8". A digit run beyond Int32 range
                                // makes int.Parse throw an OverflowException, which is not caught
                                // here.
                                nNewNameNumber++;

                                // create a new name for the visu
                                newTrendObjectName = string.Format("{0}{1}", newNamePrefix, nNewNameNumber);
                            }
                            else
                            {
                                // System Owner has choosen a strange name, just attach a 1
                                newTrendObjectName = newTrendObjectName + "_1";
                            }
                        }

                            if (bNameChanged)
                            {
                                // packet is non-null here because newTrendObjectName can only be
                                // non-empty when it was taken from the packet. Renaming keeps the
                                // element's own trace packet in step with the name of the object
                                // created below.
                                packet.PacketName = newTrendObjectName;
                            }
                            

                            TrendRecordingObjects.ITrendRecordingObject2 newTrendObject = APEnvironment.CreateTrendRecordingObject();
                            VisualElem.ITraceMgrPacket3 newTrendObjectPacket = APEnvironment.CreateTraceMgrPacket();

                            // The new object gets a fresh default packet. Only the name is copied
                            // over from the element's packet.
                            newTrendObject.Packet = newTrendObjectPacket.CreateDefaultInstance();
                            newTrendObject.Packet.PacketName = newTrendObjectName;

                            // Initial Configuration
                            newTrendObject.MaxNumberOfVariables = 10;
                            // Starting defaults for a new recording: 10 variables, a store
                            // interval of 1000 ms, and a 16 MB size limit set just below.
                            newTrendObject.StoreEveryNMilliseconds = 1000;
                            
                            RuntimeStorage.IStorageSizeLimit storageSizeLimit = APEnvironment.CreateStorageSizeLimit();
                            storageSizeLimit.Unit = RuntimeStorage.StorageSizeUnit.MegaBytes;
                            storageSizeLimit.Size = 16;

                            newTrendObject.Limit = storageSizeLimit;


                            Guid gdTrenObject = Guid.NewGuid();

                            // The recording object is added under the manager, not under the
                            // application, with a newly generated guid.
                            APEnvironment.ObjectMgr.AddObject(applicationStub.ProjectHandle,
                                                              gdTrmObject,
                                                              gdTrenObject,
                                                              newTrendObject,
                                                              newTrendObjectName);
                            

                            VisualElem.IVisualElem8 visElem8 = visElem as VisualElem.IVisualElem8;

                            if (null != visElem8)
                            {
                                // Creates the member if it is missing. The stored name is what
                                // OpenTrendRecordingEditor later looks up.
                                member = visElem8.GetVisualElemMember("m_sTrendRecording", true, newTrendObjectName);

                                if (null != member)
                                {
                                    member.Value = newTrendObjectName;
                                }

                                VisualElem.INameGuidObject nameGuidObj = APEnvironment.CreateNameGuidObject();
                                member = visElem8.GetVisualElemMember("m_sApplication", true, nameGuidObj);
                                // The member's value is changed in place, so the guid and full
                                // application name end up in the element's own NameGuidObject.
                                if (null != member && member.Value is VisualElem.INameGuidObject)
                                {
                                    nameGuidObj = (VisualElem.INameGuidObject)member.Value;
                                    nameGuidObj.Guid = _gdApplicationForTrendRecording;

                                    ElreVia.Core.Objects.IMetaObjectStub metaObj = APEnvironment.ObjectMgr.GetMetaObjectStub(appToRead.ProjectHandle, appToRead.ObjectGuid);
                                    nameGuidObj.Name = APEnvironment.ObjectMgrUtilities.GetFullApplicationName(metaObj);
                                }
                            }
                        }
                    }
                }                    
            }
        }

        /// <summary>
        /// Inserts a new TrendRecordingManager into the current application and rb_tracrecord task into the associated task configuration
        /// if the given element is a trend element and no TRM is present in the current Application
        /// </summary>
        /// <param name="visElem"></param>
        private void InsertTrendRecordingManagerIfNecessary(VisualElem.IVisualElem visElem)
        {
            // Only the type name is checked, not ElementName as in the recording insert. So any
            // VisuFbElemTrend gets a manager and a task, even one that will get no recording
            // object.
            if (visElem.TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
            {
                // Determine the selected Application
                ElreVia.Core.Objects.IMetaObjectStub applicationStub = APEnvironment.ObjectMgrUtilities.FindOwningObject(_metaObject.ProjectHandle,
                                                                                                                          _metaObject.ObjectGuid,
                                                                                                                          typeof(ApplicationObject.IApplicationObject));
                if (null != applicationStub)
                {
                    // The starting value is replaced in both branches below by the manager's guid.
                    // That guid, not the editor object's, is what the task configuration utilities
                    // are initialized with.
                    Guid gdTaskConfig = _metaObject.ObjectGuid;

                    // Check if there is a TrendRecordingManager in the Application. If not, add one
                    ElreVia.Core.Objects.IMetaObject appToRead = APEnvironment.ObjectMgr.GetObjectToRead(applicationStub.ProjectHandle,
                                                                                                         _gdApplicationForTrendRecording);

                    // Enforces at most one trend recording manager per application. A manager is
                    // added only when the application has no child of that type.
                    if (APEnvironment.ObjectMgrUtilities.GetChildObjectCount(appToRead.Object, typeof(TrendRecordingObjects.ITrendRecordingManagerObject)) == 0)
                    {
                        // OEM dictates that we allow only one trend recording manager per application.
                        ElreVia.Core.Objects.IObject trmObj = APEnvironment.CreateTrendRecordingMgrObject();
                        gdTaskConfig = Guid.NewGuid();  
                        APEnvironment.ObjectMgr.AddObject(applicationStub.ProjectHandle, _gdApplicationForTrendRecording, gdTaskConfig, trmObj, "Trend Recording Manager");                        
                    }
                    else
                    {
                        // Index 0 is safe here because the count above was non-zero.
                        gdTaskConfig = APEnvironment.ObjectMgrUtilities.GetAllObjects(applicationStub.ProjectHandle,
                                                                                      typeof(TrendRecordingObjects.ITrendRecordingManagerObject),
                                                                                      appToRead.ObjectGuid)[0].MetaObject.ObjectGuid;
                    }


                    // add the call for TrendRecordingManager.CyclicCall to the task configuration of the containing application
                    TaskConfigUtilities.ITaskConfigUtilities2 taskCfgUtils = APEnvironment.CreateTaskConfigUtilities();                                                                                                     
                    taskCfgUtils.Initialize(_metaObject.ProjectHandle, gdTaskConfig);

                    // Adds the manager's cyclic call as a task named "TrendRecordingTask". It runs
                    // each time a trend element is inserted, not only when the manager was just
                    // created.
                    taskCfgUtils.AddTask("VisuTrendStorageAccess.GlobalInstances.g_TrendRecordingManager.CyclicCall", "TrendRecordingTask",
                                         "trendrecording", 100, false, false);
                }
            }            
        }

        /// <summary>
        /// Inserts the VisuTrendStorageAccess.compiled-library if it is not already referenced by the application and the element is a trend element.
        /// </summary>
        /// <param name="visElem"></param>
        private void InsertTrendStorageAccessLibraryIfNecessary(VisualElem.IVisualElem visElem)
        {
            if (visElem.TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
            {
                // Uses the trend recording application field, unlike the trace library insert,
                // which uses the owning application's guid.
                LibraryUtility.TryToInsertTrendStorageAccessLibrary(_metaObject.ProjectHandle, _gdApplicationForTrendRecording);
            }
        }       

        /// <summary>
        /// Inserts the suitable TraceManagerLibrary if it is not already referenced by the application and the element is a trace element.
        /// </summary>
        /// <param name="visElem"></param>
        private void InsertTraceLibraryIfNecessary(VisualElem.IVisualElem visElem)
        {
            bool isVisuFbElemTrace = visElem.TypeName.Equals("VisuFbElemTrace", StringComparison.OrdinalIgnoreCase);
            bool isVisuFbElemRuntimeTrace = visElem.TypeName.Equals("VisuFbElemRuntimeTrace", StringComparison.OrdinalIgnoreCase);
                
            if (isVisuFbElemTrace || isVisuFbElemRuntimeTrace)
            {
                // Determine the select Application guid
                ElreVia.Core.Objects.IMetaObjectStub applicationStub = APEnvironment.ObjectMgrUtilities.FindOwningObject(_metaObject.ProjectHandle,
                                                                                                                          _metaObject.ObjectGuid,
                                                                                                                          typeof(ApplicationObject.IApplicationObject));
                // With no owning application, Guid.Empty is still passed to the library insert
                // calls.
                Guid applicationGuid = Guid.Empty;
                if (null != applicationStub)
                {
                    applicationGuid = applicationStub.ObjectGuid;                    
                }

                // The type names are mutually exclusive, so exactly one library insert runs per
                // trace element.
                if (isVisuFbElemTrace)
                {
                    LibraryUtility.TryToInsertTraceManagerLibrary(_metaObject.ProjectHandle, applicationGuid);
                }
                else if (isVisuFbElemRuntimeTrace)
                {
                    LibraryUtility.TryToInsertCmpTraceMgrLibrary(_metaObject.ProjectHandle, applicationGuid);
                }                
            }
        }

        /// <summary>
        /// Creates a system textlist for the elements visufbdatetimepicker and visufbcalendarelement.
        /// </summary>
        /// <param name="visElem">The element, which has been inserted.</param>
        private void AddSystemTextlistIfNecessary(VisualElem.IVisualElem visElem)
        {
            bool isVisuFbCalendarElement = visElem.TypeName.Equals("VisuFbCalendarElement", StringComparison.OrdinalIgnoreCase);
            bool isVisuFbDateTimePicker = visElem.TypeName.Equals("VisuFbDateTimePicker", StringComparison.OrdinalIgnoreCase);

            if (isVisuFbCalendarElement || isVisuFbDateTimePicker)
            {
                // Project can become invalid by reloading or such actions. Therefore get the primary project again.
                int nPrimaryProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
                // A handle of -1 or below means there is no primary project, and nothing is
                // created.
                if (nPrimaryProjectHandle > -1)
                {
                    // The existence check comes first, so repeated calendar or date-time inserts
                    // never create a second system text list.
                    if (APEnvironment.ObjectMgr.ExistsObject(nPrimaryProjectHandle, Utilities.SystemTextListObject))
                    {
                        // The system text list already exists.
                        return;
                    }

                    // The owner lookup combines the primary project handle with this editor's
                    // ObjectGuid.
                    if (null == APEnvironment.ObjectMgrUtilities.FindOwningObject(nPrimaryProjectHandle, ObjectGuid, typeof(ApplicationObject.IApplicationObject)))
                    {
                        // There is currently no application, so a system text list would be a pure overhead.
                        return;
                    }

                    // Insert the command to create a system text list
                    // The Engine-Executes cannot be used. The command is being executed in this global state.
                    // Reason: In SetupUnit the parent of the child objects are reset for each"ChildObjects". This causes problems by trying to
                    // read them directly afterwards. These problems are much easier to avoid by executing the command in this command front end.
                    if (APEnvironment.Engine.CommandManager is ElreVia.Core.ICommandManager2)
                    {
                        (APEnvironment.Engine.CommandManager as ElreVia.Core.ICommandManager2).ExecuteStandardCommand(Utilities.CreateSystemTextListCommand, false);
                    }
                    else
                    {
                        ElreVia.Core.Commands.IStandardCommand cmd = APEnvironment.Engine.CommandManager.GetCommand(Utilities.CreateSystemTextListCommand) as ElreVia.Core.Commands.IStandardCommand;
                        if (null != cmd)
                        {
                            string[] args = cmd.CreateBatchArguments();
                            // The command creates its own batch arguments. When none are produced,
                            // it is not executed.
                            if (null != args)
                            {
                                cmd.ExecuteBatch(args);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens frame selection dialog within the message loop.
        /// This function will return immediately and the dialog will be opened from the main thread.
        /// </summary>
        private void ScheduleOpenFrameSelectionDialog()
        {
            APEnvironment.Engine.InvokeInPrimaryThread(new VoidDelegate(() =>
            {
                try
                {
                    // Show buzy cursor
                    this.Cursor = Cursors.WaitCursor;
                    ExecuteFrameSelection(true);
                }
                catch (InvalidOperationException)
                {
                    // Catch possible exception when something had unexpectedly changed the object
                }
                finally
                {
                    // Reset cursor
                    this.Cursor = Cursors.Default;
                }
            }), null , true);
        }

        /// <summary>
        /// Opens the choose image dialog in a scheduled call
        /// </summary>
        private void ScheduleChooseImageDialog()
        {
            APEnvironment.Engine.InvokeInPrimaryThread(new VoidDelegate(() =>
            {
                try
                {
                    // Show buzy cursor
                    this.Cursor = Cursors.WaitCursor;
                    ExecuteChooseImage();
                }
                catch (InvalidOperationException)
                {
                    // Catch possible exception when something had unexpectedly changed the object
                }
                finally
                {
                    // Reset cursor
                    this.Cursor = Cursors.Default;
                }
            }), null, true);
        }

        #endregion Members for Trend Configuration

        #region Members for Element Ids

        /// <summary>
        /// Gets the next unique id for newly added elements of this editor.
        /// </summary>
        /// <returns>next unique Id</returns>
        public int UniqueId
        {
            get
            {
                if (!_bUseNonCompactElementId)
                {
                    if (!(this.CurrentVisualObject is VisualObject.IVisualObject3))
                    {
                        // In compact mode the id comes from the visual object. -1 means the object
                        // does not implement IVisualObject3.
                        return -1;
                    }
                    return ((VisualObject.IVisualObject3)this.CurrentVisualObject).UniqueId;
                }
                // Post-increment: every read of this property uses up one id in this mode,
                // including reads that only inspect the value.
                return _nNextElementId++;
            }
        }
        /// <summary>
        /// Keeps nElemId greater than or equal to every id seen so far, including nested elements
        /// at any depth. An element that is not IVisualElem6 is skipped together with everything
        /// nested in it.
        /// </summary>
        private void CheckMaxElementId(PELTELOR.ElreVia.VisualElem.IVisualElem6 elem, ref Int32 nElemId)
        {
            if (elem != null)
            {
                if (elem.Id > nElemId)
                {
                    nElemId = elem.Id + 1;
                }
                PELTELOR.ElreVia.VisualElem.IVisualElem[] elems = elem.NestedElements;
                if (elems != null)
                {
                    foreach (PELTELOR.ElreVia.VisualElem.IVisualElem val in elems)
                        CheckMaxElementId(val as PELTELOR.ElreVia.VisualElem.IVisualElem6, ref nElemId); 
                }
            }
        }
        public void SetUseNonCompactElementId()
        {
            Int32 nElemId = -1;
            // The switch to non-compact ids goes one way only. A second call does not rescan and
            // does not reset the counter.
            if (!_bUseNonCompactElementId)
            {
                ElreVia.VisualElem.IVisualElemList elems = CurrentVisualElemList;
                Int32 nElems = elems.Count;
                for (Int32 i = 0; i < nElems; i++)
                    CheckMaxElementId(elems.GetVisualElem(i) as PELTELOR.ElreVia.VisualElem.IVisualElem6, ref nElemId);
                // Worked example: ids 3 and 7 give nElemId 4 and then 8, so the first new id is 9.
                // Ids 3 and 4 give 4 and then stay at 4, so the next id is 5. The result is always
                // above every existing id, but gaps can appear. An empty list gives 0.
                _nNextElementId = nElemId + 1;
                _bUseNonCompactElementId = true;
            }
        }

        #endregion Members for Element Ids

        #region Members for Editor Actions

        /// <summary>
        /// Delete all selected elements from current IVisualObject.
        /// </summary>
        private void DeleteSelectedElements()
        {
            // Without write access to the visual object, nothing is deleted.
            if (GetObjectToModify() == null)
            {
                return;
            }

            ElreVia.VisualElem.IVisualElem[] selectedElements = this.CurrentVisualElemList.SelectedElements;
            bool bAllSameParent, sameParent;
            IVisualElem elem = null;
            List<System.Guid> ids;
            bAllSameParent = this.HasSameNestedElementParent(selectedElements, out sameParent);
            if (bAllSameParent && sameParent)
            {
                ids = new List<Guid>();
                foreach (IVisualElem selected in selectedElements)
                {
                    elem = selected;
                    ids.Add(selected.Identification);
                }
                // elem is the last selected element. Because every selected element shares the
                // same nested parent here, its parent identifies the group for all of them.
                this.RemoveElementsFromGroup(((IVisualElem13)elem).NestedElementParent.Identification, ids.ToArray(), false);
            }
            else
            {
                List<IUndoableAction> undoActions = new List<IUndoableAction>(selectedElements.Length);
                foreach (IVisualElem visElem in selectedElements)
                {
                    // Unhook the change and hotkey events before removal, so a removed element no
                    // longer calls into this editor.
                    DetachFromElement(visElem);
                    // FindElement and FindElementId are evaluated when the action is constructed,
                    // before Redo removes the element, so they still see it in the list.
                    RemoveVisualElemAction action = new RemoveVisualElemAction(this, visElem, this.CurrentVisualElemList.FindElement(visElem), this.FindElementId(visElem));
                    // Each removal is applied right away through Redo, and the list handed to
                    // PerformUndoActions holds actions that have already run.
                    action.Redo();
                    undoActions.Add(action);
                }
                PerformUndoActions(undoActions, false);
            }

            UpdatePropertyView();
            // Redraws the editor after removal, then moves the focus back to the toolbox view.
            this.Invalidate();


            // Reset the active view to the toolBox view.
            APEnvironment.Engine.Frame.ActiveView = _toolBoxView;
        }

        /// <summary>
        /// Determine initial values for value provider controls within an element
        /// </summary>
        /// <param name="element">The element.</param>
        private void DetermineInitialValues(IVisualElem element)
        {
            if (element.DescriptionTree != null && element.DescriptionTree.TypeNodes != null)
            {
                foreach (VisualElem.ITypeNode headlineVarNode in element.DescriptionTree.TypeNodes)
                {
                    DetermineInitialValues(element, headlineVarNode);
                }
            }
        }

        /// <summary>
        /// Check if all variables of an element have an IInitialValueProvider and get initial value
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="typeNode">The type node for vaiable input</param> 
        private void DetermineInitialValues(IVisualElem element, VisualElem.ITypeNode typeNode)
        {
            VisualElem.IBasicTypeNode basicTypeNode = typeNode as VisualElem.IBasicTypeNode;

            if ((null != basicTypeNode) && (typeNode.Attributes.HasAttribute("InitialValueProvider")))
            {
                string initialProviderString = typeNode.Attributes.GetAttributeValue("InitialValueProvider");
                
                // The attribute value must be a guid string. Any other text makes the Guid
                // constructor throw a FormatException.
                VisualElem.IInitialValueProvider initialValueProvider = APEnvironment.TryCreateInitialValueProvider(new Guid(initialProviderString));
                if (null != initialValueProvider)
                {
                    // Both the type node and the element's member at the node's full path get the
                    // provided value, so the two stay equal.
                    basicTypeNode.Value = initialValueProvider.GetInitialValue(basicTypeNode);

                    VisualElem.IVisualElemMember member = element.GetVisualElemMember(typeNode.CompletePath);
                    if (null != member)
                    {
                        member.Value = basicTypeNode.Value;
                    }                    
                }
                else
                { // no IInitialValueProvider available, show error message
                    // A missing provider is reported, and the node keeps its previous value. The
                    // recursion into children still runs.
                    string sMessage = string.Format(Strings.NoIInitialValueProvider_Error, initialProviderString);
                    APEnvironment.MessageService.Error(sMessage, "VisualEditor_NoIInitialValueProvider_Error");
                }
            }            

            int nChildCount = typeNode.ChildCount;
            if (nChildCount > 0)
            {
                // Children are visited whether or not this node had a provider, so every basic
                // node in the tree is checked.
                for (int nIndex = 0; nIndex < nChildCount; nIndex++)
                {
                    DetermineInitialValues(element, typeNode.GetChild(nIndex));
                }
            }
        }

        #endregion // Members for Editor Actions

        #region Members for Hotkeys
        internal void AttachToElement(ElreVia.VisualElem.IVisualElem element)
        {
            Debug.Assert(element != null);
            element.ElementChanged += new PELTELOR.ElreVia.VisualElem.VisualElementChangedHandler(this.OnVisualElementChanged);

            // Use interface version that handles access rights for operating groups
            VisualElem.IVisualElem18 elementWithAccessRights = element as VisualElem.IVisualElem18;
            if (null != elementWithAccessRights)
            {
                // IVisualElem18 takes precedence. An element that also implements IVisualElem7
                // gets only the access-rights handler, so the return is needed to avoid a double
                // subscription.
                elementWithAccessRights.HotkeysWithAccessRightsChanged += new EventHandler<VisualElem.VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights>(OnVisualElementHotkeysWithAccessRightsChanged);
                return;
            }

            VisualElem.IVisualElem7 elementWithHotkeys = element as VisualElem.IVisualElem7;
            if (null != elementWithHotkeys)
            {
                elementWithHotkeys.HotkeysChanged += new VisualElem.VisualElementHotkeyConfigurationChangedEventHandler(this.OnVisualElementHotkeysChanged);
            }
        }

        internal void DetachFromElement(ElreVia.VisualElem.IVisualElem element)
        {
            Debug.Assert(element != null);
            // The branch order must match AttachToElement, or a handler stays subscribed. Removing
            // through a new delegate instance works because delegates compare equal by target and
            // method.
            element.ElementChanged -= new PELTELOR.ElreVia.VisualElem.VisualElementChangedHandler(this.OnVisualElementChanged);

            // Use interface version that handles access rights for operating groups
            VisualElem.IVisualElem18 elementWithAccessRights = element as VisualElem.IVisualElem18;
            if (null != elementWithAccessRights)
            {
                elementWithAccessRights.HotkeysWithAccessRightsChanged -= new EventHandler<VisualElem.VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights>(OnVisualElementHotkeysWithAccessRightsChanged);
                return;
            }

            VisualElem.IVisualElem7 elementWithHotkeys = element as VisualElem.IVisualElem7;
            if (null != elementWithHotkeys)
            {
                elementWithHotkeys.HotkeysChanged -= new VisualElem.VisualElementHotkeyConfigurationChangedEventHandler(this.OnVisualElementHotkeysChanged);
            }
        }

        /// <summary>
        /// Handles OnVisualElementHotkeysChanged event without handling of access rights.
        /// </summary>
        /// <param name="sender">The sender which have fired the event</param>
        /// <param name="e">The ArgumentList with information about the event</param>
        private void OnVisualElementHotkeysChanged(object sender, ElreVia.VisualElem.VisualElementHotkeyConfigurationChangedEventArgs e)
        
        {
            if (null == e)
            {
                //OnVisualElementModify() has informed about the change.
                return;
            }

            if (null == GetObjectToModify())
            {
                // unable to get write access to visual object.
                return;
            }

            HandleOnVisualElementHotkeysChangedEvent(sender, e, null, false);
        }

        /// <summary>
        /// Handles OnVisualElementHotkeysChanged event with handling of access rights.
        /// </summary>
        /// <param name="sender">The sender which have fired the event</param>
        /// <param name="e">The ArgumentList with information about the event</param>
        private void OnVisualElementHotkeysWithAccessRightsChanged(object sender, VisualElem.VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights e)
        {
            if (null == e)
            {
                //OnVisualElementModify() has informed about the change.
                return;
            }

            if (null == GetObjectToModify())
            {
                // unable to get write access to visual object.
                return;
            }

            HandleOnVisualElementHotkeysChangedEvent(sender, null, e, true);
        }

        /// <summary>
        /// Handles the OnVisualElementHotkeysChanged event.
        /// Call this function from within the two OnVisualElementHotkeysChanged event handler functions:
        /// OnVisualElementHotkeysChanged() and
        /// OnVisualElementHotkeysWithAccessRightsChanged().
        /// The additional argument bAccessRight determines which one of the two should be filled with a not null value.
        /// </summary>
        /// <param name="sender">The sender which have fired the event.</param>
        /// <param name="e">The ArgumentList with information about the event without access rights functions.</param>
        /// <param name="eExtended">The ArgumentList with information about the event with access rights functions.</param>
        /// <param name="bAccessRight">true: OnVisualElementHotkeysWithAccessRightsChanged() has caused the call.
        ///                            false: OnVisualElementHotkeysChanged() has caused the call.
        /// </param>
        private void HandleOnVisualElementHotkeysChangedEvent(object sender, VisualElem.VisualElementHotkeyConfigurationChangedEventArgs e, VisualElem.VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights eExtended, bool bAccessRight)
        {
            VisualObject.IVisualObject4 visualObject4 = this.CurrentVisualObject as VisualObject.IVisualObject4;
            if (null == visualObject4 || null == visualObject4.Hotkeys)
            {
                return;
            }

            VisualElem.IVisualElem7 elem = null;
            // Exactly one of e and eExtended is non-null, chosen by bAccessRight, so only that
            // argument may be read.
            if (!bAccessRight)
            {
                // Change originated from within this visual object, cf. ReadBackHotkeysFromElement.
                elem = this.FindElementById(e.ElementId) as VisualElem.IVisualElem7;
                if (null == elem)
                {
                    // also updated from loader
                    return;
                }
            }
            else
            {
                // Change originated from within this visual object, cf. ReadBackHotkeysFromElement.
                elem = FindElementById(eExtended.ElementId) as VisualElem.IVisualElem7;
                if (null == elem)
                {
                    // also updated from loader
                    return;
                }
            }

            HotkeysFromElementHelper helper = new HotkeysFromElementHelper(visualObject4.Hotkeys);
            bool bHotkeyUpdateByUser;
            bool modified = false;
            if (!bAccessRight)
            {
                // Update reports whether the object's hotkey table changed and whether the change
                // came from the user.
                modified = helper.Update(e, out bHotkeyUpdateByUser);
            }
            else
            {
                modified = helper.UpdateWithAccessRights(eExtended, out bHotkeyUpdateByUser);
            }

            if (modified)
            {
                // notify all other registered listeners
                RaiseHotkeysReload();

                // update element only, if the user has changed the hotkey
                if (bHotkeyUpdateByUser)
                {
                    // Only a change made by the user redraws the element. Other changes still
                    // notify listeners and refresh the property view.
                    elem.Update((VisualElem.VisualUpdateFlags)VisualElem.VisualUpdateFlags.Resize);
                }

                UpdatePropertyView();                
            }
        }

        internal event EventHandler HotkeysReload;

        /// <summary>
        /// Update all visual elements regarding their hotkeys.
        /// </summary>
        internal void HotkeysModified()
        {
            if (null != this.CurrentVisualElemList)
            {
                // Iterate over all elements.
                foreach (ElreVia.VisualElem.IVisualElem elem in this.CurrentVisualElemList)
                {
                    // update the element only, if it allows hotkeys
                    if (elem is VisualElem.IVisualElem7)
                    {
                        // Every element that supports hotkeys is redrawn, whether or not its own
                        // hotkeys changed.
                        elem.Update((VisualElem.VisualUpdateFlags)VisualElem.VisualUpdateFlags.Resize);
                    }
                }
            }
            UpdatePropertyView();
        }

        #endregion // Members for Hotkeys
    }
}
