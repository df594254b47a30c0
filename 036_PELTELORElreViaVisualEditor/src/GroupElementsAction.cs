using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the editor's grouping actions: add to a group, take out of a group, reorder in a group).
    /// An undoable change of which elements a group holds and in which order. The containers are the visualisation's
    /// top-level list (Guid.Empty, also where the group is the visualisation itself) and the group elements' nested
    /// elements. Elements and groups are kept by their identification and looked up again on every undo and redo,
    /// because the object is reopened for modification in between. The first redo makes the change and keeps the
    /// children of every container before and after; undo and later redos put those back.
    /// </summary>
    internal abstract class GroupElementsAction : IUndoableAction
    {
        private readonly VisualEditor _editor;
        private Dictionary<Guid, Guid[]> _before;
        private Dictionary<Guid, Guid[]> _after;

        protected GroupElementsAction(VisualEditor editor)
        {
            if (editor == null)
                throw new ArgumentNullException("editor");
            _editor = editor;
        }

        /// <summary>Changes the children in the working copy (container to children, in order).</summary>
        protected abstract void Change(Dictionary<Guid, List<Guid>> children);

        public string Description
        {
            get { return string.Empty; }
        }

        public object Redo()
        {
            _editor.GetObjectToModify();
            if (_before == null)
            {
                Dictionary<Guid, List<Guid>> children = ReadChildren();
                _before = children.ToDictionary(kv => kv.Key, kv => kv.Value.ToArray());
                Change(children);
                _after = children.ToDictionary(kv => kv.Key, kv => kv.Value.ToArray());
            }
            Apply(_after);
            return null;
        }

        public object Undo()
        {
            _editor.GetObjectToModify();
            Apply(_before);
            return null;
        }

        /// <summary>The container holding the element, or null where no container holds it.</summary>
        protected static Guid? ContainerOf(Dictionary<Guid, List<Guid>> children, Guid gdElem)
        {
            foreach (KeyValuePair<Guid, List<Guid>> kv in children)
            {
                if (kv.Value.Contains(gdElem))
                    return kv.Key;
            }
            return null;
        }

        /// <summary>The group's container key: the group element, or Guid.Empty where it is no element (the visualisation).</summary>
        protected static Guid GroupKey(Dictionary<Guid, List<Guid>> children, Guid gdGroup)
        {
            return children.ContainsKey(gdGroup) ? gdGroup : Guid.Empty;
        }

        private Dictionary<Guid, List<Guid>> ReadChildren()
        {
            Dictionary<Guid, List<Guid>> children = new Dictionary<Guid, List<Guid>>();
            List<Guid> topLevel = new List<Guid>();
            foreach (IVisualElem elem in _editor.CurrentVisualElemList)
            {
                topLevel.Add(elem.Identification);
                ReadNested(elem, children);
            }
            children[Guid.Empty] = topLevel;
            return children;
        }

        private static void ReadNested(IVisualElem elem, Dictionary<Guid, List<Guid>> children)
        {
            IVisualElem5 elem5 = elem as IVisualElem5;
            if (elem5 == null || elem5.NestedElements == null)
                return;
            List<Guid> nested = new List<Guid>();
            foreach (IVisualElem child in elem5.NestedElements)
            {
                nested.Add(child.Identification);
                ReadNested(child, children);
            }
            children[elem.Identification] = nested;
        }

        private void Apply(Dictionary<Guid, Guid[]> state)
        {
            IVisualElemList list = _editor.CurrentVisualElemList;
            Dictionary<Guid, IVisualElem> elems = new Dictionary<Guid, IVisualElem>();
            foreach (IVisualElem elem in list)
                Collect(elem, elems);

            foreach (KeyValuePair<Guid, Guid[]> kv in state)
            {
                IVisualElem[] children = kv.Value.Where(elems.ContainsKey).Select(gd => elems[gd]).ToArray();
                if (kv.Key == Guid.Empty)
                {
                    foreach (IVisualElem elem in list.Cast<IVisualElem>().ToArray())
                        list.Remove(elem);
                    foreach (IVisualElem elem in children)
                        list.Add(elem);
                }
                else if (elems.ContainsKey(kv.Key) && elems[kv.Key] is IVisualElem5)
                {
                    ((IVisualElem5)elems[kv.Key]).NestedElements = children;
                }
            }
        }

        private static void Collect(IVisualElem elem, Dictionary<Guid, IVisualElem> elems)
        {
            elems[elem.Identification] = elem;
            IVisualElem5 elem5 = elem as IVisualElem5;
            if (elem5 != null && elem5.NestedElements != null)
            {
                foreach (IVisualElem child in elem5.NestedElements)
                    Collect(child, elems);
            }
        }
    }
}
