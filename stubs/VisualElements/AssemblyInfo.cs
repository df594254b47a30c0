// Stand-in for the host's element library: its version. No file gives it; it is the lowest the visual editor accepts
// for the repository that holds the element painter (VisualEditor.AssureCorrectRepositoryVersion).
[assembly: System.Reflection.AssemblyVersion("3.0.8.0")]
