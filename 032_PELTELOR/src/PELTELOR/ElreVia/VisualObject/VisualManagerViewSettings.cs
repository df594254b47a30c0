/*
 * Holds a visualisation manager's client and dialog settings as private fields, each tagged with
 * the name it is stored under. Properties read and write the fields directly. Setters do no
 * checking, so whatever a caller passes, including null strings and zero or negative sizes, is
 * stored and read back unchanged. Field initializers give a new object its starting values, and
 * the two dialog-function GUIDs are the only members without a setter.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The stored settings of a visualisation manager (its "ViewSettings"): each setting keeps the value last set;
    /// the user management's show-dialog functions get their GUIDs once, when the settings are made.
    /// </summary>
    [StorageVersion("3.3.0.0")]
    public partial class VisualManagerViewSettings : GenericObject2, IVisualManagerViewSettings14
    {
        /// <summary>
        /// Starts empty rather than null, as do the dialog-name and position strings below, so a
        /// new object returns "" from them.
        /// </summary>
        [DefaultSerialization("StartVisu"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stStartVisu = string.Empty;

        /// <summary>
        /// A new object starts at 1024 by 768. Size is a value type, so ClientSize returns a copy,
        /// and the size changes only when the whole property is set.
        /// </summary>
        [DefaultSerialization("ClientSize"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private Size _clientSize = new Size(1024, 768);

        /// <summary>
        /// Starts at SameAsControl; the other enum field, GlobalOpenNumpadKeypadType, starts at
        /// None.
        /// </summary>
        [DefaultSerialization("ClientSizeMode"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private VisualClientSizeMode _clientSizeMode = VisualClientSizeMode.SameAsControl;

        [DefaultSerialization("BestFit"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bBestFit;

        /// <summary>
        /// Starts at 50000, and MemoryBufferSize at 400000. Nothing here relates the two or bounds
        /// either one.
        /// </summary>
        [DefaultSerialization("PaintBufferSize"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private int _nPaintBufferSize = 50000;

        [DefaultSerialization("MemoryBufferSize"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private int _nMemoryBufferSize = 400000;

        [DefaultSerialization("UseCurrentVisuGlobally"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bUseCurrentVisuGlobally;

        /// <summary>
        /// Has no initializer, so unlike the other strings it is null on a new object until
        /// VisualizationStyle is set.
        /// </summary>
        [DefaultSerialization("VisualizationStyle"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stVisualizationStyle;

        /// <summary>
        /// Starts at 0, the int default, because nothing assigns it before a setter runs.
        /// </summary>
        [DefaultSerialization("MaxNumOfClients"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private int _nMaxNumOfClients;

        /// <summary>
        /// The dialog fields hold names as text, and nothing here checks that a name refers to an
        /// existing dialog.
        /// </summary>
        [DefaultSerialization("InputWithLimitsDialog"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stInputWithLimitsDialog = string.Empty;

        [DefaultSerialization("KeypadDialog"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stKeypadDialog = string.Empty;

        [DefaultSerialization("NumpadDialog"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stNumpadDialog = string.Empty;

        [DefaultSerialization("TouchHandlingActive"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bTouchHandlingActive;

        [DefaultSerialization("SemiTransparentDrawingActive"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bSemiTransparentDrawingActive;

        [DefaultSerialization("LoginDialog"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stLoginDialog = string.Empty;

        [DefaultSerialization("ChangePasswordDialog"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stChangePasswordDialog = string.Empty;

        [DefaultSerialization("ChangeConfigDialog"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stChangeConfigDialog = string.Empty;

        /// <summary>
        /// Guid.NewGuid runs for every new instance, so two settings objects made separately never
        /// share these GUIDs, even when they name the same dialogs.
        /// </summary>
        [DefaultSerialization("GuidShowChangePasswordDialogFunction"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private Guid _guidShowChangePasswordDialogFunction = Guid.NewGuid();

        [DefaultSerialization("GuidShowChangeConfigDialogFunction"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private Guid _guidShowChangeConfigDialogFunction = Guid.NewGuid();

        /// <summary>
        /// This and the other bool fields without an initializer start false.
        /// </summary>
        [DefaultSerialization("PaintDeactiveElementsGrayedOut"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bPaintDeactiveElementsGrayedOut;

        [DefaultSerialization("GlobalOpenNumpadKeypadType"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private GlobalOpenNumpadKeypadType _globalOpenNumpadKeypadType = GlobalOpenNumpadKeypadType.None;

        /// <summary>
        /// Positions are kept as strings, not numbers, so any text is accepted and stored as given.
        /// </summary>
        [DefaultSerialization("PositionX"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stPositionX = string.Empty;

        [DefaultSerialization("PositionY"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stPositionY = string.Empty;

        [DefaultSerialization("InternalVisualization"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bInternalVisualization;

        [DefaultSerialization("UseStandardKeyboardHandling"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bUseStandardKeyboardHandling;

        public string StartVisu
        {
            get { return _stStartVisu; }
            set { _stStartVisu = value; }
        }

        /// <summary>
        /// Because the getter returns a copy, code such as settings.ClientSize.Width = 800 does not
        /// compile; assign a whole new Size instead.
        /// </summary>
        public Size ClientSize
        {
            get { return _clientSize; }
            set { _clientSize = value; }
        }

        public VisualClientSizeMode ClientSizeMode
        {
            get { return _clientSizeMode; }
            set { _clientSizeMode = value; }
        }

        public bool BestFit
        {
            get { return _bBestFit; }
            set { _bBestFit = value; }
        }

        /// <summary>
        /// Accepts any int, so a value of 0 or below is stored unchanged.
        /// </summary>
        public int PaintBufferSize
        {
            get { return _nPaintBufferSize; }
            set { _nPaintBufferSize = value; }
        }

        public int MemoryBufferSize
        {
            get { return _nMemoryBufferSize; }
            set { _nMemoryBufferSize = value; }
        }

        public bool UseCurrentVisuGlobally
        {
            get { return _bUseCurrentVisuGlobally; }
            set { _bUseCurrentVisuGlobally = value; }
        }

        /// <summary>
        /// May return null on a new object, because its field has no initializer.
        /// </summary>
        public string VisualizationStyle
        {
            get { return _stVisualizationStyle; }
            set { _stVisualizationStyle = value; }
        }

        public int MaxNumOfClients
        {
            get { return _nMaxNumOfClients; }
            set { _nMaxNumOfClients = value; }
        }

        public string InputWithLimitsDialog
        {
            get { return _stInputWithLimitsDialog; }
            set { _stInputWithLimitsDialog = value; }
        }

        public string KeypadDialog
        {
            get { return _stKeypadDialog; }
            set { _stKeypadDialog = value; }
        }

        public string NumpadDialog
        {
            get { return _stNumpadDialog; }
            set { _stNumpadDialog = value; }
        }

        public bool TouchHandlingActive
        {
            get { return _bTouchHandlingActive; }
            set { _bTouchHandlingActive = value; }
        }

        public bool SemiTransparentDrawingActive
        {
            get { return _bSemiTransparentDrawingActive; }
            set { _bSemiTransparentDrawingActive = value; }
        }

        public string LoginDialog
        {
            get { return _stLoginDialog; }
            set { _stLoginDialog = value; }
        }

        public string ChangePasswordDialog
        {
            get { return _stChangePasswordDialog; }
            set { _stChangePasswordDialog = value; }
        }

        public string ChangeConfigDialog
        {
            get { return _stChangeConfigDialog; }
            set { _stChangeConfigDialog = value; }
        }

        /// <summary>The generated function that opens the change-password dialog set here.</summary>
        public Guid GuidShowChangePasswordDialogFunction
        {
            // There is no setter, so code here cannot change this GUID after the field initializer
            // has run.
            get { return _guidShowChangePasswordDialogFunction; }
        }

        /// <summary>The generated function that opens the user management dialog set here.</summary>
        public Guid GuidShowChangeConfigDialogFunction
        {
            get { return _guidShowChangeConfigDialogFunction; }
        }

        public bool PaintDeactiveElementsGrayedOut
        {
            get { return _bPaintDeactiveElementsGrayedOut; }
            set { _bPaintDeactiveElementsGrayedOut = value; }
        }

        /// <summary>
        /// The property has the same name as its enum type, which C# permits; the getter and setter
        /// use the field directly.
        /// </summary>
        public GlobalOpenNumpadKeypadType GlobalOpenNumpadKeypadType
        {
            get { return _globalOpenNumpadKeypadType; }
            set { _globalOpenNumpadKeypadType = value; }
        }

        /// <summary>
        /// Both position setters store the text unchanged; a new object starts with empty text, not
        /// null.
        /// </summary>
        public string PositionX
        {
            get { return _stPositionX; }
            set { _stPositionX = value; }
        }

        public string PositionY
        {
            get { return _stPositionY; }
            set { _stPositionY = value; }
        }

        /// <summary>Whether the visualisations run inside the programming system (integrated), not on a client.</summary>
        public bool InternalVisualization
        {
            get { return _bInternalVisualization; }
            set { _bInternalVisualization = value; }
        }

        /// <summary>Whether the clients handle the standard keys (tab, arrows, enter) themselves.</summary>
        public bool UseStandardKeyboardHandling
        {
            get { return _bUseStandardKeyboardHandling; }
            set { _bUseStandardKeyboardHandling = value; }
        }
    }
}
