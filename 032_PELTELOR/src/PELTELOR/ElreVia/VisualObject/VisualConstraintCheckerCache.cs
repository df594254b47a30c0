using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The constraint checks of one visualization manager: runs the constraint checkers over the
    /// elements of each visualization its clients show, keeps what they find per visualization
    /// (and the general findings of the manager), and counts the image pool items the
    /// visualizations use; it writes the findings, and the static elements' drawing commands of the
    /// visualizations in use, as generated global variable lists.
    /// </summary>
    internal class VisualConstraintCheckerCache : IVisualConstraintCheckerCache4
    {
        private IVisualizationStyle _activeStyle;
        private List<VisualError> _generalErrors = new List<VisualError>();
        private Dictionary<ProjectObjectKey, List<VisualError>> _objectErrors = new Dictionary<ProjectObjectKey, List<VisualError>>();
        private Dictionary<ItemObjectInfo, List<IObjectInfo>> _imageReferences = new Dictionary<ItemObjectInfo, List<IObjectInfo>>();
        private List<IVisualConstraintChecker> _checkers;
        private List<IComboboxTextlistInfo> _textlistInfos = new List<IComboboxTextlistInfo>();

        public int ProjectHandle { get; set; }

        public Guid ApplicationGuid { get; set; }

        /// <summary>What the checkers of the current check run share; new with each StartChecks.</summary>
        internal InformationCachedPerCheckRun CheckRunInformation { get; private set; }

        /// <summary>The general findings first, then those of each checked visualization.</summary>
        internal IEnumerable<VisualError> Errors
        {
            get
            {
                foreach (VisualError error in _generalErrors)
                    yield return error;
                foreach (List<VisualError> errors in _objectErrors.Values)
                    foreach (VisualError error in errors)
                        yield return error;
            }
        }

        /// <summary>Begins a check run: each visualization is checked at most once until the next one.</summary>
        public void StartChecks()
        {
            CheckRunInformation = new InformationCachedPerCheckRun();
            _textlistInfos.Clear();
            _checkers = new List<IVisualConstraintChecker>
            {
                new ColorConstraintChecker(),
                new GradientConstraintChecker(),
                new ButtonImagePositionChecker(),
                new SemiTransparentConstraintChecker(),
                new RealPaintCoordinatesConstraintChecker(),
                new UnresolvedStaticImageIDConstraintChecker(),
                new ComboboxIntegerFilteredTextsChecker(),
                new FontConstraintChecker(),
                new ImageRefCountChecker(),
                new StyleImageRefCountChecker(),
            };
        }

        public void SetActiveStyle(IVisualizationStyle style)
        {
            _activeStyle = style;
        }

        public void ClearGeneralErrors()
        {
            _generalErrors.Clear();
        }

        public void AddError(VisualError error)
        {
            _generalErrors.Add(error);
        }

        /// <summary>
        /// Checks the visualization's elements with every constraint checker, replacing what an
        /// earlier run found in it.
        /// </summary>
        public void Check(IMetaObject mo, IAvailableTargetProvider[] targetProviders, int nProjectHandle, Guid gdApplication, Guid gdVisuManager)
        {
            if (CheckRunInformation.WasAlreadyChecked(APEnvironment.ObjectMgr.GetMetaObjectStub(mo.ProjectHandle, mo.ObjectGuid)))
                return;
            CheckRunInformation.SetChecked(mo);
            Remove(mo.ProjectHandle, mo.ObjectGuid);

            ObjectErrorHandler errorHandler = new ObjectErrorHandler(this, mo, nProjectHandle, gdVisuManager);
            foreach (IVisualConstraintChecker checker in _checkers)
            {
                if (checker is IVisualConstraintChecker3)
                    ((IVisualConstraintChecker3)checker).Init(targetProviders, errorHandler, this, mo, _activeStyle, nProjectHandle, gdApplication, gdVisuManager);
                else if (checker is IVisualConstraintChecker2)
                    ((IVisualConstraintChecker2)checker).Init(targetProviders, errorHandler, this, mo, _activeStyle);
                else
                    checker.Init(targetProviders, errorHandler);
            }

            foreach (FlatVisualElementEntry entry in new FlatVisualElementList(((IVisualObject)mo.Object).VisualElemList))
            {
                IVisualElem elem = entry.Element;
                int iElemIndexOrID = entry.ElementIndexOrID._iElemIndexOrID;
                ITypeNodeTree tree = elem.DescriptionTree;
                foreach (IVisualConstraintChecker checker in _checkers)
                {
                    if (checker.CheckOnlyElement())
                        checker.Check(null, elem, iElemIndexOrID);
                    else if (tree != null)
                        foreach (ITypeNode root in tree.TypeNodes)
                            CheckNodes(checker, root, elem, iElemIndexOrID);
                }
            }

            foreach (IVisualConstraintChecker checker in _checkers)
                if (checker is IVisualConstraintCheckerUpdateObject2)
                    ((IVisualConstraintCheckerUpdateObject2)checker).CheckOfSingleVisualObjectCompleted();
        }

        /// <summary>Ends the check run's checks of all visualizations.</summary>
        public void UpdateAfterCheck()
        {
            foreach (IVisualConstraintChecker checker in _checkers)
                if (checker is IVisualConstraintCheckerUpdateObject2)
                    ((IVisualConstraintCheckerUpdateObject2)checker).UpdateObjectAfterLastCheck();
        }

        public void AddToRefCounter(ItemObjectInfo itemInfo, IObjectInfo objectInfo)
        {
            List<IObjectInfo> references;
            if (!_imageReferences.TryGetValue(itemInfo, out references))
                _imageReferences.Add(itemInfo, references = new List<IObjectInfo>());
            references.Add(objectInfo);
        }

        /// <summary>How often the checked visualizations use the item (its id in lower case) of the image pool.</summary>
        public int GetRefCountFromImagePoolItem(IMetaObject imagePool, string stItemId)
        {
            return GetReferencesFromImagePoolItem(imagePool, stItemId).Count;
        }

        public ICollection<IObjectInfo> GetReferencesFromImagePoolItem(IMetaObject imagePool, string stItemId)
        {
            List<IObjectInfo> references;
            if (_imageReferences.TryGetValue(new ItemObjectInfo(imagePool, stItemId), out references))
                return references;
            return new List<IObjectInfo>();
        }

        /// <summary>Keeps a text list an integer combo box of the checked visualizations shows.</summary>
        public void StoreTextlistinfo(IComboboxTextlistInfo info)
        {
            _textlistInfos.Add(info);
        }

        /// <summary>The text lists the integer combo boxes of this check run show (the manager declares their infos).</summary>
        public IEnumerable<IComboboxTextlistInfo> GetTextlistInfos
        {
            get { return _textlistInfos; }
        }

        /// <summary>The name (before the manager's guid) the cache is saved under beside the project.</summary>
        internal const string s_SaveName = "ConstraintCheckerCache";

        /// <summary>Forgets all findings, image references and text lists.</summary>
        public void Clear()
        {
            _generalErrors.Clear();
            _objectErrors.Clear();
            _imageReferences.Clear();
            _textlistInfos.Clear();
        }

        /// <summary>The manager's settings (its style, its target) changed: what was found against them is forgotten.</summary>
        public void VisuManagerModified(VisualManagerObject visuManager)
        {
            Clear();
        }

        /// <summary>The fonts (with their character ranges) the checked visualisations use.</summary>
        public ICollection<VisualElemRepository.Profiles.ISingleFontAndRangeInfo> UsedFontAndRangesInfos { get; } = new List<VisualElemRepository.Profiles.ISingleFontAndRangeInfo>();

        /// <summary>Forgets what was found in the modified object.</summary>
        public void Invalidate(IMetaObjectStub mosModified)
        {
            Remove(mosModified.ProjectHandle, mosModified.ObjectGuid);
        }

        /// <summary>Forgets what was found in the removed object.</summary>
        public void Remove(IMetaObject moRemoved)
        {
            Remove(moRemoved.ProjectHandle, moRemoved.ObjectGuid);
        }

        private void Remove(int nProjectHandle, Guid gdObject)
        {
            _objectErrors.Remove(new ProjectObjectKey(nProjectHandle, gdObject));
            foreach (List<IObjectInfo> references in _imageReferences.Values)
                references.RemoveAll(info => info.ProjectHandle == nProjectHandle && info.ObjectGuid == gdObject);
        }

        /// <summary>The byte order of the device the checked visualizations run on; set before StartChecks.</summary>
        public ByteOrder ByteOrder { get; set; }

        /// <summary>Ends the check run StartChecks began: its checkers and what they shared go; the findings stay.</summary>
        public void EndChecks()
        {
            _checkers = null;
            CheckRunInformation = null;
        }

        private const string ConstraintErrorsGVLName = "Visu__VisualManager__ConstraintErrors";

        private const string StaticElementDrawingCommandsGVLName = "Visu__VisualManager__StaticElementDrawingCommands";

        /// <summary>The namespace of the lists' GUIDs, which are derived from it, the application and the list's name.</summary>
        private static readonly Guid s_gdGeneratedListsNamespace = new Guid("{48CD6C05-EEB7-435F-B6B3-97E9142AB5BF}");

        /// <summary>
        /// Writes the findings as a global variable list of compiler messages, so the application's build gives
        /// them, each at its place in the visualization it was found in (the general findings at the manager).
        /// Nothing where there are none, nor where the visualizations run in the programming system (bInternal),
        /// whose drawing the target's limits do not bind.
        /// </summary>
        internal void GetVisualConstraintErrorsGVL(XmlWriter writer, string stMessageGuidPragma, bool bInternal)
        {
            if (bInternal)
                return;
            StringBuilder sb = new StringBuilder();
            foreach (VisualError error in Errors)
            {
                sb.Append(string.IsNullOrEmpty(error.MessageGuidPragma) ? stMessageGuidPragma : error.MessageGuidPragma);
                sb.AppendFormat("{{p {0}}}{{{1} '{2}' show_compile}}\r\n", error.Position, error.Severity == VisualErrorSeverity.Error ? "error" : "warning", error.Message);
            }
            if (sb.Length == 0)
                return;
            TextualLanguageModelUtils.WriteGlobalVarList(writer, GuidHelper.CreateNameBasedGuid(s_gdGeneratedListsNamespace, ApplicationGuid, ConstraintErrorsGVLName),
                ConstraintErrorsGVLName, "VAR_GLOBAL\r\nEND_VAR\r\n" + sb, stMessageGuidPragma, string.Empty, VisuSignatureFlag.LinkAlways | VisuSignatureFlag.Generated);
        }

        /// <summary>
        /// Adds a global variable list with the drawing commands of the static elements of each visualization
        /// the clients use (each once), drawn in advance in the device's byte order: per visualization whose
        /// static elements give commands, the commands as bytes and their count. Nothing where none gives
        /// commands, nor where the visualizations run in the programming system (bInternal), which draws them itself.
        /// </summary>
        internal void GetStaticElementDrawingCommandsGVL(LanguageModelHelper lmHelp, string stMessageGuidPragma, bool bInternal, List<VisuRegistrationObject> lstAllUsedVisus)
        {
            if (bInternal || lstAllUsedVisus == null)
                return;
            StringBuilder sb = new StringBuilder();
            HashSet<ProjectObjectKey> done = new HashSet<ProjectObjectKey>();
            StaticElementOptimizer optimizer = new StaticElementOptimizer(true);
            foreach (VisuRegistrationObject vro in lstAllUsedVisus)
            {
                if (!done.Add(new ProjectObjectKey(vro.ProjectHandle, vro.ObjectGuid)))
                    continue;
                IVisualObject vo = APEnvironment.ObjectMgr.GetObjectToRead(vro.ProjectHandle, vro.ObjectGuid).Object as IVisualObject;
                if (vo == null)
                    continue;
                StaticElementBuffer buffer = optimizer.GetStaticElementBuffer(vo.VisualElemList, vro.ProjectHandle, vro.ObjectGuid, ApplicationGuid, ByteOrder) as StaticElementBuffer;
                if (buffer == null || buffer.CommandCount == 0)
                    continue;
                byte[] commands = buffer.ByteArray;
                string stName = vro.PouName.Replace('.', '_');
                sb.AppendFormat("\t{0}__StaticElementCommands : ARRAY[0..{1}] OF BYTE := [{2}];\r\n", stName, commands.Length - 1, string.Join(",", commands));
                sb.AppendFormat("\t{0}__StaticElementCommandCount : DINT := {1};\r\n", stName, buffer.CommandCount);
            }
            if (sb.Length == 0)
                return;
            ILMPOU gvl = lmHelp.Builder.CreatePou(StaticElementDrawingCommandsGVLName, GuidHelper.CreateNameBasedGuid(s_gdGeneratedListsNamespace, ApplicationGuid, StaticElementDrawingCommandsGVLName));
            gvl.Interface = lmHelp.Builder.ParseInterfaceSnippet(stMessageGuidPragma + "\r\n" + TextualLanguageModelUtils.AttributePragma("qualified_only", null) + "\r\nVAR_GLOBAL CONSTANT\r\n" + sb + "END_VAR\r\n", false);
            gvl.Body = lmHelp.Builder.CreateSequenceStatement(null);
            lmHelp.LanguageModel.AddPou(gvl);
        }

        private static void CheckNodes(IVisualConstraintChecker checker, ITypeNode node, IVisualElem elem, int iElemIndexOrID)
        {
            checker.Check(node, elem, iElemIndexOrID);
            for (int i = 0; i < node.ChildCount; i++)
                CheckNodes(checker, node.GetChild(i), elem, iElemIndexOrID);
        }

        /// <summary>Keeps a checker's findings in the checked visualization, for the visualization manager.</summary>
        private class ObjectErrorHandler : IVisualErrorHandler
        {
            private readonly List<VisualError> _errors = new List<VisualError>();
            private readonly string _stMessageGuidPragma;
            private readonly int _nProjectHandle;
            private readonly Guid _gdVisuManager;

            public ObjectErrorHandler(VisualConstraintCheckerCache cache, IMetaObject mo, int nProjectHandle, Guid gdVisuManager)
            {
                cache._objectErrors[new ProjectObjectKey(mo.ProjectHandle, mo.ObjectGuid)] = _errors;
                _stMessageGuidPragma = "{nobp}" + Utilities.GetMessageGuidPragma(mo.ObjectGuid);
                _nProjectHandle = nProjectHandle;
                _gdVisuManager = gdVisuManager;
            }

            public void AddError(VisualErrorSeverity severity, string stMessage, long lSourcePosition)
            {
                _errors.Add(new VisualError(severity, stMessage, lSourcePosition, _stMessageGuidPragma, _nProjectHandle, _gdVisuManager));
            }
        }
    }
}
