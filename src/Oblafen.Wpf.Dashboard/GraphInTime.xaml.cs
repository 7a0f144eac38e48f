/*
 * Draws a scrolling line graph of one numeric value over a chosen time window inside a WPF user
 * control. On each tick, a DispatcherTimer reads ValueGT and enqueues it into a queue sized to the
 * 192-pixel width of the plot. The tick can then widen or narrow the computed Y range, rebuilds
 * the point list and sets flags for samples outside the user's Y range. Public dependency
 * properties configure the graph, and their change callbacks redraw axes, grid and labels or
 * restart the timer; private dependency properties carry the computed geometry, points, range and
 * flags. Sampling normally starts from the Loaded handler, which builds the axes and starts the
 * timer through UpdateTimeInterval; Unloaded stops it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Oblafen.Collections;

namespace Oblafen.Wpf.Dashboard
{
    public partial class GraphInTime : UserControl
    {
        /// <summary>
        /// Public settings, with defaults of a red accent, gray axis, white labels, a Y range of 0
        /// to 100, TimeIntervalSeconds.Thirty, and auto-scaling, grid and current-value panel all
        /// on; callbacks on the range, interval, unit, grid, size and online properties redraw or
        /// restart what each change affects.
        /// </summary>
        public static readonly DependencyProperty AccentColorGTProperty =
            DependencyProperty.Register(nameof(AccentColorGT), typeof(Color), typeof(GraphInTime), new PropertyMetadata(Colors.Red));
        public static readonly DependencyProperty AutoScaleYValuesGTProperty =
            DependencyProperty.Register(nameof(AutoScaleYValuesGT), typeof(bool), typeof(GraphInTime), new PropertyMetadata(true, UpdateAutoScale));
        public static readonly DependencyProperty AxisColorGTProperty =
            DependencyProperty.Register(nameof(AxisColorGT), typeof(Color), typeof(GraphInTime), new PropertyMetadata(Colors.Gray));
        public static readonly DependencyProperty BackgroundColorGTProperty =
            DependencyProperty.Register(nameof(BackgroundColorGT), typeof(Color), typeof(GraphInTime), new PropertyMetadata(Colors.DarkGray));
        public static readonly DependencyProperty ForegroundColorGTProperty =
            DependencyProperty.Register(nameof(ForegroundColorGT), typeof(Color), typeof(GraphInTime), new PropertyMetadata(Colors.White));
        public static readonly DependencyProperty IsOnlineGTProperty =
            DependencyProperty.Register(nameof(IsOnlineGT), typeof(bool), typeof(GraphInTime), new PropertyMetadata(true, UpdateIsOnline));
        public static readonly DependencyProperty MaxYValueGTProperty =
            DependencyProperty.Register(nameof(MaxYValueGT), typeof(double), typeof(GraphInTime), new PropertyMetadata(100.0, UpdateYAxis));
        public static readonly DependencyProperty MinYValueGTProperty =
            DependencyProperty.Register(nameof(MinYValueGT), typeof(double), typeof(GraphInTime), new PropertyMetadata(0.0, UpdateYAxis));
        public static readonly DependencyProperty ShowActualValueGTProperty =
            DependencyProperty.Register(nameof(ShowActualValueGT), typeof(bool), typeof(GraphInTime), new PropertyMetadata(true, UpdateSize));
        public static readonly DependencyProperty ShowHorizontalGridGTProperty =
            DependencyProperty.Register(nameof(ShowHorizontalGridGT), typeof(bool), typeof(GraphInTime), new PropertyMetadata(true, UpdateHorizontalGrid));
        public static readonly DependencyProperty TimeIntervalGTProperty =
            DependencyProperty.Register(nameof(TimeIntervalGT), typeof(TimeIntervalSeconds), typeof(GraphInTime), new PropertyMetadata(TimeIntervalSeconds.Thirty, UpdateTimeInterval));
        public static readonly DependencyProperty UnitGTProperty =
            DependencyProperty.Register(nameof(UnitGT), typeof(string), typeof(GraphInTime), new PropertyMetadata(string.Empty, UpdateUnit));
        public static readonly DependencyProperty ValueGTProperty =
            DependencyProperty.Register(nameof(ValueGT), typeof(double), typeof(GraphInTime), new PropertyMetadata(0.0, ValueChanged));

        /// <summary>
        /// Computed state: the rounded current value, axis, grid and zero-line geometry, plotted
        /// points, the Y range actually drawn and the out-of-range flags; the GeometryGroup and
        /// PointCollection defaults are single instances shared by every control until the
        /// generators assign new ones.
        /// </summary>
        private static readonly DependencyProperty ActualValueGTProperty =
            DependencyProperty.Register(nameof(ActualValueGT), typeof(double), typeof(GraphInTime), new PropertyMetadata(0.0));
        private static readonly DependencyProperty AxisXGTProperty =
            DependencyProperty.Register(nameof(AxisXGT), typeof(GeometryGroup), typeof(GraphInTime), new PropertyMetadata(new GeometryGroup()));
        private static readonly DependencyProperty AxisYGTProperty =
            DependencyProperty.Register(nameof(AxisYGT), typeof(GeometryGroup), typeof(GraphInTime), new PropertyMetadata(new GeometryGroup()));
        private static readonly DependencyProperty GraphPointsGTProperty =
            DependencyProperty.Register(nameof(GraphPointsGT), typeof(PointCollection), typeof(GraphInTime), new PropertyMetadata(new PointCollection()));
        private static readonly DependencyProperty HorizontalGridGTProperty =
            DependencyProperty.Register(nameof(HorizontalGridGT), typeof(GeometryGroup), typeof(GraphInTime), new PropertyMetadata(new GeometryGroup()));
        private static readonly DependencyProperty MaxYValueCalcGTProperty =
            DependencyProperty.Register(nameof(MaxYValueCalcGT), typeof(double), typeof(GraphInTime), new PropertyMetadata(100.0));
        private static readonly DependencyProperty MinYValueCalcGTProperty =
            DependencyProperty.Register(nameof(MinYValueCalcGT), typeof(double), typeof(GraphInTime), new PropertyMetadata(0.0));
        private static readonly DependencyProperty ShowValuesOutDownGTProperty =
            DependencyProperty.Register(nameof(ShowValuesOutDownGT), typeof(bool), typeof(GraphInTime), new PropertyMetadata(false));
        private static readonly DependencyProperty ShowValuesOutUpGTProperty =
           DependencyProperty.Register(nameof(ShowValuesOutUpGT), typeof(bool), typeof(GraphInTime), new PropertyMetadata(false));
        private static readonly DependencyProperty ZeroLineGTProperty =
            DependencyProperty.Register(nameof(ZeroLineGT), typeof(GeometryGroup), typeof(GraphInTime), new PropertyMetadata(new GeometryGroup()));

        /// <summary>
        /// Layout in canvas pixels: the plot runs from x = minX (50) to maxX (242), lengthX 192
        /// wide, and from y = maxY (20) at the top to minY (220) at the bottom, lengthY 200 tall;
        /// the Y names follow the data rather than the screen, because canvas Y grows downward and
        /// the largest value is drawn at maxY.
        /// </summary>
        private const double axisOverlay10 = 10;
        private const double axisOverlay5 = 5;
        private const double labelXFromAxis = 17;
        private const double labelYFromAxis = 35;
        private const double labelZeroFromAxis = 25;
        private const double lengthX = 192;
        private const double lengthY = 200;
        private const double mainTick = 14;
        private const double maxX = 242;
        private const double maxY = 20;
        private const double minX = 50;
        private const double minY = 220;
        private const double smallTick = 8;
        /// <summary>
        /// stepX 32 is lengthX / 6 and stepY 20 is lengthY / 10, giving six X-axis tick intervals
        /// and ten Y-axis ticks; tickCountX and tickCountY set six time steps and five value steps
        /// for the labels.
        /// </summary>
        private const double stepX = 32;
        private const double stepY = 20;
        private const double tickCountX = 6;
        private const double tickCountY = 5;
        /// <summary>
        /// Milliseconds between samples; 125 until UpdateTimeInterval recomputes it so that 192
        /// samples cover the chosen interval.
        /// </summary>
        private int SamplePeriodMs { get; set; } = 125;
        /// <summary>
        /// Holds one sample per horizontal pixel of the plot and is seeded with 192 zeros, so the
        /// graph starts as a flat line at zero.
        /// </summary>
        private FixedSizedQueue<double> ValuesQueue { get; set; } = new FixedSizedQueue<double>(new double[(int)lengthX]);
        /// <summary>
        /// Ticks on the UI dispatcher at Send priority, so the tick handler can set dependency
        /// properties and touch elements directly.
        /// </summary>
        private readonly DispatcherTimer SampleTimer = new(DispatcherPriority.Send);
        public GraphInTime()
        {
            InitializeComponent();
            Loaded += GraphInTime_Loaded;
            // The graph samples only while it is loaded: Loaded starts the timer (through
            // UpdateTimeInterval), Unloaded stops it, so a page left behind stops ticking.
            Unloaded += (sender, e) => SampleTimer.Stop();
            // Uses the default period until UpdateTimeInterval replaces it when the control loads.
            SampleTimer.Interval = TimeSpan.FromMilliseconds(SamplePeriodMs);
            SampleTimer.Tick += SampleTimer_Tick;
            // A context menu lives outside the control's visual tree, so it is given this
            // control's name scope for names inside it to resolve against the control.
            NameScope.SetNameScope(GraphContextMenu, NameScope.GetNameScope(this));
        }
        /// <summary>
        /// Picks the rounding step for the span max - min: 1 for spans under 1 (including 0, where
        /// Log10 gives negative infinity), 10 for spans from 1 up to and including 100, and
        /// otherwise the largest power of ten at or below the span, one power lower when the span
        /// is itself a power of ten; for example, 75 gives 10, 100 gives 10 and 500 gives 100.
        /// </summary>
        private static double GetRangeDecimals(double min, double max)
        {
            var exp = Math.Log10(max - min);
            var flExp = Math.Floor(exp);
            var powExp = flExp < 1 ? flExp < 0 ? 0 : 1 : exp == 1 ? 1 : exp == flExp ? flExp - 1 : flExp;
            return Math.Pow(10, powExp);
        }
        /// <summary>
        /// True when the larger side's share of the range, high / (high + |low|), is a whole number
        /// of tenths, so the zero line lands on one of the ten 20-pixel Y-axis ticks; high 80 and
        /// low 20 give 8 (true), while high 75 and low 25 give 7.5 (false).
        /// </summary>
        private static bool IsModuloOne(double low, double high)
        {
            var value = high / (high + Math.Abs(low)) * 10;
            return value % 1 == 0;
        }
        /// <summary>
        /// Negative values all take the first branch, so they keep up to three decimals however
        /// large they are.
        /// </summary>
        private static string YAxisLabelConvertor(double value)
        {
            // from 0 to 99
            if (value < 100)
                return $"{value:0.###}";
            // from 100 to 999
            if (value < 1000)
                return $"{value:0.##}";
            // from 1k to 9k
            if (value < 10000)
                return $"{value:0.#}";
            // from 10k to 99k
            if (value < 100000)
                return $"{value:0}";
            // from 100k to more
            var thousands = (int)(value / 1000);
            // Keeps the leading digits of the remainder, scaled by the digit count of the
            // thousands. For example, 125000 gives thousands 125 and remainder 0, so "125k", while
            // 150500 gives "150k5".
            var remainder = (int)((value - thousands * 1000) / Math.Pow(10, (thousands.ToString().Length - 1)));
            return $"{thousands}k{(remainder != 0 ? remainder.ToString() : "")}";
        }

        /// <summary>
        /// GenerateGraph clamps values outside the drawn range; these flags instead test the whole
        /// queue against the user range MinYValueGT/MaxYValueGT.
        /// </summary>
        private void CheckOutOfRangeValues()
        {
            ShowValuesOutDownGT = ValuesQueue.Any(x => x < MinYValueGT);
            ShowValuesOutUpGT = ValuesQueue.Any(x => x > MaxYValueGT);
        }
        /// <summary>
        /// Called only when the drawn range crosses zero. It rounds the smaller side up to a
        /// multiple of the GetRangeDecimals step, then grows the larger side by a tenth of that
        /// step until the zero line sits on a tick, stopping once the larger side reaches three
        /// times its original size. For -15..70 the step is 10, low becomes 20, and high climbs 70,
        /// 71, ... 80, where 80 / 100 * 10 = 8, so the range becomes -20..80.
        /// </summary>
        private void CheckRangeYAxis()
        {
            // A symmetric range already puts zero in the middle, which is a tick.
            if (Math.Abs(MinYValueCalcGT) == Math.Abs(MaxYValueCalcGT))
                return;
            double high, low;
            bool highIsMax;
            if (Math.Abs(MaxYValueCalcGT) > Math.Abs(MinYValueCalcGT))
            {
                high = MaxYValueCalcGT;
                low = Math.Abs(MinYValueCalcGT);
                highIsMax = true;
            }
            else
            {
                high = Math.Abs(MinYValueCalcGT);
                low = MaxYValueCalcGT;
                highIsMax = false;
            }
            if (IsModuloOne(low, high))
                return;
            var delta = GetRangeDecimals(MinYValueCalcGT, MaxYValueCalcGT);
            var revisedLow = Math.Ceiling(Math.Abs(low) / delta) * delta;
            var revisedHigh = Math.Abs(high);
            // The step is delta / 10: with delta 1 it is 0.1 and sums are rounded to one decimal;
            // otherwise sums are rounded to whole numbers, so delta 10 steps by 1 and delta 100 by
            // 10.
            while (!IsModuloOne(revisedLow, revisedHigh) && revisedHigh < 3 * (highIsMax ? MaxYValueCalcGT : Math.Abs(MinYValueCalcGT)))
                revisedHigh = delta == 1 ? Math.Round(revisedHigh + Math.Round(delta / 10, 1), 1) : Math.Round(revisedHigh + (delta / 10));
            // "highIsMax" records which side was larger, so the revised values go back to the
            // correct signs.
            MinYValueCalcGT = highIsMax ? -1 * revisedLow : -1 * revisedHigh;
            MaxYValueCalcGT = highIsMax ? revisedHigh : revisedLow;
        }
        /// <summary>
        /// Returns early while every sample is zero, as right after the queue is reset, so a zero
        /// history keeps the current range. It rescales when any sample falls outside the drawn
        /// range, or when the data span times 1.5 is still smaller than the drawn span; samples
        /// 40..50 on a 0..100 range give 15 &lt; 100 and trigger a rescale.
        /// </summary>
        private void CheckScaleGraph()
        {
            double min = ValuesQueue.Min();
            double max = ValuesQueue.Max();
            if (min == 0 && max == 0)
                return;
            if (min < MinYValueCalcGT || max > MaxYValueCalcGT || (max - min) * 1.5 < MaxYValueCalcGT - MinYValueCalcGT)
                RescaleGraph(min, max);
        }
        /// <summary>
        /// Adds the label first and measures it with unbounded size so DesiredSize is known, then
        /// shifts it so that location becomes its left, center or right and top, center or bottom
        /// anchor; Stretch is treated like Left or Top.
        /// </summary>
        private void DrawLabel(Canvas canvas, string text, Point location, HorizontalAlignment hAlign, VerticalAlignment vAlign)
        {
            var label = new Label
            {
                Content = text,
                Foreground = new SolidColorBrush(ForegroundColorGT)
            };
            canvas.Children.Add(label);
            label.Measure(new Size(double.MaxValue, double.MaxValue));
            var left = location.X;
            if (hAlign == HorizontalAlignment.Center)
                left -= label.DesiredSize.Width / 2;
            else if (hAlign == HorizontalAlignment.Right)
                left -= label.DesiredSize.Width;
            Canvas.SetLeft(label, left);
            var top = location.Y;
            if (vAlign == VerticalAlignment.Center)
                top -= label.DesiredSize.Height / 2;
            else if (vAlign == VerticalAlignment.Bottom)
                top -= label.DesiredSize.Height;
            Canvas.SetTop(label, top);
        }
        /// <summary>
        /// Draws lines at y = 20, 60, 100, 140 and 180, the same rows as the long Y-axis ticks,
        /// from the Y axis to 5 px past the right end of the plot.
        /// </summary>
        private void GenerateHorizontalGrid()
        {
            var gGroup = new GeometryGroup();
            for (int i = 20; i < minY; i += 40)
                gGroup.Children.Add(new LineGeometry(new Point(minX, i), new Point(maxX + axisOverlay5, i)));
            HorizontalGridGT = gGroup;
        }
        /// <summary>
        /// Draws the axis line at y = 220 from 10 px left of the Y axis to 5 px past the plot, with
        /// 14-pixel ticks centered on it at x = 82, 114, 146, 178, 210 and 242.
        /// </summary>
        private void GenerateXAxis()
        {
            canXLabels.Children.Clear();
            var gGroup = new GeometryGroup();
            gGroup.Children.Add(new LineGeometry(new Point(minX - axisOverlay10, minY), new Point(maxX + axisOverlay5, minY)));
            for (double i = 82; i <= maxX; i += stepX)
                gGroup.Children.Add(new LineGeometry(new Point(i, 213), new Point(i, 227)));
            AxisXGT = gGroup;
            GenerateXAxisLabels();
        }
        /// <summary>
        /// Seven labels step by interval / 6 seconds and run right to left: i = 0, the newest
        /// sample, sits at x = 238 and reads 0, while i = 6 sits at x = 46 and reads the whole
        /// interval; an interval of 30 gives 0, 5, 10, ..., 30 s.
        /// </summary>
        private void GenerateXAxisLabels()
        {
            var delta = (int)TimeIntervalGT / tickCountX;
            for (int i = 0; i <= tickCountX; i++)
            {
                var value = $"{string.Format("{0:0.###}", (i * delta))}" + $" {(i != 0 ? "s" : "")}";
                DrawLabel(canXLabels, value, new Point(46 + ((tickCountX - i) * (lengthX / tickCountX)), 237), HorizontalAlignment.Center, VerticalAlignment.Center);
            }
        }
        /// <summary>
        /// Long 14-pixel ticks at y = 20, 60, ..., 180 alternate with short 8-pixel ticks at 40,
        /// 80, ..., 200, chosen by the counter's parity; the axis line reaches 5 px above the plot
        /// and 10 px below it, and the labels and, if shown, the grid are rebuilt afterwards.
        /// </summary>
        private void GenerateYAxis()
        {
            var geom = new GeometryGroup();
            geom.Children.Add(new LineGeometry(new Point(minX, maxY - axisOverlay5), new Point(minX, minY + axisOverlay10)));
            var count = 0;
            for (int i = (int)stepY; i < minY; i += (int)stepY)
            {
                count++;
                var tickLength = count % 2 == 0 ? smallTick : mainTick;
                geom.Children.Add(new LineGeometry(new Point(minX - (tickLength / 2), i), new Point(minX + (tickLength / 2), i)));
            }
            AxisYGT = geom;
            GenerateYAxisLabels();
            if (ShowHorizontalGridGT)
                GenerateHorizontalGrid();
        }
        /// <summary>
        /// Clears old labels and the zero line first, so a range that no longer crosses zero leaves
        /// no stale zero line; when the range does cross zero, CheckRangeYAxis may widen it before
        /// any label is computed.
        /// </summary>
        private void GenerateYAxisLabels()
        {
            canYLabels.Children.Clear();
            ZeroLineGT = null;
            if (MinYValueCalcGT < 0 && MaxYValueCalcGT > 0)
                CheckRangeYAxis();
            // Six labels run from the minimum at y = 220 up to the maximum at y = 20, 40 px apart;
            // for -20..80 the step is 20, giving -20, 0, 20, 40, 60, 80.
            var delta = (MaxYValueCalcGT - MinYValueCalcGT) / tickCountY;
            var hasZero = false;
            for (int i = 0; i <= tickCountY; i++)
            {
                var value = YAxisLabelConvertor(i * delta + MinYValueCalcGT);
                // Only a label that formats exactly as "0" counts, and it makes GenerateZero skip
                // its own zero label.
                if (value == "0")
                    hasZero = true;
                DrawLabel(canYLabels, value, new Point(15, maxY + (lengthY - (i * (lengthY / tickCountY)))), HorizontalAlignment.Center, VerticalAlignment.Center);
            }
            if (MinYValueCalcGT < 0 && MaxYValueCalcGT > 0)
                // No labels if zero present by design
                GenerateZero(hasZero);
            // The unit label sits below the value labels, in the extra 15 pixels that UpdateUnit
            // adds to the height.
            if (!string.IsNullOrEmpty(UnitGT))
                DrawLabel(canYLabels, UnitGT, new Point(-20, 254), HorizontalAlignment.Left, VerticalAlignment.Center);
        }
        /// <summary>
        /// Places the line by the share of the range above zero: for -20..80, 20 + 200 * 80 / 100 =
        /// 180, which is 40 px above the bottom edge at 220.
        /// </summary>
        private void GenerateZero(bool includeZero)
        {
            var position = maxY + (lengthY * (MaxYValueCalcGT / (MaxYValueCalcGT + Math.Abs(MinYValueCalcGT))));
            var geom = new GeometryGroup();
            geom.Children.Add(new LineGeometry(new Point(minX - axisOverlay10, position), new Point(maxX + axisOverlay5, position)));
            ZeroLineGT = geom;
            if (!includeZero)
                DrawLabel(canYLabels, "0", new Point(labelZeroFromAxis, position), HorizontalAlignment.Center, VerticalAlignment.Center);
        }
        /// <summary>
        /// X advances one pixel per sample from minX + 1, and Y maps the drawn range onto 220..20,
        /// putting values at or beyond either end on that edge; for 0..100, a value of 25 maps to
        /// 220 - 25 * 2 = 170. The current-value panel then follows the newest point.
        /// </summary>
        private void GenerateGraph()
        {
            var count = 0;
            var points = new PointCollection();
            foreach (var value in ValuesQueue)
            {
                var yValue = value >= MaxYValueCalcGT ? maxY : value <= MinYValueCalcGT ? minY : (-1 * (value - MinYValueCalcGT)) * (lengthY / (MaxYValueCalcGT - MinYValueCalcGT)) + minY;
                points.Add(new Point(count + minX + 1, yValue));
                count++;
            }
            GraphPointsGT = points;
            SetPositionForActualValue();
        }
        private void GraphInTime_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds both axes from the current range and grid setting before the callbacks below
            // set the interval, size and unit.
            GenerateXAxis();
            GenerateYAxis();
            // Called with default args purely to rebuild the sample period, queue and X axis. The
            // callbacks ignore the args.
            UpdateTimeInterval(this, default);
            UpdateSize(this, default);
            UpdateUnit(this, default);
        }
        /// <summary>
        /// Called by CheckScaleGraph with the smallest and largest queued sample.
        /// </summary>
        private void RescaleGraph(double min, double max)
        {
            var delta = GetRangeDecimals(min, max);
            // Pads the data range by span/delta on each side and rounds outward to multiples of
            // delta. For example, min 12 and max 87 give delta 10, so lower = floor((12 - 7.5) / 10)
            // * 10 = 0 and upper = ceil(94.5 / 10) * 10 = 100.
            var lower = Math.Floor((min - (max - min) / delta) / delta) * delta;
            var upper = Math.Ceiling((max + (max - min) / delta) / delta) * delta;
            // Equal bounds occur when every sample has the same nonzero value: min = max = 5 gives
            // step 1 and lower = upper = 5, so lower drops to -5 to keep a nonzero span.
            if (lower == upper)
                lower -= 10;
            // Cuts the computed range to the user range, so auto-scaling only zooms in within
            // MinYValueGT..MaxYValueGT.
            MinYValueCalcGT = lower < MinYValueGT ? MinYValueGT : lower;
            MaxYValueCalcGT = upper > MaxYValueGT ? MaxYValueGT : upper;
            // Data wholly above or below the user range leaves no overlap to narrow to, so the
            // user range is shown and the values are clamped to its edge.
            if (MinYValueCalcGT >= MaxYValueCalcGT)
            {
                MinYValueCalcGT = MinYValueGT;
                MaxYValueCalcGT = MaxYValueGT;
            }
            // Labels must come before the points, because GenerateYAxisLabels can widen a
            // zero-crossing range through CheckRangeYAxis, and the points have to use that final
            // range.
            GenerateYAxisLabels();
            GenerateGraph();
        }
        /// <summary>
        /// UpdateTimeInterval restarts the timer whatever IsOnlineGT is, so this check is what
        /// pauses sampling while offline; ActualValueGT gets the sample rounded to two places.
        /// </summary>
        private void SampleTimer_Tick(object sender, EventArgs e)
        {
            if (!IsOnlineGT)
                return;
            ValuesQueue.Enqueue(ValueGT);
            ActualValueGT = Math.Round(ValueGT, 2);
            if (AutoScaleYValuesGT)
                CheckScaleGraph();
            // Runs after any rescale so the points match the current range.
            GenerateGraph();
            CheckOutOfRangeValues();
        }
        /// <summary>
        /// Places the current-value panel 5 px right of the plot and 10 px above the newest point,
        /// so it tracks the end of the line.
        /// </summary>
        private void SetPositionForActualValue()
        {
            Canvas.SetLeft(actualValueBorder, maxX + 5);
            Canvas.SetTop(actualValueBorder, GraphPointsGT.Last().Y - axisOverlay10);
        }

        /// <summary>
        /// Switching auto-scale off restores the user range at once; switching it on waits for the
        /// next tick, where CheckScaleGraph decides.
        /// </summary>
        private static void UpdateAutoScale(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GraphInTime gitInstance && !gitInstance.AutoScaleYValuesGT)
                UpdateYAxis(d, default);
        }
        /// <summary>
        /// Clears the grid with an empty group, then rebuilds it only if it is shown.
        /// </summary>
        private static void UpdateHorizontalGrid(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GraphInTime gitInstance)
            {
                gitInstance.HorizontalGridGT = new GeometryGroup();
                if (gitInstance.ShowHorizontalGridGT)
                    gitInstance.GenerateHorizontalGrid();
            }
        }
        /// <summary>
        /// Starts or stops sampling; restarting keeps the samples already queued.
        /// </summary>
        private static void UpdateIsOnline(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GraphInTime gitInstance)
            {
                if (gitInstance.IsOnlineGT)
                    gitInstance.SampleTimer.Start();
                else
                    gitInstance.SampleTimer.Stop();
            }
        }
        /// <summary>
        /// Both elements grow by 40 pixels to make room for the current-value panel, which
        /// SetPositionForActualValue places right of the plot.
        /// </summary>
        private static void UpdateSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GraphInTime gitInstance)
            {
                gitInstance.canGraph.Width = gitInstance.ShowActualValueGT ? 300d : 260d;
                gitInstance.IsOnlineRec.Width = gitInstance.ShowActualValueGT ? 300d : 260d;
            }
        }
        /// <summary>
        /// Recomputes the period so that 192 samples span the interval: an interval of 30 gives
        /// 1000 / (192 / 30) = 156.25, truncated to 156 ms. The queue is replaced by 192 zeros
        /// because old samples were taken at a different pace, and the timer restarts with the new
        /// interval.
        /// </summary>
        private static void UpdateTimeInterval(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GraphInTime gitInstance)
            {
                gitInstance.SamplePeriodMs = (int)(1000d / (lengthX / (int)gitInstance.TimeIntervalGT));
                gitInstance.SampleTimer.Stop();
                gitInstance.ValuesQueue = new FixedSizedQueue<double>(new double[(int)lengthX]);
                gitInstance.SampleTimer.Interval = TimeSpan.FromMilliseconds(gitInstance.SamplePeriodMs);
                gitInstance.SampleTimer.Start();
                gitInstance.GenerateXAxis();
            }
        }
        /// <summary>
        /// Adds 15 pixels of height when a unit is set, to fit the unit label, and redraws the
        /// labels to add or remove it.
        /// </summary>
        private static void UpdateUnit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GraphInTime gitInstance)
            {
                var labelLeaway = 15;
                var height = string.IsNullOrEmpty(gitInstance.UnitGT) ? 250d : 250 + labelLeaway;
                gitInstance.canGraph.Height = height;
                gitInstance.IsOnlineRec.Height = height;
                gitInstance.GenerateYAxisLabels();
            }
        }
        /// <summary>
        /// Resets the drawn range to the user range and redraws the Y axis, labels and grid; the
        /// points move on the next tick, which may narrow the range again if auto-scaling is on.
        /// </summary>
        private static void UpdateYAxis(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GraphInTime gitInstance)
            {
                gitInstance.MinYValueCalcGT = gitInstance.MinYValueGT;
                gitInstance.MaxYValueCalcGT = gitInstance.MaxYValueGT;
                gitInstance.GenerateYAxis();
            }
        }
        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Each menu handler only sets a property; that property's change callback does the redraw
        /// or timer work.
        /// </summary>
        private void DisableAutoScaleY_Click(object sender, RoutedEventArgs e)
        {
            AutoScaleYValuesGT = false;
        }
        private void EnableAutoScaleY_Click(object sender, RoutedEventArgs e)
        {
            AutoScaleYValuesGT = true;
        }
        private void HideActualValue_Click(object sender, RoutedEventArgs e)
        {
            ShowActualValueGT = false;
        }
        private void HideHorizontalGrid_Click(object sender, RoutedEventArgs e)
        {
            ShowHorizontalGridGT = false;
        }
        private void Set30Seconds_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalGT = TimeIntervalSeconds.Thirty;
        }
        private void Set60Seconds_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalGT = TimeIntervalSeconds.Sixty;
        }
        private void Set6Seconds_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalGT = TimeIntervalSeconds.Six;
        }
        private void ShowActualValue_Click(object sender, RoutedEventArgs e)
        {
            ShowActualValueGT = true;
        }
        private void ShowHorizontalGrid_Click(object sender, RoutedEventArgs e)
        {
            ShowHorizontalGridGT = true;
        }

        public Color AccentColorGT
        {
            get => (Color)GetValue(AccentColorGTProperty);
            set => SetValue(AccentColorGTProperty, value);
        }
        public bool AutoScaleYValuesGT
        {
            get => (bool)GetValue(AutoScaleYValuesGTProperty);
            set => SetValue(AutoScaleYValuesGTProperty, value);
        }
        public Color AxisColorGT
        {
            get => (Color)GetValue(AxisColorGTProperty);
            set => SetValue(AxisColorGTProperty, value);
        }
        public Color BackgroundColorGT
        {
            get => (Color)GetValue(BackgroundColorGTProperty);
            set => SetValue(BackgroundColorGTProperty, value);
        }
        public Color ForegroundColorGT
        {
            get => (Color)GetValue(ForegroundColorGTProperty);
            set => SetValue(ForegroundColorGTProperty, value);
        }
        public bool IsOnlineGT
        {
            get => (bool)GetValue(IsOnlineGTProperty);
            set => SetValue(IsOnlineGTProperty, value);
        }
        public double MaxYValueGT
        {
            get => (double)GetValue(MaxYValueGTProperty);
            set => SetValue(MaxYValueGTProperty, value);
        }
        public double MinYValueGT
        {
            get => (double)GetValue(MinYValueGTProperty);
            set => SetValue(MinYValueGTProperty, value);
        }
        public bool ShowActualValueGT
        {
            get => (bool)GetValue(ShowActualValueGTProperty);
            set => SetValue(ShowActualValueGTProperty, value);
        }
        public bool ShowHorizontalGridGT
        {
            get => (bool)GetValue(ShowHorizontalGridGTProperty);
            set => SetValue(ShowHorizontalGridGTProperty, value);
        }
        public TimeIntervalSeconds TimeIntervalGT
        {
            get => (TimeIntervalSeconds)GetValue(TimeIntervalGTProperty);
            set => SetValue(TimeIntervalGTProperty, value);
        }
        public string UnitGT
        {
            get => (string)GetValue(UnitGTProperty);
            set => SetValue(UnitGTProperty, value);
        }
        /// <summary>
        /// Sampled on each timer tick, so only the value present at a tick is plotted.
        /// </summary>
        public double ValueGT
        {
            get => (double)GetValue(ValueGTProperty);
            set => SetValue(ValueGTProperty, value);
        }
        /// <summary>
        /// Rounded copy of the latest sample, set on each tick.
        /// </summary>
        private double ActualValueGT
        {
            get => (double)GetValue(ActualValueGTProperty);
            set => SetValue(ActualValueGTProperty, value);
        }
        private GeometryGroup AxisXGT
        {
            get => (GeometryGroup)GetValue(AxisXGTProperty);
            set => SetValue(AxisXGTProperty, value);
        }
        private GeometryGroup AxisYGT
        {
            get => (GeometryGroup)GetValue(AxisYGTProperty);
            set => SetValue(AxisYGTProperty, value);
        }
        private PointCollection GraphPointsGT
        {
            get => (PointCollection)GetValue(GraphPointsGTProperty);
            set => SetValue(GraphPointsGTProperty, value);
        }
        private GeometryGroup HorizontalGridGT
        {
            get => (GeometryGroup)GetValue(HorizontalGridGTProperty);
            set => SetValue(HorizontalGridGTProperty, value);
        }
        /// <summary>
        /// The range actually drawn; it equals the user range unless auto-scaling or zero alignment
        /// has changed it.
        /// </summary>
        private double MaxYValueCalcGT
        {
            get => (double)GetValue(MaxYValueCalcGTProperty);
            set => SetValue(MaxYValueCalcGTProperty, value);
        }
        private double MinYValueCalcGT
        {
            get => (double)GetValue(MinYValueCalcGTProperty);
            set => SetValue(MinYValueCalcGTProperty, value);
        }
        private bool ShowValuesOutDownGT
        {
            get => (bool)GetValue(ShowValuesOutDownGTProperty);
            set => SetValue(ShowValuesOutDownGTProperty, value);
        }
        private bool ShowValuesOutUpGT
        {
            get => (bool)GetValue(ShowValuesOutUpGTProperty);
            set => SetValue(ShowValuesOutUpGTProperty, value);
        }
        private GeometryGroup ZeroLineGT
        {
            get => (GeometryGroup)GetValue(ZeroLineGTProperty);
            set => SetValue(ZeroLineGTProperty, value);
        }

    }
}
