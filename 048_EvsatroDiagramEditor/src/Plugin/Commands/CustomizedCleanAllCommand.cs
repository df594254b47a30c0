/*
 * Runs the platform Clean All command between two forced garbage collections. Any exception from
 * the original command is caught and discarded, so callers never learn that cleaning failed; the
 * second collection runs in either case.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using CodeBase.Guids;
using Key;
using Outils;
using System;
using Evsatro.DiagramEditor.Plugin.Forms;
using Evsatro.DiagramEditor.Plugin.Plantboard.Export;
using Evsatro.DiagramEditor.Plugin.Utilities;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    /// <summary>
    /// "Clean All" customized command
    /// </summary>
    [TypeGuid("{ca6260cb-223a-46b6-9b81-e2dc3b2edc26}")]
	public class CustomizedCleanAllCommand : BaseOveriddenCommand
	{
        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
        	get { return CommandGuids.CleanAllCommandGuid; }
        }

        #endregion

        #endregion

        #region Methods

		#region ExecuteBatch

		public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
		{
            GC.Collect();

            try
            {                
                // Arguments are passed to the original command unchanged.
                originalCommand.ExecuteBatch(arguments);
            }
            catch (Exception)
            {
            }
            finally
            {
                GC.Collect();
            }
        }

        #endregion

        #endregion
    }
}
