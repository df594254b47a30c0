// Stand-in for the host platform: the custom items a device description gives an element or a
// connector (a name and its XML data).
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class CustomItemList : List<ICustomItem>, ICustomItemList
    {
        public CustomItemList Add(string name, string data)
        {
            Add(new CustomItem { Name = name, Data = data });
            return this;
        }
    }

    public class CustomItem : ICustomItem
    {
        public string Name { get; set; }

        public string Data { get; set; }
    }
}
