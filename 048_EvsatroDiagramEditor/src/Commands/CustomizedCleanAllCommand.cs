/*
 * Wraps the standard clean-all command with a forced garbage collection before and after it runs.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{ca6260cb-223a-46b6-9b81-e2dc3b2edc26}")]
    public class CustomizedCleanAllCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid
        {
            get { return CommandGuids.CleanAllCommandGuid; }
        }

        /// <summary>
        /// The finally block collects again even when the clean fails. Any exception from the
        /// original command is caught and discarded, so the caller sees no failure.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            GC.Collect();
            try
            {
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
    }
}
