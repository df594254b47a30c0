using System;
using System.Drawing;
using System.Linq;
using System.Xml;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase;
using Evsatro.Devices.DeviceData;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Create
{
    [TypeGuid("{30D37A32-3641-4763-8A45-A08A2CBE3377}")]
    public class CreateProjectRemotelyCommand : IStandardCommand
    {
        private CreateProject.CreateProject createProject = new CreateProject.CreateProject();

        public const string ForceLegacyMethodSwitch = "--ForceLegacyMethod";
        #region CommandImplementation
        /// <summary>
        /// Gets Category.
        /// </summary>
        public Guid Category
        {
            get
            {
                return CodeBase.Guids.CommandCategoryGuids.ProjectMenuCategoryGuid;
            }
        }

        /// <summary>
        /// Gets Name of command.
        /// </summary>
        public string Name
        {
            get
            {
                return "Create Project Remotely";
            }
        }

        /// <summary>
        /// Gets Description.
        /// </summary>
        public string Description
        {
            get
            {
                return "Create Project Remotely";
            }
        }

        /// <summary>
        /// Gets TooltipText.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets batchCommand.
        /// </summary>
        public string[] BatchCommand
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets SmallIcon.
        /// </summary>
        public Icon SmallIcon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets LargeIcon.
        /// </summary>
        public Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        /// <summary>
        /// Added to Ui.
        /// </summary>
        public void AddedToUI()
        {
        }

        /// <summary>
        /// Removed From Ui.
        /// </summary>
        public void RemovedFromUI()
        {
        }

        /// <summary>
        /// Is Visible.
        /// </summary>
        /// <param name="bContextMenu">bool for Context Menu.</param>
        /// <returns>return true.</returns>
        public bool IsVisible(bool bContextMenu)
        {
            return true;
        }
        
        public string[] CreateBatchArguments()
        {
            return new string[] { "arguments" };
        }

        public void ExecuteBatch(string[] arguments)
        {
            // A new instance for each batch call so that error lists, devices and selections from
            // an earlier run do not carry over. The old instance stays subscribed to the compile
            // events.
            createProject = new CreateProject.CreateProject();
            // The switch is searched anywhere in the arguments, ignoring case, and legacy mode
            // reads the CPU, rack, profile and language from the first four other arguments.
            bool isLegacyModeEnabled = arguments.Contains(ForceLegacyMethodSwitch, StringComparer.OrdinalIgnoreCase);
            if (ProductOEMCustomization.IsWelderaElectronics || isLegacyModeEnabled)
            {
                string[] legacyArguments = arguments.Where(a => !string.Equals(a, ForceLegacyMethodSwitch, StringComparison.OrdinalIgnoreCase)).ToArray();
                createProject.RunLegacy(legacyArguments[0], legacyArguments[1], legacyArguments[2], legacyArguments[3]);
            }
            else
                createProject.Run(arguments);
            // Assumes a primary project and at least one configuration exist after the run; both a
            // failed creation and an empty list throw here.
            Configuration configuration = Configuration.GetAvailableConfigurations(AP.Deps.Engine.Projects.PrimaryProject.Handle).First();
            configuration.SaveToStream((XmlWriter)null);
        }
        #endregion
    }
}
