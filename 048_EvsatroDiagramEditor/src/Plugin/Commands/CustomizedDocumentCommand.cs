/*
 * Replaces the host's project-documentation command. The replacement creates the host's own
 * document-project dialog and print document through reflection and lets subscribers see the
 * chosen objects before printing. It also shows a print dialog limited to whole-document output.
 * ExecuteBatch takes no arguments and needs an interactive frame. The static IsDocumentCommand
 * flag is set while the interactive part runs, so other code can tell that a documentation print
 * is under way. OrderObjectsBeforePrint handlers are given the same list that is later turned into
 * the array of objects to print.
 */
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Printing;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// Replaces CoDeSys's DocumentCommand to add some customization
    /// </summary>
    [TypeGuid("{72c62a53-dda8-41b0-8026-4d18f10f6c18}")]
    public class CustomizedDocumentCommand : BaseOveriddenCommand
    {
        /// <summary>GUID of the original command to override</summary>
        private static readonly Guid OriginalDocumentCommandGuid = new Guid("{06af8574-32ba-4ef2-a9fa-da024e0a9311}");

        /// <summary>
        /// Set just before the dialog opens and cleared at the end of ExecuteBatch, whether or not
        /// the user confirmed the dialogs.
        /// </summary>
        private static bool _isDocumentCommand;

        public static bool IsDocumentCommand => _isDocumentCommand;

        /// <summary>
        /// Raised only after both dialogs are confirmed and before the print document is built.
        /// </summary>
        public static event EventHandler<PrintOrderEventArgs> OrderObjectsBeforePrint;

        public override Guid OriginalCommandGuid => OriginalDocumentCommandGuid;

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }
            // Any argument is rejected, because all input comes from the dialogs.
            if (arguments.Length != 0)
            {
                throw new BatchTooManyArgumentsException(originalCommand.BatchCommand, arguments.Length, 0);
            }
            IEngine engine = SystemInstances.Engine;
            // Without a main frame no dialog can be shown, so the batch call fails as
            // non-interactive.
            if (engine.Frame == null)
            {
                throw new BatchInteractiveException(originalCommand.BatchCommand);
            }
            _isDocumentCommand = true;
            // The dialog and print document types are looked up by full name in the assembly that
            // defines the original command.
            Assembly assembly = originalCommand.GetType().Assembly;

            Form form = (assembly.GetType("_3S.CoDeSys.PrintEngine.DocumentProjectDialog").GetConstructor(Type.EmptyTypes).Invoke(new object[0]) as Form);
            if (form.ShowDialog(SystemInstances.FrameForm) == DialogResult.OK)
            {
                var printDialog = new PrintDialog
                {
                    AllowPrintToFile = true,
                    AllowSelection = false,
                    AllowSomePages = false
                };
                if (printDialog.ShowDialog(SystemInstances.FrameForm) == DialogResult.OK)
                {
                    IProgressCallback progressCallback = engine.StartLengthyOperation();
                    try
                    {
                        // SelectedObjects, TitlePage and Toc are read by reflection from the
                        // dialog after it closed with OK.
                        List<Guid> selectedObjects = new List<Guid>((Guid[])form.GetType().GetProperty("SelectedObjects").GetValue(form, null));
                        bool titlePage = (bool)form.GetType().GetProperty("TitlePage").GetValue(form, null);
                        bool tOC = (bool)form.GetType().GetProperty("Toc").GetValue(form, null);

                        OrderObjectsBeforePrint?.Invoke(this, new PrintOrderEventArgs(selectedObjects));

                        // The constructor arguments are positional and must match the print
                        // document's constructor, or CreateInstance throws, which is caught below.
                        PrintDocument printDocument = Activator.CreateInstance(assembly.GetType("_3S.CoDeSys.PrintEngine.DocumentProjectPrintDocument"), new object[]
                        {
                            selectedObjects.ToArray(),
                            titlePage,
                            tOC,
                            PrintType.DocumentProject,
                            progressCallback,
                            false
                        }) as PrintDocument;
                        printDocument.Print();
                        printDocument.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // Printing errors are shown to the user instead of propagating, and the
                        // finally block still ends the lengthy operation.
                        VeltebexMessageBox.ShowError(ex.Message);
                    }
                    finally
                    {
                        progressCallback?.Finish();
                    }
                }
            }
            _isDocumentCommand = false;
        }
    }
}
