/*
 * Holds a list of IoSimulatorMapping entries without repeats. Add skips an entry the list already
 * contains, Clear empties the list, and GetAllMappings hands out the live list itself rather than
 * a copy.
 */
using _3S.ElreVia.Core.Components;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evsatro.DiagramEditor.IoSimulator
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

        /// <summary>
        /// The duplicate test uses the list's default equality for IoSimulatorMapping and scans the
        /// whole list on every add.
        /// </summary>
        public void Add(IoSimulatorMapping ioSimulatorMapping)
        {
            if (!_ioSimulatorMappingList.Contains(ioSimulatorMapping))
            {
                _ioSimulatorMappingList.Add(ioSimulatorMapping);
            }
        }


        /// <summary>
        /// Changes made through the returned list act on the store directly and bypass the
        /// duplicate check in Add.
        /// </summary>
        public List<IoSimulatorMapping> GetAllMappings()
        {
            return _ioSimulatorMappingList;
        }
    }
}
