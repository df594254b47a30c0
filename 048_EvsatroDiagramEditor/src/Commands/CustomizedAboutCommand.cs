/*
 * Replaces the standard About command with one that shows the application's own AboutForm modally.
 * Every other member keeps the original's behaviour through the base class.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.Forms;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{5d2dce82-d009-4e9e-9680-c8e422cbf2bc}")]
    public class CustomizedAboutCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalAboutCommandGuid =
            new Guid("{ec181567-c559-445f-b629-77e6752d12da}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalAboutCommandGuid; }
        }

        /// <summary>
        /// Ignores both the arguments and the original command, and the form is disposed once its
        /// dialog closes.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            using (var aboutForm = new AboutForm())
            {
                aboutForm.ShowDialog();
            }
        }
    }
}
