// The element painter of the visualisation (032) writes its paint commands with this part's command codes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("032_PELTELOR")]
