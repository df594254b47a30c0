/*
 * Stores the settings of a file-transfer input action on a visual element and feeds them to the
 * editor control, the search-and-replace and refactoring engines, consistency checks, variable
 * declaration and ST code generation. The settings are a direction, a transfer type, a PLC object
 * name, control flags and three optional status variable names. Load copies them into a
 * FileTransferInputActionControl and Save copies them back. GenerateSTCode hands every setting to
 * a language model provider factory. The consistency checks allow only one FileTransferInputAction
 * among the actions they are given, and the factory reuses that rule to decide compatibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisualElem.ElementInput;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualElem.Input
{
    [TypeGuid("{31D6D51F-18CA-4C58-BC0D-28FFD7335811}")][StorageVersion("3.5.11.0")]
    public class FileTransferInputAction : GenericObject2, IInputAction, IInputAction2, IFindReplace, IInputActionSupportsRefactoring,
        IInputActionSupportsGenericRefactoring, IInputActionHasDeclaration4, IInputActionSupportsConsistencyCheck2, IIntegratedVisuInputAction
    {
        private static readonly String[] _iecTransferDirectionTags = new String[] 
        { 
            "VisuElems.VisuEnumFileTransferDirection.PLC_TO_VISU",
            "VisuElems.VisuEnumFileTransferDirection.VISU_TO_PLC"
        };
        /// <summary>
        /// One provider factory per action instance; GenerateSTCode builds a new provider from it
        /// on each call.
        /// </summary>
        private FileTransferInputActionLanguageModelProviderFactory _languageModelProviderFactory = new FileTransferInputActionLanguageModelProviderFactory();

        /// <summary>
        /// Holds the TransferDirection enum as a plain int so the value serializes as
        /// "TransferDirection"; the public-facing enum property casts to and from it.
        /// </summary>
        [DefaultSerialization("TransferDirection")]
        [DefaultDuplication(DuplicationMethod.Value)]
        [StorageVersion("3.5.11.0")]
        private int _transferDirection { get; set; }

        /// <summary>
        /// Holds the TransferType enum as an int, read and written only through the TransferType
        /// property.
        /// </summary>
        [DefaultSerialization("TransferType")]
        [DefaultDuplication(DuplicationMethod.Value)]
        [StorageVersion("3.5.11.0")]
        private int _transferType { get; set; }

        [DefaultSerialization("PlcObjectName")]
        [DefaultDuplication(DuplicationMethod.Value)]
        [StorageVersion("3.5.11.0")]
        internal string PlcObjectName { get; set; }

        /// <summary>
        /// Has a null storage default, so it may be null when other settings are empty strings.
        /// </summary>
        [DefaultSerialization("ControlFlags")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Value)]
        [StorageVersion("3.5.12.0")]
        internal string ControlFlags { get; set; }
        [DefaultSerialization("TransferActiveVar")]
        [DefaultDuplication(DuplicationMethod.Value)]
        [StorageVersion("3.5.11.0")]
        internal string TransferActiveVar { get; set; }

        [DefaultSerialization("TransferSuccessfulVar")]
        [DefaultDuplication(DuplicationMethod.Value)]
        [StorageVersion("3.5.11.0")]
        internal string TransferSuccessfulVar { get; set; }

        [DefaultSerialization("ErrorCodeVar")]
        [DefaultDuplication(DuplicationMethod.Value)]
        [StorageVersion("3.5.11.0")]
        internal string ErrorCodeVar { get; set; }

        public override string ToString()
        {
            // Fourteen format arguments in label/value pairs. The label before PlcObjectName
            // depends on TransferType: the File label for File, the Streaming label for every
            // other type.
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}, {10}: {11}, {12}: {13}",
                Strings.FileTransferDirection, TransferDirection,
                Strings.FileTransferType, TransferType,
                (TransferType == TransferType.File ? 
                    Strings.FileTransferPlcObjName_File : 
                    Strings.FileTransferPlcObjName_Streaming), PlcObjectName,
                Strings.FileTransferControlFlags_Name, ControlFlags,
                Strings.FileTransferActiveVar, TransferActiveVar,
                Strings.FileTransferSuccessfulVar, TransferSuccessfulVar,
                Strings.FileTransferErrorCodeVar, ErrorCodeVar);
        }

        /// <summary>
        /// Casts the stored int without range checking, so an int that matches no member still
        /// comes back as an undefined TransferDirection value.
        /// </summary>
        internal TransferDirection TransferDirection
        {
            get
            {
                return (TransferDirection)_transferDirection;
            }
            set
            {
                _transferDirection = (int)value;
            }
        }

        /// <summary>
        /// Casts the stored int to TransferType with no validation, in the same way as
        /// TransferDirection.
        /// </summary>
        internal TransferType TransferType
        {
            get
            {
                return (TransferType)_transferType;
            }
            set
            {
                _transferType = (int)value;
            }
        }

        /// <summary>
        /// Convenience overload: resolves the primary project's handle and the element's owning
        /// object GUID, then delegates to the four-argument Load. The elem argument must not be
        /// null because its GUID is read.
        /// </summary>
        public void Load(Control control, IVisualElem elem)
        {
            if (elem == null)
            {
                throw new ArgumentNullException("elem");
            }
            Load(control, APEnvironment.Engine.Projects.PrimaryProject.Handle, elem.OwningObjectGuid, elem);
        }

        public String GenerateSTCode(IInputCodeGenerationData data)
        {
            // Passes all seven settings to the provider factory and returns whatever text the
            // built provider produces.
            return _languageModelProviderFactory.Create(TransferType, TransferDirection, data, PlcObjectName, ControlFlags, TransferActiveVar,
                TransferSuccessfulVar, ErrorCodeVar).Provide();
        }

        /// <summary>
        /// True only when the active profile implements IVisualizationProfile3, its language model
        /// version is at least 2.0, and the general property-support option is on.
        /// GetFbVariablesToDeclare declares nothing unless all three hold.
        /// </summary>
        private static bool PropertySupportActive()
        {
            IVisualizationProfile3 prof = APEnvironment.VisualProfileMgr.ActiveProfile as IVisualizationProfile3;
            return prof != null && prof.ProfileInfo2.LanguageModelVersionInfo.GE(2, 0) && OptionHelper.GeneralPropertySupport;
        }

        /// <summary>
        /// Reverse of the four-argument Load: copies every setting from the editor control back
        /// into this action. Any other control type causes an ArgumentException.
        /// </summary>
        public void Save(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            var cont = control as FileTransferInputActionControl;
            if (cont == null)
            {
                throw new ArgumentException("control");
            }
            TransferDirection = cont.TransferDirection;
            TransferType = cont.TransferType;
            PlcObjectName = cont.PlcObjectName;
            ControlFlags = cont.ControlFlags;
            TransferActiveVar = cont.TransferActiveVar;
            TransferSuccessfulVar = cont.TransferSuccessfulVar;
            ErrorCodeVar = cont.ErrorCodeVar;
        }

        public string LocalizedName
        {
            get { return Strings.FileTransferInput_Name; }
        }

        /// <summary>
        /// Depends only on the profile-version flag GE_V35_11, not on any setting of this action.
        /// </summary>
        public bool RequiresElementInstance
        {
            get { return VisualizationProfileVersions.GE_V35_11; }
        }

        /// <summary>
        /// Intellisense is set up with the project and owning object first, then each stored
        /// setting is pushed into the control.
        /// </summary>
        public void Load(Control control, int nProjectHandle, Guid gdOwningObject, IVisualElem elem)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            FileTransferInputActionControl ctrl = control as FileTransferInputActionControl;
            if (ctrl == null)
            {
                throw new ArgumentException("control");
            }
            ctrl.InitializeIntellisense(nProjectHandle, gdOwningObject);
            ctrl.TransferDirection = TransferDirection;
            ctrl.TransferType = TransferType;
            ctrl.PlcObjectName = PlcObjectName;
            ctrl.ControlFlags = ControlFlags;
            ctrl.TransferActiveVar = TransferActiveVar;
            ctrl.TransferSuccessfulVar = TransferSuccessfulVar;
            ctrl.ErrorCodeVar = ErrorCodeVar;
        }

        /// <summary>
        /// Exposes every text setting to find/replace. The second PositionIds entry identifies the
        /// setting: 0 PlcObjectName, 1 TransferActiveVar, 2 TransferSuccessfulVar, 3 ErrorCodeVar,
        /// 4 ControlFlags. The offsets start at zero.
        /// </summary>
        public SearchableTextBlock[] GetSearchableTextBlocks()
        {
            var ret = new List<SearchableTextBlock>();
            ret.Add(new SearchableTextBlock() { 
                Text = PlcObjectName,
                PositionIds = new long[]{ -1L, 0 },
                PositionOffsets = new Int32[2]
            });
            ret.Add(new SearchableTextBlock()
            {
                Text = TransferActiveVar,
                PositionIds = new long[] { -1L, 1 },
                PositionOffsets = new Int32[2]
            });
            ret.Add(new SearchableTextBlock()
            {
                Text = TransferSuccessfulVar,
                PositionIds = new long[] { -1L, 2 },
                PositionOffsets = new Int32[2]
            });
            ret.Add(new SearchableTextBlock()
            {
                Text = TransferSuccessfulVar,
                PositionIds = new long[] { -1L, 2 },
                PositionOffsets = new Int32[2]
            });
            ret.Add(new SearchableTextBlock()
            {
                Text = ErrorCodeVar,
                PositionIds = new long[] { -1L, 3 },
                PositionOffsets = new Int32[2]
            });
            ret.Add(new SearchableTextBlock()
            {
                Text = ControlFlags,
                PositionIds = new long[] { -1L, 4 },
                PositionOffsets = new Int32[2]
            });
            return ret.ToArray();
        }

        /// <summary>
        /// Splits the encoded position into an id part and a character offset. The low six bits of
        /// the id select which setting to edit. Ids that match no case leave the action unchanged.
        /// </summary>
        public void Replace(long nPosition, int nLength, String stReplacement)
        {
            long pos;
            short offs;
            PositionHelper.SplitPosition(nPosition, out pos, out offs);
            switch ((PositionId)(pos & 0x3F))
            {
                case PositionId.PlcObjectName:
                    PlcObjectName = DoReplace(offs, nLength, stReplacement, PlcObjectName);
                    break;
                case PositionId.TransferActiveVar:
                    TransferActiveVar = DoReplace(offs, nLength, stReplacement, TransferActiveVar);
                    break;
                case PositionId.TransferSuccesfulVar:
                    TransferSuccessfulVar = DoReplace(offs, nLength, stReplacement, TransferSuccessfulVar);
                    break;
                case PositionId.ErrorCodeVar:
                    ErrorCodeVar = DoReplace(offs, nLength, stReplacement, ErrorCodeVar);
                    break;
                case PositionId.ControlFlags:
                    ControlFlags = DoReplace(offs, nLength, stReplacement, ControlFlags);
                    break;
            }
        }

        /// <summary>
        /// Example: target "abcdef", offset 2, length 3, replacement "X": Remove gives "abf",
        /// Insert gives "abXf". stTarget must be non-null, and offset plus length must stay within
        /// it, or the string methods throw.
        /// </summary>
        private static string DoReplace(short nPositionOffset, int nLength, string stReplacement, string stTarget)
        {
            stTarget = stTarget.Remove(nPositionOffset, nLength);
            stTarget = stTarget.Insert(nPositionOffset, stReplacement);
            return stTarget;
        }

        /// <summary>
        /// Chooses the setting from the low six bits of the node's position and lets
        /// Utilities.Replace rewrite it. The result is the flag reported by that call, or false
        /// when the position matches no setting.
        /// </summary>
        public bool Rename(IRefactoringRenameOperation renameOperation, ICrossReferenceNode node)
        {
            bool isNewTextString = false;
            switch ((PositionId)(node.Position & 0x3F))
            {
                case PositionId.PlcObjectName:
                    PlcObjectName = Utilities.Replace(PlcObjectName, renameOperation, node, out isNewTextString);
                    break;
                case PositionId.TransferActiveVar:
                    TransferActiveVar = Utilities.Replace(TransferActiveVar, renameOperation, node, out isNewTextString);
                    break;
                case PositionId.TransferSuccesfulVar:
                    TransferSuccessfulVar = Utilities.Replace(TransferSuccessfulVar, renameOperation, node, out isNewTextString);
                    break;
                case PositionId.ErrorCodeVar:
                    ErrorCodeVar = Utilities.Replace(ErrorCodeVar, renameOperation, node, out isNewTextString);
                    break;
                case PositionId.ControlFlags:
                    ControlFlags = Utilities.Replace(ControlFlags, renameOperation, node, out isNewTextString);
                    break;
            }
            return isNewTextString;
        }

        /// <summary>
        /// Reacts only to remove-variable operations. The referenced setting is cleared to an empty
        /// string and true is returned. Any other operation, or an unmatched position, returns
        /// false and leaves everything untouched.
        /// </summary>
        public bool Refactor(IRefactoringHelper3 refactoringHelper3, RefactoringExecutionPerformerEventArgs refactoringEvent,
            ICrossRefCollection crossReferences, Guid objectGuid, ICrossReferenceNode node)
        {
            if (crossReferences[node] is IRefactoringRemoveVariableOperation)
            {
                switch ((PositionId)(node.Position & 0x3F))
                {
                    case PositionId.PlcObjectName:
                        PlcObjectName = string.Empty;
                        return true;
                    case PositionId.TransferActiveVar:
                        TransferActiveVar = string.Empty;
                        return true;
                    case PositionId.TransferSuccesfulVar:
                        TransferSuccessfulVar = string.Empty;
                        return true;
                    case PositionId.ErrorCodeVar:
                        ErrorCodeVar = string.Empty;
                        return true;
                    case PositionId.ControlFlags:
                        ControlFlags = string.Empty;
                        return true;
                }
            }
            return false;
        }

        public IInputActionConsistencyCheckResult CheckConsistency(IInputEvent inputEvent, int iActionNr, long lPosition, bool bIntegratedVisualization)
        {
            IInputActionConsistencyCheckResult other;
            // The duplicate-action check runs first, so a second file transfer action in the same
            // event is reported before a missing object name.
            if ((other = CheckConsistencyWithOtherActions(inputEvent.Actions, iActionNr, lPosition)) != null)
            {
                return other;
            }
            // Whitespace-only names count as missing. The message names the object as a file or a
            // stream according to TransferType.
            if (string.IsNullOrWhiteSpace(PlcObjectName))
            {
                string msg = string.Format(Strings.FileTransferPlcObjectNotConfigured_Error, 
                    TransferType == TransferType.File ? 
                        Strings.FileTransferPlcObjName_File : 
                        Strings.FileTransferPlcObjName_Streaming);
                return new InputActionConsistencyCheckResult(msg, Severity.Error, lPosition, iActionNr, false);
            }
            return null;
        }

        /// <summary>
        /// Returns the first conflict found across the events, in enumeration order, or null when
        /// the events are null or none conflicts.
        /// </summary>
        public IInputActionConsistencyCheckResult CheckConsistencyWithOtherEvents(IEnumerable<IInputEvent> otherInputEvents, int iActionNr, long lPosition)
        {
            if (otherInputEvents == null)
            {
                return null;
            }
            foreach (var inpEvent in otherInputEvents)
            {
                IInputActionConsistencyCheckResult other;
                if ((other = CheckConsistencyWithOtherActions(inpEvent.Actions, iActionNr, lPosition)) != null)
                {
                    return other;
                }
            }
            return null;
        }

        /// <summary>
        /// Reports an error as soon as any FileTransferInputAction other than this exact instance
        /// appears, compared by reference. Other action types are ignored, and null otherActions
        /// causes an exception in OfType.
        /// </summary>
        internal IInputActionConsistencyCheckResult CheckConsistencyWithOtherActions(IEnumerable<IInputAction> otherActions, int iActionNr, long lPosition)
        {
            foreach (var otherFile in otherActions.OfType<FileTransferInputAction>())
            {
                if (otherFile != this)
                {
                    return new InputActionConsistencyCheckResult(Strings.FileTransferMoreThanOneConfigured_Error, Severity.Error, lPosition, iActionNr, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty array when property support is off or nothing applies.
        /// Example: File type on a GE_V35_12 profile, a string-literal PlcObjectName and only
        /// TransferActiveVar set gives three entries.
        /// </summary>
        public IVariableToDeclare[] GetFbVariablesToDeclare(int nProjectHandle, Guid gdOwningObject, IVisualElem optionalElem)
        {
            if (PropertySupportActive())
            {
                var res = new List<IVariableToDeclare>();
                // The File-only entries are added only on profiles where GE_V35_12 is true. A
                // second entry is added when PlcObjectName is a string literal.
                if (VisualizationProfileVersions.GE_V35_12 && TransferType == TransferType.File)
                {
                    res.Add(new InputVariableToDeclare("__LAZY"));
                    if (FileTransferInputActionUtilities.IsStringLiteral(PlcObjectName))
                    {
                        res.Add(new InputVariableToDeclare("__LAZY"));
                    }
                }
                // Each status variable adds one entry only when its name is non-empty.
                if (!string.IsNullOrEmpty(TransferActiveVar))
                {
                    res.Add(new InputVariableToDeclare("__LAZY"));
                }
                if (!string.IsNullOrEmpty(TransferSuccessfulVar))
                {
                    res.Add(new InputVariableToDeclare("__LAZY"));
                }
                if (!string.IsNullOrEmpty(ErrorCodeVar))
                {
                    res.Add(new InputVariableToDeclare("__LAZY"));
                }
                if (res.Any())
                {
                    return res.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// Availability is always RequireVisuGeneratedCode, and the integrated-visu members below
        /// do no work of their own.
        /// </summary>
        public IIntegratedVisuInputActionAvailability Available
        {
            get { return IIntegratedVisuInputActionAvailability.RequireVisuGeneratedCode; }
        }

        public string Message
        {
            get { return string.Empty; }
        }

        public void Initialize(IVisualElem visualElem, IVariablePreprocessor variablePreprocessor, Guid guidApplication)
        {
        }

        /// <summary>
        /// Always returns an empty array, never null.
        /// </summary>
        public IInputVariable[] GetVariables(IVisualElem visualElem, IVariablePreprocessor variablePreprocessor, Guid guidApplication)
        {
            return new IInputVariable[0];
        }

        public bool FinalCheckHasErrors(IInputVariable[] variables, IVariablePreprocessor variablePreprocessor)
        {
            return false;
        }

        public void Execute(IIntegratedVisuInputActionExecuteArguments arguments, IInputVariable[] variables,
            IVariablePreprocessor variablePreprocessor, IIntegratedVisuOnlineManager onlineManager)
        {
        }
    }
}
