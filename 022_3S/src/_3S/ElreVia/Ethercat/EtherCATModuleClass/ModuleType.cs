using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATModuleClass
{
    public class ModuleType
    {
    }

    public class ObjectInfoType
    {
    }

    public class VendorSpecificType
    {
    }

    public class PropertyType
    {
    }

    public class ObjectTypeXml
    {
    }

    public class ObjectTypeFlags
    {
    }

    public class PdoType
    {
    }

    public enum ItemChoiceType
    {
        Image16x14,
        ImageData16x14,
        ImageFile16x14,
    }

}
