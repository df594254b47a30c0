using System;
using System.Collections.Generic;

namespace Protocols.Diagnostic
{
    /// <summary>A plug-in's diagnostic kind and its device binding types that carry a diagnostic variable.</summary>
    public class DiagnosticVariableFromPlugin
    {
        public DiagnosticVariableFromPlugin(string name, DiagnosticKind diagnosticKind, IEnumerable<Type> deviceBindingTypes)
        {
            Name = name;
            DiagnosticKind = diagnosticKind;
            DeviceBindingTypes = deviceBindingTypes;
        }

        public string Name { get; }

        public DiagnosticKind DiagnosticKind { get; }

        public IEnumerable<Type> DeviceBindingTypes { get; }
    }
}
