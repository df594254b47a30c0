namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Extension point: an object type of another plug-in that reads and writes itself as PLCopen
    /// XML, created by its type guid.
    /// </summary>
    public interface ICustomPLCopenXMLObject
    {
    }
}
