using System;
using System.Collections.Generic;

namespace ImportExport
{
    /// <summary>
    /// The binding types whose devices the import and export handle. Plug-ins add theirs once all
    /// system instances are available.
    /// </summary>
    public interface IStoreExportableDeviceBinding
    {
        void Add(Type deviceBindingType);

        IEnumerable<Type> GetTypes();
    }
}
