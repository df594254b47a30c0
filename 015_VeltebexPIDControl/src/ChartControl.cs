/*
 * Drives a Windows Forms chart that plots three values per sample (sp, pv and mv in series 0, 1
 * and 2) against an X axis that shows either execution cycles or seconds. Points come in through
 * AddPoint or NewAddPoint, and afterwards Update or NewUpdate slides the visible X window forward
 * unless the user has moved it or turned on auto-fit; Left, Right, the mouse shift and the
 * auto-fit methods move that window. Two families of methods sit side by side: the New ones keep a
 * list of cycle/time pairs parallel to the chart points and move the window by list index, while
 * the others do arithmetic on the axis bounds with the sample time. Both families share the axis
 * bounds, the flags and a placeholder point that marks an empty chart, and they save and load the
 * points as semicolon-separated CSV.
 */
using Veltebex.PIDControl.Logs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Veltebex.PIDControl
{
    /// <summary>
    /// All work goes through ChartAreas[0] and Series[0] to Series[2] of the wrapped chart, so the
    /// chart passed in must already have one area and three series; only Series[0] is used to count
    /// points and to read X values.
    /// </summary>
    public class ChartControl
    {
        #region Atributos

        /// <summary>
        /// The wrapped control; its axis Minimum and Maximum are read back as current state by most
        /// methods, so they are part of this class's state and not just display settings.
        /// </summary>
        private Chart _chart;
        /// <summary>
        /// Largest and smallest Y among sp, pv and mv since the first real point; they only widen
        /// as samples arrive, and AdjustYAutoFit pads them into the Y range.
        /// </summary>
        private double _maxYAdded;
        private double _minYAdded;
        /// <summary>
        /// Sampling period in milliseconds, since SampleTimeSeconds divides it by 1000; the non-New
        /// methods use it to turn cycles into seconds and back.
        /// </summary>
        private int _sampleTime;
        /// <summary>
        /// Incremented by every add; NewAddPoint records its value as the new point's cycle, so
        /// cycle numbers keep rising after old points are trimmed.
        /// </summary>
        private int _sampleCounter;

        /// <summary>
        /// Exposed read-only through LeftBlocked and RightBlocked; set when the window reaches the
        /// first or last stored point, and both are set by the resets and by auto-fit.
        /// </summary>
        private bool _leftBlocked;
        private bool _rightBlocked;

        /// <summary>
        /// Step, in points, that one Left/Right or NewLeft/NewRight call moves the window.
        /// </summary>
        private int _displacePoints;

        /// <summary>
        /// Window width in points; outside auto-fit the index window keeps _indMax - _indMin equal
        /// to this value, so it covers NPointsShown + 1 stored entries.
        /// </summary>
        private int _nPointsShown;
        /// <summary>
        /// True when X values are execution cycles, false when they are seconds; nearly every X
        /// computation branches on it.
        /// </summary>
        private bool _xCycle;

        /// <summary>
        /// Set once the user moves the window; while set, Update and NewUpdate stop following new
        /// points, and only the X auto-fit turn-off methods clear it again.
        /// </summary>
        private bool _displacementFlag;
        /// <summary>
        /// While set, Left/Right and NewLeft/NewRight do nothing and the update methods stretch X
        /// over all stored points.
        /// </summary>
        private bool _autoFitFlag;

        /// <summary>
        /// Holds the last exception caught by a save or open operation; those methods report
        /// failure only through a false or null return and leave the details here.
        /// </summary>
        private Exception _fileException;

        /// <summary>
        /// Cap on stored points: NewAddPoint keeps at most MaxPointsStored + 1 and AddPoint at most
        /// MaxPointsStored, dropping the oldest.
        /// </summary>
        private int _maxPointsStored;

        #region NOVO_CONTROLE_EIXO_X

        /// <summary>
        /// One entry per real chart point added through NewAddPoint or the New loaders, at the same
        /// index as that point in each series, holding both its cycle and its time so the New
        /// methods can switch modes or move the window without arithmetic on the axis.
        /// </summary>
        private List<XPoint> _xPoints;

        /// <summary>
        /// Indices into _xPoints of the left and right window edges used by the New navigation
        /// methods; the axis bounds are set from the entries at these indices.
        /// </summary>
        private int _indMin;
        private int _indMax;

        /// <summary>
        /// True only after NewLoadPoints(StreamReader) has read at least one row; every clear and
        /// initialize resets it, and while it is set NewChangeAxisXMode shows the whole file range
        /// instead of the current window.
        /// </summary>
        private bool _fileOpened;

        #endregion

        #endregion

        #region Construtor

        /// <summary>
        /// Only sets defaults; it is InitializeChart that sets the window width and adds the
        /// placeholder point.
        /// </summary>
        public ChartControl(Chart chart)
        {
            #region Construtor ANTIGO

            _chart = chart;

            //A principio entra mostrando o eixo X no modo Ciclo de Execução
            XCycle = true;
            DisplacementFlag = AutoFitFlag = false;

            MaxYAdded = MinYAdded = 0;
            MaxPointsStored = 1000;

            _leftBlocked = true;
            _rightBlocked = true;

            // Integer labels suit the cycle mode chosen above; ChangeAxisXFormat switches the
            // format when the mode flips.
            _chart.ChartAreas[0].AxisX.LabelStyle.Format = "0";
            _chart.ChartAreas[0].AxisY.LabelStyle.Format = "#";
            _chart.ChartAreas[0].AxisY2.LabelStyle.Format = "#";

            #endregion

            #region Parte Adicional NOVO-CONTROLE
            _fileOpened = false;

            _indMin = Convert.ToInt32(0.0);
            // NPointsShown is still 0 at this point, so the index window stays 0..0 until
            // ConfigChart sets both it and _indMax.
            _indMax = NPointsShown;

            _xPoints = new List<XPoint>();
            #endregion
        }

        #endregion

        #region Propriedades
        public double MaxYAdded
        {
            get { return _maxYAdded; }
            set { _maxYAdded = value; }
        }

        public double MinYAdded
        {
            get { return _minYAdded; }
            set { _minYAdded = value; }
        }

        public int SampleTime
        {
            get { return _sampleTime; }
            set { _sampleTime = value; }
        }

        public int DisplacePoints
        {
            get { return _displacePoints; }
            set { _displacePoints = value; }
        }

        public int NPointsShown
        {
            get { return _nPointsShown; }
            set { _nPointsShown = value; }
        }

        public bool XCycle
        {
            get { return _xCycle; }
            set { _xCycle = value; }
        }

        public String AxisXFormat
        {
            set { _chart.ChartAreas[0].AxisX.LabelStyle.Format = value; }
        }

        public bool DisplacementFlag
        {
            get { return _displacementFlag; }
            set { _displacementFlag = value; }
        }

        public bool LeftBlocked
        {
            get { return _leftBlocked; }
        }

        public bool RightBlocked
        {
            get { return _rightBlocked; }
        }

        public bool AutoFitFlag
        {
            get { return _autoFitFlag; }
            set { _autoFitFlag = value; }
        }

        public int NPointsInChart
        {
            get 
            {
                // A single point with negative X is the placeholder added by AddClearedPoint at
                // (-10, -10), so it counts as zero points; only Series[0] is counted, which relies
                // on the three series being kept the same length.
                if (_chart.Series[0].Points.Count == 1 && (_chart.Series[0].Points[0].XValue < 0))
                {
                    return 0;
                }
                else
                {
                    return _chart.Series[0].Points.Count;
                }
            }
        }

        public Exception FileException
        {
            get { return _fileException; }
            set { _fileException = value; }
        }

        public int MaxPointsStored
        {
            get { return _maxPointsStored; }
            set { _maxPointsStored = value; }
        }

        public int SampleCounter
        {
            get { return _sampleCounter; }
            set { _sampleCounter = value; }
        }

        public bool FileOpened
        {
            get { return _fileOpened; }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Ends free mouse shifting: zoom comes back and, with more points than the window, the
        /// window is snapped so its left edge is the entry BinarySearch finds for the current axis
        /// minimum and its right edge NPointsShown entries later. This realigns _indMin and
        /// _indMax, which mouse shifting leaves untouched, before the blocked flags are recomputed.
        /// Example: cycles 0..499, 100 shown and a dragged minimum of 212.4 give index 212 and an
        /// axis of 212..312.
        /// </summary>
        public void DisableMouseShift()
        {
            ZoomState(true);

            if (NPointsInChart > NPointsShown)
            {
                var index = BinarySearch();
                double xMin;
                double xMax;
                if (XCycle)
                {
                    xMin = _xPoints[index].Cycle;
                    xMax = _xPoints[index + NPointsShown].Cycle;
                }
                else
                {
                    xMin = _xPoints[index].Time;
                    xMax = _xPoints[index + NPointsShown].Time;
                }
                _chart.ChartAreas[0].AxisX.Minimum = xMin;
                _chart.ChartAreas[0].AxisX.Maximum = xMax;

                _indMin = index;
                _indMax = index + NPointsShown;

                LeftAndRightState();
            }
        }

        /// <summary>
        /// Derives both blocked flags from the index window: left when it starts at index 0, right
        /// when it ends on the last chart point.
        /// </summary>
        private void LeftAndRightState()
        {
            _leftBlocked = (_indMin == 0);
            _rightBlocked = (_indMax == (NPointsInChart - 1));
        }
        
        /// <summary>
        /// Toma para Y as menores e maiores amplitudes recem lidas do plC
        /// caso a auto-escala do Y esteja true.
        /// </summary>
        public void YAutoFit()
        {
            // NaN bounds hand both Y axes back to the chart's own automatic scaling, so they
            // follow the data instead of fixed limits.
            _chart.ChartAreas[0].AxisY.Minimum = Double.NaN;
            _chart.ChartAreas[0].AxisY.Maximum = Double.NaN;
            _chart.ChartAreas[0].AxisY2.Minimum = Double.NaN;
            _chart.ChartAreas[0].AxisY2.Maximum = Double.NaN;
        }

        /// <summary>
        /// Converte, segundo a condição,
        /// a um novo valor para X do ciclo de execução para o tempo 
        /// ou vice-versa 
        /// </summary>
        /// <returns>novo valor de XCycle</returns>
        public bool NewChangeAxisXMode()
        {
            double minimum;
            double maximum;
            // The new bounds are worked out in the target mode while XCycle still holds the old
            // one. After a file load the whole stored range is shown; otherwise, with more points
            // than the window, the same index window is expressed in the other unit; with fewer,
            // cycle bounds are scaled to seconds by the sample time and time bounds are replaced
            // by the index window.
            if (_fileOpened)
            {
                if (!XCycle)
                {
                    minimum = _xPoints[0].Cycle;
                    maximum = _xPoints[_xPoints.Count - 1].Cycle;
                }
                else
                {
                    minimum = _xPoints[0].Time;
                    maximum = _xPoints[_xPoints.Count - 1].Time;
                }
            }
            else
            {
                if (NPointsInChart > NPointsShown)
                {
                    if (XCycle)
                    {
                        minimum = Math.Round(_xPoints[_indMin].Time, 3);
                        maximum = Math.Round(_xPoints[_indMax].Time, 3);
                    }
                    else
                    {
                        minimum = _xPoints[_indMin].Cycle;
                        maximum = _xPoints[_indMax].Cycle;
                    }
                }
                else
                {
                    if (XCycle)
                    {
                        // Example: with SampleTime 200, a cycle axis of 0..100 becomes 0..20
                        // seconds.
                        minimum = Math.Round(_chart.ChartAreas[0].AxisX.Minimum * SampleTimeSeconds(), 3);
                        maximum = Math.Round(_chart.ChartAreas[0].AxisX.Maximum * SampleTimeSeconds(), 3);
                    }
                    else
                    {
                        minimum = _indMin;
                        maximum = _indMax;
                    }
                }
            }

            // The order below matters: each helper reads the old XCycle to decide what to write,
            // and the flag is flipped only in the return.
            SetXMinMax(minimum, maximum);

            // Rewrites every point's X from _xPoints instead of scaling the X it already has, so
            // the values stay tied to the stored pairs however often the mode is switched.
            NewConvertAxisX();
            // Runs before the flip, so a switch to time gets two-decimal labels and a switch to
            // cycles gets integers.
            ChangeAxisXFormat();

            NewChangeAxisXTitle();

            // Flips the mode and hands the new value back to the caller in one step.
            return XCycle = !XCycle;
        }

        /// <summary>
        /// Titles the axis for the mode being switched to, since it is called before XCycle is
        /// flipped.
        /// </summary>
        private void NewChangeAxisXTitle()
        {
            if (XCycle)
            {
                _chart.ChartAreas[0].AxisX.Title = "Time (s)";
            }
            else
            {
                _chart.ChartAreas[0].AxisX.Title = "Execution Cycle";
            }
        }

        /// <summary>
        /// Older mode switch that scales the current axis bounds and every point's X instead of
        /// reading _xPoints: cycles times SampleTime / 1000 give seconds, and seconds times 1000 /
        /// SampleTime give cycles. With SampleTime 250, cycle 40 becomes 10 s and 10 s becomes
        /// cycle 40 again; both ways round to three decimals.
        /// </summary>
        public bool ChangeAxisXMode()
        {
            if (XCycle)
            {
                _chart.ChartAreas[0].AxisX.Minimum = Math.Round(_chart.ChartAreas[0].AxisX.Minimum * SampleTimeSeconds(), 3);
                _chart.ChartAreas[0].AxisX.Maximum = Math.Round(_chart.ChartAreas[0].AxisX.Maximum * SampleTimeSeconds(), 3);
                _chart.ChartAreas[0].AxisX.Title = "Time (s)";
            }
            else
            {
                _chart.ChartAreas[0].AxisX.Minimum = Math.Round(_chart.ChartAreas[0].AxisX.Minimum * (1000 / Convert.ToDouble(SampleTime)), 3);
                _chart.ChartAreas[0].AxisX.Maximum = Math.Round(_chart.ChartAreas[0].AxisX.Maximum * (1000 / Convert.ToDouble(SampleTime)), 3);

                _chart.ChartAreas[0].AxisX.Title = "Execution Cycle";
            }

            // ConvertAxisX and ChangeAxisXFormat also read the old XCycle, so they must stay
            // before the flip.
            ConvertAxisX();

            ChangeAxisXFormat();

            return XCycle = !XCycle;
        }

        /// <summary>
        /// Clears only when real points exist; a chart holding just the placeholder keeps it, and
        /// the loaders detect and remove it through FirstXPoint.
        /// </summary>
        public void NewClearChart()
        {
            if (NPointsInChart > 0)
            {
                NewInitializeClearChart();
            }
            _fileOpened = false;
        }

        /// <summary>
        /// Resets the chart and the New-method state together: the three series and _xPoints are
        /// emptied, X shows 0..NPointsShown cycles or the same span in seconds, Y shows 0..100 and
        /// the index window returns to 0..NPointsShown. The series are left fully empty, without
        /// the placeholder that InitializeChart adds afterwards.
        /// </summary>
        public void NewInitializeClearChart()
        {
            for (var i = 0; i < 3; i++)
            {
                _chart.Series[i].Points.Clear();
            }
            // Example: 100 points shown at SampleTime 500 give an X span of 0..50 seconds in time
            // mode, or 0..100 in cycle mode.
            var xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
            const double xMin = 0;
            const double yMax = 100;
            const double yMin = 0;

            SetMaxMin(xMin, xMax, yMin, yMax);

            _leftBlocked = true;
            _rightBlocked = true;

            #region Parte Adicional NOVO-CONTROLE
            _indMin = Convert.ToInt32(0.0);
            _indMax = NPointsShown;
            // _xPoints is emptied together with the series so that index i in it keeps naming
            // point i of each series.
            _xPoints.Clear();
            // The next NewAddPoint then records its point as cycle 0.
            SampleCounter = 0;
            #endregion
            _fileOpened = false;
        }

        /// <summary>
        /// Same as NewClearChart but with a caller-given Y range; the parameters come yMax first.
        /// </summary>
        public void NewClearChart(double yMax, double yMin)
        {
            if (NPointsInChart > 0)
            {
                NewInitializeClearChart(yMax, yMin);
            }
            _fileOpened = false;
        }

        /// <summary>
        /// Variant of NewInitializeClearChart that applies the given Y range instead of 0..100.
        /// </summary>
        public void NewInitializeClearChart(double yMax, double yMin)
        {
            for (var i = 0; i < 3; i++)
            {
                _chart.Series[i].Points.Clear();
            }

            var xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
            const double xMin = 0;

            SetMaxMin(xMin, xMax, yMin, yMax);

            _leftBlocked = true;
            _rightBlocked = true;
            #region Parte Adicional NOVO-CONTROLE
            _indMin = Convert.ToInt32(0.0);
            _indMax = NPointsShown;
            _xPoints.Clear();
            SampleCounter = 0;
            #endregion
            _fileOpened = false;
        }

        /// <summary>
        /// Older reset that clears the series, the axes, the blocked flags and SampleCounter but
        /// leaves _xPoints and the index window as they were; none of the non-New methods read
        /// those.
        /// </summary>
        public void InitializeClearChart()
        {
            for (var i = 0; i < 3; i++)
            {
                _chart.Series[i].Points.Clear();
            }
            var xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
            const double xMin = 0;
            const double yMax = 100;
            const double yMin = 0;

            SetMaxMin(xMin, xMax, yMin, yMax);

            _leftBlocked = true;
            _rightBlocked = true;

            SampleCounter = 0;
            _fileOpened = false;
        }

        /// <summary>
        /// Same older reset with the caller's Y range instead of 0..100.
        /// </summary>
        public void InitializeClearChart(double yMax, double yMin)
        {
            for (var i = 0; i < 3; i++)
            {
                _chart.Series[i].Points.Clear();
            }
            var xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
            const double xMin = 0;

            SetMaxMin(xMin, xMax, yMin, yMax);

            _leftBlocked = true;
            _rightBlocked = true;

            SampleCounter = 0;
            _fileOpened = false;
        }
        /// <summary>
        /// Limpa o gráfico para reutilização
        /// </summary>
        public void ClearChart()
        {
            // Clears only when real points exist, while _fileOpened is reset either way.
            if (NPointsInChart > 0)
            {
                InitializeClearChart();
            }
            _fileOpened = false;
        }

        public void ClearChart(double yMax, double yMin)
        {
            if (NPointsInChart > 0)
            {
                InitializeClearChart(yMax, yMin);
            }
            _fileOpened = false;
        }

        /// <summary>
        /// Configura e inicializa o Chart
        /// </summary>
        /// <param name="axisType">True para o Asix X com valores em Ciclo de Execução, False para Tempo</param>
        /// <param name="nPointsShown">Número de pontos a serem inicialmente mostrado na tela</param>
        public void InitializeChart(bool axisType, int nPointsShown, int displacePoints)
        {
            // ConfigChart must come first, since the clear below sizes the X axis and the index
            // window from NPointsShown.
            ConfigChart(axisType, nPointsShown, displacePoints);

            NewInitializeClearChart();
            // Zoom starts off; loading from a log event or ending a mouse shift turns it on.
            ZoomState(false);

            #region Parte Adicional NOVO-CONTROLE
            // Added after the clear, so each series holds exactly one point at (-10, -10) and
            // NPointsInChart reports 0.
            AddClearedPoint();
            #endregion
            _fileOpened = false;
        }

        /// <summary>
        /// Re-initializes with the settings already in place instead of new ones.
        /// </summary>
        public void InitializeChart()
        {
            NewInitializeClearChart();
            ZoomState(false);

            #region Parte Adicional NOVO-CONTROLE
            AddClearedPoint();
            #endregion
            _fileOpened = false;
        }

        #region Parte Adicional NOVO-CONTROLE
        /// <summary>
        /// Puts one point at (-10, -10) in each series, below the 0-based X and Y ranges the resets
        /// set. NPointsInChart treats it as no data, the loaders spot it as a negative first X
        /// other than Single.MinValue, and the first add removes it.
        /// </summary>
        private void AddClearedPoint()
        {
            _chart.Series[0].Points.AddXY(-10.0, -10.0);
            _chart.Series[1].Points.AddXY(-10.0, -10.0);
            _chart.Series[2].Points.AddXY(-10.0, -10.0);
        }
        #endregion

        /// <summary>
        /// Atualiza os valores de máximo e mínimo do eixo Y do Chart
        /// para os especificados como parâmetros
        /// </summary>
        /// <param name="yMax">Novo Máximo do eixo Y</param>
        /// <param name="yMin">Novo Mínimo do eixo Y</param>
        public void SetYMaxMin(double yMax, double yMin)
        {
            // Both Y axes receive the same limits, as in every Y setter of this class.
            _chart.ChartAreas[0].AxisY.Minimum = yMin;
            _chart.ChartAreas[0].AxisY2.Minimum = yMin;

            _chart.ChartAreas[0].AxisY.Maximum = yMax;
            _chart.ChartAreas[0].AxisY2.Maximum = yMax;
        }

        /// <summary>
        /// Habilita o controle de Zoom do Chart com o mouse
        /// </summary>
        /// <param name="state">True for Enables, False for Disables</param>
        public void ZoomState(bool state)
        {
            // Zoomable flags and selection colors change together, so with zoom off a drag
            // selection is drawn transparent.
            _chart.ChartAreas[0].AxisX.ScaleView.Zoomable = state;
            _chart.ChartAreas[0].AxisY.ScaleView.Zoomable = state;

            if (state)
            {
                _chart.ChartAreas[0].CursorX.SelectionColor = Color.PowderBlue;
                _chart.ChartAreas[0].CursorY.SelectionColor = Color.PowderBlue;
            }
            else
            {
                _chart.ChartAreas[0].CursorX.SelectionColor = Color.Transparent;
                _chart.ChartAreas[0].CursorY.SelectionColor = Color.Transparent;
            }

            // Only the Y cursor's user flags are set here; MouseShift sets the X cursor's. The
            // selection ranges below are reset to 0..0 on every call, dropping any half-made
            // selection.
            _chart.ChartAreas[0].CursorY.IsUserEnabled = state;
            _chart.ChartAreas[0].CursorY.IsUserSelectionEnabled = state;
            _chart.ChartAreas[0].CursorX.SelectionStart = 0;
            _chart.ChartAreas[0].CursorX.SelectionEnd = 0;
            _chart.ChartAreas[0].CursorY.SelectionStart = 0;
            _chart.ChartAreas[0].CursorY.SelectionEnd = 0;
        }

        /// <summary>
        /// Adiciona um novo ponto para o gráfico
        /// </summary>
        /// <param name="xTime">Valor para X no modelo Tempo</param>
        /// <param name="sp">Valor para o SP</param>
        /// <param name="pv">Valor para o PV</param>
        /// <param name="mv">Valor para o MV</param>
        public void NewAddPoint(double xTime, double sp, double pv, double mv)
        {
            // The point is stored in _xPoints under the current SampleCounter together with xTime,
            // and its chart X is the cycle or the time depending on the mode, so a later switch
            // can read the other value from the stored pair.
            var point = new XPoint(SampleCounter, xTime);
            _xPoints.Add(point);

            var index = _xPoints.Count - 1;

            var xValue = XCycle ? _xPoints[index].Cycle : _xPoints[index].Time;

            // NPointsInChart is 0 while Series[0] holds one point only when that point is the
            // placeholder; it is removed from the series alone because it never entered _xPoints.
            if (NPointsInChart == 0 && _chart.Series[0].Points.Count == 1)
            {
                RemoveFirstSample();
            }

            _chart.Series[0].Points.AddXY(xValue, sp);
            _chart.Series[1].Points.AddXY(xValue, pv);
            _chart.Series[2].Points.AddXY(xValue, mv);

            // Trims only after the new point is in, keeping at most MaxPointsStored + 1 points;
            // with the default 1000, the 1002nd add drops the oldest point from all three series
            // and from _xPoints together, which keeps the two aligned.
            if (NPointsInChart > MaxPointsStored + 1)
            {
                NewRemoveFirstSample();
            }

            // Runs after the add, so NPointsInChart == 1 inside it means this was the first real
            // point and the Y extremes restart from it.
            UpdateYMinMaxAdded(sp, pv, mv);

            // Incremented last, so the counter equals the cycle the next point will receive.
            SampleCounter++;
        }

        /// <summary>
        /// Adiciona um novo ponto para o gráfico
        /// </summary>
        /// <param name="x">Valor para X</param>
        /// <param name="sp">Valor para o SP</param>
        /// <param name="pv">Valor para o PV</param>
        /// <param name="mv">Valor para o MV</param>
        public void AddPoint(double x, double sp, double pv, double mv)
        {
            // Older add that takes X from the caller and keeps no _xPoints entry; the placeholder
            // check is the same as in NewAddPoint.
            if (NPointsInChart == 0 && _chart.Series[0].Points.Count == 1)
            {
                RemoveFirstSample();
            }

            _chart.Series[0].Points.AddXY(x, sp);
            _chart.Series[1].Points.AddXY(x, pv);
            _chart.Series[2].Points.AddXY(x, mv);

            // Keeps at most MaxPointsStored points, one fewer than NewAddPoint allows.
            if (NPointsInChart > MaxPointsStored)
            {
                RemoveFirstSample();
            }

            UpdateYMinMaxAdded(sp, pv, mv);

            SampleCounter++;
        }

        public bool NewSavePoints(string defaultName)
        {
            Stream myStream;
            bool retBool = false;

            // The dialog is disposed by the using block; a cancelled dialog returns false without
            // touching FileException.
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = ("csv files (*.csv)|*.csv");
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.FileName = defaultName;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // OpenFile on the dialog creates the chosen file, or overwrites it if it
                    // exists.
                    if ((myStream = saveFileDialog.OpenFile()) != null)
                    {
                        try
                        {
                            using (var writer = new StreamWriter(myStream))
                            {
                                var fileName = new FileInfo(saveFileDialog.FileName);

                                // The header starts with the marker that
                                // NewLoadPoints(StreamReader) looks for, followed by the file name
                                // in upper case and a resource text; the loader also requires the
                                // words Chart File or Log File somewhere in this line.
                                var textLine = "[#@#PID#@#]-" + fileName.Name.ToUpper() + Properties.Resources.ChartFile_Text + "\n";

                                // Row i pairs _xPoints[i] with point i of each series, relying on
                                // NewAddPoint and NewRemoveFirstSample keeping them aligned. Each
                                // row is cycle;time;sp;pv;mv; in invariant culture, for example
                                // 12;2.4;50;48.5;30;, with a newline between rows but none after
                                // the last.
                                var numberPoints = NPointsInChart;
                                for (var i = 0; i < numberPoints; i++)
                                {
                                    textLine += (_xPoints[i].Cycle.ToString(CultureInfo.InvariantCulture) + ";");
                                    textLine += (_xPoints[i].Time.ToString(CultureInfo.InvariantCulture) + ";");

                                    for (var j = 0; j < 3; j++)
                                    {
                                        textLine += (_chart.Series[j].Points[i].YValues[0].ToString(CultureInfo.InvariantCulture) + ";");
                                        if (j == 2 && i != numberPoints - 1)
                                        {
                                            textLine += ("\n");
                                        }
                                    }
                                }

                                writer.Write(textLine);

                                writer.Flush();
                                writer.Close();

                                myStream.Close();

                                retBool = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while writing lands here, and the method then returns
                            // false.
                            FileException = ex;
                        }
                    }
                }
            }
            return retBool;
        }

        /// <summary>
        /// Older export that takes X values from the caller, one per chart point, and writes
        /// x;sp;pv;mv; rows with no header; it does not pass the marker check of
        /// NewLoadPoints(StreamReader), but it is the layout LoadPoints reads.
        /// </summary>
        public bool SavePoints(List<double> xValues)
        {
            Stream myStream;
            var saveFileDialog = new SaveFileDialog();
           
            var retBool = false;

            saveFileDialog.Filter = ("csv files (*.csv)|*.csv");
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                if ((myStream = saveFileDialog.OpenFile()) != null)
                {
                    try
                    {
                        var writer = new StreamWriter(myStream);
                        var textLine = "";
                        var numberPoints = NPointsInChart;
                        for (var i = 0; i < numberPoints; i++)
                        {
                            textLine += (xValues[i].ToString() + ";");
                            for (var j = 0; j < 3; j++)
                            {
                                textLine += (_chart.Series[j].Points[i].YValues[0].ToString(CultureInfo.InvariantCulture) + ";");
                                if (j == 2)
                                {
                                    textLine += ("\n");
                                }
                            }
                        }
                        
                        // Every row already ends with a newline and WriteLine adds one more, so
                        // the file ends with an empty line.
                        writer.WriteLine(textLine);

                        writer.Flush();
                        writer.Close();

                        myStream.Close();

                        retBool = true;
                    }
                    catch (Exception ex)
                    {
                        FileException = ex;
                    }
                }
            }

            return retBool;
        }
        
        /// <summary>
        /// Returns an open reader for the chosen CSV, or null when the dialog is cancelled or the
        /// file cannot be opened, in which case the exception is kept in FileException. The caller
        /// owns the reader; LoadPoints and an accepted NewLoadPoints(StreamReader) close it.
        /// </summary>
        public StreamReader OpenFile()
        {
            var openFileDialog = new OpenFileDialog();

            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            openFileDialog.Filter = ("csv files (*.csv)|*.csv");
            openFileDialog.FilterIndex = 0;
            openFileDialog.RestoreDirectory = true;

            StreamReader reader = null;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    FileException = ex;
                    reader = null;
                }
            }

            return reader;
        }

        /// <summary>
        /// Replaces the chart with the samples of a log event: X is the list index in cycle mode or
        /// Ms / 1000 in time mode, while _xPoints receives both, so a later mode switch works on
        /// the loaded data. The axis then spans the first to the last sample and zoom is enabled
        /// for browsing.
        /// </summary>
        public void NewLoadPoints(LogEventArgs e)
        {
            NewClearChart();
            var firstValue = FirstXPoint();
            // NewClearChart leaves a lone placeholder in place, so a negative first X other than
            // the empty-series sentinel Single.MinValue identifies it and it is removed before
            // loading.
            if ((firstValue < 0) && (firstValue != Single.MinValue))
            {
                RemoveFirstSample();
            }

            var sampleList = e.ListChartSamplePacket;
            for (var i = 0; i < sampleList.Count; i++)
            {
                double tempXValue;
                if (XCycle)
                {
                    tempXValue = i;
                }
                else
                {
                    // Example: Ms 2500 gives 2.5 seconds.
                    tempXValue = Convert.ToDouble(sampleList[i].Ms) / 1000;
                }

                _chart.Series[0].Points.AddXY(tempXValue, sampleList[i].Sp);
                _chart.Series[2].Points.AddXY(tempXValue, sampleList[i].Mv);
                _chart.Series[1].Points.AddXY(tempXValue, sampleList[i].Pv);

                var time = Convert.ToDouble(sampleList[i].Ms) / 1000;
                var point = new XPoint(i, time);
                _xPoints.Add(point);
            }

            double xMin;
            double xMax;
            if (XCycle)
            {
                xMin = _xPoints[0].Cycle;
                xMax = _xPoints[_xPoints.Count - 1].Cycle;
            }
            else
            {
                xMin = _xPoints[0].Time;
                xMax = _xPoints[_xPoints.Count - 1].Time;
            }

            SetXMinMax(xMin, xMax);
            ResetZoom(0);
            ZoomState(true);
        }

        /// <summary>
        /// Loads a file written by NewSavePoints and returns true once the header is accepted, even
        /// if no rows follow; a rejected file returns false and is not closed here.
        /// </summary>
        public bool NewLoadPoints(StreamReader file)
        {
            var ret = false;
            if (file != null)
            {
                var line = file.ReadLine();

                if (line != null)
                {
                    // The first line must hold the marker and one of the two type words; anything
                    // else is rejected before the chart is touched.
                    if (line.Contains("[#@#PID#@#]"))
                    {
                        if (line.Contains("Chart File") || line.Contains("Log File"))
                        {
                            ret = true;

                            // Clearing happens only after the header is accepted, so a rejected
                            // file leaves the current plot intact.
                            NewClearChart();
                            var firstValue = FirstXPoint();
                            if ((firstValue < 0) && (firstValue != Single.MinValue))
                            {
                                RemoveFirstSample();
                            }
                            // A row that fails to parse throws out of this method, with the rows
                            // before it already plotted.
                            while ((line = file.ReadLine()) != null)
                            {
                                double xValue;
                                // Each row splits on ';' into cycle, time, sp, pv, mv and a
                                // trailing empty field left by the final ';'.
                                var splitedStr = line.Split(new[] { ';' });

                                if (XCycle)
                                {
                                    xValue = Convert.ToDouble(splitedStr[0], CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    xValue = Convert.ToDouble(splitedStr[1], CultureInfo.InvariantCulture);
                                }

                                // Columns 2 up to the one before the trailing empty field go to
                                // series 0, 1 and 2 in turn; for 12;2.4;50;48.5;30; the split has
                                // 6 fields, so i runs from 2 to 4.
                                for (var i = 2; i < (splitedStr.GetLength(0) - 1); i++)
                                {
                                    var yValue = Convert.ToDouble(splitedStr[i], CultureInfo.InvariantCulture);

                                    _chart.Series[i - 2].Points.AddXY(xValue, yValue);                                   
                                }

                                // The stored pair holds both the cycle and the time columns,
                                // whatever the current mode, so NewChangeAxisXMode can switch
                                // later.
                                var xTime = Convert.ToDouble(splitedStr[1], CultureInfo.InvariantCulture);
                                var point = new XPoint(Convert.ToInt32(splitedStr[0], CultureInfo.InvariantCulture), xTime);
                                _xPoints.Add(point);                                
                            }
                            file.Close();

                            // Later NewAddPoint calls take their cycle numbers from the count of
                            // loaded rows.
                            SampleCounter = _xPoints.Count;

                            // A file with no data lines keeps the current axis range, because
                            // there is no _xPoints[0] to read.
                            double xMin;
                            double xMax;
                            if (_xPoints.Count == 0)
                            {
                                xMin = _chart.ChartAreas[0].AxisX.Minimum;
                                xMax = _chart.ChartAreas[0].AxisX.Maximum;
                            }
                            else if (XCycle)
                            {
                                xMin = _xPoints[0].Cycle;
                                xMax = _xPoints[_xPoints.Count - 1].Cycle;
                            }
                            else
                            {
                                xMin = _xPoints[0].Time;
                                xMax = _xPoints[_xPoints.Count - 1].Time;
                            }

                            SetXMinMax(xMin, xMax);
                            // Set only when rows were read, so NewChangeAxisXMode then converts
                            // over the whole file range.
                            _fileOpened = _xPoints.Count > 0;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Ler os pontos de um arquivo salvo em um StreamReader
        /// </summary>
        public double LoadPoints(StreamReader file)
        {
            // Older loader for the SavePoints layout: each row's first field is not plotted, X
            // becomes the row index, and the fields after it up to the trailing empty one go to
            // series 0, 1 and 2. The return value is the first non-zero value found in the first
            // field, or 0 if there is none.
            double retVal = 0;
            if (file != null)
            {
                NewClearChart();
                var firstValue = FirstXPoint();
                if ((firstValue < 0) && (firstValue != Single.MinValue))
                {
                    RemoveFirstSample();
                }
                string line;
                var i = 0;
                while ((line = file.ReadLine()) != null)
                {
                    var splitedStr = line.Split(new[] { ';' });
                    if (retVal == 0)
                    {
                        retVal = Convert.ToDouble(splitedStr[0], CultureInfo.InvariantCulture);
                    }

                    var numAx = splitedStr.GetLength(0);

                    for (var j = 1; j < (splitedStr.GetLength(0) - 1); j++)
                    {
                        var yValue = Convert.ToDouble(splitedStr[j], CultureInfo.InvariantCulture);
                        _chart.Series[j - 1].Points.AddXY(i, yValue);
                    }
                    i++;
                }
                file.Close();

                const double yMax = 100;
                const double yMin = 0;

                // X spans 0 to i - 2, where i counts every line read, blank ones included; 11
                // lines read give 0..9.
                SetMaxMin(0, i - 2, yMin, yMax);
            }

            return retVal;
        }

        /// <summary>
        /// Undoes zoom on X and Y; resetMode is the number of zoom steps ZoomReset undoes, with 0
        /// clearing them all.
        /// </summary>
        public void ResetZoom(int resetMode)
        {
            _chart.ChartAreas[0].AxisX.ScaleView.ZoomReset(resetMode);
            _chart.ChartAreas[0].AxisY.ScaleView.ZoomReset(resetMode);
        }

        #region Shift

        /// <summary>
        /// Desloca para a esquerda, decidindo qual algoritmo utilizar
        /// </summary>
        private void LeftShift(double deltaPosition)
        {
            // Moves the axis toward lower X by deltaPosition, keeping its width. If that would
            // pass the first point, the window is pinned there: NPointsShown cycles wide in cycle
            // mode, or up to the X of point NPointsShown in time mode. Example: first X 0, axis
            // 5..105, delta 8 gives -3, so with 100 shown the axis becomes 0..100.
            var minimo = _chart.ChartAreas[0].AxisX.Minimum;
            var maximo = _chart.ChartAreas[0].AxisX.Maximum;

            var decreasedMinimo = minimo - deltaPosition;
            var decreasedMaximo = maximo - deltaPosition;

            var firstValue = FirstXPoint();

            if (decreasedMinimo >= firstValue)
            {
                _chart.ChartAreas[0].AxisX.Minimum = decreasedMinimo;
                _chart.ChartAreas[0].AxisX.Maximum = decreasedMaximo;
            }
            else
            {
                _chart.ChartAreas[0].AxisX.Minimum = firstValue;
                if (XCycle)
                {
                    _chart.ChartAreas[0].AxisX.Maximum = firstValue + NPointsShown;
                }
                else
                {
                    var xMax = IndexedXPoint(NPointsShown);
                    _chart.ChartAreas[0].AxisX.Maximum = xMax;
                }
            }

            DisplacementFlag = true;
        }

        /// <summary>
        /// Desloca para a direita, decidindo qual algoritmo utilizar
        /// </summary>
        private void RightShift(double deltaPosition)
        {
            // deltaPosition is negative here, so subtracting it moves the axis toward higher X;
            // past the last point the maximum is pinned to the last X.
            var minimo = _chart.ChartAreas[0].AxisX.Minimum;
            var maximo = _chart.ChartAreas[0].AxisX.Maximum;

            var decreasedMinimo = minimo - deltaPosition;
            var decreasedMaximo = maximo - deltaPosition;

            var lastValue = LastXPoint();

            if (decreasedMaximo <= lastValue)
            {
                _chart.ChartAreas[0].AxisX.Minimum = decreasedMinimo;
                _chart.ChartAreas[0].AxisX.Maximum = decreasedMaximo;
            }
            else
            {
                _chart.ChartAreas[0].AxisX.Maximum = lastValue;
                // In time mode the minimum is the X of point NPointsInChart - NPointsShown - 1, so
                // with 120 points and 50 shown the window runs from point 69 to point 119.
                var indexOfLastPointShown = NPointsInChart - NPointsShown - 1;
                if (!XCycle)
                {                   
                    _chart.ChartAreas[0].AxisX.Minimum = IndexedXPoint(indexOfLastPointShown);
                }
            }

            DisplacementFlag = true;
        }

        /// <summary>
        /// Procura o ponto mais proximo ao valor de XMin do Chart
        /// atraves da Pesquisa Binária
        /// </summary>
        private int BinarySearch()
        {
            // Relies on _xPoints being sorted by both cycle and time. Returns the index of an
            // exact match; otherwise sup, which after the loop is the last index whose value is
            // below the target, or -1 when the target is below every entry.
            var inf = 0;
            int pivot;
            var sup = _xPoints.Count - 1;

            var xValue = _chart.ChartAreas[0].AxisX.Minimum;
            // Cycle mode compares against the minimum rounded to a whole cycle, so a dragged 12.6
            // looks for cycle 13; time mode needs an exact match, so 0.25 among times 0.1, 0.2 and
            // 0.3 ends with sup at index 1.
            var value = XCycle ? Math.Round(xValue) : xValue;
            do
            {
                pivot = (inf + sup) / 2;
                double pivotValue;
                if (XCycle)
                {
                    pivotValue = _xPoints[pivot].Cycle;
                }
                else
                {
                    pivotValue = _xPoints[pivot].Time;
                }

                if (pivotValue == value)
                {
                    return pivot;
                }
                else if (value > pivotValue)
                {
                    inf = pivot + 1;
                }
                else
                {
                    sup = pivot - 1;
                }
            }
            while (inf <= sup);

            return sup;
        }

        /// <summary>
        /// Tira o estado de Zoom quando Mouse Shift está sendo utilizado
        /// </summary>
        public void MouseShift(bool state)
        {
            // While shifting, zoom and the Y cursor are turned off and the X cursor is given to
            // the user; calling with false reverses both.
            ZoomState(!state);
            _chart.ChartAreas[0].CursorX.IsUserEnabled = state;
            _chart.ChartAreas[0].CursorX.IsUserSelectionEnabled = state;
        }

        /// <summary>
        /// Dispatches by sign: a positive delta goes to LeftShift, a negative one to RightShift,
        /// and a zero delta or a chart no wider than the window changes nothing. The returned
        /// DisplacementFlag is what the shift methods set so the update methods stop following new
        /// points.
        /// </summary>
        public bool ShiftOperation(double deltaPosition)
        {
            if (NPointsInChart > NPointsShown)
            {
                if (deltaPosition > 0)
                {
                    LeftShift(deltaPosition);
                }
                else if (deltaPosition < 0)
                {
                    RightShift(deltaPosition);
                }
            }
            return DisplacementFlag;
        }

        #region Botões

        /// <summary>
        /// Desloca os pontos do gráfico para a esquerda os pontos especificados pelo atributo DeslocaPontos
        /// </summary>
        public bool NewLeft()
        {
            // The index window moves first and is checked afterwards: if its start is still at or
            // above 0 the axis follows the new indices, otherwise it is pinned to 0..NPointsShown.
            // Example: window 30..130 with DisplacePoints 50 gives -20..80, so it is pinned to
            // 0..100 and left is blocked.
            if (AutoFitFlag == false)
            {
                _indMin -= DisplacePoints;
                _indMax -= DisplacePoints;

                if (_indMin >= 0)
                {
                    // With no more points than the window, only the indices move and the axis
                    // stays where it was.
                    if (NPointsInChart > NPointsShown)
                    {
                        double xMin;
                        double xMax;
                        if (XCycle)
                        {
                            xMin = _xPoints[_indMin].Cycle;
                            xMax = _xPoints[_indMax].Cycle;
                        }
                        else
                        {
                            xMin = _xPoints[_indMin].Time;
                            xMax = _xPoints[_indMax].Time;
                        }
                        SetXMinMax(xMin, xMax);
                        DisplacementFlag = true;
                    }

                    // Landing exactly on index 0 blocks left just like overshooting it.
                    if (_indMin == 0)
                    {
                        _leftBlocked = true;
                    }
                }
                else
                {
                    _leftBlocked = true;
                    if (NPointsInChart > NPointsShown)
                    {
                        _indMin = Convert.ToInt32(0.0);
                        _indMax = NPointsShown;

                        double xMax;
                        if (XCycle)
                        {
                            xMax = _xPoints[_indMax].Cycle;
                        }
                        else
                        {
                            xMax = _xPoints[_indMax].Time;
                        }
                        SetXMinMax(XCycle ? _xPoints[_indMin].Cycle : _xPoints[_indMin].Time, xMax);
                        DisplacementFlag = true;
                    }
                }
            }

            return DisplacementFlag;
        }
        
        public bool Left()
        {
            // Older left move computed from the current axis bounds. Example: cycle axis 40..140
            // with a step of 50 gives -10, below the first X of 0, so the axis is pinned to
            // 0..100, keeping its width.
            if (AutoFitFlag == false)
            {
                var xMin = _chart.ChartAreas[0].AxisX.Minimum;
                var xMax = _chart.ChartAreas[0].AxisX.Maximum;

                // In time mode the step is DisplacePoints sample times; 50 points at SampleTime
                // 200 move the axis by 10 seconds.
                var tempMinimo = XCycle ? xMin - DisplacePoints : xMin - (DisplacePoints * SampleTimeSeconds());

                var firstValue = FirstXPoint();
                if (tempMinimo >= firstValue)
                {
                    if (NPointsInChart > NPointsShown)
                    {
                        _chart.ChartAreas[0].AxisX.Minimum = Math.Round(tempMinimo, 3);

                        var tempShownPoints = XCycle ? DisplacePoints : DisplacePoints * SampleTimeSeconds();
                        _chart.ChartAreas[0].AxisX.Maximum = Math.Round(xMax - tempShownPoints, 3);

                        DisplacementFlag = true;
                    }
                    // Landing exactly on the first X also blocks left.
                    if (tempMinimo == firstValue)
                    {
                        _leftBlocked = true;
                    }
                }
                else
                {
                    _leftBlocked = true;
                    if (NPointsInChart > NPointsShown)
                    {
                        _chart.ChartAreas[0].AxisX.Minimum = firstValue;
                        _chart.ChartAreas[0].AxisX.Maximum = Math.Round(firstValue + xMax - xMin, 3);

                        DisplacementFlag = true;
                    }
                }
            }

            return DisplacementFlag;
        }

        /// <summary>
        /// Picks the label format for the mode being switched to, because both callers run it
        /// before flipping XCycle: two decimals for seconds, integers for cycles.
        /// </summary>
        private void ChangeAxisXFormat()
        {
            if (XCycle)
            {
                _chart.ChartAreas[0].AxisX.LabelStyle.Format = "0.00";
            }
            else
            {
                _chart.ChartAreas[0].AxisX.LabelStyle.Format = "0";
            }
        }

        /// <summary>
        /// Mirror of NewLeft: the indices move right by DisplacePoints, and once the end reaches or
        /// passes the last stored index the window is pinned to the last NPointsShown + 1 entries.
        /// Example: 300 entries, window 150..250 and step 60 give 210..310, which is pinned to
        /// 199..299.
        /// </summary>
        public bool NewRight()
        {
            // Right is unblocked up front and blocked again only if the move reaches the end.
            _rightBlocked = false;
            if (AutoFitFlag == false)
            {
                _indMax += DisplacePoints;
                _indMin += DisplacePoints;
                var numLastPoint = _xPoints.Count - 1;

                if (_indMax < numLastPoint)
                {                    
                    if (NPointsInChart > NPointsShown)
                    {                      
                        double xMin;
                        double xMax;
                        if (XCycle)
                        {
                            xMax = _xPoints[_indMax].Cycle;
                            xMin = _xPoints[_indMin].Cycle;
                        }
                        else
                        {
                            xMax = _xPoints[_indMax].Time;
                            xMin = _xPoints[_indMin].Time;
                        }
                        SetXMinMax(xMin, xMax);
                        DisplacementFlag = true;                        
                    }
                }
                else
                {
                    _rightBlocked = true;
                    if (NPointsInChart > NPointsShown)
                    {
                        _indMax = _xPoints.Count - 1;
                        _indMin = _indMax - NPointsShown;

                        double xMin;
                        double xMax;
                        if (XCycle)
                        {
                            xMin = _xPoints[_indMin].Cycle;
                            xMax = _xPoints[_indMax].Cycle;
                        }
                        else
                        {
                            xMin = _xPoints[_indMin].Time;
                            xMax = _xPoints[_indMax].Time;
                        }
                        SetXMinMax(xMin, xMax);
                        _displacementFlag = true;
                    }
                }
            }
            return DisplacementFlag;
        }

        /// <summary>
        /// Desloca os pontos do gráfico para a direita os pontos especificados pelo atributo DeslocaPontos
        /// </summary>
        public bool Right()
        {
            // Older right move; past the last point the maximum is pinned to the last X and the
            // minimum is set one window width before it, so with cycles, last X 499 and 100 shown,
            // the axis becomes 399..499.
            _rightBlocked = false;
            if (AutoFitFlag == false)
            {
                var xMax = _chart.ChartAreas[0].AxisX.Maximum;
                var xMin = _chart.ChartAreas[0].AxisX.Minimum;
                var lastValue = LastXPoint();
                double tempMaximo;

                if (XCycle)
                {
                    tempMaximo = xMax + DisplacePoints;
                }
                else
                {
                    tempMaximo = xMax + (DisplacePoints * SampleTimeSeconds());
                }

                if (tempMaximo < lastValue)
                {
                    if (NPointsInChart > NPointsShown)
                    {
                        var temp = XCycle ? DisplacePoints : DisplacePoints * SampleTimeSeconds();                        

                        _chart.ChartAreas[0].AxisX.Maximum = Math.Round(tempMaximo, 3);
                        _chart.ChartAreas[0].AxisX.Minimum = Math.Round(xMin + temp, 3);

                        DisplacementFlag = true;
                    }
                }
                else
                {
                    _rightBlocked = true;
                    if (NPointsInChart > NPointsShown)
                    {
                        var lastXPoint = LastXPoint();
                        _chart.ChartAreas[0].AxisX.Maximum = Math.Round(lastXPoint, 3);
                        // This subtracts the window width, in cycles or in seconds, from the
                        // last axis value.
                        _chart.ChartAreas[0].AxisX.Minimum = Math.Round(lastXPoint - (XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds()), 3);

                        _displacementFlag = true;
                    }
                }
            }
            return DisplacementFlag;
        }

        #endregion

        #endregion

        /// <summary>
        /// Updates the view as points arrive. In follow mode the index window slides one entry and
        /// the axis is set from it; with auto-fit on it spans all of _xPoints; after a user move it
        /// is corrected only when trimming has removed points left of the axis minimum.
        /// </summary>
        public void NewUpdate()
        {
            if (DisplacementFlag == false && AutoFitFlag == false)
            {
                // Nothing moves until more than NPointsShown + 1 points exist, so the first window
                // fills from the left.
                if (NPointsInChart > (NPointsShown + 1))
                {
                    // Below MaxPointsStored the indices advance by one per call. From there on
                    // they are held, because NewAddPoint's trimming removes the oldest entry,
                    // which shifts every index down by one, so the same indices already name a
                    // window one sample later.
                    if (NPointsInChart < MaxPointsStored)
                    {
                        _indMin += 1;
                        _indMax += 1;
                        // Clamps the window to end on the last entry while keeping its width of
                        // NPointsShown.
                        if (_indMax >= _xPoints.Count)
                        {
                            _indMax = _xPoints.Count - 1;
                            _indMin = _indMax - NPointsShown;
                        }
                    }

                    double xMin;
                    double xMax;
                    if (XCycle)
                    {
                        xMin = _xPoints[_indMin].Cycle;
                        xMax = _xPoints[_indMax].Cycle;
                    }
                    else
                    {
                        xMin = _xPoints[_indMin].Time;
                        xMax = _xPoints[_indMax].Time;
                    }

                    SetXMinMax(xMin, xMax);
                    _leftBlocked = false;
                }
            }
            else
            {
                // Auto-fit shows every stored entry, from index 0 to the last, once more than
                // NPointsShown + 1 points exist.
                if (_autoFitFlag && NPointsInChart > (NPointsShown + 1))
                {
                    _indMax = _xPoints.Count - 1;
                    _indMin = 0;

                    double xMax;
                    double xMin;

                    if (XCycle)
                    {
                        xMax = _xPoints[_indMax].Cycle;
                        xMin = _xPoints[_indMin].Cycle;
                    }
                    else
                    {
                        xMax = _xPoints[_indMax].Time;
                        xMin = _xPoints[_indMin].Time;
                    }

                    SetXMinMax(xMin, xMax);
                }
                else if (DisplacementFlag)
                {
                    var firstValue = FirstXPoint();
                    var xMin = _chart.ChartAreas[0].AxisX.Minimum;
                    // If trimming has pushed the first stored X above the axis minimum, the view
                    // is reset to the first window and left is blocked.
                    if (firstValue > xMin)
                    {
                        _indMin = 0;
                        _indMax = NPointsShown;

                        double xMax;
                        if (XCycle)
                        {
                            xMin = _xPoints[_indMin].Cycle;
                            xMax = _xPoints[_indMax].Cycle;
                        }
                        else
                        {
                            xMin = _xPoints[_indMin].Time;
                            xMax = _xPoints[_indMax].Time;
                        }
                        SetXMinMax(xMin, xMax);

                        _leftBlocked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Chamado para atualizar o valor dos atributos estaticos da classe do Gráfico e dos botões quando um ponto novo
        /// é inserido
        /// </summary>
        public void Update()
        {
            if (DisplacementFlag == false && AutoFitFlag == false)
            {
                if (NPointsInChart > (NPointsShown + 1))
                {
                    // Slides the axis by one cycle or one sample time per call; with SampleTime
                    // 100 a time axis of 3.0..13.0 moves to 3.1..13.1.
                    var deltaPoints = XCycle ? 1 : SampleTimeSeconds();

                    var minimo = _chart.ChartAreas[0].AxisX.Minimum;
                    var maximo = _chart.ChartAreas[0].AxisX.Maximum;

                    _chart.ChartAreas[0].AxisX.Minimum = Math.Round(minimo + deltaPoints, 3);
                    _chart.ChartAreas[0].AxisX.Maximum = Math.Round(maximo + deltaPoints, 3);

                    _leftBlocked = false;
                }
            }
            else
            {
                if (_autoFitFlag && NPointsInChart > (NPointsShown + 1))
                {
                    // Auto-fit spans from the first point to SampleCounter, in cycles or its time
                    // equivalent, and resets Y to 0..100.
                    var xMax = XCycle ? SampleCounter : SampleCounter * SampleTimeSeconds();
                    var xMin = FirstXPoint();
                    
                    SetMaxMin(xMin, xMax, 0, 100);
                }
                else if (_displacementFlag)
                {
                    var firstValue = FirstXPoint();
                    var xMin = _chart.ChartAreas[0].AxisX.Minimum;
                    if (firstValue > xMin)
                    {
                        // This shows the window from the first point up to the point at index
                        // NPointsShown, or up to the last point if fewer are stored.
                        var xMax = IndexedXPoint(Math.Min(NPointsShown, NPointsInChart - 1));

                        _chart.ChartAreas[0].AxisX.Minimum = Math.Round(firstValue, 3);
                        _chart.ChartAreas[0].AxisX.Maximum = Math.Round(xMax, 3);

                        _leftBlocked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns on auto-fit and marks the view as displaced, then shows all points once
        /// SampleCounter exceeds NPointsShown, or the span 0..NPointsShown (in cycles or seconds)
        /// before that. Unlike AutoFit it leaves the Y axis alone.
        /// </summary>
        public void NewAutoFit()
        {
            ResetZoom(0);
            DisplacementFlag = true;
            AutoFitFlag = true;

            double xMax;
            double xMin;
            if (IsTherePoints())
            {
                if (SampleCounter > NPointsShown)
                {
                    xMax = LastXPoint();
                    xMin = FirstXPoint();
                }
                else
                {
                    xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
                    xMin = 0;
                }
            }
            else
            {
                xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
                xMin = 0;
            }

            SetXMinMax(xMin, xMax);

            _leftBlocked = true;
            _rightBlocked = true;
        }

        /// <summary>
        /// Desloca o eixo X para o estado de auto-escala na abcisa x onde todos os
        /// valores são exibidos dentro do range do eixos para suas novas medidas
        /// definido por N pontos da janela
        /// </summary>
        public void AutoFit()
        {
            // Same X choice as NewAutoFit, applied through SetMaxMin, which also resets Y to
            // 0..100.
            ResetZoom(0);
            DisplacementFlag = true;
            AutoFitFlag = true;

            double xMax;
            double xMin;
            if (IsTherePoints())
            {
                if (SampleCounter > NPointsShown)
                {
                    xMax = LastXPoint();
                    xMin = FirstXPoint();
                }
                else
                {
                    xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
                    xMin = 0;
                }
            }
            else
            {
                xMax = XCycle ? NPointsShown : NPointsShown * SampleTimeSeconds();
                xMin = 0;
            }

            SetMaxMin(xMin, xMax, 0, 100);

            _leftBlocked = true;
            _rightBlocked = true;
        }

        /// <summary>
        /// Verifica se existem pontos no Chart. O fato de haver apenas um (o ponto invisível),
        /// faz com que esse não seja considerado um ponto válido
        /// </summary>
        public bool IsTherePoints()
        {
            return (NPointsInChart > 0);
        }

        /// <summary>
        /// Atualiza os valores máximos e mínimos do eixo X para o caso de Auto-Escala do eixo X
        /// estar desligado.
        /// </summary>
        public void NewTurnOffXAutoFit()
        {
            // Leaving auto-fit jumps to the newest window, the last NPointsShown + 1 entries, and
            // clears DisplacementFlag so NewUpdate resumes following new points. Example: 400
            // entries and 100 shown give indices 299..399.
            if (NPointsInChart > NPointsShown)
            {
                double xMax;
                double xMin;

                var lastPointIndex = _xPoints.Count - 1;
                if (XCycle)
                {
                    xMax = LastXPoint();
                    xMin = _xPoints[lastPointIndex - NPointsShown].Cycle;
                }
                else
                {
                    xMax = LastXPoint();
                    xMin = _xPoints[lastPointIndex - NPointsShown].Time;
                }
                
                SetXMinMax(xMin, xMax);
                _indMax = lastPointIndex;
                _indMin = lastPointIndex - NPointsShown;

                DisplacementFlag = false;
                _leftBlocked = false;
            }
            else
            {
                _leftBlocked = true;
            }
            AutoFitFlag = false;
        }

        /// <summary>
        /// Atualiza os valores máximos e mínimos do eixo X para o caso de Auto-Escala do eixo X
        /// estar desligado.
        /// </summary>
        public void TurnOffXAutoFit()
        {
            // Older version that derives the latest window from SampleCounter: cycles
            // SampleCounter - 1 - NPointsShown to SampleCounter - 1, multiplied by the sample time
            // in time mode. Example: counter 250 with 100 shown gives 149..249.
            if (NPointsInChart > NPointsShown)
            {
                double xMax;
                double xMin;
                if (XCycle)
                {
                    xMax = Convert.ToDouble(SampleCounter - 1);
                    xMin = Convert.ToDouble(SampleCounter - 1 - NPointsShown);
                }
                else
                {
                    xMax = Convert.ToDouble(SampleCounter - 1) * SampleTimeSeconds();
                    xMin = Convert.ToDouble(SampleCounter - 1 - NPointsShown) * SampleTimeSeconds();
                }

                _chart.ChartAreas[0].AxisX.Maximum = Math.Round(xMax, 3);
                _chart.ChartAreas[0].AxisX.Minimum = Math.Round(xMin, 3);
                AutoFitFlag = false;
                DisplacementFlag = false;
            }
            _leftBlocked = false;
        }

        /// <summary>
        /// Atualiza os valores máximos e mínimos do eixo Y para o caso de Auto-Escala do eixo Y
        /// estar desligado.
        /// </summary>
        public void TurnOffYAutoFit()
        {
            const double yMax = 100;
            const double yMin = 0;

            _chart.ChartAreas[0].AxisY.Minimum = yMin;
            _chart.ChartAreas[0].AxisY.Maximum = yMax;

            _chart.ChartAreas[0].AxisY2.Minimum = yMin;
            _chart.ChartAreas[0].AxisY2.Maximum = yMax;
        }

        public void AdjustYAutoFit()
        {
            // Pads the observed Y extremes by 5 and clamps them to 0..100; a minimum of 12 and
            // maximum of 97 give a Y range of 7..100, and a minimum of 3 gives 0.
            var yMin = MinYAdded - 5.0 <= 0.0 ? 0.0 : MinYAdded - 5.0;
            var yMax = MaxYAdded + 5.0 >= 100.0 ? 100.0 : MaxYAdded + 5.0;

            _chart.ChartAreas[0].AxisY.Minimum = yMin;
            _chart.ChartAreas[0].AxisY.Maximum = yMax;

            _chart.ChartAreas[0].AxisY2.Minimum = yMin;
            _chart.ChartAreas[0].AxisY2.Maximum = yMax;
        }

        private double SampleTimeSeconds()
        {
            // Converts SampleTime from milliseconds to seconds; 250 gives 0.25.
            return (Convert.ToDouble(SampleTime, CultureInfo.InvariantCulture) / 1000);
        }

        /// <summary>
        /// Atualiza os valores de YMinAdd e YMaxAdded, para fazer o ajuste da escala do Y
        /// com a auto-escala TRUE
        /// </summary>
        /// <param name="sp">Valor SP</param>
        /// <param name="pv">Valor PV</param>
        /// <param name="mv">Valor MV</param>
        private void UpdateYMinMaxAdded(double sp, double pv, double mv)
        {
            // NPointsInChart is 1 right after the first real add, so the extremes restart from
            // that sample; later samples only widen them, and trimmed points never narrow them.
            // Example: a first sample of 50, 48, 70 gives 48..70, and a later 20, 60, 65 lowers
            // the minimum to 20.
            var temporaryMin = MinValue(sp, pv, mv);
            var temporaryMax = MaxValue(sp, pv, mv);

            if (NPointsInChart == 1)
            {
                MinYAdded = temporaryMin;
                MaxYAdded = temporaryMax;
            }
            else
            {
                if (sp > MaxYAdded || pv > MaxYAdded || mv > MaxYAdded)
                {
                    MaxYAdded = temporaryMax;
                }
               if (sp < MinYAdded || pv < MinYAdded || mv < MinYAdded)
                {
                    MinYAdded = temporaryMin;
                }                
            }
        }

        /// <summary>
        /// Retorna o maior valor de 3 valores de Y do Chart
        /// o SP, o PV e o MV
        /// </summary>
        /// <param name="a">Valor SP</param>
        /// <param name="b">Valor PV</param>
        /// <param name="c">Valor MV</param>
        /// <returns>Valor máximo de Y do Chart</returns>
        private double MaxValue(double a, double b, double c)
        {
            // Compares a with b, then the larger of the two with c; equal values keep the earlier
            // one.
            var max = a;

            if (max < b)
            {
                max = b;
                if (max < c)
                {
                    max = c;
                }
            }
            else
            {
                if (max < c)
                {
                    max = c;
                }
            }

            return max;
        }

        /// <summary>
        /// Retorna o menor valor de 3 valores de Y do Chart
        /// o SP, o PV e o MV
        /// </summary>
        /// <param name="a">Valor SP</param>
        /// <param name="b">Valor PV</param>
        /// <param name="c">Valor MV</param>
        /// <returns>Valor mínimo de Y do Chart</returns>
        private double MinValue(double a, double b, double c)
        {
            // Compares a with b, then the smaller of the two with c; equal values keep the earlier
            // one.
            var min = a;

            if (min > b)
            {
                min = b;
                if (min > c)
                {
                    min = c;
                }
            }
            else
            {
                if (min > c)
                {
                    min = c;
                }
            }

            return min;
        }

        private void NewConvertAxisX()
        {
            // Writes the target mode's value into every point: the time rounded to three decimals
            // when leaving cycle mode, the cycle otherwise. XCycle still holds the old mode here
            // because NewChangeAxisXMode flips it afterwards, and point j of each series takes
            // _xPoints[j], so the two lists must be aligned.
            var numberOfPoints = NPointsInChart;

            for (var j = 0; j < numberOfPoints; j++)
            {
                for (var i = 0; i < 3; i++)
                {
                    if (XCycle)
                    {
                        _chart.Series[i].Points[j].XValue = Math.Round(_xPoints[j].Time, 3);
                    }
                    else
                    {
                        _chart.Series[i].Points[j].XValue = _xPoints[j].Cycle;
                    }
                }
            }
        }

        /// <summary>
        /// Troca o Axis X entre os dois possíveis modos: ciclo e tempo,
        /// transformando a abcisa x de um pra outro
        /// </summary>
        private void ConvertAxisX()
        {
            // Scales each point's X in place, reading the old XCycle; with SampleTime 150, cycle 7
            // becomes 1.05 s and 1.05 s becomes cycle 7 again.
            var numberOfPoints = NPointsInChart;

            for (var j = 0; j < numberOfPoints; j++)
            {
                for (var i = 0; i < 3; i++)
                {
                    if (XCycle)
                    {
                        _chart.Series[i].Points[j].XValue = Math.Round(_chart.Series[i].Points[j].XValue * SampleTimeSeconds(), 3);
                    }
                    else
                    {
                        _chart.Series[i].Points[j].XValue = Math.Round(_chart.Series[i].Points[j].XValue * (1000 / Convert.ToDouble(SampleTime)), 3);
                    }
                }
            }
        }

        /// <summary>
        /// Sets X in minimum-then-maximum order and both Y axes to the same range; the resets, the
        /// older auto-fit and LoadPoints use it.
        /// </summary>
        private void SetMaxMin(double xMin, double xMax, double yMin, double yMax)
        {
            _chart.ChartAreas[0].AxisX.Minimum = xMin;
            _chart.ChartAreas[0].AxisX.Maximum = xMax;

            _chart.ChartAreas[0].AxisY.Minimum = yMin;
            _chart.ChartAreas[0].AxisY2.Minimum = yMin;

            _chart.ChartAreas[0].AxisY.Maximum = yMax;
            _chart.ChartAreas[0].AxisY2.Maximum = yMax;
        }

        /// <summary>
        /// Configura o Chart
        /// </summary>
        /// <param name="xCycle">True para o eixo X em Ciclo de Execução, False para Tempo</param>
        /// <param name="nPoints">Número de pontos mostrados</param>
        /// <param name="displace">Número de pontos deslocados</param>
        private void ConfigChart(bool xCycle, int nPoints, int displace)
        {
            // _indMax is set together with NPointsShown so the index window spans one full window
            // starting at 0.
            XCycle = xCycle;
            NPointsShown = _indMax = nPoints;
            DisplacePoints = displace;
        }

        #region Parte Adicional NOVO-CONTROLE
        /// <summary>
        /// Drops the oldest point from the three series and from _xPoints together, which keeps
        /// index i in _xPoints matched to point i in each series.
        /// </summary>
        private void NewRemoveFirstSample()
        {
            _chart.Series[0].Points.RemoveAt(0);
            _chart.Series[1].Points.RemoveAt(0);
            _chart.Series[2].Points.RemoveAt(0);

            _xPoints.RemoveAt(0);
        }
        #endregion

        /// <summary>
        /// Removes from the series only, as needed for the placeholder, which never enters
        /// _xPoints, and for AddPoint, which keeps no _xPoints entry.
        /// </summary>
        private void RemoveFirstSample()
        {
            _chart.Series[0].Points.RemoveAt(0);
            _chart.Series[1].Points.RemoveAt(0);
            _chart.Series[2].Points.RemoveAt(0);
        }

        private double FirstXPoint()
        {
            // Reads Series[0] directly, so the placeholder's -10 is returned when it is the only
            // point; an empty series gives Single.MinValue, which the callers test for to tell the
            // two cases apart.
            if (_chart.Series[0].Points.Count > 0)
            {
                return (_chart.Series[0].Points[0].XValue);
            }
            return Single.MinValue;
        }

        private double IndexedXPoint(int index)
        {
            // Reads point index of Series[0], in the units of the current mode.
            return (_chart.Series[0].Points[index].XValue);
        }

        private double LastXPoint()
        {
            // Indexes through NPointsInChart rather than the raw count, so with real points
            // present it returns the last real point's X.
            var lastPoint = NPointsInChart - 1;
            return (_chart.Series[0].Points[lastPoint].XValue);
        }

        /// <summary>
        /// Paliativo momentâneo. Com a pintura do Chart, quando se atribui o 
        /// menor valor maior que o maior valor atual para o eixo X,
        /// o programa trava (Argh!). Similar para o caso oposto
        /// </summary>
        private void SetXMinMax(double xMin, double xMax)
        {
            // Chooses the assignment order so the axis never holds a minimum above its maximum
            // between the two writes. Example: moving from 0..100 to 150..250 sets the maximum
            // first, giving 0..250 and then 150..250, while moving to -80..-20 sets the minimum
            // first. For overlapping ranges the maximum goes first only when the new minimum is
            // above the old one and the new maximum is not below the old maximum; every other case
            // sets the minimum first.
            var oldDecreasedMinimo = _chart.ChartAreas[0].AxisX.Minimum;
            var oldDecreasedMaximo = _chart.ChartAreas[0].AxisX.Maximum;

            if (xMin >= oldDecreasedMaximo)
            {
                _chart.ChartAreas[0].AxisX.Maximum = xMax;
                _chart.ChartAreas[0].AxisX.Minimum = xMin;
            }
            else if (xMax <= oldDecreasedMinimo)
            {
                _chart.ChartAreas[0].AxisX.Minimum = xMin;
                _chart.ChartAreas[0].AxisX.Maximum = xMax;
            }
            else
            {
                if (xMin <= oldDecreasedMinimo)
                {
                    _chart.ChartAreas[0].AxisX.Minimum = xMin;
                    _chart.ChartAreas[0].AxisX.Maximum = xMax;
                }
                else if (xMax >= oldDecreasedMaximo)
                {
                    _chart.ChartAreas[0].AxisX.Maximum = xMax;
                    _chart.ChartAreas[0].AxisX.Minimum = xMin;
                }
                else if (xMin >= oldDecreasedMinimo && xMax <= oldDecreasedMaximo)
                {
                    _chart.ChartAreas[0].AxisX.Minimum = xMin;
                    _chart.ChartAreas[0].AxisX.Maximum = xMax;
                }
                else
                {
                    _chart.ChartAreas[0].AxisX.Minimum = xMin;
                    _chart.ChartAreas[0].AxisX.Maximum = xMax;
                }
            }
        }

        #endregion
    }
}
