/*
 * Tests the code generation of complex visual elements. Each test creates an initializer from its
 * type GUID through the component manager, gives it a hand-built element and a configuration
 * object, and checks fragments of the ST declaration and implementation it generates. The calls
 * always run in the same order: SetSourcePosition on the second interface where it is used, then
 * Initialize, then GenerateInitFbDeclaration, then GenerateInitFbInitializeImplementation. The
 * trace tests build a small object tree in a standalone ObjectManager, with an application at the
 * top and the visualisation under it, so the generator can resolve the application's name. The
 * private classes at the end implement the element, member, packet, axis, curve and trace
 * interfaces with fixed defaults, so only the values a test sets change between tests.
 */
using System;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElem.XYChart;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// The complex elements' code generation (032): each element's initializer, created by its type
    /// GUID as the visualisation's code generation finds it, writes the function block that hands
    /// the element's configuration to the runtime.
    /// </summary>
    public class ComplexElementsCodeTests
    {
        /// <summary>
        /// Helper that builds an initializer for a test.
        /// </summary>
        private static T Create<T>(string stTypeGuid)
        {
            // The engine is fetched and then thrown away, so this line matters only for whatever
            // Get does when the engine is first requested.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // Registers the assembly that defines the initializer interfaces, so that
            // CreateInstance can resolve the type GUID. The cast below throws InvalidCastException
            // if the created component does not implement T.
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(IComplexElementInitializationProvider).Assembly);
            return (T)PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(new Guid(stTypeGuid));
        }

        /// <summary>
        /// The XY chart's initializer writes one working structure a curve and an axis, reads each
        /// curve from its arrays' first element with the array's stride, checks the data's type as
        /// the chart configurator allows it.
        /// </summary>
        [Fact]
        public void XYChartCodeReadsEachCurveFromItsArrays()
        {
            // The second provider interface is requested here because the test calls
            // SetSourcePosition. The next test casts the same GUID to the base interface.
            var init = Create<IComplexElementInitializationProvider2>("{C387B6E6-5FD2-4468-875D-03B5F0D6947A}");
            // Two axes and one curve. The curve uses the "Bar" axis, whose maximum is 2.5. X is an
            // INT array and Y is a REAL array, and both have an upper bound of 99 and a lower
            // bound that defaults to 0.
            var packet = new Packet
            {
                Axes = new IXYChartPropertiesAxis[] { new Axis { AxisName = "Time", AxisPosition = EXYAxisPosition.EXY_AXIS_X, MaxValue = 100 }, new Axis { AxisName = "Bar", AxisPosition = EXYAxisPosition.EXY_AXIS_LEFT, MaxValue = 2.5 } },
                Curves = new IXYChartPropertiesCurve[] { new Curve { CurveName = "Pressure", AxisToUse = "Bar", DataXVariable = "PLC_PRG.aT", DataYVariable = "PLC_PRG.aP", DataXVariableBaseType = "INT", DataYVariableBaseType = "REAL", ArrayDimX = 1, ArrayDimY = 1, UpperBorderX1 = 99, UpperBorderY1 = 99 } },
            };

            init.SetSourcePosition(0x10000);
            // The owning object is null here, whereas the trace tests pass the visualisation. The
            // configuration has to be wrapped in a packet container; the next test shows what
            // happens otherwise.
            init.Initialize(null, new Elem(), new PacketContainer { Packet = packet }, "XYChart_Init", false);
            string stDecl = init.GenerateInitFbDeclaration();
            string stCode = init.GenerateInitFbInitializeImplementation("ElementCall", false);

            // One curve gives ARRAY [0..0] and two axes give [0..1], which matches the axis count
            // of 2 asserted below.
            Assert.Contains("_curveLocVar : ARRAY [0..0] OF VisuElemXYChart.VisuStructXYChartCurve;", stDecl);
            Assert.Contains("_aAxisVar : ARRAY [0..1] OF POINTER TO VisuElemXYChart.VisuStructXYChartAxis;", stDecl);
            Assert.Contains("_fbDataProvider.iNumOfAxes := 2;", stCode);
            // The value 2.5 comes from the MaxValue of the "Bar" axis and not from the X axis's
            // maximum of 100.
            Assert.Contains("pVarAxis^.rMax := 2.5;", stCode);
            // Index [0] is the curve's LowerBorderY1, which was left at its default of 0.
            Assert.Contains("_fbDataProviderCurve[0].firstDataY.pVar := ADR(PLC_PRG.aP[0]);", stCode);
            Assert.Contains("_fbDataProviderCurve[0].firstDataY.diSize := SIZEOF(PLC_PRG.aP[0]);", stCode);
            // The type check is built from the lower and upper bounds (0 and 99) and the Y base
            // type REAL.
            Assert.Contains("{IF NOT hastype(variable:PLC_PRG.aP, ARRAY[0..99] OF REAL)}", stCode);
            Assert.Contains("AND NOT (hastype(variable:PLC_PRG.aP[0],LWORD)) }", stCode);
        }

        /// <summary>An XY chart handed no configuration generates the error instead of its code.</summary>
        [Fact]
        public void XYChartWithoutConfigurationGeneratesItsError()
        {
            var init = Create<IComplexElementInitializationProvider>("{C387B6E6-5FD2-4468-875D-03B5F0D6947A}");

            // A plain string stands where a packet container is expected, and this makes the
            // generator produce its error.
            init.Initialize(null, new Elem(), "not a chart", "XYChart_Init", false);

            string stCode = init.GenerateInitFbInitializeImplementation("ElementCall", false);
            Assert.StartsWith("{error '", stCode);
            Assert.DoesNotContain("CASE", stCode);
        }

        /// <summary>
        /// The trace's initializer hands the runtime the trace packet of its element: its task,
        /// buffer and variables, recorded on the application the visualisation stands in.
        /// </summary>
        [Fact]
        public void TraceCodeHandsThePacketToTheRuntime()
        {
            var init = Create<IComplexElementInitializationProvider2>("{12B4033F-6D14-4D79-B133-64FAE9DCF0CA}");
            // Each trace test uses its own ObjectManager. The project number is a non-negative
            // value taken from a new GUID's hash.
            var objects = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            int nProject = Math.Abs(Guid.NewGuid().GetHashCode());
            // The application is a top-level object (its parent is Guid.Empty), and the
            // visualisation POU is its child. The generator is expected to get the name "App" from
            // this parent.
            var moApp = objects.AddObject(nProject, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "App");
            var moVisu = objects.AddObject(nProject, moApp.ObjectGuid, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("", ""), "Visu");
            // Two variables, with the packet's defaults of task "MainTask" and 1000 buffer
            // entries.
            var packet = new TracePacket { Variables = new ITraceMgrVariable[] { new TraceVariable { VariableName = "PLC_PRG.rTemp" }, new TraceVariable { VariableName = "PLC_PRG.rPress" } } };

            init.SetSourcePosition(0x10000);
            init.Initialize(moVisu, new Elem(), new TraceContainer { Packet = packet }, "Trace_Init", false);
            string stDecl = init.GenerateInitFbDeclaration();
            string stCode = init.GenerateInitFbInitializeImplementation("ElementCall", false);

            // STRING[3] is sized to the three characters of "App".
            Assert.Contains("sApplicationForTraceRecording : STRING[3] := 'App';", stDecl);
            // Two variables give ARRAY [0..1], and index 1 below is the second variable, rPress.
            Assert.Contains("arrTraceMgrVariablesImpl : ARRAY [0..1] OF VisuElemTrace.VisuFbTraceMgrVariable;", stDecl);
            // 1000 comes from TracePacket's default BufferEntries.
            Assert.Contains("udiBufferEntries := 1000,", stCode);
            Assert.Contains("traceMgrPacket.m_sTaskName := 'MainTask';", stCode);
            Assert.Contains("arrTraceMgrVariablesImpl[1].m_sVariableName := 'PLC_PRG.rPress';", stCode);
            Assert.Contains("psApplication := ADR(sApplicationForTraceRecording));", stCode);
        }

        /// <summary>
        /// The trend's initializer reads its variables from the trend recording the element names,
        /// and offers none of the trace's start, stop, save and load calls.
        /// </summary>
        [Fact]
        public void TrendCodeReadsItsTrendRecording()
        {
            var init = Create<IComplexElementInitializationProvider2>("{1A771CC4-865F-472E-B17B-77124793682A}");
            var objects = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            int nProject = Math.Abs(Guid.NewGuid().GetHashCode());
            var moApp = objects.AddObject(nProject, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "App");
            var moVisu = objects.AddObject(nProject, moApp.ObjectGuid, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("", ""), "Visu");
            var packet = new TracePacket { Variables = new ITraceMgrVariable[] { new TraceVariable { VariableName = "PLC_PRG.rTemp" } } };
            // The only member set on the element is m_sTrendRecording. Every other member lookup
            // returns null.
            var elem = new Elem();
            elem.Members["m_sTrendRecording"] = "Boiler";

            init.SetSourcePosition(0x10000);
            init.Initialize(moVisu, elem, new TraceContainer { Packet = packet }, "Trend_Init", false);
            string stDecl = init.GenerateInitFbDeclaration();
            string stCode = init.GenerateInitFbInitializeImplementation("ElementCall", false);

            // The bound comes from the recording's global variable list, which is named after
            // "Boiler", and not from the packet's single variable.
            Assert.Contains("arrTraceMgrVariablesImpl : ARRAY [0..__GVL__TrendRecording__Boiler.g_iCountVariables - 1] OF VisuElemTrace.VisuFbTraceMgrVariable;", stDecl);
            Assert.Contains("itfTrendStorageWriter := __GVL__TrendRecording__Boiler.g_TrendRecording_Boiler.m_TrendStorageWriter;", stCode);
            // No line may begin with the case label 3.
            Assert.DoesNotContain("\n3:", stCode);
            Assert.DoesNotContain("traceMgrPacket", stDecl);
        }

        /// <summary>
        /// The old trace's initializer (before 3.5.2) reads the record of the trace object its
        /// element names and reserves each variable's buffer in the trace's program.
        /// </summary>
        [Fact]
        public void OldTraceCodeReadsTheRecordOfItsTraceObject()
        {
            // The base interface is requested, and SetSourcePosition is not called here.
            var init = Create<IComplexElementInitializationProvider>("{2AA5E372-3280-420c-9910-D4225104E0B4}");
            var objects = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            int nProject = Math.Abs(Guid.NewGuid().GetHashCode());
            var moApp = objects.AddObject(nProject, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "App");
            var moVisu = objects.AddObject(nProject, moApp.ObjectGuid, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("", ""), "Visu");
            // The record is named "Rec" and has 500 buffer entries and one visible variable. It is
            // stored in a trace object named "Trace" under the application.
            var record = new PELTELOR.ElreVia.TraceObject.TraceRecord { stRecordName = "Rec", uiBufferEntries = 500 };
            record.VariableList.Add(new PELTELOR.ElreVia.TraceObject.TraceVariable { stVariableName = "PLC_PRG.rTemp", bVisible = true });
            var moTrace = objects.AddObject(nProject, moApp.ObjectGuid, Guid.NewGuid(), new PELTELOR.ElreVia.TraceObject.TraceObject(record), "Trace");

            // The configuration names the trace as "Trace.Rec" and carries the trace object's
            // GUID.
            init.Initialize(moVisu, new Elem(), new NameGuid { Name = "Trace.Rec", Guid = moTrace.ObjectGuid }, "Trace_Init", false);
            string stDecl = init.GenerateInitFbDeclaration();
            string stCode = init.GenerateInitFbInitializeImplementation("ElementCall", false);

            // One recorded variable gives ARRAY[0..0].
            Assert.Contains("arrTraceVarInfo : ARRAY[0..0] OF VisuStructTraceVarInfo;", stDecl);
            // 500 comes from the record's uiBufferEntries.
            Assert.Contains("arrRealVectorY[iCount].ReserveSpace(500);", stCode);
            // The expected instance name Trace_Rec_Visu is made from the trace name, the record
            // name and the visualisation name set up above.
            Assert.Contains("pTrace^.m_pArrTraceBuffer := ADR(Trace_Rec_Visu.TraceManager.m_arrTraceBuffer);", stCode);
            // The cast throws InvalidCastException unless this initializer also provides a
            // variable list.
            Assert.Contains("Trace_Rec_Visu.TraceManager.m_arrTraceVars[0].varInfo.stVariableName", ((IComplexElementVariableListProvider)init).VariableList);
        }

        /// <summary>
        /// The configuration for the old trace: a trace name and the GUID of the trace object.
        /// </summary>
        private class NameGuid : INameGuidObject
        {
            public string Name { get; set; }
            public Guid Guid { get; set; }
        }

        /// <summary>
        /// Wraps a trace packet in the container form that Initialize expects for the trace and
        /// trend initializers.
        /// </summary>
        private class TraceContainer : ITraceMgrPacketContainer
        {
            public ITraceMgrPacket Packet { get; set; }
        }

        /// <summary>
        /// Serves as its own appearance and diagram settings by returning this for both. The time
        /// axis is range-only with a range of 10000, and the common Y axis is static with a maximum
        /// of 100. String properties default to empty, so they are non-null unless a test sets them
        /// to null.
        /// </summary>
        private class TracePacket : ITraceMgrPacket, IAppearanceSettings, IDiagramSettings
        {
            public IAppearanceSettings Appearance => this;
            public IDiagramSettings Diagram => this;
            /// <summary>
            /// A new axis object is created for each packet instance.
            /// </summary>
            public IAxisSettings TimeAxis { get; } = new TraceAxis { Mode = EAxisScaleMode.OnlyRange, Range = 10000 };
            public IAxisSettings YAxisCommon { get; } = new TraceAxis { Mode = EAxisScaleMode.StaticRange, MaxVal = 100 };
            public System.Drawing.Color BgColor => System.Drawing.Color.FromArgb(0xFFFFFF);
            public IAxisSettings[] AdditionalYAxes => new IAxisSettings[0];
            public string PacketName { get; set; } = "Trace";
            public string TaskName { get; set; } = "MainTask";
            public string Comment { get; set; } = "";
            public ITraceMgrVariable[] Variables { get; set; }
            public uint BufferEntries { get; set; } = 1000;
            public uint BufferPerVariable { get; set; } = 1000;
            public uint EveryNCycles { get; set; } = 1;
            public PacketFlags PacketFlags { get; set; }
            public string TriggerVariable { get; set; } = "";
            public string TriggerLevel { get; set; } = "";
            public TriggerEdge TriggerEdge { get; set; }
            public uint PostTriggerSamples { get; set; }
            public string Condition { get; set; } = "";
        }

        /// <summary>
        /// An axis with a fixed gray grid color and its own font. Every other value is a settable
        /// default.
        /// </summary>
        private class TraceAxis : IAxisSettings
        {
            public double MinVal { get; set; }
            public double MaxVal { get; set; }
            public double Range { get; set; }
            public EAxisScaleMode Mode { get; set; }
            public string Description { get; set; } = "";
            public bool DrawDescription { get; set; }
            public System.Drawing.Color Color { get; set; } = System.Drawing.Color.Black;
            public System.Drawing.Color GridColor => System.Drawing.Color.Gray;
            public bool DrawGrid { get; set; }
            public IFontDesc Font { get; } = new TraceFont();
        }

        /// <summary>
        /// A font with a fixed name and size.
        /// </summary>
        private class TraceFont : IFontDesc
        {
            public string Name => "Arial";
            public float Size => 12;
        }

        /// <summary>
        /// The tests set only VariableName. Colors, limits and flags stay at zero or false.
        /// </summary>
        private class TraceVariable : ITraceMgrVariable
        {
            public string VariableName { get; set; }
            public int GraphColor { get; set; }
            public EGraphType GraphType { get; set; }
            public float MaxWarningArea { get; set; }
            public bool ActivateMaxWarning { get; set; }
            public int MaxColor { get; set; }
            public float MinWarningArea { get; set; }
            public bool ActivateMinWarning { get; set; }
            public int MinColor { get; set; }
        }

        /// <summary>
        /// The Members dictionary backs GetVisualElemMember. An id that is present returns a new
        /// Member wrapping its value, and an absent id returns null, so an empty element reports
        /// every member as missing. TypeName is always "XYChart", including when the element is
        /// used for a trace or trend.
        /// </summary>
        private class Elem : TestVisualElem, IVisualElem
        {
            public readonly System.Collections.Generic.Dictionary<string, object> Members = new System.Collections.Generic.Dictionary<string, object>();
            public IVisualElemMember GetVisualElemMember(string stMemberId) => Members.TryGetValue(stMemberId, out object value) ? new Member { Value = value } : null;
            public IInputConfiguration InputConfiguration => null;
            public Guid Identification { get; set; }
            public string TypeName => "XYChart";
            public string ElementName => TypeName;
            public ITypeNodeTree DescriptionTree => null;
            public bool IsFrame => false;
            /// <summary>
            /// This instance name is the default for every test, and none of them changes it.
            /// </summary>
            public string InstanceName { get; set; } = "GenElemInst_7";
            public Guid OwningObjectGuid { get; set; }
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
        }

        /// <summary>
        /// A member value wrapper whose Id is always 0.
        /// </summary>
        private class Member : IVisualElemMember
        {
            public object Value { get; set; }
            public long Id => 0;
        }

        /// <summary>
        /// Wraps an XY chart packet in the container form that the XY chart initializer expects.
        /// </summary>
        private class PacketContainer : IXYChartPropertiesPacketContainer
        {
            public IXYChartPropertiesPacket Packet { get; set; }
        }

        /// <summary>
        /// A full XY chart packet. String properties default to empty and the update type defaults
        /// to automatic. Colors, gradients, Axes and Curves stay null unless a test sets them.
        /// </summary>
        private class Packet : IXYChartPropertiesPacket
        {
            public string VariableElement { get; set; } = "";
            public EXYUpdateType UpdateType { get; set; } = EXYUpdateType.EXY_UPD_AUTOMATIC;
            public string VariableUpdate { get; set; } = "";
            public string AutoUpdEnaVariable { get; set; } = "";
            public EXYBackgroundType BackgroundType { get; set; }
            public INamedStyleColor BackgroundStyleColor { get; set; }
            public INamedStyleColor BackgroundStyleSecondColor { get; set; }
            public int BackgroundAlphaColor { get; set; }
            public IXYGradientViewEx BackgroundGradient { get; set; }
            public string BackgroundImageID { get; set; } = "";
            public EXYBackgroundImageStyle BackgroundImageStyle { get; set; }
            public bool BackgroundUseImageTranspColor { get; set; }
            public INamedStyleColor BackgroundImageTranspColor { get; set; }
            public ECursorTypes MainCursorType { get; set; }
            public EPenStyle MainCursorLine { get; set; }
            public INamedStyleColor MainCursorStyleColor { get; set; }
            public string MainCursorPosVariable { get; set; } = "";
            public EPenStyle SecondCursorLine { get; set; }
            public INamedStyleColor SecondCursorStyleColor { get; set; }
            public EGridTypes GridType { get; set; }
            public EPenStyle GridLine { get; set; }
            public INamedStyleColor GridStyleColor { get; set; }
            public EZeroLineTypes ZeroType { get; set; }
            public EPenStyle ZeroLineStyle { get; set; }
            public int ZeroLineWidth { get; set; }
            public INamedStyleColor ZeroStyleColor { get; set; }
            public IXYChartPropertiesAxis[] Axes { get; set; }
            public IXYChartPropertiesCurve[] Curves { get; set; }
        }

        /// <summary>
        /// LevelLines defaults to an empty array, so an axis without level lines never hands the
        /// generator a null list. Colors, fonts and gradients stay null.
        /// </summary>
        private class Axis : IXYChartPropertiesAxis
        {
            public string AxisName { get; set; }
            public EXYAxisPosition AxisPosition { get; set; }
            public string VariableAxis { get; set; } = "";
            public double MinValue { get; set; }
            public double MaxValue { get; set; }
            public bool Autoscale { get; set; }
            public INamedStyleColor AxisColor { get; set; }
            public EXYAxisBackgroundType BackgroundType { get; set; }
            public INamedStyleColor BackgroundStyleColor { get; set; }
            public int BackgroundAlphaColor { get; set; }
            public IXYGradientViewEx BackgroundGradient { get; set; }
            public string BackgroundImageID { get; set; } = "";
            public EXYBackgroundImageStyle BackgroundImageStyle { get; set; }
            public bool BackgroundUseImageTranspColor { get; set; }
            public INamedStyleColor BackgroundImageTranspColor { get; set; }
            public string LabelID { get; set; } = "";
            public int LabelRotation { get; set; }
            public IXYNamedFontDescription LabelFont { get; set; }
            public bool LabelUseColor { get; set; }
            public INamedStyleColor LabelColor { get; set; }
            public int Options { get; set; }
            public IXYChartPropertiesLevelLine[] LevelLines { get; set; } = new IXYChartPropertiesLevelLine[0];
        }

        /// <summary>
        /// All four lower borders default to 0, which is why the XY chart test expects its arrays
        /// to start at index 0. The data variables and their base types have no default and are
        /// null unless set.
        /// </summary>
        private class Curve : IXYChartPropertiesCurve
        {
            public string CurveName { get; set; }
            public string AxisToUse { get; set; }
            public string CurveVariable { get; set; } = "";
            public EXYCurveChartType ChartType { get; set; }
            public bool ChartUseLineColor { get; set; }
            public INamedStyleColor ChartLineStyleColor { get; set; }
            public EXYCurveLineType ChartLineLineType { get; set; }
            public int ChartLineLineWidth { get; set; }
            public EPenStyle ChartLineLineStyle { get; set; }
            public EXYPointType ChartLinePointType { get; set; }
            public EXYChartBarType ChartBarType { get; set; }
            public INamedStyleColor ChartBarStyleColorMain { get; set; }
            public INamedStyleColor ChartBarStyleColorAlt { get; set; }
            public INamedStyleColor ChartBarStyleColorBorder { get; set; }
            public int Priority { get; set; }
            public int HeapSize { get; set; }
            public string ReferenceCurveToUse { get; set; } = "";
            public INamedStyleColor ReferenceCurveColor { get; set; }
            public string DataXVariable { get; set; }
            public string DataXVariableElement { get; set; } = "";
            public string DataXVariableBaseType { get; set; }
            public int ArrayDimX { get; set; }
            public int LowerBorderX1 { get; set; }
            public int UpperBorderX1 { get; set; }
            public int LowerBorderX2 { get; set; }
            public int UpperBorderX2 { get; set; }
            public string DataYVariable { get; set; }
            public string DataYVariableElement { get; set; } = "";
            public string DataYVariableBaseType { get; set; }
            public int ArrayDimY { get; set; }
            public int LowerBorderY1 { get; set; }
            public int UpperBorderY1 { get; set; }
            public int LowerBorderY2 { get; set; }
            public int UpperBorderY2 { get; set; }
            public string ValueVariable { get; set; } = "";
        }
    }
}
