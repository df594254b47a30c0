/*
 * Declares one interface whose sole method receives an EventHandler and returns nothing.
 */
using System;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface IValueChangedConfig
    {
        void ValueChanged(EventHandler valueChangedHandler);
    }
}
