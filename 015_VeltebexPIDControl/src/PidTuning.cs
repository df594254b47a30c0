/*
 * Estimates a process gain, a dead time and a time constant from a recorded step response and
 * turns them into PID parameters. Tuning copies the samples into In and keeps a second copy,
 * InPrecision, whose values are truncated to Precision decimals. Threshold searches run on the
 * truncated copy, while means and spreads use the raw values. ProcessParameters derives Gs, Tde
 * and Tc from a baseline window and the last 30 samples, optionally smoothing the response with
 * PolynomialAdjustment, a least-squares polynomial fit. ControllerParameters runs
 * ProcessParameters and then computes Gp, Ti and Td.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MatrixClass;

namespace Veltebex.PIDControl
{
    #region Tipe Estructurados
    public class XPoint
    {
        private int _cycle;
        private double _time;
        public XPoint(int cycle, double time)
        {
            _cycle = cycle;
            _time = time;
        }
        public int Cycle
        {
            get { return _cycle; }
        }
        public double Time
        {
            get { return _time; }
        }
    }
    /// <summary>
    /// One recorded sample: a time and a process value. Both setters are public, so Tuning and
    /// PolynomialAdjustment copy every point they receive, and ApplyNoise changes only those
    /// copies.
    /// </summary>
    public class SamplePoint
    {
        private double _pvValue;
        private double _time;
        public SamplePoint(double time, double pvValue)
        {
            this.Time = time;
            this.PvValue = pvValue;
        }
        public double PvValue
        {
            set { _pvValue = value; }
            get { return _pvValue; }
        }
        public double Time
        {
            set { _time = value; }
            get { return _time; }
        }
    }
    #endregion
    /// <summary>
    /// Least-squares polynomial fit of value against time. Adjust must run before Polynom; the
    /// constructor's zeroed coefficient array makes an earlier Polynom call return all-zero values.
    /// </summary>
    public class PolynomialAdjustment
    {
        private int _order;
        private double[,] _coeficients;
        private List<SamplePoint> _points;
        public PolynomialAdjustment(int order, List<SamplePoint> points)
            : this(order, points, 0)
        {
        }
        public PolynomialAdjustment(int order, List<SamplePoint> points, int startIndex)
        {
            _order = order;
            _coeficients = new double[_order + 1, 1];
            _points = new List<SamplePoint>();
            // Points are copied from startIndex on; a startIndex at or past the end leaves the
            // list empty.
            for (int i = startIndex; i < points.Count; i++)
            {
                SamplePoint SP = new SamplePoint(points[i].Time, points[i].PvValue);
                _points.Add(SP);
            }
        }
        public double[,] Adjust()
        {
            #region X Matrix
            // Builds the normal equations, where Xm[i,j] sums t^(i+j) and Ym[i] sums y·t^i, with
            // exponents up to 2·order. Example with order 1 and points (0,1),(1,3),(2,5): Xm =
            // [[3,3],[3,5]] and Ym = [9,13], solved by [1,2], which gives y = 1 + 2t.
            int size = _order + 1;
            int points = _points.Count;
            double[,] Xm = new double[size, size];
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    double summation = 0;
                    for (int k = 0; k < points; k++)
                    {
                        summation += System.Math.Pow(_points[k].Time, (i + j));
                    }
                    Xm[i, j] = summation;
                }
            }
            #endregion
            #region Y Matrix
            double[,] Ym = new double[size, 1];
            for (int i = 0; i < size; i++)
            {
                double summation = 0;
                for (int k = 0; k < points; k++)
                {
                    summation += (_points[k].PvValue * System.Math.Pow(_points[k].Time, i));
                }
                Ym[i, 0] = summation;
            }
            #endregion
            // The solution is a column of order+1 coefficients, constant term first, and replaces
            // the array that Polynom reads.
            _coeficients = Matrix.SolveLinear(Xm, Ym);
            return _coeficients;
        }
        public List<SamplePoint> Polynom()
        {
            if (_coeficients != null)
            {
                List<SamplePoint> ListOfPoints = new List<SamplePoint>();
                // Evaluates the fitted polynomial at each stored time, giving a smoothed list with
                // the same times. _coeficients.Length counts every element of the single-column
                // array, so all coefficients are used.
                for (int i = 0; i < _points.Count; i++)
                {
                    double summation = 0;
                    for (int j = 0; j < _coeficients.Length; j++)
                    {
                        summation += System.Math.Pow(_points[i].Time, j) * _coeficients[j, 0];
                    }
                    SamplePoint SP = new SamplePoint(_points[i].Time, summation);
                    ListOfPoints.Add(SP);
                }
                return ListOfPoints;
            }
            else
            {
                return null;
            }
        }
    }
    public class Tuning
    {
        /// <summary>
        /// InPrecision holds the same times as In with values truncated by SubDecimal, index for
        /// index, so the two lists must keep equal counts.
        /// </summary>
        private List<SamplePoint> In = new List<SamplePoint>();
        private List<SamplePoint> InPrecision = new List<SamplePoint>();
        private const int MAXPRECISION = 10;
        private const int DEFAULTORDER = 10;
        /// <summary>
        /// StartPointMV..EndPointMV is the inclusive baseline window before the step; EndPointMV is
        /// also where the response searches begin.
        /// </summary>
        private int StartPointMV;
        private int EndPointMV;
        private double DeltaMV;
        private double Gs;
        private double Tde;
        private double Tc;
        private double Gp;
        private double Ti;
        private double Td;
        private int Precision;
        /// <summary>
        /// Copies the samples, so ApplyNoise never alters the caller's list. The second constructor
        /// differs only by starting the baseline at index 0.
        /// </summary>
        public Tuning(List<SamplePoint> _In, int _StartPointMV, int _EndPointMV, double _DeltaMV, int _Precision)
        {
            foreach (SamplePoint item in _In)
            {
                SamplePoint SP = new SamplePoint(item.Time, item.PvValue);
                In.Add(SP);
            }
            StartPointMV = _StartPointMV;
            EndPointMV = _EndPointMV;
            DeltaMV = _DeltaMV;
            Precision = _Precision;
            BuildPrecisionList(_Precision);
        }
        public Tuning(List<SamplePoint> _In, int _EndPointMV, double _DeltaMV, int _Precision)
        {
            foreach (SamplePoint item in _In)
            {
                SamplePoint SP = new SamplePoint(item.Time, item.PvValue);
                In.Add(SP);
            }
            StartPointMV = 0;
            EndPointMV = _EndPointMV;
            DeltaMV = _DeltaMV;
            Precision = _Precision;
            BuildPrecisionList(_Precision);
        }
        /// <summary>
        /// Values of MAXPRECISION (10) or more are clamped to 10; smaller values are kept as given.
        /// </summary>
        private void SetPrecision(int _Precision)
        {
            if (_Precision < MAXPRECISION)
            {
                Precision = _Precision;
            }
            else
            {
                Precision = MAXPRECISION;
            }
        }
        /// <summary>
        /// Appends to InPrecision without clearing it, so a rebuild must clear the list first, as
        /// ApplyNoise does.
        /// </summary>
        private void BuildPrecisionList(int _Precision)
        {
            SetPrecision(_Precision);
            foreach (SamplePoint SP in In)
            {
                double PVrounded = SubDecimal(SP.PvValue);
                SamplePoint pv = new SamplePoint(SP.Time, PVrounded);
                InPrecision.Add(pv);
            }
        }
        /// <summary>
        /// These getters return 0 until ProcessParameters has run; Gp, Ti and Td are set only by
        /// ControllerParameters.
        /// </summary>
        public double GetGs
        {
            get { return Gs; }
        }
        public double GetTde
        {
            get { return Tde; }
        }
        public double GetTc
        {
            get { return Tc; }
        }
        public double GetGp
        {
            get { return Gp; }
        }
        public double GetTi
        {
            get { return Ti; }
        }
        public double GetTd
        {
            get { return Td; }
        }
        /// <summary>
        /// Clears the caller's list even when In is empty, then fills it with copies of the raw
        /// samples, including any noise added by ApplyNoise.
        /// </summary>
        public void GetIn(List<SamplePoint> getList)
        {
            getList.Clear();
            if (In.Count != 0)
            {
                foreach (SamplePoint item in In)
                {
                    SamplePoint SP = new SamplePoint(item.Time, item.PvValue);
                    getList.Add(SP);
                }
            }
        }
        /// <summary>
        /// Truncates to Precision decimals from an "F12" string, the same width used by
        /// BuildPrecisionList.
        /// </summary>
        private double SubDecimal(double value)
        {
            // Example with Precision 2: 3.14159 becomes "3.141590000000", the dot is at index 1,
            // and the first 4 characters "3.14" parse to 3.14. -1.239 gives "-1.23", so the cut
            // goes toward zero; digits past the 12th decimal are already rounded by F12.
            string sNumber = value.ToString("F12", CultureInfo.InvariantCulture);
            int DotPosition = sNumber.IndexOf('.');
            return Convert.ToDouble(sNumber.Substring(0, DotPosition + Precision + 1), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Inclusive average of the raw In values from StartIndex to EndIndex.
        /// </summary>
        private double Mean(int StartIndex, int EndIndex)
        {
            double average = 0;
            for (int i = StartIndex; i <= EndIndex; i++)
            {
                average += In[i].PvValue;
            }
            return average / (EndIndex - StartIndex + 1);
        }
        /// <summary>
        /// Sample variance with an N-1 divisor; a one-sample window divides by zero and, with a
        /// zero sum, returns NaN.
        /// </summary>
        private double Var(int StartIndex, int EndIndex, double Mean)
        {
            double Npoints = EndIndex - StartIndex + 1;
            double summation = 0;
            for (int i = StartIndex; i <= EndIndex; i++)
            {
                summation += (In[i].PvValue - Mean) * (In[i].PvValue - Mean);
            }
            return (1 / (Npoints - 1)) * summation;
        }
        /// <summary>
        /// Largest absolute deviation from MeanValue in the inclusive window, which is the peak
        /// noise around the baseline.
        /// </summary>
        private double MaxDelta(int StartIndex, int EndIndex, double MeanValue)
        {
            double MaxDelta = Math.Abs(In[StartIndex].PvValue - MeanValue);
            for (int i = (StartIndex + 1); i <= EndIndex; i++)
            {
                double tmpDelta = Math.Abs(In[i].PvValue - MeanValue);
                if (tmpDelta > MaxDelta)
                {
                    MaxDelta = tmpDelta;
                }
            }
            return MaxDelta;
        }
        /// <summary>
        /// Returns the first index from StartIndex whose truncated value is strictly above limit
        /// when MinMax is 1, and strictly below it otherwise. If nothing crosses, it returns 0, the
        /// same result as a hit at index 0.
        /// </summary>
        private int FindIndex(int StartIndex, double limit, int MinMax)
        {
            int pos = 0;
            if (MinMax == 1)
            {
                for (int i = StartIndex; i < In.Count; i++)
                {
                    if (InPrecision[i].PvValue > limit)
                    {
                        pos = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = StartIndex; i < In.Count; i++)
                {
                    if (InPrecision[i].PvValue < limit)
                    {
                        pos = i;
                        break;
                    }
                }
            }
            return pos;
        }
        /// <summary>
        /// Same search over the given list from index 0; the result is an index into that list.
        /// </summary>
        private int FindIndex(List<SamplePoint> ListOfPoints, double limit, int MinMax)
        {
            int pos = 0;
            if (MinMax == 1)
            {
                for (int i = 0; i < ListOfPoints.Count; i++)
                {
                    if (ListOfPoints[i].PvValue > limit)
                    {
                        pos = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < ListOfPoints.Count; i++)
                {
                    if (ListOfPoints[i].PvValue < limit)
                    {
                        pos = i;
                        break;
                    }
                }
            }
            return pos;
        }
        public void ProcessParameters(TuningMethod Method, int Order)
        {
            #region Mean
            double MeanValue = Mean(StartPointMV, EndPointMV);
            #endregion
            #region Variance and MaxDelta
            // The settled value is the mean of the last 30 raw samples, so In needs at least 30
            // points. DeltaOut is the settled change from the baseline, and its sign sets the
            // search direction.
            double DeltaOut = Mean(In.Count - 30, In.Count - 1) - MeanValue;
            int Sign=1;
            if(DeltaOut<0)
                Sign=-1;
            // Gain is the settled change per unit of the manipulated-variable step; a DeltaMV of 0
            // gives an infinite or NaN gain.
            Gs = DeltaOut / DeltaMV;
            double Variance = Var(StartPointMV, EndPointMV, MeanValue);
            double MaxDelta = this.MaxDelta(StartPointMV, EndPointMV, MeanValue);
            #endregion
            #region Tde Process Calculation
            // The threshold sits half the noise band (MaxDelta + Variance) beyond the baseline
            // mean, in the step's direction. Example: mean 10, MaxDelta 0.2, Variance 0.01,
            // rising, gives 10 + 0.105 = 10.105, then truncated like InPrecision.
            double limitValuePOS = (2 * MeanValue + (Sign * (MaxDelta + Variance))) / 2;
            limitValuePOS = SubDecimal(limitValuePOS);
            // The first truncated sample after EndPointMV that leaves the band, plus one, marks
            // the response start, and Tde is its time minus the time at EndPointMV. If no sample
            // crosses, FindIndex gives 0 and the index becomes 1.
            int indexPOS = FindIndex(EndPointMV, limitValuePOS, Sign) + 1;
            Tde = In[indexPOS].Time - In[EndPointMV].Time;
            #endregion
            #region Tc Process Calculation
            int indexPOS2;
            //Use POLYSTAT's model for fast process with sample time=1 ms, for example
            if (Method == TuningMethod.POLYSTAT)
            {
                // The target is 63.2 % of the settled change above the baseline: mean 10 and
                // DeltaOut 5 give 13.16.
                double limitValuePOS2 = 0.632 * DeltaOut + MeanValue;
                limitValuePOS2 = SubDecimal(limitValuePOS2);
                PolynomialAdjustment PolyAdjust = new PolynomialAdjustment(Order, In, indexPOS);//Polystat is used when the operator
                //increase the sampling rate (lower SampleTime),this is for a faster process.
                PolyAdjust.Adjust();
                List<SamplePoint> ListPointsSmooth = PolyAdjust.Polynom();
                // The fit covers In from indexPOS on, so the index found in the smoothed list is
                // shifted by indexPOS back to an In index.
                indexPOS2 = FindIndex(ListPointsSmooth, limitValuePOS2, Sign) + indexPOS;
            }
            else
            {
                // Without smoothing, the 63.2 % target is moved by half the noise band in the
                // step's direction, as for Tde, and searched on the truncated data from
                // EndPointMV.
                double limitValuePOS2 = (2 * (0.632 * DeltaOut + MeanValue) + Sign * (Variance + MaxDelta)) / 2;
                limitValuePOS2 = SubDecimal(limitValuePOS2);
                indexPOS2 = FindIndex(EndPointMV, limitValuePOS2, Sign) + 1;
            }
            // Tc is measured from the end of the dead time, not from the step.
            Tc = (In[indexPOS2].Time - In[indexPOS].Time);
            #endregion
        }
        public void ProcessParameters(TuningMethod Method)
        {
            ProcessParameters(Method, DEFAULTORDER);
        }
        /// <summary>
        /// Returns {Gp, Ti, Td} and also stores them for the getters; SampleTime is divided by
        /// 1000, halved and added to the dead time. Example: Tc 4, Gs 2, Tf 1, Tde 0.95 and
        /// SampleTime 100 (giving 0.05) yield Gp = 4 / (2·2) = 1, Ti = 4 and Td = (0.95 + 0.05) / 2
        /// = 0.5.
        /// </summary>
        public double[] ControllerParameters(double Tf, double SampleTime, TuningMethod Method, int Order)
        {
            double[] retController = new double[3];
            ProcessParameters(Method, Order);
            retController[0] = Gp = Tc / (Gs * (Tf + Tde + SampleTime / 1000 / 2));
            retController[1] = Ti = Tc;
            retController[2] = Td = (Tde + SampleTime / 1000 / 2) / 2;
            return retController;
        }
        public double[] ControllerParameters(double Tf, double SampleTime, TuningMethod Method)
        {
            return ControllerParameters(Tf, SampleTime, Method, DEFAULTORDER);
        }

        /// <summary>
        /// Uniform ADDITIVE noise
        /// </summary>
        /// <param name="MaxValue"></param>
        /// <param name="MinValue"></param>
        public void ApplyNoise(double MaxValue, double MinValue)
        {
            Random NoiseGenerator = new Random();
            double Noise;
            for (int i = 0; i < In.Count; i++)
            {
                // Each sample gets its own draw, scaled into [MinValue, MaxValue); note that the
                // parameters are ordered max first, then min.
                Noise = NoiseGenerator.NextDouble() * (MaxValue - MinValue) + MinValue;
                In[i].PvValue = In[i].PvValue + Noise;
            }
            // InPrecision is rebuilt so the truncated values match the noisy raw ones.
            InPrecision.Clear();
            BuildPrecisionList(Precision);
        }
        public bool SaveListOfPoints(string fileName)
        {
            try
            {
                // Builds one "time;value" line per truncated sample in invariant culture and
                // writes the text to the named file in the root of drive C:. Any exception,
                // including a failure to open the file, makes the method return false.
                System.IO.StreamWriter wr = new System.IO.StreamWriter(@"c:\" + fileName);
                string sToRecord = "";
                foreach (SamplePoint item in InPrecision)
                {
                    sToRecord += item.Time.ToString(CultureInfo.InvariantCulture) + ";" + item.PvValue.ToString(CultureInfo.InvariantCulture) + "\n";
                }
                wr.WriteLine(sToRecord);
                wr.Flush();
                wr.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
