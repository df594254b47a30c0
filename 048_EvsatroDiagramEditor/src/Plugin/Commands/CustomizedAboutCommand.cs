using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System;
using Key;
using Evsatro.Devices.Configurations;
using Evsatro.Forms;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    /// <summary>
    /// "Customized About" command: bind old About Command plus new AboutForm
    /// </summary>
    [TypeGuid("{5d2dce82-d009-4e9e-9680-c8e422cbf2bc}")]
    public class CustomizedAboutCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// Identifies the platform command this class overrides.
        /// </summary>
        private static readonly Guid OriginalAboutCommandGuid = new Guid("{ec181567-c559-445f-b629-77e6752d12da}");
        #region Properties

        public override Guid OriginalCommandGuid
        {
            get { return OriginalAboutCommandGuid; }            
        }

        #endregion

        #region Methods

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // The original command is never invoked; the custom form fully replaces it and is
            // disposed after the modal dialog closes.
            using (var aboutForm = new AboutForm())
            {
                if (MasterToolOEMCustomization.ProjectCreatedInVersion == null)
                {
                    MasterToolOEMCustomization.ProjectCreatedInVersion = new SoftwareVersion(new Version(0, 0, 0, 0));
                }

                aboutForm.ProjectCreatedInVersion = MasterToolOEMCustomization.ProjectCreatedInVersion;
                aboutForm.ShowDialog();
            }
        }

        #endregion
    }
}
