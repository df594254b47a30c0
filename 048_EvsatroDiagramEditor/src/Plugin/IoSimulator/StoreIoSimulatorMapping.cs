/*
 * Stores IO simulator mappings in a list in insertion order, skips any mapping already present,
 * and hands out that same list on request.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Plugin.Interface.IoSimulator;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    [TypeGuid("{aa30a29e-ebc6-4a80-9dfd-663bc5b279ac}")]
    [SystemInterface("IoSimulator.IStoreIoSimulatorMapping")]
    public class StoreIoSimulatorMapping : IStoreIoSimulatorMapping
    {
        private List<IoSimulatorMapping> _ioSimulatorMappingList;

        public StoreIoSimulatorMapping()
        {
            _ioSimulatorMappingList = new List<IoSimulatorMapping>();
        }

        public void Clear()
        {
            _ioSimulatorMappingList.Clear();
        }

        public void Add(IoSimulatorMapping ioSimulatorMapping)
        {
            // Duplicates are detected with the mapping type's own equality through List.Contains,
            // which scans the whole list on every add.
            if (!_ioSimulatorMappingList.Contains(ioSimulatorMapping))
            {
                _ioSimulatorMappingList.Add(ioSimulatorMapping);
            }
        }

        public List<IoSimulatorMapping> GetAllMappings()
        {
            // Returns the internal list itself, so changes callers make to it, and later Clear or
            // Add calls, are all seen through the same reference.
            return _ioSimulatorMappingList;
        }
    }
}
