// Stand-in for the host platform: an item the input assistant lists (its name, type, icon and sub-items), and the
// later levels of the contract (selectable on demand, a comment, the items it adds to the input help, an image and
// the flags of the item).
using System.Collections.Generic;
using System.Drawing;

namespace PELTELOR.ElreVia.InputAssistant
{
    public interface IInputAssistantItem
    {
        string Name { get; }

        string QualifiedName { get; }

        string Type { get; }

        Icon Icon { get; }

        bool Selectable { get; }

        string HtmlDocumentation { get; }

        IInputAssistantItem[] GetItems();
    }

    public interface IInputAssistantItem2 : IInputAssistantItem
    {
        new bool Selectable { set; }
    }

    public interface IInputAssistantItem3 : IInputAssistantItem2
    {
        string Comment { get; }
    }

    public interface IInputAssistantItem5 : IInputAssistantItem3
    {
        void AddIntelliSenseItems(string stAccessPath, Dictionary<string, IInputAssistantItem> items);
    }

    public interface IInputAssistantItem6 : IInputAssistantItem5
    {
        Image Image { get; }

        bool GetFlag(ItemFlags itemFlag);
    }

    /// <summary>The flags of an item.</summary>
    [System.Flags]
    public enum ItemFlags
    {
    }
}
