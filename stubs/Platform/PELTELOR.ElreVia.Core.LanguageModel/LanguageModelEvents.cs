// Stand-in for the host platform: the language model manager's events (before a compile, before its models
// are cleared, after the simulation mode changed, around the output of the compile's messages) and their
// arguments, as the PELTELOR plug-ins see them.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public delegate void CompileEventHandler(object sender, CompileEventArgs e);

    /// <summary>Before the application is compiled; a handler may add messages to the compile's.</summary>
    public class BeforeCompileEventArgs : CompileEventArgs
    {
        private readonly List<IMessage> _messages = new List<IMessage>();

        public BeforeCompileEventArgs(Guid applicationGuid)
            : base(applicationGuid)
        {
        }

        public IEnumerable<IMessage> Messages => _messages;

        public void AddMessage(IMessage message)
        {
            _messages.Add(message);
        }
    }

    public class SimulationModeArgs : EventArgs
    {
        public SimulationModeArgs(Guid applicationGuid, bool bSimulation)
        {
            ApplicationGuid = applicationGuid;
            Simulation = bSimulation;
        }

        public Guid ApplicationGuid { get; }

        public bool Simulation { get; }
    }

    public delegate void SimulationModeChangedEventHandler(object sender, SimulationModeArgs e);

    /// <summary>Around the output of the compile's messages.</summary>
    public class MessageOutputEventArgs : EventArgs
    {
    }

    /// <summary>A message about to be put out; a handler may have it left out.</summary>
    public class FilterMessageOutputEventArgs : EventArgs
    {
        public FilterMessageOutputEventArgs(IMessage message)
        {
            Message = message;
        }

        public IMessage Message { get; }

        public bool Ignore { get; set; }
    }

    public delegate void BeforeMessageOutputEventHandler(object sender, MessageOutputEventArgs e);
    public delegate void FilterMessageOutputEventHandler(object sender, FilterMessageOutputEventArgs e);
    public delegate void AfterMessageOutputEventHandler(object sender, MessageOutputEventArgs e);
}
