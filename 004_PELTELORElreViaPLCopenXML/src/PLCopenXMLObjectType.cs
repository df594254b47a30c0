namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// The kinds of import objects, one for each PLCopen XML element the import turns into an object.
    /// </summary>
    internal enum PLCopenXMLObjectType
    {
        Accessor,
        Action,
        Configuration,
        DataType,
        GlobalVars,
        Interface,
        Libraries,
        LibraryInfo,
        Method,
        POU,
        Property,
        Resource,
        Task,
        Transition,
        Union
    }
}
