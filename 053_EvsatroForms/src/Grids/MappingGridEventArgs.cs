using System;

namespace Evsatro.Forms.Grids
{
    /// <summary>
    /// EventArgs for the ProjectSettings page.
    /// </summary>
    public class MappingGridEventArgs : EventArgs
    {
        /// <summary>
        /// Handle communication project.
        /// </summary>
        private int _projectHandle;

        /// <summary>
        /// Information object id.
        /// </summary>
        private Guid _objectId;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingGridEventArgs"/> class.
        /// </summary>
        /// <param name="command">The command of the mapping.</param>
        /// <param name="index">The index associated with the mapping.</param>
        public MappingGridEventArgs(MappingCommand command, int index)
        {
            // Command and Index are fixed here. ProjectHandle and ObjectId are filled only by
            // MappingGrid.OnCommandButtonsClick, and other events leave them at their defaults.
            Command = command;
            Index = index;
        }

        /// <summary>
        /// Gets the mapping command of the event.
        /// </summary>
        public MappingCommand Command { get; }

        /// <summary>
        /// Gets the mapping index of the event.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets or sets the project handle.
        /// </summary>
        public int ProjectHandle
        {
            get
            {
                return _projectHandle;
            }

            set
            {
                _projectHandle = value;
            }
        }

        /// <summary>
        /// Gets or sets the information module object id.
        /// </summary>
        public Guid ObjectId
        {
            get
            {
                return _objectId;
            }

            set
            {
                _objectId = value;
            }
        }
    }
}
