/*
 * A typed wrapper around an ArrayList of ExecuteCommandItem objects, used as the command list of
 * ExecuteCommandInputAction and loaded into the editor model. Reads cast each element to
 * ExecuteCommandItem, and writes go straight to the ArrayList, so index and removal rules are
 * those of ArrayList.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    #region Imports

    using System.Collections;
    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.Components;
    using PELTELOR.ElreVia.Core.Objects;

    #endregion

    [TypeGuidAttribute("{2AB60F36-5582-42df-87C2-0A7E9C9BD0CD}")]
    [StorageVersion("3.3.0.0")]
    public class ExecuteCommandList : GenericObject2
    {
        /// <summary>
        /// Stored under the key ExecuteCommand and copied deeply on duplication; the constructor
        /// ensures it is not null for a newly created list.
        /// </summary>
        [DefaultSerialization("ExecuteCommand")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        protected ArrayList _executeCommands;

        public ExecuteCommandList()
        {
            _executeCommands = new ArrayList();
        }

        public int Count
        {
            get { return _executeCommands.Count; }
        }

        /// <summary>
        /// Returns the index at which the item was placed.
        /// </summary>
        public int Add(ExecuteCommandItem item)
        {
            return _executeCommands.Add(item);
        }

        public void Insert(int nIndex, ExecuteCommandItem item)
        {
            _executeCommands.Insert(nIndex, item);
        }

        public void Remove(ExecuteCommandItem item)
        {
            _executeCommands.Remove(item);
        }

        public void RemoveItem(int nIndex)
        {
            _executeCommands.RemoveAt(nIndex);
        }

        public ExecuteCommandItem GetItem(int nIndex)
        {
            return (ExecuteCommandItem)_executeCommands[nIndex];
        }

        public ExecuteCommandItem this[int nIndex]
        {
            get { return (ExecuteCommandItem)_executeCommands[nIndex]; }
            set { _executeCommands[nIndex] = value; }
        }
    }
}
