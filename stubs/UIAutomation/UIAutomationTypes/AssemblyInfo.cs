// Stand-in for the framework's UI Automation types: its version, as the parts reference it.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]
