using PELTELOR.ElreVia._PlotLib;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.VisuInterfaceExtensions.Trace;
using PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace;
using Xunit;

namespace Tests.Parts
{
    /// <summary>The trace element's helpers of 010, on trace packets and errors made here.</summary>
    public class VisuElementImplementationExtensionsTests
    {
        private static TraceMgrPacket Packet(string stTask) => new TraceMgrPacket
        {
            stTaskName = stTask,
            uiBufferEntries = 1000,
            Variables = new PELTELOR.ElreVia.Core.Online.ITraceMgrVariable[] { new PELTELOR.ElreVia.Core.Online.TraceMgrVariable { stVariableName = "PLC_PRG.rTemp", nGraphColor = 255 } },
        };

        /// <summary>
        /// The packet the trace runs with is compared with the one the device holds now: the same
        /// configuration is no change, another task is, and the device's packet is handed out.
        /// </summary>
        [Fact]
        public void ChangeObserverNoticesAChangedPacketOnTheDevice()
        {
            var device = new DeviceTraceManager();
            device.Packets["Trace"] = Packet("MainTask");
            var observer = new TraceMgrPaketChangeObserver();

            Assert.False(observer.HasChanged("Trace", Packet("MainTask"), device, out ITraceMgrPacket unchanged));
            Assert.Null(unchanged);

            device.Packets["Trace"] = Packet("FastTask");
            Assert.True(observer.HasChanged("Trace", Packet("MainTask"), device, out ITraceMgrPacket changed));
            Assert.Same(device.Packets["Trace"], changed);
        }

        /// <summary>A word wider than the element takes a line of its own, and the measured text keeps its terminator.</summary>
        [Fact]
        public void AWordWiderThanTheElementTakesALineOfItsOwn()
        {
            char[] text = null;
            short sCountLines = 0;
            var measuring = System.Threading.Tasks.Task.Run(() => text = new PELTELOR.ElreVia.VisuElementImplementationExtensions.StringMeasurer().MeasureStringApprox(
                null, "Setpoint Temperature\0".ToCharArray(), false, 64, "Arial", 12, 0, 5, out _, out _, out sCountLines, null));

            Assert.True(measuring.Wait(System.TimeSpan.FromSeconds(10)), "the measuring ends");
            Assert.Equal("Setpoint\r\nTemperature\0", new string(text));
            Assert.Equal(2, sCountLines);
        }

        /// <summary>The trace's errors are listed in their order with the texts of the part's resources.</summary>
        [Fact]
        public void ErrorContainerListsTheTraceErrorsInOrder()
        {
            var errors = new ErrorContainer();
            errors.SetInvalidFilenameLoad("trace.txt");
            errors.SetMoreVariablesInTraceThanConfigured(true);

            Assert.Equal(2, errors.GetErrorCount(null));
            Assert.Equal("The trace holds more variables than are configured", errors.GetFirstError(null));
            Assert.Equal("The trace cannot be loaded from the file name trace.txt", errors.GetNextError(null));
            Assert.Equal(string.Empty, errors.GetNextError(null));
        }

        /// <summary>
        /// The old trace's plot library, created through the part's dependency bag by its type GUID,
        /// hands the runtime the axes and subdivisions of the plot settings it is initialized with.
        /// </summary>
        [Fact]
        public void PlotlibFromTheDependencyBagGivesTheAxesOfItsSettings()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // another program's tests (the styles editor) may have made their own PELTELOR component
            // manager, whose profile lacks this plug-in
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(PELTELOR.ElreVia.VisuElementImplementationExtensions.APEnvironment).Assembly);
            IPlotLib plot = PELTELOR.ElreVia.VisuElementImplementationExtensions.APEnvironment.CreatePlotlib();
            var axis = new AxisSystemConfigClass { stDescriptionXText = "t/s", psubX = new[] { new SubDivisionConfigClass { fDistance = 10, bGrid = true } } };

            plot.Initialize(new System.Collections.Hashtable { ["BindAllXAxis"] = true, ["Axis"] = new[] { axis } });

            Assert.True(plot.GetBindAllXAxis());
            IAxisSystemConfigClass properties = Assert.Single(plot.GetAxis()).GetProperties();
            Assert.Equal("t/s", properties.GetDescriptionXText());
            ISubDivisionConfigClass subdivision = Assert.Single(properties.GetPsubX());
            Assert.Equal(10f, subdivision.GetDistance());
            Assert.True(subdivision.GetGrid());
        }

        /// <summary>
        /// An element's font handed to the trace as the runtime reads it: its style becomes the
        /// paint commands' font flags.
        /// </summary>
        [Fact]
        public void TraceFontOfAnElementGivesTheFontFlagsOfItsStyle()
        {
            IFontDesc font = new FontDescBasedOnFontDescription(new Font { Name = "Arial", Size = 12, Style = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline });

            Assert.Equal("Arial", font.GetName(null));
            Assert.Equal(12, font.GetSize(null));
            Assert.Equal((long)(PELTELOR.ElreVia.VisualPaintCommands.FontStyleFlags.FS_BOLD | PELTELOR.ElreVia.VisualPaintCommands.FontStyleFlags.FS_UNDERLINE), font.GetFlags(null));
        }

        private class Font : PELTELOR.ElreVia.VisualElem.IFontDescription
        {
            public string Name { get; set; }
            public int Size { get; set; }
            public System.Drawing.FontStyle Style { get; set; }
            public object Color { get; set; }
        }

        /// <summary>
        /// A trace axis as the runtime reads it: its grid color and font are entries of the style the
        /// visualisation runs with; a color the style lacks falls back to the axis's own, and a
        /// range-only axis runs from zero to its range.
        /// </summary>
        [Fact]
        public void TraceAxisTakesItsGridColorAndFontFromTheStyle()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<VisualizationStyle><General><StyleInfo><Name>Plain</Name><Company>Test</Company><Version>1.0.0.0</Version></StyleInfo></General>"
                + "<Entries><Entry Name=\"Trace-Grid\" Type=\"Int\" Value=\"255\"/><Entry Name=\"Trace-Font\" Type=\"Font\" Value=\"Arial,12,Bold\"/></Entries></VisualizationStyle>");
            var call = new TraceComplexElementCall2(PELTELOR.ElreVia.VisualStyles.StylesParser.Parse(doc, null));
            var settings = new Axis { Mode = PELTELOR.ElreVia.VisualElem.EAxisScaleMode.OnlyRange, Range = 60, GridColor = System.Drawing.Color.Red, GridStyleColor = new StyleEntry("Trace-Grid"), StyleFont = new StyleEntry("Trace-Font") };

            IAxisSettings4 axis = new AxisSettings(settings, call);

            Assert.Equal(0f, axis.GetMinVal(null));
            Assert.Equal(60f, axis.GetMaxVal(null));
            Assert.Equal(255, axis.GetGridColor(null));
            IFontDesc font = axis.GetFont(null);
            Assert.Equal("Arial", font.GetName(null));
            Assert.Equal(12, font.GetSize(null));
            Assert.Equal((long)PELTELOR.ElreVia.VisualPaintCommands.FontStyleFlags.FS_BOLD, font.GetFlags(null));

            settings.GridStyleColor = new StyleEntry("Not-In-Style");
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), axis.GetGridColor(null));
        }

        private class StyleEntry : PELTELOR.ElreVia.VisualElem.INamedStyleColor, PELTELOR.ElreVia.VisualElem.INamedFontDescription
        {
            public StyleEntry(string stName) { CanonicalName = stName; }
            public System.Drawing.Color OriginalColor => System.Drawing.Color.Empty;
            public string CanonicalName { get; }
            public string Identifier => CanonicalName;
            public int FallbackValue => 0;
            public string Name => CanonicalName;
            public int Size => 0;
            public System.Drawing.FontStyle Style => System.Drawing.FontStyle.Regular;
            public object Color => OriginalColor;
        }

        private class Axis : PELTELOR.ElreVia.VisualElem.IAxisSettings3
        {
            public double MinVal { get; set; }
            public double MaxVal { get; set; }
            public double Range { get; set; }
            public PELTELOR.ElreVia.VisualElem.EAxisScaleMode Mode { get; set; }
            public string Description { get; set; }
            public bool DrawDescription { get; set; }
            public System.Drawing.Color Color { get; set; }
            public System.Drawing.Color GridColor { get; set; }
            public bool DrawGrid { get; set; }
            public PELTELOR.ElreVia.VisualElem.IFontDesc Font { get; set; }
            public PELTELOR.ElreVia.VisualElem.INamedStyleColor GridStyleColor { get; set; }
            public PELTELOR.ElreVia.VisualElem.INamedFontDescription StyleFont { get; set; }
        }

        /// <summary>
        /// A trend's variables on an online visualisation: one with a visibility expression is shown
        /// while that expression's value (monitored through the visualisation's online manager) is
        /// not zero; one without, or one the diagram does not list, is always shown.
        /// </summary>
        [Fact]
        public void TrendVariableIsShownWhileItsVisibilityVariableIsSet()
        {
            var online = new OnlineManager();
            var diagram = new Diagram();
            diagram.VariableSettings.Add(new DiagramVariable { VariableName = "rTemp", VisibilityValue = "PLC_PRG.xShowTemp" });
            diagram.VariableSettings.Add(new DiagramVariable { VariableName = "rPress", VisibilityValue = "" });

            var visibility = new VariableVisibilityManager(null, new InitParams { VisuOnlineManager = online }, null, diagram, true, false, null);

            online.Values["PLC_PRG.xShowTemp"] = 0.0;
            Assert.False(visibility.IsVisible("rTemp", null));
            online.Values["PLC_PRG.xShowTemp"] = 1.0;
            Assert.True(visibility.IsVisible("rTemp", null));
            Assert.True(visibility.IsVisible("rPress", null));
            Assert.True(visibility.IsVisible("rLevel", null));
        }

        private class OnlineManager : PELTELOR.ElreVia.VisuGenerated.IVisuOnlineManager
        {
            public readonly System.Collections.Generic.Dictionary<string, double> Values = new System.Collections.Generic.Dictionary<string, double>();
            public PELTELOR.ElreVia.VisuGenerated.IVisuOnlineVariable RegisterVariable(PELTELOR.ElreVia.VisuGenerated.IVisualElementIEC visualElementIEC, string stVariable, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext) => new Variable(this, stVariable);

            private class Variable : PELTELOR.ElreVia.VisuGenerated.IVisuOnlineVariable
            {
                private readonly OnlineManager _manager;
                private readonly string _stVariable;
                public Variable(OnlineManager manager, string stVariable) { _manager = manager; _stVariable = stVariable; }
                public bool IsGood(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext) => _manager.Values.ContainsKey(_stVariable);
                public double GetValueAsDouble(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext) => _manager.Values[_stVariable];
            }
        }

        private class Diagram : PELTELOR.ElreVia.VisualElem.IDiagramSettings5
        {
            public System.Collections.Generic.IList<PELTELOR.ElreVia.VisualElem.ITrendVariableDisplayInfo> VariableSettings { get; } = new System.Collections.Generic.List<PELTELOR.ElreVia.VisualElem.ITrendVariableDisplayInfo>();
            public System.Drawing.Color BgColor => System.Drawing.Color.Empty;
            public PELTELOR.ElreVia.VisualElem.IAxisSettings[] AdditionalYAxes => null;
        }

        private class DiagramVariable : PELTELOR.ElreVia.VisualElem.ITrendVariableDisplayInfo
        {
            public string VariableName { get; set; }
            public string VisibilityValue { get; set; }
        }

        private class InitParams : PELTELOR.ElreVia.VisuGenerated.IComplexElementCallInitializeParameters
        {
            public PELTELOR.ElreVia.VisuGenerated.IVisualizationData VisualizationData => null;
            public PELTELOR.ElreVia.VisuGenerated.IVisuMessageManager VisuMessageManager => null;
            public long SourcePosition => 0;
            public PELTELOR.ElreVia.VisuGenerated.ITypeNodeCollector TypeNodeCollector => null;
            public int TopLevelPosition => 0;
            public PELTELOR.ElreVia.VisuGenerated.IVisuOnlineManager VisuOnlineManager { get; set; }
            public PELTELOR.ElreVia.VisuGenerated.IVisualizationInstance VisualizationInstance => null;
        }
    }
}
