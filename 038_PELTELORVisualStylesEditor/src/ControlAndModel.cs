/*
 * Pairs a loaded or new style model with the style editing control that shows it. It exposes what
 * the main window needs: the control, the model's state and path, the standard commands,
 * validation and saving. Instances come only from LoadFromFile or CreateNew, since the constructor
 * is private, and both build the model first and hand it to the control. The model's
 * ModifiedChanged is passed on as this object's own event, so listeners see the pair as the
 * sender.
 */
using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.VisualStyles.Editor;

namespace PELTELOR.VisualStylesEditor
{
    /// <summary>
    /// The open style: its model and the style control (created by its TypeGuid) that edits it.
    /// </summary>
    internal class ControlAndModel
    {
        internal static readonly Guid StyleControlTypeGuid = new Guid("{E5A4A9F3-449E-41d6-BC76-7766FE97E319}");

        private readonly IStyleContentControl2 _control;
        private readonly StyleModel _model;

        private ControlAndModel(StyleModel model, bool bFocusGeneral)
        {
            _model = model;
            // The component registered under StyleControlTypeGuid must implement
            // IStyleContentControl2, or the cast throws.
            _control = (IStyleContentControl2)ComponentManager.Singleton.CreateInstance(StyleControlTypeGuid);
            _control.SetInitiallyFocusedPage(bFocusGeneral ? StyleContentPageFocus.General : StyleContentPageFocus.None);
            _control.SetModel(model);
            // The ?. lets the model report changes while nobody is subscribed.
            _model.ModifiedChanged += (s, e) => ModifiedChanged?.Invoke(this, e);
        }

        /// <summary>A style of the repository opens read only.</summary>
        internal static ControlAndModel LoadFromFile(string stFilePath, bool bReadOnly, bool bFocusGeneral)
        {
            return new ControlAndModel(StyleModel.Load(stFilePath, bReadOnly), bFocusGeneral);
        }

        internal static ControlAndModel CreateNew(string stFilePath, string stOptionalVisuProfile, string stOptionalBaseStyle)
        {
            // A new style always opens with the General page focused.
            return new ControlAndModel(StyleModel.CreateNew(stFilePath, stOptionalVisuProfile, stOptionalBaseStyle), true);
        }

        internal event EventHandler ModifiedChanged;

        internal Control Control => _control.Control;

        internal bool Modified => _model.Modified;

        internal bool Readonly => _model.ReadOnly;

        internal string Path => _model.OptionalFilePath;

        internal bool CanExecuteStandardCommand(Guid commandGuid) => _control.CanExecuteStandardCommand(commandGuid);

        internal void ExecuteStandardCommand(Guid commandGuid) => _control.ExecuteStandardCommand(commandGuid);

        internal string Validate() => _model.Validate();

        /// <summary>
        /// Writes to the model's current path.
        /// </summary>
        internal bool Save() => SaveAs(Path);

        /// <summary>False when the file could not be written; the message service tells why.</summary>
        internal bool SaveAs(string stFilePath)
        {
            // Only file, access and XML errors are reported and turned into false; any other
            // exception leaves the method.
            try
            {
                // a value still in an edit box is taken over before writing
                Control.FindForm()?.Validate();
                _model.Save(stFilePath);
                return true;
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                SystemInstances.MessageService.Error(ex.Message, "VisualStylesEditor_Save_Error");
                return false;
            }
        }
    }
}
