/*
 * Defines the messages the project constraints check reports, one class per severity: error,
 * warning and information. All three inherit from ConstraintMessageBase, which exposes the object
 * id, text, length and position of the nested verifier class through IMessage. Each subclass adds
 * only a constructor and a fixed Severity.
 */
using System;
using System.Runtime.InteropServices;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor
{
    public partial class ProjectConstraintsVerifier : IVerifier, ISystemInstanceRequiresInitialization
    {
        private abstract partial class ConstraintMessageBase : IMessage
        {
            public Guid ObjectGuid => _objectId;

            public string Text => _message;

            /// <summary>
            /// Length and Position are virtual and settable, so a subclass or the verifier can
            /// adjust where the message points after it is built.
            /// </summary>
            public virtual short Length
            {
                get => _length;
                set => _length = value;
            }

            public virtual long Position
            {
                get => _position;
                set => _position = value;
            }

            /// <summary>
            /// The offset is fixed at zero here; a subclass must override it to shift the reported
            /// position.
            /// </summary>
            public virtual short PositionOffset => 0;
        }

        /// <summary>
        /// Error messages always carry a position.
        /// </summary>
        private class ConstraintErrorMessage : ConstraintMessageBase
        {
            public ConstraintErrorMessage(int projectHandle, Guid objectId, String message, long position)
                : base(projectHandle, objectId, message, position)
            { }

            public override Severity Severity => Severity.Error;
        }

        /// <summary>
        /// Information messages only come without a position.
        /// </summary>
        private class ConstraintInformationMessage : ConstraintMessageBase
        {
            public ConstraintInformationMessage(int projectHandle, Guid objectId, String message)
                : base(projectHandle, objectId, message)
            { }

            public override Severity Severity => Severity.Information;
        }

        /// <summary>
        /// Warnings can be built with or without a position.
        /// </summary>
        private class ConstraintWarningMessage : ConstraintMessageBase
        {
            public ConstraintWarningMessage(int projectHandle, Guid objectId, String message)
                : base(projectHandle, objectId, message)
            { }

            public ConstraintWarningMessage(int projectHandle, Guid objectId, String message, long position)
                : base(projectHandle, objectId, message, position)
            { }

            public override Severity Severity => Severity.Warning;
        }
    }
}
