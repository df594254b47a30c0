// Stand-in for the host platform: the custom items of a parameter (XML elements of its description).
using System.Collections.Generic;
using System.Xml.Linq;

namespace _3S.ElreVia.DeviceObject
{
    public class CustomItemList : ICustomItemList2
    {
        private readonly List<ICustomItem> _items = new List<ICustomItem>();

        public int Count => _items.Count;

        public ICustomItem this[int nIndex] => _items[nIndex];

        public System.Collections.IEnumerator GetEnumerator() => _items.GetEnumerator();

        public void Add(string stXml, int nIndex)
        {
            XElement element = XElement.Parse(stXml);
            var item = new CustomItem(element.Name.LocalName, string.Concat(element.Nodes()));
            _items.Insert(nIndex < 0 || nIndex > _items.Count ? _items.Count : nIndex, item);
        }

        private sealed class CustomItem : ICustomItem
        {
            internal CustomItem(string name, string data)
            {
                Name = name;
                Data = data;
            }

            public string Name { get; }

            public string Data { get; }
        }
    }
}
