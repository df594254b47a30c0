/*
 * Runs the "add nexto-module" batch command, which takes exactly three arguments (project path,
 * target and name) and passes them to NextoDeviceTool.CreateAndAddNextoModule. It has no tooltip,
 * no icons and no interactive argument creation, since CreateBatchArguments returns null. It is
 * shown only outside context menus and is enabled while a primary project exists. A
 * NextoDeviceToolException is rethrown as a BatchExecutionException with the same message.
 */
using System;
using System.Drawing;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

using CodeBase.Guids;

using Evsatro.Devices;
using Evsatro.DiagramEditor.Commands.Create;

namespace Evsatro.DiagramEditor.Commands.Create
{
    [TypeGuid("{9953E9E1-A072-449C-B000-8216E9472016}")]
    internal class AddNextoModuleCommand : IStandardCommand
    {

        public string[] BatchCommand { get; } = { "add", "nexto-module" };

        public string Name
        {
            get { return "Add Nexto module"; }
        }

        public string Description
        {
            // Reuses the Name text, so both read the same.
            get { return this.Name; }
        }

        public Guid Category
        {
            get { return CommandCategoryGuids.DeviceCommandCategoryGuid; }
        }

        public string ToolTipText
        {
            get { return null; }
        }

        public Icon SmallIcon
        {
            get { return null; }
        }

        public Icon LargeIcon
        {
            // Mirrors SmallIcon, so it is also null.
            get { return SmallIcon; }
        }

        public bool Enabled
        {
            get { return Evsatro.DiagramEditor.AP.PrimaryProject != null; }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        public void AddedToUI()
        {

        }

        public void RemovedFromUI()
        {

        }

        public string[] CreateBatchArguments()
        {
            return null;
        }

        public void ExecuteBatch(string[] arguments)
        {
            // Rejects a null array before the length checks read Length.
            NetExtensions.Contracts.RequireArgNotNull(arguments, "arguments");

            // For example, two arguments raise too-few with count 2 and expected 3, and four raise
            // too-many with count 4.
            if (arguments.Length < 3)
                throw new BatchTooFewArgumentsException(this.BatchCommand, arguments.Length, 3);
            if (arguments.Length > 3)
                throw new BatchTooManyArgumentsException(this.BatchCommand, arguments.Length, 3);

            string projectPath = arguments[0];
            string target = arguments[1];
            string name = arguments[2];

            try
            {
                Evsatro.Devices.NextoDeviceTool.CreateAndAddNextoModule(projectPath, target, name);
            }
            catch (NextoDeviceToolException ex)
            {
                throw new BatchExecutionException(this.BatchCommand, ex.Message);
            }
        }
    }
}
