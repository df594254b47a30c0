namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// One namespace a library project is reached under (its dotted path from the application).
    /// </summary>
    internal class Namespace
    {
        internal Namespace(string stName)
        {
            Name = stName;
        }

        internal string Name { get; private set; }
    }
}
