// Stand-in for the host platform: objects of the object manager, their embedded parts and the manager's events.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IMetaObject
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
        string Name { get; }
        IObject Object { get; }
        Guid ParentObjectGuid { get; }

        /// <summary>Whether the object was taken for modification and not set back yet.</summary>
        bool IsToModify { get; }

        /// <summary>The properties the object carries, each found by its TypeGuid.</summary>
        IObjectProperty[] Properties { get; }
        IObjectProperty GetProperty(Guid propertyGuid);
        void AddProperty(IObjectProperty property);

        /// <summary>The GUIDs of the objects directly below this one.</summary>
        Guid[] SubObjectGuids { get; }

        /// <summary>The meta object of the object above this one, or null at the top.</summary>
        IMetaObject ParentMetaObject { get; }

        /// <summary>A copy of the meta object (the same object, project and place; its properties copied).</summary>
        object Clone();
    }

    public interface IArchivable
    {
    }

    public interface IUniqueIdGenerator
    {
        void Reset();
        long GetNext(bool bMarkAsUsed);
        void Use(long nId);
        bool IsUsed(long nId);
        void RestoreFromString(string st);
        string StoreToString();
    }

    public interface IEmbeddedObject
    {
        IObject OwnerObject { get; }
        string GetPositionText(long nPosition);
        string GetContentString(ref long nPosition, ref int nLength, bool bWord);
    }
}
