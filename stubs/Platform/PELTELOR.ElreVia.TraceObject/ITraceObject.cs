// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2): its records, each
// with its variables, buffer and plot settings.
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceObject : IObject
    {
    }

    public interface ITraceObject5 : ITraceObject
    {
        ITraceRecordList RecordList { get; }
    }

    /// <summary>A trace object of one record.</summary>
    public interface ITraceObject6 : ITraceObject5
    {
        ITraceRecord Record { get; }
    }

    public interface ITraceRecordList
    {
        int Count { get; }

        ITraceRecord this[int iIndex] { get; }
    }

    public interface ITraceRecord
    {
        string stRecordName { get; }

        uint uiBufferEntries { get; }

        IList<ITraceVariable> VariableList { get; }

        /// <summary>The plot library's settings by property name.</summary>
        Hashtable htPlotLib { get; }
    }

    /// <summary>A record whose plot settings are kept in a newer form and given in the old one.</summary>
    public interface ITraceRecord4 : ITraceRecord
    {
        Hashtable GetLegacyPlotLibConfig();
    }

    public interface ITraceVariable
    {
        string stVariableName { get; }
    }

    public interface ITraceVariable2 : ITraceVariable
    {
        bool bVisible { get; }

        bool bActivateMaxWarning { get; }

        bool bActivateMinWarning { get; }
    }
}
