// Stand-in for the host platform: the name of a plug-in (its assembly) as reported while instances are created.
namespace PELTELOR.ElreVia.Core.Components
{
    public class PlugInName
    {
        public PlugInName(string stName)
        {
            Name = stName;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    public delegate void CreateSystemInstancesCallback(PlugInName plugInName, System.Guid typeGuid, int nCurrent, int nTotal);
}
