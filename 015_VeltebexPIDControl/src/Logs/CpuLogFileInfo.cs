/*
 * Holds a log file's name and size as text, storing the name without its extension.
 */
using System;
using System.Collections.Generic;

namespace Veltebex.PIDControl.Logs
{
    public class CpuLogFileInfo
    {
        private string _fileName;
        private string _fileSize;

        public CpuLogFileInfo(string fileName, string fileSize)
        {
            this.FileName = fileName;
            this.FileSize = fileSize;
        }

        public string FileName
        {
            get { return _fileName; }
            set 
            {
                // Cuts at the first dot, so "log.2.csv" becomes "log"; a name without a dot is
                // kept whole, and a null name throws here.
                int pos = value.IndexOf(".");

                if (pos != -1)
                {
                    value = value.Remove(pos);
                }

                _fileName = value; 
            }
        }

        public string FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }
    }
}
