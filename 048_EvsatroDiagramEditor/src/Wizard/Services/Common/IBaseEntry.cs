/*
 * Key-value entry with a text value, which is equatable and ordered against other entries with the
 * same key type.
 */
using System;

namespace Evsatro.DiagramEditor.Wizard.Services.Common
{
    public interface IBaseEntry<TKey> : IEquatable<IBaseEntry<TKey>>, IComparable<IBaseEntry<TKey>>
    {
        TKey Key { get; }

        string Value { get; }
    }
}
