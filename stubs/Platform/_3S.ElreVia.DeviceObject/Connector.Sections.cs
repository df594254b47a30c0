// Stand-in for the host platform: a named section of a connector's parameters, as its device
// description gives it (see DeviceDescription).
namespace _3S.ElreVia.DeviceObject
{
    public partial class Connector
    {
        /// <summary>Adds a top-level section with the name, and returns it.</summary>
        internal ParameterSection AddSection(string name)
        {
            var section = new ParameterSection(name);
            _sections.Add(section);
            return section;
        }
    }
}
