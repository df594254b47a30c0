/*
 * Turns a recorded series of time/value samples into a static gain, a delay and a rise time, and
 * from them into three controller parameters. Tuning copies the input into In and builds
 * InPrecision, a copy truncated to Precision decimals. ProcessParameters reads the baseline span
 * and the last 30 samples from In, searches thresholds in InPrecision and stores Gs, Tde and Tc.
 * ControllerParameters then combines these into Gp, Ti and Td. For POLYSTAT, PolynomialAdjustment
 * fits a least-squares polynomial after the delay, and the 63.2% crossing is searched on that
 * curve instead.
 */
using System;
using System.Collections.Generic;
using MatrixClass;
using System.IO;
using System.Globalization;

namespace Veltebex.PIDControl.Plugin
{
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
            get
            {
                return _cycle;
            }
        }

        public double Time
        {
            get
            {
                return _time;
            }
        }
    }

    /// <summary>
    /// PvValue can be changed in place, so the classes below copy points rather than share the
    /// caller's instances.
    /// </summary>
    public class SamplePoint
    {
        private double _pvValue;
        private double _time;

        public SamplePoint(double time, double pvValue)
        {
            Time = time;
            PvValue = pvValue;
        }

        public double PvValue
        {
            get
            {
                return _pvValue;
            }
            set
            {
                _pvValue = value;
            }
        }

        public double Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }
    }

    public class PolynomialAdjustment
    {

        private int _order;
        private double[,] _coeficients;
        private List<SamplePoint> _points;

        public PolynomialAdjustment(int order, List<SamplePoint> points)
            : this(order, points, 0)
        { }

        /// <summary>
        /// Copies the points from startIndex to the end, so index 0 of the fit is
        /// points[startIndex]. A startIndex at or past points.Count leaves the fit empty.
        /// </summary>
        public PolynomialAdjustment(int order, List<SamplePoint> points, int startIndex)
        {
            _order = order;
            _coeficients = new double[_order + 1, 1];
            _points = new List<SamplePoint>();
            for (int i = startIndex; i < points.Count; i++)
            {
                SamplePoint pointCopy = new SamplePoint(points[i].Time, points[i].PvValue);
                _points.Add(pointCopy);
            }
        }

        /// <summary>
        /// Solves the normal equations A·c = b, where A[i,j] is the sum of t^(i+j) and b[i] is the
        /// sum of y·t^i. Row i of the resulting (order+1) x 1 column is the coefficient of t^i.
        /// </summary>
        public double[,] Adjust()
        {
            int n = _order + 1;
            int m = _points.Count;
            double[,] matrix = new double[n, n];
            // Build n x n square matrix
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    double value = 0;
                    for (int k = 0; k < m; k++)
                    {
                        value += Math.Pow(_points[k].Time, i + j);
                    }
                    matrix[i, j] = value;
                }
            }

            // Build n x 1 matrix 
            double[,] b = new double[n, 1];

            for (int i = 0; i < n; i++)
            {
                double value = 0;
                for (int j = 0; j < m; j++)
                {
                    value += _points[j].PvValue * Math.Pow(_points[j].Time, i);
                }
                b[i, 0] = value;
            }

            _coeficients = Matrix.SolveLinear(matrix, b);
            return _coeficients;
        }

        /// <summary>
        /// Evaluates the fit at each copied sample time. Before Adjust runs, the coefficients are
        /// the constructor's zero array, so every value is 0. The method returns null only if
        /// SolveLinear returned null.
        /// </summary>
        public List<SamplePoint> Polynom()
        {
            List<SamplePoint> pointList = new List<SamplePoint>();
            if (_coeficients != null)
            {
                for (int k = 0; k < _points.Count; k++)
                {
                    double y = 0;
                    for (int i = 0; i < _coeficients.Length; i++)
                    {
                        y += Math.Pow(_points[k].Time, i) * _coeficients[i, 0];
                    }
                    SamplePoint point = new SamplePoint(_points[k].Time, y);
                    pointList.Add(point);
                }

                return pointList;
            }
            else
                return null;
        }
    }

    public class Tuning
    {
        /// <summary>
        /// SetPrecision caps Precision at 10, which keeps SubDecimal inside its 12-decimal text.
        /// DEFAULTORDER is the polynomial order used by the overloads that take no order.
        /// </summary>
        private const int MAXPRECISION = 10;
        private const int DEFAULTORDER = 10;
        /// <summary>
        /// Indices into In that bound the baseline span, both ends inclusive. The delay search
        /// starts at EndPointMV, and Tde is measured from it.
        /// </summary>
        private int StartPointMV;
        private int EndPointMV;
        private double DeltaMV;
        private double Gs, Tde, Tc, Gp, Ti, Td;
        private int Precision;
        private List<SamplePoint> In = new List<SamplePoint>();
        private List<SamplePoint> InPrecision = new List<SamplePoint>();

        public Tuning(List<SamplePoint> _In, int _StartPointMV, int _EndPointMV, double _DeltaMV, int _Precision)
        {
            // Copying every point keeps ApplyNoise from changing the caller's objects.
            foreach (SamplePoint p in _In)
            {
                SamplePoint point = new SamplePoint(p.Time, p.PvValue);
                In.Add(point);
            }

            StartPointMV = _StartPointMV;
            EndPointMV = _EndPointMV;
            DeltaMV = _DeltaMV;
            Precision = _Precision;

            BuildPrecisionList(_Precision);
        }

        public Tuning(List<SamplePoint> _In, int _EndPointMV, double _DeltaMV, int _Precision)
        {
            foreach (SamplePoint p in _In)
            {
                SamplePoint point = new SamplePoint(p.Time, p.PvValue);
                In.Add(point);
            }

            StartPointMV = 0;
            EndPointMV = _EndPointMV;
            DeltaMV = _DeltaMV;
            Precision = _Precision;

            BuildPrecisionList(_Precision);
        }

        private void SetPrecision(int _Precision)
        {
            if (_Precision < MAXPRECISION)
                Precision = _Precision;
            else
                Precision = MAXPRECISION;
        }

        public double GetGs
        {
            get
            {
                return Gs;
            }
        }

        public double GetTde
        {
            get
            {
                return Tde;
            }
        }

        public double GetTc
        {
            get
            {
                return Tc;
            }
        }

        public double GetGp
        {
            get
            {
                return Gp;
            }
        }

        public double GetTi
        {
            get
            {
                return Ti;
            }
        }

        public double GetTd
        {
            get
            {
                return Td;
            }
        }

        /// <summary>
        /// Replaces the contents of getList with copies of In, including any noise that has been
        /// applied.
        /// </summary>
        public void GetIn(List<SamplePoint> getList)
        {
            getList.Clear();
            if (In.Count != 0)
            {
                foreach (SamplePoint p in In)
                {
                    SamplePoint point = new SamplePoint(p.Time, p.PvValue);
                    getList.Add(point);

                }
            }
        }

        public void ProcessParameters(TuningMethod Method, int Order)
        {
            // Calculate static gain 
            double M0 = Mean(StartPointMV, EndPointMV);
            // The last 30 samples stand for the settled value. In must therefore hold at least 30
            // points, or the index goes negative and the list indexer throws.
            double M1 = Mean(In.Count - 30, In.Count - 1);
            // sign is +1 for a rise and -1 for a fall, and a zero change counts as a rise. It
            // picks the comparison in FindIndex and the side of M0 on which the thresholds lie.
            double sign = 1;
            if ((M1 - M0) < 0)
                sign = -1;
            double Ms = (Mean(In.Count - 30, In.Count - 1) - M0);
            // For example, a baseline mean of 10, a settled mean of 16 and DeltaMV 3 give Gs = 2.
            Gs = Ms / DeltaMV;
            // Calculate limiar for Tu
            double Tu = Var(StartPointMV, EndPointMV, M0);
            double MaxVar = MaxDelta(StartPointMV, EndPointMV, M0);
            // The delay threshold lies half of (variance + largest baseline deviation) beyond M0.
            // For example, M0 = 10, MaxVar = 0.4, Tu = 0.2 and sign 1 give (20 + 0.6) / 2 = 10.3.
            double limit = (2 * M0 + (sign * (MaxVar + Tu))) / 2;
            limit = SubDecimal(limit);
            // Takes the first truncated sample past the threshold, searched from EndPointMV, plus
            // one. If no sample crosses, FindIndex returns 0 and limitIndex becomes 1.
            int limitIndex = FindIndex(EndPointMV, limit, (int)sign) + 1;
            Tde = In[limitIndex].Time - In[EndPointMV].Time;
            // Calculate limiar for Tr
            int ReachIndex;
            if (Method == TuningMethod.POLYSTAT)
            {
                // The 63.2% point of the change. With M0 = 10 and Ms = 6 it is 13.792 before
                // truncation.
                double value = 0.632 * Ms + M0;
                value = SubDecimal(value);
                PolynomialAdjustment po = new PolynomialAdjustment(Order, In, limitIndex);
                po.Adjust();
                List<SamplePoint> poly = po.Polynom();
                // Index 0 of the fitted list is In[limitIndex], so adding limitIndex maps the
                // crossing back to an index in In.
                ReachIndex = FindIndex(poly, value, (int)sign) + limitIndex;
            }
            else
            {
                // Without the fit, the 63.2% level is moved by the same half noise margin as the
                // delay threshold and searched on InPrecision from EndPointMV.
                double reach = (2 * (0.632 * Ms + M0) + (sign * (Tu + MaxVar))) / 2;
                reach = SubDecimal(reach);
                ReachIndex = FindIndex(EndPointMV, reach, (int)sign) + 1;
            }

            Tc = In[ReachIndex].Time - In[limitIndex].Time;
        }

        public void ProcessParameters(TuningMethod Method)
        {
            ProcessParameters(Method, DEFAULTORDER);
        }

        public double[] ControllerParameters(double Tf, double SampleTime, TuningMethod Method, int Order)
        {
            double[] result = new double[3];
            // Recomputes Gs, Tde and Tc from the current samples on every call.
            ProcessParameters(Method, Order);

            // Caclulate controler parameters
            result[0] = Gp = Tc / (Gs * (Tf + Tde + (SampleTime / 1000) / 2));
            result[1] = Ti = Tc;
            result[2] = Td = ((Tde + (SampleTime / 1000) / 2)) / 2;

            return result;
        }

        public double[] ControllerParameters(double Tf, double SampleTime, TuningMethod Method)
        {
            return ControllerParameters(Tf, SampleTime, Method, DEFAULTORDER);
        }

        public void ApplyNoise(double MaxValue, double MinValue)
        {
            Random random = new Random();
            for (int i = 0; i < In.Count; i++)
            {
                // Uniform noise between MinValue and MaxValue is added to every sample in In
                // itself.
                double noise = random.NextDouble() * (MaxValue - MinValue) + MinValue;
                In[i].PvValue += noise;
            }
            // BuildPrecisionList only appends, so clearing first keeps InPrecision the same length
            // as In.
            InPrecision.Clear();
            BuildPrecisionList(Precision);
        }

        public bool SaveListOfPoints(string fileName)
        {
            try
            {
                // Writes the truncated InPrecision values as one "time;value" line per point, in
                // invariant culture, under the C: drive root. Any exception makes the method
                // return false.
                StreamWriter sw = new StreamWriter("c:\\" + fileName);
                string result = "";
                foreach (SamplePoint p in InPrecision)
                {
                    result += p.Time.ToString(CultureInfo.InvariantCulture) + ";" + p.PvValue.ToString(CultureInfo.InvariantCulture) + "\n";
                }
                sw.WriteLine(result);
                sw.Flush();
                sw.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }

        private void BuildPrecisionList(int _Precision)
        {
            SetPrecision(_Precision);

            foreach (SamplePoint p in In)
            {
                double subDValue = SubDecimal(p.PvValue);
                SamplePoint pointCopy = new SamplePoint(p.Time, subDValue);
                InPrecision.Add(pointCopy);
            }
        }


        /// <summary>
        /// Truncates to Precision decimals using a 12-decimal text form, which covers every
        /// precision up to the maximum of 10.
        /// </summary>
        private double SubDecimal(double value)
        {
            string formatedValue = value.ToString("F12", CultureInfo.InvariantCulture);
            int decimalPos = formatedValue.IndexOf('.');
            // Cutting the text truncates toward zero instead of rounding. With Precision 2,
            // 3.14159 gives 3.14 and -2.567 gives -2.56.
            return Convert.ToDouble(formatedValue.Substring(0, decimalPos + Precision + 1), CultureInfo.InvariantCulture);
        }

        private double Mean(int StartIndex, int EndIndex)
        {
            double total = 0;
            for (int index = StartIndex; index <= EndIndex; index++)
            {
                total += In[index].PvValue;
            }

            return total / (EndIndex - StartIndex + 1);
        }

        private double Var(int StartIndex, int EndIndex, double Mean)
        {
            double N = EndIndex - StartIndex + 1;
            double totalSum = 0;
            for (int index = StartIndex; index <= EndIndex; index++)
            {
                totalSum += (In[index].PvValue - Mean) * (In[index].PvValue - Mean);
            }

            // This is the sample variance with an N - 1 divisor, so the span needs at least two
            // points. The value itself, not its square root, becomes Tu.
            return (1 / (N - 1)) * totalSum;
        }

        private double MaxDelta(int StartIndex, int EndIndex, double MeanValue)
        {
            double max = Math.Abs(In[StartIndex].PvValue - MeanValue);
            for (int index = StartIndex + 1; index <= EndIndex; index++)
            {
                double d = Math.Abs(In[index].PvValue - MeanValue);
                if (d > max)
                    max = d;
            }
            return max;
        }

        /// <summary>
        /// Returns the first index from StartIndex whose InPrecision value is strictly above limit
        /// when MinMax is 1, and strictly below it otherwise. It returns 0 when nothing crosses.
        /// </summary>
        private int FindIndex(int StartIndex, double limit, int MinMax)
        {
            int index = 0;
            if (MinMax == 1)
            {
                for (int ix = StartIndex; ix < In.Count; ix++)
                {
                    if (InPrecision[ix].PvValue > limit)
                    {
                        index = ix;
                        break;
                    }
                }
            }
            else
            {
                for (int ix = StartIndex; ix < In.Count; ix++)
                {
                    if (InPrecision[ix].PvValue < limit)
                    {
                        index = ix;
                        break;
                    }
                }
            }

            return index;
        }

        private int FindIndex(List<SamplePoint> ListOfPoints, double limit, int MinMax)
        {
            int index = 0;
            if (MinMax == 1)
            {
                for (int ix = 0; ix < ListOfPoints.Count; ix++)
                {
                    if (ListOfPoints[ix].PvValue > limit)
                    {
                        index = ix;
                        break;
                    }
                }
            }
            else
            {
                for (int ix = 0; ix < ListOfPoints.Count; ix++)
                {
                    if (ListOfPoints[ix].PvValue < limit)
                    {
                        index = ix;
                        break;
                    }
                }
            }

            return index;
        }
    }

}
