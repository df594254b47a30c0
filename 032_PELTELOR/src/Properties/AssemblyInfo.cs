[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("010_PELTELOR")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VisualElements")]
