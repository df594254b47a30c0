// Stand-in for the host platform: members of the host's object, object factory, meta object and
// text document that the PLCopen XML import calls. They stand beside the interfaces (the parts'
// own classes implement these interfaces and need not change): all objects share one namespace,
// an object's id generator is kept per object, a rename changes
// nothing the stand-in objects hold, and a factory's icon and parent check are the factory's own
// members where it has them.
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Objects
{
    public static class ObjectExtensions
    {
        private static readonly ConditionalWeakTable<IObject, IUniqueIdGenerator> s_idGenerators = new ConditionalWeakTable<IObject, IUniqueIdGenerator>();

        private static readonly ConditionalWeakTable<TextDocument.ITextDocument, IUniqueIdGenerator> s_documentIdGenerators = new ConditionalWeakTable<TextDocument.ITextDocument, IUniqueIdGenerator>();

        extension(IObject obj)
        {
            /// <summary>The stand-in keeps one namespace: a name is unique among all objects below a parent.</summary>
            public Guid Namespace => Guid.Empty;

            public IUniqueIdGenerator UniqueIdGenerator => s_idGenerators.GetValue(obj, o => new UniqueIdGenerator());

            /// <summary>Lets the object follow its new name; the stand-in objects derive nothing from it.</summary>
            public void HandleRenamed()
            {
            }
        }

        extension(IObjectFactory factory)
        {
            public Icon SmallIcon => factory.GetType().GetProperty("SmallIcon")?.GetValue(factory) as Icon;

            /// <summary>The factory's own check where it has one; else any parent is accepted.</summary>
            public bool AcceptsParentObject(IObject parentObject)
            {
                var method = factory.GetType().GetMethod("AcceptsParentObject", new[] { typeof(IObject) });
                return method == null || (bool)method.Invoke(factory, new object[] { parentObject });
            }
        }

        extension(IMetaObject metaObject)
        {
            public void AddProperty(IObjectProperty property)
            {
                ((MetaObject)metaObject).Stub.AddedProperties.Add(property);
            }
        }

        extension(TextDocument.ITextDocument document)
        {
            public void SetUniqueIdGenerator(IUniqueIdGenerator generator)
            {
                s_documentIdGenerators.Remove(document);
                s_documentIdGenerators.Add(document, generator);
            }
        }
    }
}
