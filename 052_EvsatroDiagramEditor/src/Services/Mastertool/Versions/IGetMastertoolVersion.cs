/*
 * Supplies a Version through a parameterless Execute call.
 */
namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    using System;

    public interface IGetMastertoolVersion
    {
        Version Execute();
    }
}
