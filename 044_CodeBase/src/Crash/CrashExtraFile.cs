namespace Crash
{
    /// <summary>
    /// A file a crash report takes along: the name it is listed under and where it is.
    /// </summary>
    public class CrashExtraFile
    {
        public CrashExtraFile(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; }

        public string Path { get; }
    }
}
