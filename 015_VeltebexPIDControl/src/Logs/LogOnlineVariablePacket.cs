/*
 * Groups the online variables that control and report a device log, giving typed access to their
 * values and a check that they are present. Callers first bind each IOnlineVariable through the
 * Var... setters and VarLogPidId, then read or write through the typed properties. Most of these
 * go through VariableOk, so a variable that is unbound or holds null reads as -1, 0 or false and
 * is skipped on write. The PID identifier is spread over 16 variables, one byte each, written from
 * LocalId and read back as raw bytes. IsPacketOk tells whether enough variables are bound for the
 * current LogEnabled setting.
 */
using System;

namespace Veltebex.PIDControl.Logs
{
    #region LogOnlineVariablePacket

    /// <summary>
    /// Classe responsável por conter a variavéis online de LOG do equipamento
    /// </summary>
    internal class LogOnlineVariablePacket
    {
        /// <summary>
        /// Source of the 16 bytes that WriteLogPidId writes out.
        /// </summary>
        private Guid _localId;
        private string _name;
        private bool _logEnabled;

        private IOnlineVariable _logStatus;
        private IOnlineVariable _logCommand;
        private IOnlineVariable _logSample;
        private IOnlineVariable _logMaxSize;
        private IOnlineVariable _logRegistersRecorded;
        private IOnlineVariable _saveFlag;
        private IOnlineVariable _fileCopied;
        private IOnlineVariable _tempLogFileName;

        /// <summary>
        /// One slot per byte of a 16-byte Guid; slots stay null until VarLogPidId fills them.
        /// </summary>
        private IOnlineVariable[] _logPidId; // ID do Sistema Dinamico

        public LogOnlineVariablePacket()
        {
            this._logPidId = new IOnlineVariable[16];
        }

        public IOnlineVariable VarTempLogFileName
        {
            set { this._tempLogFileName = value; }
        }

        public IOnlineVariable VarSaveFlag
        {
            set { this._saveFlag = value; }
        }

        public IOnlineVariable VarFileCopied
        {
            set { this._fileCopied = value; }
        }

        public IOnlineVariable VarLogStatus
        {
            set { this._logStatus = value; }
        }

        public IOnlineVariable VarLogCommand
        {
            set { this._logCommand = value; }
        }

        public IOnlineVariable VarLogSample
        {
            set { this._logSample = value; }
        }

        public IOnlineVariable VarLogMaxSize
        {
            set { this._logMaxSize = value; }
        }

        public IOnlineVariable VarLogRegistersRecorded
        {
            set { this._logRegistersRecorded = value; }
        }

        public Guid LocalId
        {
            get { return this._localId; }
            set { this._localId = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public bool LogEnabled
        {
            get { return this._logEnabled; }
            set { this._logEnabled = value; }
        }

        /// <summary>
        /// Write-only; the value is written only when the save flag variable is usable.
        /// </summary>
        public bool SaveFlag
        {
            set 
            {
                if (VariableOk(this._saveFlag))
                {
                    this._saveFlag.Value = value;
                }
            }
        }

        /// <summary>
        /// Reads false when the variable is unbound or null; otherwise converts the stored value
        /// with Convert.ToBoolean.
        /// </summary>
        public bool FileCopied
        {
            get 
            {
                return VariableOk(this._fileCopied) && Convert.ToBoolean(this._fileCopied.Value);    
            }
            set 
            {
                if (VariableOk(this._fileCopied))
                {
                    this._fileCopied.Value = value;
                }
            }
        }

        /// <summary>
        /// Falls back to 0 rather than -1 because the result is unsigned.
        /// </summary>
        public uint LogRegistersRecorded
        {
            get 
            {
                if (VariableOk(_logRegistersRecorded))
                {
                    return Convert.ToUInt32(this._logRegistersRecorded.Value);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns -1 when the variable is unbound or holds null; writes to such a variable are
        /// dropped without notice.
        /// </summary>
        public int LogStatus
        {
            get
            {
                if (VariableOk(_logStatus))
                {
                    return Convert.ToInt16(this._logStatus.Value);
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                if (VariableOk(this._logStatus))
                {
                    this._logStatus.Value = value;
                }
            }
        }

        public int LogCommand
        {
            get 
            {
                if (VariableOk(_logCommand))
                {
                    return Convert.ToInt32(this._logCommand.Value);
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                if (VariableOk(this._logCommand))
                {
                    this._logCommand.Value = value;
                }
            }
        }

        public int LogSample
        {
            get
            {
                if (VariableOk(_logSample))
                {
                    return Convert.ToInt32(this._logSample.Value);
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                if (VariableOk(this._logSample))
                {
                    this._logSample.Value = value;
                }
            }
        }

        public int LogMaxSize
        {
            get
            {
                if (VariableOk(_logMaxSize))
                {
                    return Convert.ToInt32(this._logMaxSize.Value);
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                if (VariableOk(this._logMaxSize))
                {
                    this._logMaxSize.Value = value;
                }
            }
        }

        /// <summary>
        /// Writes straight to the variable without a VariableOk check, so VarTempLogFileName must
        /// be set first.
        /// </summary>
        public string TempLogFileName
        {
            set { this._tempLogFileName.Value = value; }
        }

        /// <summary>
        /// Binds one byte slot; index must be 0 to 15 or the array access throws.
        /// </summary>
        public void VarLogPidId(int index, IOnlineVariable var)
        {
            this._logPidId[index] = var;
        }

        /// <summary>
        /// Copies the bytes of LocalId's Guid.ToByteArray, in that order, into the 16 slots; every
        /// slot must be bound first, because an empty slot throws.
        /// </summary>
        public void WriteLogPidId()
        {
            byte[] temp = _localId.ToByteArray();

            for (int i = 0; i < 16; i++)
            {
                this._logPidId[i].Value = temp[i]; 
            }
        }

        /// <summary>
        /// Converts each slot's value back to a byte; an unbound slot or a value outside 0..255
        /// makes this throw.
        /// </summary>
        public byte[] ReadLogPidId()
        {
            byte[] temp = new byte[16];

            for (int i = 0; i < 16; i++)
            {
                temp[i] = Convert.ToByte(this._logPidId[i].Value);
            }

            return temp;
        }
        #region Static Methods Class
        /// <summary>
        /// Counts a variable as usable only when it is bound and its Value is not null.
        /// </summary>
        public static Boolean VariableOk(IOnlineVariable variable)
        {
            if (variable != null && variable.Value != null)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// With logging enabled every log variable must be usable; with logging disabled only the
        /// status variable is needed, so a packet whose other variables are unbound still passes.
        /// </summary>
        public bool IsPacketOk()
        {
            bool isOk = false;

            if (this.LogEnabled)
            {
                if (VariableOk(this._logStatus) && VariableOk(this._logCommand) && VariableOk(this._logSample) && VariableOk(this._logCommand) && VariableOk(this._logMaxSize) && VariableOk(this._saveFlag) && VariableOk(this._fileCopied) && VariableOk(this._tempLogFileName) && VariableOk(this._logRegistersRecorded))
                {
                    isOk = true;
                }
            }
            else
            {
                if (VariableOk(this._logStatus))
                {
                    isOk = true;
                }
            }
            return isOk;
        }
    }
    #endregion
}
