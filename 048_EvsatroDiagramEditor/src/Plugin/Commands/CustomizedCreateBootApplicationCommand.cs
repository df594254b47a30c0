/*
 * Wraps the platform Create Boot Application command. It is enabled only when the original command
 * is enabled and the CPU is compatible with the license. While it runs, the static
 * IsCreatingBootApp flag is true, so other code can tell a boot-application run from other work.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Exceptions;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// "Create Boot Application" customized command, overrides Online -> Create Boot Application
    /// </summary>
    [TypeGuid("{95fda3b6-7796-45b6-87ba-340dd37818a3}")]
    public class CustomizedCreateBootApplicationCommand : BaseOveriddenCommand
    {
        #region Attributes

        private static readonly Guid OriginalCreateBootCommandGuid = new Guid("{cf46872e-7cf6-484e-acee-f8b9da763449}");
        private static bool _isCreatingBootApp;

        #endregion

        #region Properties

        #region IsCreatingBootApp

        /// <summary>
        /// Check for creating boot app
        /// </summary>
        public static bool IsCreatingBootApp
        {
            get { return _isCreatingBootApp; }
        }

        #endregion

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return OriginalCreateBootCommandGuid; }
        }

        #endregion

        #endregion

        #region Methods

		public override bool GetEnabled(ICommand originalCommand)
		{
            return originalCommand.Enabled && CoDeSysDeviceHelper.IsCpuCompatibleToLicense();
		}

		/// <summary>
		/// Clears compilation messages before the run. A StopCompilationException ends the run
		/// quietly, and the finally block resets the flag whether the run succeeds, stops or
		/// throws.
		/// </summary>
		public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            try
            {
                _isCreatingBootApp = true;

                SystemInstances.MessageStorage.ClearMessages(ProjectConstraintsVerifier.CompilationMessages);

                originalCommand.ExecuteBatch(arguments);
            }
            catch (StopCompilationException) 
            { 
            }
            finally
            {
                _isCreatingBootApp = false;
            }
        }

		#endregion
	}
}
