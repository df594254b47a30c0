/*
 * A readable, writable value that raises Changed on updates.
 */
using System;
using _3S.ElreVia;

namespace Veltebex.PIDControl.Plugin
{

    public interface IOnlineVariable
    {
        event EventHandler Changed;
        object Value { get; set; }
    }
}
