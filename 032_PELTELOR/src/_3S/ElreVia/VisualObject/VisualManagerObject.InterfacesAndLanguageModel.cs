using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using PELTELOR.ElreVia.Compression.Checksums;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.TargetSettings;
using PELTELOR.ElreVia.Core.XmlObjects;
using PELTELOR.ElreVia.CommandExpressionManager;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;
using PELTELOR.ElreVia.VisualElemRepository.UI;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.TargetSettings;
using PELTELOR.ElreVia.ControlObjects;
using PELTELOR.ElreVia.FindReplaceAlgorithms;
using PELTELOR.ElreVia.TargetVisualization;
using TypeGuidAttribute = PELTELOR.ElreVia.Core.Components.TypeGuidAttribute;
using System.Globalization;
using PELTELOR.ElreVia.Updater;
using PELTELOR.ElreVia.VisualObject.Options;
using PELTELOR.ElreVia.VisualObject.DesignTimeVisualization;
using PELTELOR.ElreVia.VisualObject.Dialogs;

namespace PELTELOR.ElreVia.VisualObject
{
  #region VisualManagerObject

  /// <summary>
  /// The Visual Manager manages all visual elements.
  /// It provides dialog functionality, generates c-source-code for all visual elements and HMI-Dialog Interface.
  /// </summary>
  // STRUCTURE_EXCEPTION - Main class - lot of LOC, but a lot of common functionality
  public partial class VisualManagerObject : GenericObject2,
    IVisualManagerObject10
  {
    #region IGenericObject implementation

    /// <summary>
    /// see contract <see cref="IGenericObject.MetaObject"/>.
    /// </summary>
    public IMetaObject MetaObject
    {
      get
      {
        return this._metaObject;
      }
      set
      {
        this._metaObject = value;
      }
    }

    /// <summary>
    /// see contract <see cref="IGenericObject.UniqueIdGenerator"/>.
    /// </summary>
    public IUniqueIdGenerator UniqueIdGenerator
    { //added to implement Basisinterface IGenericObject
      get { return null; }
    }

    //added to implement Basisinterface IGenericObject

    /// <summary>
    /// see contract <see cref="IGenericObject.Namespace"/>.
    /// </summary>
    public Guid Namespace
    {
      get { return VisualManagerObject.NamespaceGuid; }
    }

    #endregion

    #region Self

    /// <summary>
    /// Returns the guid of the namespace that makes up the full type
    /// </summary>
    public static Guid NamespaceGuid
    {
      get
      {
        return Guids.VisualNamespace;
      }
    }

    /// <summary>
    /// Static access for Type Guid of this class.
    /// </summary>
    public static Guid TypeGuid
    {
      get
      {
        // This requires exactly the TypeGuidAttribute on this class; without it the index throws.
        return ((TypeGuidAttribute)typeof(VisualManagerObject).GetCustomAttributes(typeof(TypeGuidAttribute), false)[0]).Guid;
      }
    }

    #endregion

    #region IObject Methods

    /// <summary>
    /// see <see cref="IGenericObject.EmbeddedObjects"/>
    /// </summary>
    public IEmbeddedObject[] EmbeddedObjects
    {
      get
      {
        // At the moment no sub objects are visible in the treeview.
        return null;
      }
    }
    #endregion

    #region ISourceProvider Methods

    /// <summary>
    /// see <see cref="IDeclarator.CanRename"/>
    /// </summary>
    public bool CanRename
    {
      get
      {
        return false;							// cannot rename visu manager object as long as we use compiler
      }
    }

    /// <summary>
    /// see <see cref="IDeclarator.HandleRenamed"/>
    /// </summary>
    public void HandleRenamed()
    {
    }

    /// <summary>
    /// see <see cref="IGenericObject.GetPositionText(long)"/>
    /// </summary>
    /// <param name="nPosition">see contract <see cref="IGenericObject.GetPositionText"/>.</param>
    /// <returns>see contract <see cref="IGenericObject.GetPositionText"/>.</returns>
    public string GetPositionText(long nPosition)
    {
      VisualSourcePosition visuPos = new VisualSourcePosition(nPosition);
      // Hotkey positions are resolved by the hotkey table; every other position shows the
      // manager's name.
      if (visuPos.HotkeyPosition)
      {
        return _hotkeys.GetPositionText(nPosition);
      }
      return _metaObject.Name;
    }

    /// <summary>
    /// see <see cref="IGenericObject.GetContentString"/>.
    /// </summary>
    /// <param name="nPosition">see contract <see cref="IGenericObject.GetContentString"/>.</param>
    /// <param name="nLength">see contract <see cref="IGenericObject.GetContentString"/>.</param>
    /// <param name="bWord">see contract <see cref="IGenericObject.GetContentString"/>.</param>
    /// <returns>see contract <see cref="IGenericObject.GetContentString"/>.</returns>
    public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
    {
      // Position 1 is reserved for the message about a start visu that does not exist.
      if (nPosition == 1)
      {
        string message = string.Format(CultureInfo.CurrentCulture, Strings.StartVisuNotExistingPattern, _viewSettings.StartVisu);
        return message;
      }
      VisualSourcePosition visuPos = new VisualSourcePosition(nPosition);
      if (visuPos.HotkeyPosition)
      {
        return _hotkeys.GetContentString(ref nPosition, ref nLength, bWord);
      }
      return string.Empty;
    }

    /// <summary>
    /// see <see cref="IGenericObject.CheckName"/>
    /// </summary>
    public bool CheckName(string stName)
    {
      return true; // no name besides visu manager possible
    }
    #endregion

    #region IRelationCheck Methods

    /// <summary>
    /// Determines whether a specified object type can be specified as the type of
    /// a parent object
    /// </summary>
    /// <param name="childObjectType">The type of a child object</param>
    /// <returns><b>true</b> if the type is acceptable, <b>false</b> otherwise</returns>
    public bool AcceptsChildObject(System.Type childObjectType)
    {
      return ManagerCommon.AcceptsChildObject(childObjectType);
    }

    /// <summary>
    /// Determines whether a specified object type can be specified as the type of
    /// a child object
    /// </summary>
    /// <param name="parentObject">The parent object</param>
    /// <returns><b>true</b> if the type is acceptable, <b>false</b> otherwise</returns>
    public bool AcceptsParentObject(IObject parentObject)
    {
      return ManagerCommon.AcceptsParentObject(parentObject);
    }

    /// <summary>
    /// Checks whether a relationship can be maintained between a <i>parentObject</i>
    /// and one or several <i>childObjects</i>
    /// </summary>
    /// <param name="parentObject">The parent object of the objects to check</param>
    /// <param name="childObjects">A collection containing the objects to be checked</param>
    /// <returns>One of the values contained in <b>RelationshipCheckResults</b></returns>
    public int CheckRelationships(IObject parentObject, IObject[] childObjects)
    {
      return ManagerCommon.CheckRelationships(parentObject, childObjects);
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Called after the clone or the root of the serialization graph is fully
    /// deserialized.
    /// </summary>
    public override void AfterDeserialize()
    {
      base.AfterDeserialize();
      AfterDuplication();
    }

    /// <summary>
    /// <see cref="IObject.AfterClone(IObject)"/>
    /// </summary>
    public override void AfterClone()
    {
      base.AfterClone();
      AfterDuplication();
    }

    /// <summary>
    /// Shared by deserialization and cloning: the child settings objects must point back to this
    /// instance, not to the object they were copied from.
    /// </summary>
    private void AfterDuplication()
    {
      ((PELTELOR.ElreVia.VisualObject.VisualManagerViewSettings)this._viewSettings).ParentVisualManagerObject = this;
      _targetProperties.ParentObject = this;
      if (_instantiationStorage != null)
      {
        _instantiationStorage.ParentObject = this;    // ParentObject has no ant rollback so need to reset it after copy+paste
      }
    }
    #endregion Serialization

    #region common helper functions

    /// <summary>
    /// This helper creates the description of a memory man init pou.
    /// </summary>
    /// <returns>FB description of the init pou</returns>
    internal GenericFbDescription CreateMemManInitPou()
    {
      GenericFbDescription fbDesc = new GenericFbDescription();
      fbDesc.FbGuid = _guidMemManInitPou;
      // The FB name is only a placeholder. The real name is defined by the name passed in when the
      // snippet is generated, so the GUIDs are what identify the POU and its methods.
      fbDesc.FbName = "NotImportant"; // FB name may be external or unique, so we misuse it for code generation, the real name is only defined in the FB interface list
      fbDesc.AddMethod("FB_Init", _guidMemManInitPouInit);
      fbDesc.AddMethod("FB_Reinit", _guidMemManInitPouReInit);
      return fbDesc;
    }

    /// <summary>
    /// This helper creates the description of the visu starting pou.
    /// </summary>
    /// <returns>FB description of the init pou</returns>
    internal GenericFbDescription CreateStartVisuInitPou()
    {
      GenericFbDescription fbDesc = new GenericFbDescription();
      fbDesc.FbGuid = _guidStartVisuInitPou;
      fbDesc.FbName = "NotImportant"; // FB name may be external or unique, so we misuse it for code generation, the real name is only defined in the FB interface list
      fbDesc.AddMethod("FB_Init", _guidStartVisuInitPouInit);
      fbDesc.AddMethod("FB_Reinit", _guidStartVisuInitPouReInit);
      return fbDesc;
    }

    /// <summary>
    /// This helper creates the description of the visu settings pou.
    /// </summary>
    /// <returns>FB description of the init pou</returns>
    internal GenericFbDescription CreateVisuSettingsPou()
    {
      GenericFbDescription fbDesc = new GenericFbDescription();
      fbDesc.FbGuid = _guidVisuSettingsPou;
      fbDesc.FbName = "NotImportant"; // FB name may be external or unique, so we misuse it for code generation, the real name is only defined in the FB interface list
      fbDesc.AddMethod("FB_Init", _guidVisuSettingsPouInit);
      fbDesc.AddMethod("FB_Reinit", _guidVisuSettingsPouReInit);
      fbDesc.AddMethod("GetBoolValue", _guidVisuSettingsPouBoolMethod);
      fbDesc.AddMethod("GetDintValue", _guidVisuSettingsPouDIntMethod);
      fbDesc.AddMethod("GetStringValue", _guidVisuSettingsPouStringMethod);
      return fbDesc;
    }

    /// <summary>
    /// This helper creates the description of the visu user management pou.
    /// </summary>
    /// <returns>FB description of the init pou</returns>
    internal GenericFbDescription CreateVisuUserMgmtPou()
    {
      GenericFbDescription fbDesc = new GenericFbDescription();
      fbDesc.FbGuid = _guidVisuUserMgmt;
      fbDesc.FbName = "NotImportant";  // FB name may be external or unique, so we misuse it for code generation, the real name is only defined in the FB interface list
      fbDesc.AddMethod("FB_Init", _guidVisuUserMgmtInit);
      return fbDesc;
    }
    #endregion  common helper functions

    #region IVisuManager

    /// <summary>
    /// gets the language model message guide
    /// </summary>
    internal string MessageGuidPragma
    {
      get
      {
        Guid messageGuid = Guid.Empty;
        if (_metaObject != null)
        {
          messageGuid = _metaObject.ObjectGuid;
        }
        return Utilities.GetMessageGuidPragma(messageGuid);
      }
    }
    #endregion

    #region ILanguageModelProvider Members

    /// <summary>
    /// see <see cref="ILanguageModelProvider.GetStructuredLanguageModel(ILanguageModelBuilder)"/>
    /// </summary>
    public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
    {
      if (_metaObject == null)
      {
        throw new InvalidOperationException("This object does not belong to a meta object.");
      }
      if (lmbuilder == null)
      {
        throw new ArgumentNullException("lmbuilder");
      }

      // All language model building runs inside this optimizer scope, which is disposed even when
      // an exception is thrown.
      using (new CompilerVersion35360NamespaceSearchOptimizer())
      {
        // Features are reset against this object before each build so that flags from an earlier
        // build are not reused.
        _features.Reset(this);

        // Language model builder version 3 is needed for structured language model,
        //   so we do not need to handle legacy interface ILanguageModelBuilder here
        ILanguageModelBuilder3 lmbuilder3 = lmbuilder as ILanguageModelBuilder3;

        // A null return tells the caller to use the unstructured model from GetLanguageModel
        // instead.
        if (!CompilerVersions.GE_V35_1 // Structured language model not yet supported
          || lmbuilder3 == null)       // LManager is too old to support structured language model
        {
          return null; // indicates unstructured language model
        }

        LanguageModelHelper helper = new LanguageModelHelper(lmbuilder3, ApplicationGuid, _metaObject.ObjectGuid, _metaObject.ProjectHandle);
        bool visuIsUsed = VisualModeUtilities.IsVisualizationUsedInInternalMode(MetaObject); // object is visualization
        // In internal visualization mode outside the before-compile phase, only the user
        // management and CURRENTVISU entries are produced, because these visu POUs are meant to
        // connect to the runtime.
        if (visuIsUsed && (!s_bInBeforeCompile)) // Projekt is visualisation and is not in beforecompile
        { // do not add these entries in pre-compile phase since this visu pous shall connect to runtime!
          LanguageModelMixture mixture = null;
          ILibraryIdentifiers idents = null;
          // User management code is only generated when it is enabled for the PLC, the compiler is
          // V3.5.2 or later and at least one group exists. Otherwise the GVLs and the user
          // management POU are removed, so an earlier language model is not left behind.
          if (_bUseUserMgmtInPlc && CompilerVersions.GE_V35_2 && _VisuUserMgmt != null && _VisuUserMgmt.GetNumberofGroups() > 0)
          {
            mixture = new LanguageModelMixture(helper);
            idents = LibraryIdentifiersFactory.CreateLibraryIdentifiers(_metaObject);
            DeclarationHelper dcl1 = new DeclarationHelper(true);
            DeclarationHelper dcl2 = new DeclarationHelper(true);
            CreateVisuUserManagementCode(mixture, idents, dcl1, dcl2, true);
            TextualLanguageModelUtils.WriteGlobalVarList(mixture.XmlWriter,
                                                  _guidVisuGVL2,
                                                  "Visu__VisualManager__GVL__2",
                                                  dcl1,
                                                  MessageGuidPragma,
                                                  "55000",
                                                  VisuSignatureFlag.LinkAlways);
            TextualLanguageModelUtils.WriteGlobalVarList(mixture.XmlWriter,
                                                  _guidVisuGVL3,
                                                  "Visu__VisualManager__GVL__3",
                                                  dcl2,
                                                  MessageGuidPragma,
                                                  string.Empty,
                                                  VisuSignatureFlag.LinkAlways | VisuSignatureFlag.SuperGlobal | VisuSignatureFlag.CheckEvenIfSuperGlobal);
          }
          else
          {
            APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(_metaObject.ProjectHandle, _guidVisuGVL2, false);
            APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(_metaObject.ProjectHandle, _guidVisuGVL3, false);
            APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(_metaObject.ProjectHandle, _guidVisuUserMgmt, false);
          }

          if (CompilerVersions.GE_V35_8 && IsCurrentVisuVariableActivated)
          {
            if (mixture == null)
            {
              mixture = new LanguageModelMixture(helper);
            }
            Add_CURRENTVISU_SimulatingGVL(mixture);
          }
          // If neither user management nor CURRENTVISU added anything, the plain helper model is
          // returned.
          if (mixture == null) // otherwise: only mixture found
          {
            return helper.LanguageModel; // indicates pure OEM visualization project, which shall connect to runtime
          }
          else
          {
            return mixture.GetResultingLanguageModel();
          }
        }

        LanguageModelMixture lmmixture = new LanguageModelMixture(helper);
        ILibraryIdentifiers idents2 = LibraryIdentifiersFactory.CreateLibraryIdentifiers(_metaObject);

        if (s_bInBeforeCompile)
        {
          // The before-compile model is only filled when the profile check reports no error;
          // otherwise the mixture stays empty.
          if (GlobalErrorChecks.CheckProfileAvailable() == null) // the active profile is not trustworthy
          {
            IVisualizationProfile profile = Utilities.GetActiveVisualizationProfile();
            Debug.Assert(profile != null);
            FillBeforeCompileLanguageModel(lmmixture, idents2, profile.CalculateCompatibilityId(), _bIsVisualizationUsedInInternalMode);
          }
        }
        else
        {
          FillStandardLanguageModel(lmmixture, idents2);
        }
        return lmmixture.GetResultingLanguageModel();
      }  // CompilerVersion35360NamespaceSearchOptimizer
    }


    /// <summary>
    /// see <see cref="ILanguageModelProvider.GetLanguageModel()"/>
    /// </summary>
    public string GetLanguageModel()
    {
      if (_metaObject == null)
      {
        throw new InvalidOperationException("This object does not belong to a meta object.");
      }
      // This is the same internal-mode rule as in the structured model: an empty string means no
      // language model entries.
      if (VisualModeUtilities.IsVisualizationUsedInInternalMode(MetaObject) && (!s_bInBeforeCompile)) // Projekt is visualisation and is not in beforecompile
      {
        return string.Empty;  // do not add entries in pre-compile phase since this visu pous shall connect to runtime!
      }

      StringWriter strWriter = new StringWriter();
      XmlTextWriter xmlNormalWriter = new XmlTextWriter(strWriter);

      xmlNormalWriter.WriteStartElement("language-model");
      xmlNormalWriter.WriteAttributeString("application-id", ApplicationGuid.ToString());
      xmlNormalWriter.WriteAttributeString("object-id", _metaObject.ObjectGuid.ToString());

      IProject proj = APEnvironment.Engine.Projects.GetProjectByHandle(_metaObject.ProjectHandle);
      Debug.Assert(proj != null);
      // Library projects also carry the library id, so the model can be told apart from
      // application code.
      if (proj.Library)
      {
        xmlNormalWriter.WriteAttributeString("library-id", proj.Id);
      }

      ILibraryIdentifiers idents = LibraryIdentifiersFactory.CreateLibraryIdentifiers(_metaObject);
      LanguageModelMixture lmmixture = new LanguageModelMixture(xmlNormalWriter);
      if (s_bInBeforeCompile)
      {
        if (GlobalErrorChecks.CheckProfileAvailable() == null) // the active profile is not trustworthy
        {
          IVisualizationProfile profile = Utilities.GetActiveVisualizationProfile();
          Debug.Assert(profile != null);
          FillBeforeCompileLanguageModel(lmmixture, idents, profile.CalculateCompatibilityId(), _bIsVisualizationUsedInInternalMode);
        }
      }
      else
      {
        FillStandardLanguageModel(lmmixture, idents);
      }
      xmlNormalWriter.WriteEndElement();
      xmlNormalWriter.Close();

      return strWriter.ToString();
    }

    /// <summary>
    /// Factory method to get the helper for visu settings
    /// </summary>
    /// <returns>VisuSettingsHelper instance</returns>
    private VisuSettingsHelper CreateSettingsHelper()
    {
      // Before V3.5.1, system interfaces only use the standard namespaces, so a separate helper
      // generates the settings.
      if (CompilerVersions.GE_V35_1)
      {
        return new VisuSettingsHelper();
      }

      // at V3.5.0 system interfaces use only the standard namespaces of the scripting language!!!
      return new VisuSettingsHelper_Before351();
    }

    private bool IsAntialiasingPerSingleVisuElementPossible()
    {
      // We need to use the device type of the visu object. The device type determines whether we support 
      // the Antialiasing per single visu element or not. It is not the target settings we find in the TargetSettingsMgr.
      // We used to use the currently selected device type, which is wrong as this device type does not exist for all visu
      // objects.

      // Let's check the device type of the visu object.
      IMetaObjectStub metaObjectDevice = APEnvironment.ObjectMgrUtilities.FindOwningObject(MetaObject.ProjectHandle, MetaObject.ObjectGuid, typeof(IDeviceObject));
      // This assumes the visu object always has an owning device; without one, metaObjectDevice is
      // null and this line throws.
      IDeviceObject deviceObject = APEnvironment.ObjectMgr.GetObjectToRead(metaObjectDevice.ProjectHandle, metaObjectDevice.ObjectGuid).Object as IDeviceObject;
      // Devices that implement IDeviceObject5 are looked up by their non-simulation
      // identification, so a simulated device reads the same target settings as the real one.
      IDeviceObject5 deviceObject5 = deviceObject as IDeviceObject5; // if we are not a simulation device, we have the same device guid used for simulations
      ITargetSettings settings = APEnvironment.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceObject5 == null ? deviceObject.DeviceIdentification : deviceObject5.DeviceIdentificationNoSimulation);
      return LocalTargetSettings.TargetvisualizationAntialiasingPerSingleElement.GetBoolValue(settings);
    }

    private void GenerateTargetAndWebVisuPous(
      LanguageModelMixture lmmixture,
      ICollection<TargetVisuClientInfo> targetClients,
      bool containsWebVisu,
      ILibraryIdentifiers idents,
      bool bChangeToStartVisuAtLogout,
      HMIClientInfo remoteTargetVisu,
      string MainStartHtmFileName,
      bool bAddWarningStartHtm)
    {
      Debug.Assert(targetClients != null, "targetClients != null");

      // Target visu ...
      VisuSettingsHelper settingsHelper = CreateSettingsHelper();

      string visuStartVisuInit;
      visuStartVisuInit = String.Format(CultureInfo.InvariantCulture, "__StartVisu_Init_{0}", GetPOUName());
      string startVisu = string.Empty;
      // From V3.3, or when there is no old start visu stored, the current start visu is used;
      // before V3.3 a stored OldStartVisu takes precedence so upgraded projects keep their start
      // screen.
      if (CompilerVersions.GE_V33 || !(_viewSettings is VisualManagerViewSettings)
        || string.IsNullOrEmpty(((VisualManagerViewSettings)_viewSettings).OldStartVisu))
      {
        startVisu = _viewSettings.StartVisu;
      }
      else
      {
        // clean upgrade since V3.3
        startVisu = ((VisualManagerViewSettings)_viewSettings).OldStartVisu;
      }

      // view settings for target and web visu
      if (targetClients.Count == 1)
      {
        ITargetVisualizationViewSettings tvVwSettings = Fun.Nth(0, targetClients).ViewSettings;

        Size hmiSize = new VisualizationTargetsettings(_metaObject).TargetDisplaySize;

        settingsHelper.AddBooleanSetting("TargetVisu.Start", true);
        settingsHelper.AddBooleanSetting("TargetVisu.BestFit", tvVwSettings.BestFit);
        if (CompilerVersions.GE_V35_11 && tvVwSettings is ICommonVisualizationClientViewSettings5 &&
            ((ICommonVisualizationClientViewSettings5)tvVwSettings).UseScalingOptionsForDialogs && tvVwSettings.BestFit)
        {
          settingsHelper.AddBooleanSetting("TargetVisu.BestFitForDialogs", true);
        }
        // A display size taken from the target settings overrides the client's own size mode:
        // auto-detect is switched off and the fixed width and height are used.
        if (hmiSize != Size.Empty)
        {
          settingsHelper.AddBooleanSetting("TargetVisu.AutoDetect", false);
          settingsHelper.AddDintSetting("TargetVisu.ClientWidth", hmiSize.Width);
          settingsHelper.AddDintSetting("TargetVisu.ClientHeight", hmiSize.Height);
        }
        else
        {
          // Auto-detect is only on in SameAsControl mode, and width and height are only written in
          // Specific mode; other modes emit neither.
          settingsHelper.AddBooleanSetting("TargetVisu.AutoDetect", tvVwSettings.ClientSizeMode == VisualClientSizeMode.SameAsControl);
          if (tvVwSettings.ClientSizeMode == VisualClientSizeMode.Specific)
          {
            settingsHelper.AddDintSetting("TargetVisu.ClientWidth", tvVwSettings.ClientSize.Width);
            settingsHelper.AddDintSetting("TargetVisu.ClientHeight", tvVwSettings.ClientSize.Height);
          }
        }
        if (CompilerVersions.GE_V33)
        {
          // FIX DR00513143: Start Visu per Target Visu Client
          startVisu = tvVwSettings.StartVisu;
        }

        if (CompilerVersions.GE_V341)
        {
          ICommonVisualizationClientViewSettings2 viewSettings2 = tvVwSettings as ICommonVisualizationClientViewSettings2;
          VisualManagerViewSettings vmViewSettings = _viewSettings as VisualManagerViewSettings;
          if (vmViewSettings != null && vmViewSettings.SupportsTargetVisualizationAntialiasing && viewSettings2 != null)
          {
            // Antialiasing is passed as a DINT: 2 when on, 0 when off. It is only emitted when the
            // manager view settings support it and the client settings implement the V2 interface.
            settingsHelper.AddDintSetting("TargetVisu.AntiAliasing", viewSettings2.AntiAliasing ? 2 : 0);
          }
        }

        if (CompilerVersions.GE_V35_3_40) // 3.5.3.40
        {
          settingsHelper.AddDintSetting("TargetVisu.UpdateRateMs", tvVwSettings.UpdateRate);
        }

        if (CompilerVersions.GE_V35_4) // V3.5.4.0
        {
          // This is a direct cast, so a client settings object without the V3 interface throws
          // here rather than reaching the null check below.
          ITargetVisualizationViewSettings3 viewSettings3 = (ITargetVisualizationViewSettings3)tvVwSettings;
          if (viewSettings3 != null)
          {
            if (viewSettings3.ClientOperationType == eDefaultInputSetting.eDefaultInputSetting_Keyboard)
            {
              settingsHelper.AddBooleanSetting("TargetVisu.HasKeyboard", true);
            }
            else
            {
              settingsHelper.AddBooleanSetting("TargetVisu.HasKeyboard", false);
            }
          }
        }
        if (CompilerVersions.GE_V35_6)
        {
          // A direct cast like the one above: the null check only catches a null settings object,
          // not a missing interface.
          ITargetVisualizationViewSettings4 viewSettings4 = (ITargetVisualizationViewSettings4)tvVwSettings;
          if (viewSettings4 != null)
          {
            settingsHelper.AddBooleanSetting("TargetVisu.ScaleTypeIsotropic", viewSettings4.ScaleTypeIsotropic);
          }
        }
      }
      else // targetClients.Count != 1 && CompilerVersions.GE_V34
      {
        // With zero or several target clients, all target visu settings come from the visu
        // manager's view settings instead of a client.
        settingsHelper.AddBooleanSetting("TargetVisu.Start", _viewSettings.OpenTargetvisu);
        settingsHelper.AddBooleanSetting("TargetVisu.BestFit", _viewSettings.BestFit);
        if (CompilerVersions.GE_V35_11 && _viewSettings is ICommonVisualizationClientViewSettings5 &&
            ((ICommonVisualizationClientViewSettings5)_viewSettings).UseScalingOptionsForDialogs && _viewSettings.BestFit)
        {
          settingsHelper.AddBooleanSetting("TargetVisu.BestFitForDialogs", true);
        }
        settingsHelper.AddBooleanSetting("TargetVisu.AutoDetect", _viewSettings.ClientSizeMode == VisualClientSizeMode.SameAsControl);
        if (_viewSettings.ClientSizeMode == VisualClientSizeMode.Specific)
        {
          settingsHelper.AddDintSetting("TargetVisu.ClientWidth", _viewSettings.ClientSize.Width);
          settingsHelper.AddDintSetting("TargetVisu.ClientHeight", _viewSettings.ClientSize.Height);
        }
      }

      if (CompilerVersions.GE_V31_3_2)
      {
        // Set ApplicationName of visu manager which string matches the string
        // __ApplicationName.__ApplicationName. The constant (which string matches the macro)
        // is emitted only if titles are enabled
        settingsHelper.AddStringExpressionSetting("General.VisuAppname", "__ApplicationName.__ApplicationName", true);

        if (CompilerVersions.GE_V32 && _viewSettings is IVisualManagerViewSettings3)  // V3.2.0
        {
          settingsHelper.AddBooleanSetting("General.UseCurrentVisuGlobally", ((IVisualManagerViewSettings3)_viewSettings).UseCurrentVisuGlobally);
        }
      }
      else
      {
        string stApplicationName = this.ApplicationName;
        Debug.Assert(!String.IsNullOrEmpty(stApplicationName), "What happened here, an application should be at least one character long!");
        // Set ApplicationName of visu manager which string matches the string
        // __ApplicationName.__ApplicationName. The constant (which string matches the macro)
        // is emitted only if titles are enabled
        settingsHelper.AddStringSetting("General.VisuAppname", stApplicationName);
      }

      settingsHelper.AddDintSetting("Memory.PaintbufferSize", _viewSettings.PaintBufferSize);

      if (CompilerVersions.GE_V34_4)  // V3.4.0.25
      {
        // Checksum of style name
        long styleCrc = 0;
        if (_ViewSettings.VisualizationStyle != null)
        {
          // The style name is hashed as UTF-16 bytes. The CRC is a 32-bit unsigned value held in a
          // long and then cast to int, so values above int.MaxValue arrive as negative DINTs. A
          // null style gives a checksum of 0.
          Crc32 crc = new Crc32();
          crc.Update(System.Text.Encoding.Unicode.GetBytes(_ViewSettings.VisualizationStyle));
          styleCrc = (long)crc.Value;
        }
        // The runtime compares this checksum, so the encoding and cast must stay the same as long
        // as the value has to match previously compiled projects.
        settingsHelper.AddDintSetting("General.StyleNameChecksum", (int)styleCrc);
      }

      // if not set, start visu is displayed while memory manager is rebuilding
      //  (due to change of font settings): target visu shows the rebuilding process unenjoyed
      if (CompilerVersions.GE_V35_2 && !string.IsNullOrEmpty(_ViewSettings.Language))
      {
        settingsHelper.AddStringSetting(
          "General.VisuStartupLanguage", _ViewSettings.Language);
      }

      if (CompilerVersions.GE_V35_3) // V3.5.3.0
      {
        // Whether the compiled project shall be run by webserver (besides target visu client)
        if (containsWebVisu)
        { // is FALSE by default
          settingsHelper.AddBooleanSetting("WebVisu.Active", true);
        }

        // Whether visu initial screen '_LOGOUT' shall be shown automatically after visu user has logged in
        if (bChangeToStartVisuAtLogout)
        { // is FALSE by default
          settingsHelper.AddBooleanSetting("General.ChangeToStartVisuAtLogout", true);
        }
      }

      if (CompilerVersions.GE_V35_4) // V3.5.4.0
      {
        // Whether input fields of type DINT/INT/SINT, UDINT/UINT/USINT, REAL/LREAL are editable via numpad or input with limits
        if (!string.IsNullOrEmpty(_ViewSettings.NumpadDialog))
        {
          settingsHelper.AddStringSetting("General.NumpadDialog", _ViewSettings.NumpadDialog);
        }
        else
        {
          settingsHelper.AddStringSetting("General.NumpadDialog", "VisuDialogs.Numpad");  // default
        }
        if (!string.IsNullOrEmpty(_ViewSettings.KeypadDialog))
        {
          settingsHelper.AddStringSetting("General.KeypadDialog", _ViewSettings.KeypadDialog);
        }
        else
        {
          settingsHelper.AddStringSetting("General.KeypadDialog", "VisuDialogs.Keypad");  // default
        }
        if (!string.IsNullOrEmpty(_ViewSettings.InputWithLimitsDialog))
        {
          settingsHelper.AddStringSetting("General.InputWithLimitsDialog", _ViewSettings.InputWithLimitsDialog);
        }
        else
        {
          settingsHelper.AddStringSetting("General.InputWithLimitsDialog", "VisuDialogs.TextinputWithLimits");  // default
        }
        settingsHelper.AddBooleanSetting("General.UseInputWithLimits", _ViewSettings.UseInputWithLimits);

        // Whether creating singular static visu objects derived from visu elements are refused. See online help for reasons.
        // The visu element's project setting 'PoolObjects' is overridden
        if (LanguageModelUtils.GetNoPoolObjectsProjectSpecific(_metaObject.ProjectHandle, true) == true)
        {
          settingsHelper.AddBooleanSetting("General.NoPoolObjects", true);
        }
      }
      if (CompilerVersions.GE_V35_5) // V3.5.5.0
      {
        // set fonts only if some fonts have been set
        if (_FontsConfig != null && _FontsConfig.Configuration != null)
        { // set all fonts for each configured language (default font must not be set again!)
          foreach (ISingleLanguageFont singleFont in _FontsConfig.Configuration)
          {
            // Both settings for a language share the language name as prefix, e.g.
            // "English.LanguageSpecific.Font" and "English.LanguageSpecific.Sizefactor"; the name
            // is reset before each suffix is appended.
            string stConstName = singleFont.Language; // e.g. constname= "English"
            // An empty or null font name is not written, so the runtime keeps its default font for
            // that language.
            if (singleFont.Fontname != null && singleFont.Fontname.Length > 0)
            { // do not set empty fontname
              // set font valid for language
              stConstName += ".LanguageSpecific.Font";
              settingsHelper.AddStringSetting(stConstName, singleFont.Fontname);
            }
            // set fonts surely only if some non-default fonts have been set
            stConstName = singleFont.Language; // e.g. constname= "English"
            if (singleFont.SizeFactor != 1.0f)
            {
              // The size factor is stored as an integer in thousandths: a factor of 0.75 becomes
              // 750 and 0.1 becomes 100. A factor of exactly 1.0 is skipped, so only non-default
              // scaling is written.
              int nSizeFactor = (int)(1000 * singleFont.SizeFactor); // factor 0.1 to 1.0 stored as integer 100 to 1000
              // set scaling factor valid for language
              stConstName += ".LanguageSpecific.Sizefactor";
              settingsHelper.AddDintSetting(stConstName, nSizeFactor);
            }
          }
        }
      }
      // featureFlag is a bit set of VisuFeatureFlag values; it is reset to zero before the
      // semi-transparency and auto font size bits are collected, and the touch handling value is
      // written separately.
      long featureFlag = 0;
      IVisualManagerViewSettings9 viewSettings9 = _viewSettings as IVisualManagerViewSettings9;
      if (viewSettings9 != null && viewSettings9.TouchHandlingActive)
      {
        settingsHelper.AddDintSetting("General.TouchhandlingFlags", 1);
      }
      featureFlag = 0;

      if (CompilerVersions.GE_V35_6)
      {
        bool semitransparent = false;
        IVisualManagerViewSettings10 viewSettingsTrans = _viewSettings as IVisualManagerViewSettings10;
        if (viewSettingsTrans != null)
        {
          semitransparent = viewSettingsTrans.SemiTransparentDrawingActive;
        }
        // semitransparent drawing
        if (semitransparent)
        {
          var properties = _targetProperties as IVisualizationTargetProperties2;
          if (properties != null)
          {
            var availablePropertiesTmp = properties.AvailableTargetConstraints as IAvailableTargetConstraintsProvider7;
            if (availablePropertiesTmp != null && availablePropertiesTmp.SupportSemiTransparentDrawing)
            {
              featureFlag |= (long)VisuFeatureFlag.SemiTransparentDrawing;
            }
          }
        }
      }

      // auto font size reduce
      if ((Utilities.GetCurrentVisuElemBaseVersion() >= new Version(3, 5, 12, 0)) && (_fontSettings != null) && _fontSettings.AutoFontSizeReduction) // 3.5.12
      {
        featureFlag |= (long)VisuFeatureFlag.TextboxAutoFontSize;
        // The warning is wrapped in a compile-time condition on the runtime version constant, so
        // it only shows when the device runtime is older than the version that supports automatic
        // font size reduction.
        settingsHelper.AddWarning("{IF NOT hasconstantvalue(__SYSTEM.Constants.RuntimeVersionNumeric, 16#03050C00, >=)} {warning '"
             + Strings.Warning_FontSetting_AutoFontSize_NotSupportedByDevice + "' show_compile}  {END_IF}");
      }
      // The flag is only emitted when at least one bit is set, so a zero value never reaches the
      // settings POU.
      if (featureFlag != 0)
      {
        // These setting is ignored by runtimes up to 3.5.11
        settingsHelper.AddDintSetting("General.FeatureFlag", (int)featureFlag);
      }

      if (CompilerVersions.GE_V35_11)
      {
        // Start HTM file
        if (!string.IsNullOrEmpty(MainStartHtmFileName))
        { // if initial webvisu is in project
          settingsHelper.AddStringSetting("WebVisu.StartHtm", MainStartHtmFileName);
          // warn of several overlapping web start screens
          if (bAddWarningStartHtm)
          {
            settingsHelper.AddWarning("{warning '" + Strings.Warning_SeveralMainStartHtm + "' show_compile}");
          }
        }

        // remote target visu - start visu
        if (remoteTargetVisu != null)
        {
          if (!string.IsNullOrEmpty(remoteTargetVisu.StartVisu))
          {
            settingsHelper.AddStringSetting("RemoteTargetVisu.StartVisu", remoteTargetVisu.StartVisu);
          }
        }

        // remote target visu - dialogs
        IVisualManagerViewSettings14 viewSettings14 = _viewSettings as IVisualManagerViewSettings14;
        if (viewSettings14 != null)
        {
          settingsHelper.AddDintSetting("General.GlobalOpenNumpadKeypadType", (int)viewSettings14.GlobalOpenNumpadKeypadType);
          if (viewSettings14.GlobalOpenNumpadKeypadType == GlobalOpenNumpadKeypadType.PositionFixed)
          {
            VisualSourcePosition tmpSourcePos = new VisualSourcePosition();
            tmpSourcePos.IsVisuManagerGeneralPosition = true;
            tmpSourcePos.VisuManagerGeneralPosition = (UInt16)VisuManagerGeneralMember.GlobalOpenNumpadKeypadPositionX;
            settingsHelper.AddDintExpressionSetting("General.GlobalOpenNumpadKeypadPositionX", viewSettings14.PositionX, false, tmpSourcePos.PositionPragma);
            tmpSourcePos = new VisualSourcePosition();
            tmpSourcePos.IsVisuManagerGeneralPosition = true;
            tmpSourcePos.VisuManagerGeneralPosition = (UInt16)VisuManagerGeneralMember.GlobalOpenNumpadKeypadPositionY;
            settingsHelper.AddDintExpressionSetting("General.GlobalOpenNumpadKeypadPositionY", viewSettings14.PositionY, false, tmpSourcePos.PositionPragma);
          }
        }
      }

      if (CompilerVersions.GE_V35_12)
      {
        // The setting name starts with "ZGeneral" rather than "General"; it is kept exactly as
        // written because the runtime looks it up by this name.
        settingsHelper.AddBooleanSetting("ZGeneral.AntialiasingPerSingleVisu", IsAntialiasingPerSingleVisuElementPossible());
      }

      string visuSettingsPou = string.Format(CultureInfo.InvariantCulture, "__VisuSettings_{0}", GetPOUName());

      // The settings POU goes into the language model in every case; the start-visu POU that
      // follows is only emitted for a single target client or before V3.3.
      lmmixture.XmlWriter.WriteRaw(settingsHelper.GenerateLanguageModelSnippet(
                                            CreateVisuSettingsPou(),
                                            visuSettingsPou,
                                            idents,
                                            MessageGuidPragma));

      // With several target clients and V3.3 or later, no start-visu init POU is written here, so
      // the start screen must come from each client rather than from this object.
      if (targetClients.Count == 1 || CompilerVersions.LT_V33)
      {
        string _MessageGuidPragma = MessageGuidPragma;
        if (CompilerVersions.GE_V35)
        {
          _MessageGuidPragma = Utilities.GetMessageGuidPragma(targetClients.First().ClientObjectGuid); ;
        }

        string visuStartVisuInvoker = CodeGeneration.Obsolete.VisuStartVisuHelper.GenerateLanguageModelSnippet(
                                                                    CreateStartVisuInitPou(),
                                                                    visuStartVisuInit,
                                                                    startVisu,
                                                                    _MessageGuidPragma,
                                                                    idents,
                                                                    _metaObject.ProjectHandle,
                                                                    _metaObject.ParentObjectGuid);

        lmmixture.XmlWriter.WriteRaw(visuStartVisuInvoker);
      }
    }

    /// <summary>
    /// Writes a POU.
    /// </summary>
    /// <param name="xmlWriter">The XML writer.</param>
    /// <param name="guidPou">The GUID of the POU to write.</param>
    /// <param name="stName">Name of the POU.</param>
    /// <param name="stInterface">The interface description of the POU.</param>
    /// <param name="stBody">The ST body of the POU.</param>
    /// <param name="attributes">The attributes that will be added to the POU element.</param>
    public static void WritePou(XmlWriter xmlWriter, Guid guidPou, string stName, string stInterface, string stBody, XmlAttribute[] attributes)
    {
      // An empty GUID would give the POU no identity in the language model, so it is rejected.
      if (guidPou == Guid.Empty)
      {
        string message = "The Guid for a GVL must not be null";
        Debug.Fail(message);
        throw new ArgumentException(message, "guidPou");
      }

      xmlWriter.WriteStartElement("pou");
      xmlWriter.WriteAttributeString("id", guidPou.ToString());
      xmlWriter.WriteAttributeString("name", stName);
      if (attributes != null)
      {
        // Extra attributes are written after id and name, so they cannot come before them in the
        // element.
        foreach (XmlAttribute attribute in attributes)
        {
          xmlWriter.WriteAttributeString(attribute.Name, attribute.Value);
        }
      }
      xmlWriter.WriteElementString("interface", stInterface);
      xmlWriter.WriteElementString("body", stBody);
      xmlWriter.WriteEndElement();
    }
    #endregion IVisuManager
  }
  #endregion VisualManagerObject
}
