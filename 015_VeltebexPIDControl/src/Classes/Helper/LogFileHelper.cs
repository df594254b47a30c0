/*
 * Reads a PID log stored as a binary ring buffer in the user's Personal folder and turns it into
 * timed chart samples or a CSV file. The file has a 56-byte header (16 id bytes, end time,
 * first-register time, next-write offset) followed by 16-byte registers. Both public methods read
 * the header and use FirstRegisterPosition and LastRegisterPosition to find the oldest and newest
 * register. They then read around the wrap point back to offset 56 and try to delete the file
 * afterwards. Timestamps are rebuilt by counting back from the header end time through each
 * register's Dt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Veltebex.PIDControl.Logs;

namespace Veltebex.PIDControl.Classes.Helper
{
    internal class LogFileHelper
    {
        public const string LogFileExtension = ".pidlog";

        /// <summary>
        /// maxSize is compared directly with the file length in bytes, unlike SaveLogFile, which
        /// takes a register count. Returns null if the file is shorter than a header plus one
        /// register, or if anything throws, including an invalid header date.
        /// </summary>
        public static List<ChartSamplePacket> ReadLogFile(string pidId, uint maxSize)
        {
            string logfileName = MyDocumentsPath() + "\\" + pidId + LogFileExtension;

            try
            {
                using (BinaryReader b = new BinaryReader(File.Open(logfileName, FileMode.Open)))
                {
                    uint fileSize = (uint)LogFileSize(b);

                    // 72 bytes is the 56-byte header plus at least one 16-byte register.
                    if (fileSize >= 56 + 16)
                    {
                        List<LogRegister> listRegister = new List<LogRegister>();
                        LogHeader header = ReadHeader(b);

                        uint firstRegisterPosition = FirstRegisterPosition(header, maxSize, fileSize);
                        uint lastRegisterPosition = LastRegisterPosition(header, maxSize, fileSize);

                        b.BaseStream.Position = firstRegisterPosition;

                        // Reads from the oldest register up to, but not including, the newest one,
                        // wrapping from end of file to the first slot at 56. Example: an unwrapped
                        // file with Next = 104 gives first 56 and last 88, so the loop reads the
                        // registers at 56 and 72.
                        while (b.BaseStream.Position != lastRegisterPosition)
                        {
                            listRegister.Add(ReadRegister(b));

                            if (b.BaseStream.Position == fileSize)
                            {
                                b.BaseStream.Position = 56;
                            }
                        }

                        // The loop stops in front of the newest register, so it is read here,
                        // which also keeps the list from being empty for the conversion.
                        listRegister.Add(ReadRegister(b));

                        b.Close();

                        // The log is consumed: it is deleted once its registers are in memory.
                        DeleteTempFile(logfileName);

                        return ListRegisterToChart(listRegister, header);
                    }
                    b.Close();
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Pa is the set point, Va the manipulated value and Vm the process value.
        /// </summary>
        private static ChartSamplePacket RegisterToChart(LogRegister register, ulong ms)
        {
            return new ChartSamplePacket { Ms = ms, Sp = register.Pa, Mv = register.Va, Pv = register.Vm };
        }

        /// <summary>
        /// Places the last sample at the span between the header's first-register time and end
        /// time, and spaces earlier samples back by their Dt. Example: a 10000 ms span with later
        /// Dt values summing to 9000 puts the first sample at 1000 and the last at 10000.
        /// </summary>
        private static List<ChartSamplePacket> ListRegisterToChart(List<LogRegister> listRegister,
            LogHeader header)
        {
            List<ChartSamplePacket> lstChart = new List<ChartSamplePacket>();

            DateTime firstRegister = ToDateTime(header.FirstRegister);
            DateTime endOfRecord = ToDateTime(header.Hour);

            TimeSpan difference = endOfRecord.Subtract(firstRegister);

            ulong ms = 0;

            // A first Dt of 0 starts the timeline at 0 instead of aligning its end with the header
            // time.
            if ((listRegister.Count != 0) && (listRegister[0].Dt == 0))
            {
                ms = 0;
            }
            else if (listRegister.Count != 0)
            {
                ulong accumulatedTime = TimeRecorded(listRegister);
                // The subtraction is unsigned. If the summed Dt values exceed the header span, the
                // timeline starts at 0.
                ulong spanMs = Convert.ToUInt64(difference.TotalMilliseconds);
                ms = spanMs > accumulatedTime ? spanMs - accumulatedTime : 0;
            }

            lstChart.Add(RegisterToChart(listRegister[0], ms));

            for (int index = 1; index < listRegister.Count; index++)
            {
                ms += listRegister[index].Dt;
                lstChart.Add(RegisterToChart(listRegister[index], ms));
            }

            return lstChart;
        }

        /// <summary>
        /// maxSize is a register count here, turned into bytes as maxSize * 16 + 56 (100 registers
        /// give 1656). Every exception is swallowed, so the caller gets no signal when the export
        /// fails.
        /// </summary>
        public static void SaveLogFile(string logFileName, string pidId, uint maxSize, string pidName)
        {
            string tempLogFileName = MyDocumentsPath() + "\\" + pidId + LogFileExtension;

            try
            {
                using (BinaryReader b = new BinaryReader(File.Open(tempLogFileName, FileMode.Open)))
                {
                    uint fileSize = (uint)LogFileSize(b);

                    if (fileSize >= 56 + 16)
                    {
                        List<LogRegister> listRegister = new List<LogRegister>();
                        LogHeader header = ReadHeader(b);

                        uint firstRegisterPosition = FirstRegisterPosition(header, maxSize * LogRegister.RegisterSize + 56, fileSize);
                        uint lastRegisterPosition = LastRegisterPosition(header, maxSize * LogRegister.RegisterSize + 56, fileSize);

                        b.BaseStream.Position = firstRegisterPosition;

                        while (b.BaseStream.Position != lastRegisterPosition)
                        {
                            listRegister.Add(ReadRegister(b));

                            if (b.BaseStream.Position == fileSize)
                            {
                                b.BaseStream.Position = 56;
                            }
                        }

                        listRegister.Add(ReadRegister(b));

                        b.Close();

                        // The CSV lines are built before the temp file is deleted, and the file is
                        // deleted only after the CSV is written to disk.
                        List<string> listCsv = ListRegisterToString(listRegister, header);
                        SaveCsvToDisk(logFileName, listCsv, pidName);
                        DeleteTempFile(tempLogFileName);
                    }
                    else
                    {
                        b.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds one CSV line per register, prefixed with its zero-based index, using the same
        /// timeline as ListRegisterToChart. Each register's Hour is set to first-register time plus
        /// its millisecond value, because ToCsv prints it.
        /// </summary>
        private static List<string> ListRegisterToString(List<LogRegister> listRegister, LogHeader header)
        {
            List<string> lstCsv = new List<string>();

            DateTime firstRegister = ToDateTime(header.FirstRegister);
            DateTime endOfRecord = ToDateTime(header.Hour);

            TimeSpan difference = endOfRecord.Subtract(firstRegister);

            ulong ms = 0;

            if ((listRegister.Count != 0) && (listRegister[0].Dt == 0))
            {
                ms = 0;
            }
            else if (listRegister.Count != 0)
            {
                ulong accumulatedTime = TimeRecorded(listRegister);
                ulong spanMs = Convert.ToUInt64(difference.TotalMilliseconds);
                ms = spanMs > accumulatedTime ? spanMs - accumulatedTime : 0;
            }

            listRegister[0].Hour = firstRegister.AddMilliseconds(ms);
            lstCsv.Add("0;" + listRegister[0].ToCsv(ms));

            for (int index = 1; index < listRegister.Count; index++)
            {
                ms += listRegister[index].Dt;
                listRegister[index].Hour = firstRegister.AddMilliseconds(ms);
                lstCsv.Add(index + ";" + listRegister[index].ToCsv(ms));
            }

            return lstCsv;
        }

        /// <summary>
        /// Skips the first register, so the sum is the time from the first sample to the last.
        /// </summary>
        private static ulong TimeRecorded(List<LogRegister> listRegister)
        {
            ulong accumulated = 0;
            for (int index = 1; index < listRegister.Count; index++)
            {
                accumulated += listRegister[index].Dt;
            }
            return accumulated;
        }

        /// <summary>
        /// Consumes exactly the 56 header bytes in file order, leaving the stream at the first
        /// register slot. Next is the offset just past the newest register.
        /// </summary>
        private static LogHeader ReadHeader(BinaryReader b)
        {
            LogHeader header = new LogHeader();
            List<byte> lstId = new List<byte>();
            for (int index = 0; index < 16; index++)
            {
                lstId.Add(b.ReadByte());
            }
            header.WriteId(lstId);
            SystimeDate hour = ReadHeaderDate(b);
            header.Hour = hour;
            SystimeDate firstRegister = ReadHeaderDate(b);
            header.FirstRegister = firstRegister;
            header.Next = b.ReadUInt32();

            return header;
        }

        /// <summary>
        /// Overwrites any existing file. The heading line follows the order ToCsv writes: index,
        /// ms, time, Pa, Va, Vm.
        /// </summary>
        private static void SaveCsvToDisk(string logFileName, List<string> listRegister, string pidName)
        {
            using (var fs = new StreamWriter(logFileName, false, Encoding.Default))
            {
                string pidNo = "[#@#PID#@#]-" + pidName + " Log File";
                string register = "Amostra;Ms;Hora;PA;VA;VM";

                fs.WriteLine(pidNo);
                fs.WriteLine(register);

                for (int i = 0; i < listRegister.Count; i++)
                {
                    fs.WriteLine(listRegister[i]);
                }

                fs.Close();
            }
        }

        /// <summary>
        /// Reads nine ushorts, 18 bytes. DayOfWeek and YDay are kept but ToDateTime ignores them.
        /// </summary>
        private static SystimeDate ReadHeaderDate(BinaryReader b)
        {
            SystimeDate sd;

            sd.Year = b.ReadUInt16();
            sd.Month = b.ReadUInt16();
            sd.Day = b.ReadUInt16();
            sd.Hour = b.ReadUInt16();
            sd.Minute = b.ReadUInt16();
            sd.Second = b.ReadUInt16();
            sd.Millisecond = b.ReadUInt16();
            sd.DayOfWeek = b.ReadUInt16();
            sd.YDay = b.ReadUInt16();

            return sd;
        }

        public static string MyDocumentsPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Out-of-range fields, such as month 0, make the DateTime constructor throw. The callers'
        /// catch blocks turn that into a null result or a skipped export.
        /// </summary>
        private static DateTime ToDateTime(SystimeDate hour)
        {
            return new DateTime(hour.Year, hour.Month, hour.Day, hour.Hour, hour.Minute, hour.Second,
                hour.Millisecond, CultureInfo.InvariantCulture.Calendar);
        }

        /// <summary>
        /// Each register is 16 bytes: a ushort Dt, two skipped bytes, then Pa, Vm and Va as floats
        /// decoded in the host's byte order.
        /// </summary>
        private static LogRegister ReadRegister(BinaryReader b)
        {
            LogRegister register = new LogRegister();

            register.Dt = b.ReadUInt16();
            b.ReadBytes(2);
            register.Pa = BitConverter.ToSingle(b.ReadBytes(4), 0);
            register.Vm = BitConverter.ToSingle(b.ReadBytes(4), 0);
            register.Va = BitConverter.ToSingle(b.ReadBytes(4), 0);
            return register;
        }

        /// <summary>
        /// Example: a 1656-byte file holds (1656 - 56) / 16 = 100 registers.
        /// </summary>
        private static uint MaxRegisters(uint maxFileSize)
        {
            return (maxFileSize - 56) / 16;
        }

        private static uint RegistersCount(uint logFileSize)
        {
            return MaxRegisters(logFileSize);
        }

        private static long LogFileSize(BinaryReader b)
        {
            return b.BaseStream.Length;
        }

        /// <summary>
        /// Only IOException becomes false; other exceptions, such as UnauthorizedAccessException,
        /// reach the caller.
        /// </summary>
        private static bool DeleteTempFile(string tempLogFileName)
        {
            try
            {
                File.Delete(tempLogFileName);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// A file still below its maximum size has not wrapped, so the oldest register is at 56.
        /// Once the file is full, Next points at the oldest register, which is the slot overwritten
        /// next.
        /// </summary>
        private static uint FirstRegisterPosition(LogHeader header, uint maxFileSize, uint logFileSize)
        {
            if (logFileSize < maxFileSize)
            {
                return 56;
            }
            return header.Next;
        }

        /// <summary>
        /// The newest register sits just before Next. When Next has wrapped to 56, the newest is
        /// the last slot in the file; for example, a full 1656-byte file gives 1640.
        /// </summary>
        private static uint LastRegisterPosition(LogHeader header, uint maxFileSize, uint logFileSize)
        {
            if (logFileSize < maxFileSize)
            {
                return header.Next - LogRegister.RegisterSize;
            }
            else if (header.Next == 56)
            {
                return logFileSize - LogRegister.RegisterSize;
            }
            else
            {
                return header.Next - LogRegister.RegisterSize;
            }
        }
    }
}
