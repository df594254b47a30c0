/*
 * Serializes parameter sets into byte arrays with a BinaryWriter over a MemoryStream, so every
 * multi-byte field comes out little-endian and the order of the writes below is the byte layout.
 * Each overload works on its own and returns a new array.
 */
using System.IO;
using PELTELOR.ElreVia.DeviceEditorProfibus.Data;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.ModularDevice
{
    /// <summary>
    /// Builds the service data (SDO) the master is configured with: the parameters in a fixed
    /// order, little-endian.
    /// </summary>
    static class SDOBuilder
    {
        internal static byte[] CreateSdoData(DPBusParameterSet busParameters)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                // The field order is the layout: moving one Write shifts the offset of every later
                // field. Each field's width follows its declared type.
                bw.Write(busParameters.stationAddress);
                bw.Write(busParameters.baudrate);
                bw.Write(busParameters.tslot);
                bw.Write(busParameters.minTsdr);
                bw.Write(busParameters.maxTsdr);
                bw.Write(busParameters.ttr);
                bw.Write(busParameters.hsa);
                bw.Write(busParameters.maxRetryLimit);
                // Flush pushes any buffered bytes into the stream before ToArray copies it.
                bw.Flush();
                return ms.ToArray();
            }
        }

        internal static byte[] CreateSdoData(SlaveComParameters comParameters)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                bw.Write(comParameters.stationAddress);
                bw.Write(comParameters.slFlag);
                bw.Write(comParameters.watchdogTime);
                bw.Flush();
                return ms.ToArray();
            }
        }
    }
}
