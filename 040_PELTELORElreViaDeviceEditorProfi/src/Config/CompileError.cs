using System;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>An error of the master check, kept by the device manager for the master.</summary>
    class CompileError : IMessage
    {
        internal CompileError(Guid masterGuid, Guid deviceGuid, string text)
        {
            MasterGuid = masterGuid;
            DeviceGuid = deviceGuid;
            Text = text;
        }

        internal Guid MasterGuid { get; private set; }

        /// <summary>The master or the slave the error is about.</summary>
        internal Guid DeviceGuid { get; private set; }

        public ISourcePosition SourcePosition { get { return null; } }

        public Severity Severity { get { return Severity.Error; } }

        public string Text { get; private set; }
    }
}
