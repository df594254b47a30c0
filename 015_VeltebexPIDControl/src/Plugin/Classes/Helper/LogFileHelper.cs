/*
 * Converts a binary PID log, stored as <pidId>.pidlog in the user's Personal folder, into chart
 * samples or a semicolon-separated CSV file. The file has a 56-byte header (16 id bytes, two dates
 * of nine 16-bit fields, a 4-byte next-write offset) and then 16-byte registers, which become a
 * ring once the file reaches its maximum size. Both public readers walk the ring from oldest to
 * newest, wrapping from end of file back to offset 56. They then rebuild an absolute millisecond
 * timeline from the header dates and the per-register deltas, and delete the source file after a
 * successful conversion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Veltebex.PIDControl.Plugin.Logs;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.DataObjects;
using _3S.ElreVia.OnlineUI;
using LogError = _3S.ElreVia.Core.MessageView.LogMessage;

namespace Veltebex.PIDControl.Plugin.Classes.Helper
{
  class LogFileHelper
  {
    public const string LogFileExtension = ".pidlog";

    #region Public Methods

    /// <summary>
    /// Returns null when the file is missing or locked (File.Open asks for read/write access with
    /// no sharing), when it is shorter than 72 bytes, or when any read or date conversion throws.
    /// maxSize is compared as-is with the file length in bytes to decide whether the ring has
    /// wrapped.
    /// </summary>
    public static List<ChartSamplePacket> ReadLogFile(string pidId, uint maxSize)
    {
      var fileName = MyDocumentsPath() + "\\" + pidId + LogFileExtension;
      try
      {
        using (var binaryReader =
          new BinaryReader(File.Open(fileName, FileMode.Open)))
        {
          var logFileSize = (uint)LogFileSize(binaryReader);
          // 72 bytes is the 56-byte header plus one 16-byte register, so a shorter file has no
          // sample to read.
          if (logFileSize >= 72)
          {
            var listRegister = new List<LogRegister>();
            var header = ReadHeader(binaryReader);
            var firstRegisterPosition = FirstRegisterPosition(header, maxSize, logFileSize);
            var lastRegisterPosition = LastRegisterPosition(header, maxSize, logFileSize);

            //Ir para o primeiro registro
            binaryReader.BaseStream.Position = firstRegisterPosition;

            //Verifica se chegou ao último e começa a ler
            while (binaryReader.BaseStream.Position != lastRegisterPosition)
            {
              listRegister.Add(ReadRegister(binaryReader));
              // At end of file, reading wraps to the first register after the header. A rotated
              // log is therefore read from Next to the end and then from 56 up to the newest
              // register.
              if (binaryReader.BaseStream.Position == logFileSize)
              {
                binaryReader.BaseStream.Position = 56;
              }
            }

            //Como está na metade do loop, falta o ultimo registro
            listRegister.Add(ReadRegister(binaryReader));
            binaryReader.Close();
            var chart = ListRegisterToChart(listRegister, header);
            // The source log is deleted only after the conversion has succeeded.
            DeleteTempFile(fileName);
            return chart;
          }

          binaryReader.Close();
          return null;
        }
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Maps register fields onto chart series: Pa to Sp, Va to Mv and Vm to Pv.
    /// </summary>
    private static ChartSamplePacket RegisterToChart(LogRegister register, ulong ms)
    {
      return new ChartSamplePacket()
      {
        Ms = ms,
        Sp = register.Pa,
        Mv = register.Va,
        Pv = register.Vm
      };
    }

    /// <summary>
    /// Places the samples on a millisecond axis that ends at the span between header.FirstRegister
    /// and header.Hour. The start is that span minus the deltas of every register after the first,
    /// and each later delta is added to it. For example, a 5000 ms span with deltas x, 100 and 200
    /// gives 4700, 4800 and 5000. When the first register's delta is 0, the axis starts at 0
    /// instead.
    /// </summary>
    private static List<ChartSamplePacket> ListRegisterToChart(List<LogRegister> listRegister, LogHeader header)
    {
      var list = new List<ChartSamplePacket>();

      //Calcular o tempo gasto sem log
      //Pegar o primeiro registro escrito
      var date = ToDateTime(header.FirstRegister);
      //Pegar o segundo
      var date2 = ToDateTime(header.Hour);
      //Calcular o delta (esta em ms)
      TimeSpan difference = date2.Subtract(date);
      ulong counter = 0;

      if (listRegister.Count != 0 && listRegister[0].Dt == 0)
      {
        counter = 0;
      }
      else if (listRegister.Count != 0)
      {
        var timeRecorded = TimeRecorded(listRegister);
        // The result is unsigned: when the recorded deltas exceed the header span, the timeline
        // starts at 0.
        var spanMs = Convert.ToUInt64(difference.TotalMilliseconds);
        counter = spanMs > timeRecorded ? spanMs - timeRecorded : 0;
      }

      // The list has at least one entry here, because both readers add the newest register after
      // their loop.
      list.Add(RegisterToChart(listRegister[0], counter));

      for (int i = 1; i < listRegister.Count; i++)
      {
        counter += listRegister[i].Dt;
        list.Add(RegisterToChart(listRegister[i], counter));
      }

      return list;
    }

    /// <summary>
    /// Here maxSize is a register count, turned into bytes as maxSize * 16 + 56 before the wrap
    /// test; for example, 100 registers give 1656 bytes. Every failure is swallowed, so the caller
    /// gets no sign of whether the CSV was written.
    /// </summary>
    public static void SaveLogFile(string logFileName, string pidId, uint maxSize, string pidName)
    {
      var fileName = MyDocumentsPath() + "\\" + pidId + LogFileExtension;
      try
      {
        using (var binaryReader =
          new BinaryReader(File.Open(fileName, FileMode.Open)))
        {
          var logFileSize = (uint)LogFileSize(binaryReader);
          if (logFileSize >= 72)
          {
            var listRegister = new List<LogRegister>();

            var header = ReadHeader(binaryReader);
            var maximoFileSize = maxSize * LogRegister.RegisterSize + 56;
            var firstRegisterPosition = FirstRegisterPosition(header, maximoFileSize, logFileSize);
            var lastRegisterPosition = LastRegisterPosition(header, maximoFileSize, logFileSize);

            //Ir para o primeiro registro
            binaryReader.BaseStream.Position = firstRegisterPosition;

            //Verifica se chegou ao último e começa a ler
            while (binaryReader.BaseStream.Position != lastRegisterPosition)
            {
              listRegister.Add(ReadRegister(binaryReader));
              if (binaryReader.BaseStream.Position == logFileSize)
              {
                binaryReader.BaseStream.Position = 56;
              }
            }

            //Como está na metade do loop, falta o ultimo registro
            listRegister.Add(ReadRegister(binaryReader));

            binaryReader.Close();
            var listRegisterStr = ListRegisterToString(listRegister, header);

            SaveCsvToDisk(logFileName, listRegisterStr, pidName);

            DeleteTempFile(fileName);
          }
          else
          {
            binaryReader.Close();
          }
        }
      }
      catch (Exception)
      {

      }
    }

    /// <summary>
    /// Uses the same timeline as ListRegisterToChart. It also stamps each register's Hour as
    /// header.FirstRegister plus its millisecond offset, so every row carries both, prefixed by its
    /// zero-based sample index.
    /// </summary>
    private static List<string> ListRegisterToString(List<LogRegister> listRegister, LogHeader header)
    {
      var list = new List<string>();

      //Calcular o tempo gasto sem log
      //Pegar o primeiro registro escrito
      var date = ToDateTime(header.FirstRegister);
      //Pegar o segundo
      var date2 = ToDateTime(header.Hour);
      //Calcular o delta (esta em ms)
      TimeSpan difference = date2.Subtract(date);
      ulong counter = 0;

      if (listRegister.Count != 0 && listRegister[0].Dt == 0)
      {
        counter = 0;
      }
      else if (listRegister.Count != 0)
      {
        var timeRecorded = TimeRecorded(listRegister);
        var spanMs = Convert.ToUInt64(difference.TotalMilliseconds);
        counter = spanMs > timeRecorded ? spanMs - timeRecorded : 0;
      }

      listRegister[0].Hour = date.AddMilliseconds(counter);
      list.Add("0;" + listRegister[0].ToCsv(counter));

      for (int i = 1; i < listRegister.Count; i++)
      {
        counter += listRegister[i].Dt;
        listRegister[i].Hour = date.AddMilliseconds(counter);
        list.Add(i + ";" + listRegister[i].ToCsv(counter));
      }

      return list;
    }

    /// <summary>
    /// Sums the deltas from the second register onward; the first delta is left out because the
    /// timeline starts at the first register.
    /// </summary>
    private static ulong TimeRecorded(List<LogRegister> listRegister)
    {
      ulong counter = 0;
      for (int i = 1; i < listRegister.Count; i++)
      {
        counter += listRegister[i].Dt;
      }
      return counter;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Reads from the current position, which is 0 right after opening: 16 id bytes, Hour,
    /// FirstRegister, then the offset of the next register to write, 56 bytes in all.
    /// </summary>
    static LogHeader ReadHeader(BinaryReader b)
    {
      var header = new LogHeader();
      var listOfByte = new List<byte>();
      for (int i = 0; i < 16; i++)
      {
        //Lê o byte da posição atual: Do 0 até 16
        listOfByte.Add(b.ReadByte());
      }
      header.WriteId(listOfByte);

      //Hour
      var hour = ReadHeaderDate(b);
      header.Hour = hour;

      //FirstRegister
      var firstRegister = ReadHeaderDate(b);
      header.FirstRegister = firstRegister;

      //Próximo a ser gravado
      header.Next = b.ReadUInt32();

      return header;
    }

    /// <summary>
    /// Overwrites logFileName using Encoding.Default. The first line is a marker carrying the PID
    /// name, and the second names the columns that ListRegisterToString fills.
    /// </summary>
    private static void SaveCsvToDisk(string logFileName, List<string> listRegister, string pidName)
    {
      using (var file = new StreamWriter(logFileName, false, Encoding.Default))
      {
        string pidHeaderName = "[#@#PID#@#]-" + pidName + " Log File";
        string logHeader = "Amostra;Ms;Hora;PA;VA;VM";

        file.WriteLine(pidHeaderName);
        file.WriteLine(logHeader);

        for (int i = 0; i < listRegister.Count; i++)
        {
          file.WriteLine(listRegister[i]);
        }

        file.Close();
      }
    }

    /// <summary>
    /// Consumes 18 bytes as nine little-endian 16-bit fields in SystimeDate order; ToDateTime later
    /// ignores DayOfWeek and YDay.
    /// </summary>
    private static SystimeDate ReadHeaderDate(BinaryReader b)
    {
      var date = new SystimeDate
      {
        Year = b.ReadUInt16(),
        Month = b.ReadUInt16(),
        Day = b.ReadUInt16(),
        Hour = b.ReadUInt16(),
        Minute = b.ReadUInt16(),
        Second = b.ReadUInt16(),
        Millisecond = b.ReadUInt16(),
        DayOfWeek = b.ReadUInt16(),
        YDay = b.ReadUInt16()
      };

      return date;
    }

    /// <summary>
    /// The DateTime constructor throws on out-of-range fields such as a zero month, and the public
    /// readers turn that into a silent failure.
    /// </summary>
    private static DateTime ToDateTime(SystimeDate hour)
    {
      var dt = new DateTime(hour.Year, hour.Month, hour.Day, hour.Hour, hour.Minute, hour.Second, hour.Millisecond, CultureInfo.InvariantCulture.Calendar);
      return dt;
    }

    /// <summary>
    /// Consumes exactly 16 bytes: a 16-bit millisecond delta, two skipped bytes, then Pa, Vm and Va
    /// as 4-byte floats decoded in the machine's byte order.
    /// </summary>
    private static LogRegister ReadRegister(BinaryReader b)
    {
      var register = new LogRegister
      {
        Dt = b.ReadUInt16()
      };

      b.ReadBytes(2);
      register.Pa = BitConverter.ToSingle(b.ReadBytes(4), 0);
      register.Vm = BitConverter.ToSingle(b.ReadBytes(4), 0);
      register.Va = BitConverter.ToSingle(b.ReadBytes(4), 0);
      return register;
    }

    /// <summary>
    /// Counts the whole registers that fit after the header; for example, 216 bytes gives (216 -
    /// 56) / 16 = 10. A size under 56 wraps around in uint arithmetic.
    /// </summary>
    private static uint MaxRegisters(uint maxFileSize)
    {
      return (maxFileSize - 56) / LogRegister.RegisterSize;
    }

    private static uint RegistersCount(uint logFileSize)
    {
      return MaxRegisters(logFileSize);
    }

    private static long LogFileSize(BinaryReader b)
    {
      return b.BaseStream.Length;
    }

    public static string MyDocumentsPath()
    {
      return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    }

    /// <summary>
    /// Only IOException becomes false; any other exception reaches the caller.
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
    /// Until the file reaches maxFileSize, the log has not wrapped and the oldest register is the
    /// first slot. Once the file is full, header.Next, the slot to be overwritten next, holds the
    /// oldest register.
    /// </summary>
    private static uint FirstRegisterPosition(LogHeader header, uint maxFileSize, uint logFileSize)
    {
      //Escreve direto, não alcançou o tamanho máximo ainda
      if (logFileSize < maxFileSize)
      {
        //Vai para o primeiro registro escrito, isto é, desconsidera o cabeçalho
        return 56;
      }

      return header.Next;
    }

    /// <summary>
    /// Gives the offset of the newest register, the slot just before Next. For example, an
    /// unwrapped log with Next = 104 ends at 88, so registers at 56, 72 and 88 are read.
    /// </summary>
    private static uint LastRegisterPosition(LogHeader header, uint maxFileSize, uint logFileSize)
    {
      if (logFileSize < maxFileSize)
      {
        //Se o log ainda não atingiu a quantidade máxima de registro escreve direto,
        //diminui 16 para retornar o valor em relação aos bytes e não ao registro
        return header.Next - LogRegister.RegisterSize;
      }
      else
      {
        if (header.Next == 56)
        {
          //Na rotação o proximo a ser escrito é o primeiro registro, então o último é o final do arquivo
          return logFileSize - LogRegister.RegisterSize;
        }
        else
        {
          return header.Next - LogRegister.RegisterSize;
        }
      }
    }
    #endregion
  }
}
