/*
 * Carries a batch of chart samples, together with the identifier of the PID they belong to, for
 * passing through an event; each sample holds a ulong Ms and three doubles Sp, Pv and Mv.
 */
using System;
using System.Collections.Generic;

namespace Veltebex.PIDControl.Logs
{
    public class LogEventArgs : EventArgs
    {
        private string _guid;
        private List<ChartSamplePacket> _listChartSamplePacket;

        public LogEventArgs(string guid, List<ChartSamplePacket> listChartSamplePacket)
        {
            this._guid = guid;
            this._listChartSamplePacket = listChartSamplePacket;
        }

        public string PidGuid {
            get { return this._guid; }
        }

        /// <summary>
        /// Builds a new list with the same packet references on every call, so callers can add or
        /// remove items without touching the stored list; the packets themselves are shared, not
        /// copied.
        /// </summary>
        public List<ChartSamplePacket> ListChartSamplePacket
        {
            get
            {
                List<ChartSamplePacket> list = new List<ChartSamplePacket>();

                for (int i = 0; i < this._listChartSamplePacket.Count; i++)
                {
                    list.Add(this._listChartSamplePacket[i]);
                }

                return list;
            }
        }

    }

    public class ChartSamplePacket
    {
        private ulong _ms;
        private double _sp;
        private double _pv;
        private double _mv;

        /// <summary>
        /// Leaves every field at zero; values are then set through the properties.
        /// </summary>
        public ChartSamplePacket()
        {
        }

        public ChartSamplePacket(ulong ms, double sp, double pv, double mv)
        {
            this._ms = ms;
            this._sp = sp;
            this._pv = pv;
            this._mv = mv;
        }

        public ulong Ms
        {
            get { return this._ms; }
            set { this._ms = value; }
        }
        public double Sp
        {
            get { return this._sp; }
            set { this._sp = value; }
        }

        public double Pv
        {
            get { return this._pv; }
            set { this._pv = value; }
        }

        public double Mv
        {
            get { return this._mv; }
            set { this._mv = value; }
        }
    }
}
