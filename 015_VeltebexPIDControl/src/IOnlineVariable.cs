/*
 * A readable and writable value with a Changed event.
 */
using System;

namespace Veltebex.PIDControl
{
    public interface IOnlineVariable
    {
        event EventHandler Changed;
        object Value { set; get; }
    }
}
