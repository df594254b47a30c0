// Stand-in for the host platform: the engine's primary-thread calls, lengthy operations, product
// temporary folders (part 005, the script engine, uses them).
using System;
using System.Windows.Forms;
using _3S.ElreVia.Utilities;

namespace _3S.ElreVia.Core
{
    internal partial class Engine
    {
        private ITemporaryFileService _temporaryFileService;

        public ITemporaryFileService TemporaryFileService
        {
            get
            {
                if (_temporaryFileService == null)
                {
                    var service = new TemporaryFileService();
                    ShuttingDown += service.RemoveAll;
                    _temporaryFileService = service;
                }
                return _temporaryFileService;
            }
        }

        /// <summary>Runs the call on the frame's thread when the frame's window exists, else on this thread.</summary>
        public object InvokeInPrimaryThread(Delegate method, object[] args, bool bAsync)
        {
            Control control = _frame is IWin32Window window ? Control.FromHandle(window.Handle) : null;
            if (control != null && control.InvokeRequired)
            {
                if (bAsync)
                {
                    control.BeginInvoke(method, args);
                    return null;
                }
                return control.Invoke(method, args);
            }
            return method.DynamicInvoke(args);
        }

        public Utilities.IProgressCallback StartLengthyOperation()
        {
            return new ProgressCallback();
        }
    }
}
