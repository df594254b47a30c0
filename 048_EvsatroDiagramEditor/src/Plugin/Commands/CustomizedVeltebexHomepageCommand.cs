using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.PInvoke;
using CodeBase.Guids;
using System;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// "Custom Homepage" command: Execute command that does shell the configured website on the system default browser
    /// </summary>
    [TypeGuid("{56447d75-b4de-401b-ba4d-58b6378e5092}")]
    public class CustomizedVeltebexHomepageCommand : BaseOveriddenCommand
    {
        #region Attributes

        private static readonly Guid Original3SHomepageCommandGuid = new Guid("{96897abe-7708-40af-b691-002366d5cacf}");

        #endregion

        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return Original3SHomepageCommandGuid; }
        }

        #endregion

        #endregion

        #region Methods

        #region GetName

        /// <summary>
        /// Set the name of the command
        /// </summary>
        /// <param name="originalCommand">_3S original command</param>
        public override string GetName(ICommand originalCommand)
        {
            return AP.Deps.OemFeatures.NameMenuHomepage;
        }

        #endregion

        #region ExecuteBatch

        /// <summary>
        /// Executes command
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Opens the configured start page with the shell's default handler, for example the
            // default browser.
            Shell32.ShellExecute(IntPtr.Zero, null, AP.Deps.OemFeatures.StartPageLink, null, null, 0);            
        }

        #endregion

        #endregion
    }
}
