// The element painter (the host element library's stand-in) writes its paint commands with this part's command codes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VisualElements")]
