/*
 * List of exported variables that raises OnAdd after each AddVariable call; items added through
 * the inherited List methods raise no event.
 */
using _3S.ElreVia.Core.Online;
using System;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables
{
    public class ExportVarCollection : List<ExportVar>
    {
        public event EventHandler<ExportVar> OnAdd;

        public void AddVariable(ExportVar exportVar)
        {
            this.Add(exportVar);
            OnAdd?.Invoke(this, exportVar);
        }
    }
}
