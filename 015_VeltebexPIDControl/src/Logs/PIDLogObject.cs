/*
 * Plain settings holder for one PID log: name, sample, maximum file size, enabled flag and an
 * ELogStatus, with no checks on any value.
 */
using _3S.ElreVia.ApplicationObject;
using Veltebex.PIDControl;
using _3S.ElreVia.STObject;
using Veltebex.PIDControl.Logs;
using _3S.ElreVia.TaskConfig;


namespace Veltebex.PIDControl.Logs
{
    /// <summary>
    /// Classe que representá o LOG
    /// </summary>
    internal class PIDLogObject
    {
        private string _name;
        private int _sample;
        private int _fileMaxSize;
        private bool _enabled;
        private ELogStatus _status;


        /// <summary>
        /// Starts in the Disabled status; Enabled is false and the numbers are zero until set, and
        /// nothing here keeps Status and Enabled in step.
        /// </summary>
        public PIDLogObject()
        {
            this._status = ELogStatus.Disabled;
        }

        public ELogStatus Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        public bool Enabled
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }

        public int Sample
        {
            get { return this._sample; }
            set { this._sample = value; }
        }

        public int FileMaxSize
        {
            get { return this._fileMaxSize; }
            set { this._fileMaxSize = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
    }
}
