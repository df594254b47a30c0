// Stand-in for the host platform: a category of the input assistant, the items it lists for the object that asks.
using System;

namespace PELTELOR.ElreVia.InputAssistant
{
    public interface IInputAssistantCategory
    {
        string Name { get; set; }

        bool EnableStructuredView { get; }

        IInputAssistantItem[] GetItems(bool bStructuredView, int nProjectHandle, Guid objectGuid);
    }

    /// <summary>A category whose items may come sorted, which may be empty, and which carries flags.</summary>
    public interface IInputAssistantCategory2 : IInputAssistantCategory
    {
        bool Sorted { get; }

        bool GetFlag(CategoryFlags cfFlag);

        void SetFlag(CategoryFlags cfFlags, bool bSetTrue);

        bool IsEmpty(int nProjectHandle, Guid objectGuid);
    }

    /// <summary>The flags of a category.</summary>
    [Flags]
    public enum CategoryFlags
    {
    }

    /// <summary>A category listing the images of image pools.</summary>
    public interface IInputAssistantImageListCategory
    {
    }

    /// <summary>A category listing the default image of an element.</summary>
    public interface IInputAssistantImageDefaultCategory
    {
    }

    /// <summary>A category listing the text lists of a project.</summary>
    public interface IInputAssistantTextListCategory
    {
    }
}
