#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.TraceObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia._PlotLib;
using System.Drawing;

#endregion Using Directives

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
	/// <summary>
	/// Provides the initialization code and the variable list for one trace element instance; all
	/// state comes from a single Initialize call and is only read by the generator methods
	/// afterwards.
	/// </summary>
	[TypeGuid("{2AA5E372-3280-420c-9910-D4225104E0B4}")]
    public class TraceElementInitialization_LT_V352 : IComplexElementInitializationProvider, IComplexElementVariableListProvider
    {
        /// <summary>
        /// Trace object resolved from the configured guid; null when initialization failed before
        /// that point.
        /// </summary>
        private ITraceObject5 _trace;
        /// <summary>
        /// Record inside the trace whose name matches the drawspace; when it stays null, "Unknown
        /// drawspace name" is recorded and the implementation generator emits only errors.
        /// </summary>
        private ITraceRecord _tr;
        /// <summary>
        /// Plot configuration built from the record's hashtable; it supplies colors, axes,
        /// subdivisions and graph settings for the emitted code.
        /// </summary>
        private _PlotLib.PlotLib _plPlotLib;
        /// <summary>
        /// Name of the function block to declare; used as {0} in GenerateInitFbDeclaration.
        /// </summary>
        private string _stFbName;
        private bool _bImplictFbName;

        /// <summary>
        /// Visualization object that owns the element; its ProjectHandle is used for object lookup
        /// and its parent guid is compared with the trace's.
        /// </summary>
        private IMetaObject _moVisu;
        private IVisualElem _visuElem;

        /// <summary>
        /// Full configured name from the init data; the drawspace, the trace prefix and
        /// DataSourceName are all cut from it at its dots.
        /// </summary>
        private string _stName;
        /// <summary>
        /// Trace name used to build the program name: the trace object's own name, or the
        /// configured name without its last segment when the trace is reached over the data server.
        /// </summary>
        private string _stTrace;
        /// <summary>
        /// Last dot-separated segment of _stName, matched against record names.
        /// </summary>
        private string _stDrawSpace;
        /// <summary>
        /// Trace program that every generated variable path starts with, of the form trace + "_" +
        /// drawspace + "_Visu".
        /// </summary>
        private string _stTracePrgName;
        /// <summary>
        /// True when the visualization and the trace have different parent objects; then no lock
        /// calls are emitted and byte-order checks may be added.
        /// </summary>
        private bool _bTraceOverDataserver;

        private List<string> _lstCompileErrors = new List<string>();

        /// <summary>
        /// Library-specific type and interface names substituted into the generated declarations.
        /// </summary>
        private ILibraryIdentifiers _identifiers;

        #region IComplexElementInitializationProvider Members

        /// <summary>
        /// Stores the element context, validates initData as an INameGuidObject, looks up the trace
        /// object by guid and then resolves the record through Initialize(). Every failure adds one
        /// message to _lstCompileErrors and returns, so at most one validation message comes from
        /// this method.
        /// </summary>
        public void Initialize(IMetaObject moVisu, IVisualElem elem, object initData, string stFbName, bool bImplicit)
        {
            // These checks run only in debug builds; in release builds a null moVisu fails at the
            // identifier factory or at object lookup instead.
            Debug.Assert(moVisu != null);
            Debug.Assert(elem != null);
            Debug.Assert(stFbName != null);
            
            this._stFbName = stFbName;
            this._bImplictFbName = bImplicit;
            this._moVisu = moVisu;
            this._visuElem = elem;
            // Created before any validation so that both declaration generators still have their
            // type names when the init data turns out to be invalid.
            this._identifiers = LibraryIdentifiersFactory.CreateLibraryIdentifiers(moVisu);
            
            if (initData == null)
            {
                _lstCompileErrors.Add("No data given");
                return;
            }
			if (!(initData is INameGuidObject))
			{
				_lstCompileErrors.Add("Invalid datatype");
				return;
			}

			INameGuidObject obj = (INameGuidObject)initData;
			Guid guid = obj.Guid;
			this._stName = obj.Name;
			// With "App.Trace.Space", LastIndexOf finds the last dot and the drawspace is "Space";
			// a name without a dot gives index -1, so +1 keeps the whole name.
			this._stDrawSpace = _stName.Substring(_stName.LastIndexOf('.') + 1);
			// An empty guid means no trace was configured, which is reported the same way as a
			// guid that no longer resolves to an object.
			if (guid != Guid.Empty)
			{
				if (APEnvironment.ObjectMgr.ExistsObject(moVisu.ProjectHandle, guid))
				{
					IMetaObject o = APEnvironment.ObjectMgr.GetObjectToRead(moVisu.ProjectHandle, guid);
					// Only trace objects are accepted; any other object type found under the guid
					// is reported as "Invalid object configured".
					if (o.Object is ITraceObject)
					{
						this._trace = (ITraceObject5)o.Object;
						this._stTrace = _trace.MetaObject.Name;
						// Record selection needs _trace and _stDrawSpace, both set just above, so
						// this call must stay after them.
						Initialize();
						return;
					}
					_lstCompileErrors.Add("Invalid object configured");
					return;
				}
				else 
				{
					_lstCompileErrors.Add("Configured Trace object is not existing");
					return;
				}
			}
			else
			{
				_lstCompileErrors.Add("Configured Trace object is not existing");
            }
        }

        /// <summary>
        /// Picks the trace record, builds the plot library from its configuration and derives the
        /// trace program name. Callers must have set _trace, _stName and _stDrawSpace first, as the
        /// other Initialize overload does.
        /// </summary>
        public void Initialize()
        {
            // Traces of the newer interface carry one record directly, so no name match against
            // the drawspace happens for them.
            if (_trace is ITraceObject6)
            {
                _tr = ((ITraceObject6)_trace).Record;
            }
            else
            {
                ITraceRecordList l = _trace.RecordList;
                // The loop does not stop at a hit, so with duplicate record names the last
                // matching entry is used; the comparison is case-sensitive.
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].stRecordName.Equals(this._stDrawSpace))
                    {
                        _tr = l[i];
                    }
                }
            }
            
            if (_tr == null)
            {
                _lstCompileErrors.Add("Unknown drawspace name");
                return;
            }

            ITraceRecord4 recC = _tr as ITraceRecord4;
            // Records that implement ITraceRecord4 supply their configuration converted to the
            // legacy hashtable layout; others expose the hashtable directly.
            Hashtable plotlib = recC != null ? recC.GetLegacyPlotLibConfig() : _tr.htPlotLib;
            
            _plPlotLib = new _PlotLib.PlotLib(plotlib, 0);

            // A differing parent means the trace belongs to another application, so its program
            // must be addressed by the full configured path.
            if (_moVisu.ParentObjectGuid != _trace.MetaObject.ParentObjectGuid)
            {
                int len = _stName.Length;
                // Removes the last segment and its dot: "Dev.App.Trace.Space" has length 19, the
                // segment "Space" has 5, so Substring(0, 13) gives "Dev.App.Trace".
                _stTrace = _stName.Substring(0, len - _stName.Substring(_stName.LastIndexOf('.') + 1).Length - 1);
                _bTraceOverDataserver = true;
            }

            // With trace "Trace" and drawspace "Space" this gives "Trace_Space_Visu"; over the
            // data server it becomes "Dev.App.Trace_Space_Visu".
            _stTracePrgName = _stTrace + "_" + _stDrawSpace + "_Visu";
        }

        /// <summary>
        /// Lists every trace-program variable the generated code reads, built from the same paths
        /// the implementation uses; it is empty when no record was resolved.
        /// </summary>
        public string[] VariableList
        {
            get
            {
                // Count: 9 fixed paths, plus 2 on compilers from V3.4.1, plus 8 per trace
                // variable, plus 2 for variable 0 on older compilers. With 3 variables on a newer
                // compiler that is 9 + 2 + 24 = 35 entries.
                List<string> listA = new List<string>();
                if (_tr != null)
                {
                    //TraceVarInfo Part
                    listA.Add(_stTracePrgName + ".TraceManager.m_arrTraceBufferTimeStamps");
                    listA.Add(_stTracePrgName + ".TraceManager.m_arrTraceBuffer");
                    listA.Add(_stTracePrgName + ".bLoad");
                    listA.Add(_stTracePrgName + ".bReset");
                    listA.Add(_stTracePrgName + ".bSave");
                    listA.Add(_stTracePrgName + ".TraceManager.m_dwChecksum");
                    listA.Add(_stTracePrgName + ".TraceManager.m_iLoadState");
                    listA.Add(_stTracePrgName + ".TraceManager.m_nTraceVars");
                    listA.Add(_stTracePrgName + ".TraceManager.m_dwTraceBufferSize");

                    // Newer compilers keep the sample counter and trigger time stamp on the trace
                    // manager; the implementation reads them from there under the same version
                    // check.
                    if (CompilerVersions.GE_V341)
                    {
                        listA.Add(_stTracePrgName + ".TraceManager.m_nCounter");
                        listA.Add(_stTracePrgName + ".TraceManager.m_udiTriggerTimeStamp");
                    }

                    for (int i = 0; i < _tr.VariableList.Count; i++)
                    {
                        // Older compilers keep counter and trigger time stamp in the first
                        // variable's instTrace, so those two paths are added once, for index 0
                        // only.
                        if (i == 0 && !CompilerVersions.GE_V341)
                        {
                            listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].instTrace.COUNTER", i));
                            listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].instTrace.TRIGGERTIMESTAMP", i));
                        }
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].bSet", i));
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].dwTraceDataOffset", i));
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].uiBufferSize", i));
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].varInfo.dwArea", i));
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].varInfo.dwOffset", i));
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].varInfo.dwType", i));
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].varInfo.dwSize", i));
                        listA.Add(_stTracePrgName + string.Format(".TraceManager.m_arrTraceVars[{0}].varInfo.stVariableName", i));
                    }

                }
                return listA.ToArray();
            }
        }

        /// <summary>
        /// Builds the function block declaration with the plot, axis, subdivision and per-variable
        /// arrays the initialize method fills.
        /// </summary>
        public string GenerateInitFbDeclaration()
        {
            string stDecl = string.Empty;

            // This condition must equal the one that emits the swap check in the implementation,
            // because that code uses ds6, pds6, swapResult, knowAboutSwapping and toSwap declared
            // here.
            if (CompilerVersions.GE_V35_1 && _bTraceOverDataserver)
            {
                // declare variable used for byteorder conversion if datasource	
                // we do it here because there was a bug with apostrophes within a formated string inside a macro that should be avoided 
                stDecl = @"
	ds6 : Data_Server.IDataServer6;
	pds6 : POINTER TO Data_Server.IDataServer6;
	swapResult : Data_Server.SwappingInfo;
	knowAboutSwapping : BOOL := FALSE;
	toSwap : BOOL := FALSE;
";
            }

            string result = String.Format(@"{{implicit}}FUNCTION_BLOCK {0} EXTENDS {2} IMPLEMENTS {3}
VAR
    axisSystem : Visu_FbAxisSystem;
    axisSystemConfig : Visu_FbAxisSystemConfig;
	rFrontiersXLeft : REAL;
	rFrontiersXRight : REAL;
	rFrontiersYTop: REAL;
	rFrontiersYBottom : REAL;

	vSubDivVectorX : SubDivisionConfigVector;
	vSubDivVectorY : SubDivisionConfigVector;
    subDivX0 : Visu_FbSubDivisionConfig;
	subDivX1 : Visu_FbSubDivisionConfig;
	subDivY0 : Visu_FbSubDivisionConfig;
	subDivY1 : Visu_FbSubDivisionConfig;
	
	helpBackColor :	{4};
	helpBackColorOnSelection : {4};
	
	blackPen : {5};
    arrLineGraph : ARRAY[0..{1}] OF Visu_FbLineGraph;
    arrGraphTypeConfig : ARRAY[0..{1}] OF Visu_FbGraphTypeConfig;

	arrTraceVarInfo : ARRAY[0..{1}] OF VisuStructTraceVarInfo;
    arrRealVectorX : ARRAY [0..{1}] OF RealVector;
	arrRealVectorY : ARRAY [0..{1}] OF RealVector;
    iCount : INT;
{6}
END_VAR
",
                 _stFbName, (_tr != null) ? _tr.VariableList.Count - 1 : 0, _identifiers.Visu_FbComplexElementCallBase,
                 _identifiers.Interfaces.IComplexElementCall, _identifiers.VisuStructColors, _identifiers.VisuStructElementLook,
                 stDecl);

            return result;
        }
        
        /// <summary>
        /// Emits the method header: the inputs the runtime passes in (element pointer, parent
        /// visualization, call flags) and the locals that the implementation body uses for reading
        /// and copying the trace buffer.
        /// </summary>
        public string GenerateInitFbInitializeDeclaration(string stMethodName, bool bImplicit)
        {
            string result = string.Format(@"METHOD {0} : BOOL

VAR_INPUT

      pVisElement : POINTER TO BYTE;

      parentVis : {1};

      dwFlags : DWORD;

END_VAR
VAR
    pTrace : POINTER TO {2};
    pTraceVarInfo : POINTER TO {3};
    rResult : REAL;	
	nStarting : INT;
	nIndexRead : INT;
	nIndexWrite : INT;
	nLength : INT;
	bResult : BOOL;
    i : INT;
END_VAR
",
                    stMethodName, _identifiers.Interfaces.IVisualization, _identifiers.TraceIdentifiers.VisuFbElemTrace, _identifiers.TraceIdentifiers.VisuStructTraceVarInfo);

            return result;
        }

        /// <summary>
        /// Packs the font style into bit flags: italic 1, bold 2, underline 4, strikeout 8; a bold
        /// underlined font yields 2 | 4 = 6.
        /// </summary>
        private ushort GetFontFlags(Font font)
        {
            ushort usFontFlags = 0;

            if (font.Italic) { usFontFlags = (ushort)(usFontFlags | 1); }
            if (font.Bold) { usFontFlags = (ushort)(usFontFlags | 2); }
            if (font.Underline) { usFontFlags = (ushort)(usFontFlags | 4); }
            if (font.Strikeout) { usFontFlags = (ushort)(usFontFlags | 8); }

            return usFontFlags;
        }

        public string GenerateInitFbInitializeImplementation(string stMethodName, bool bImplicit)
        {
            var cw = new CodeWriter();
            // The same prefix is passed into the arrLineGraph Initialize call further down, so the
            // graph receives the element's own plot library through pTrace^.
            string prefix = "pTrace^.";
            cw.Prefix = prefix;

            // An unresolved record leaves _tr null, and every path that sets it null also records
            // an error, so this early return keeps the code below from using _tr.
            if (_lstCompileErrors.Count > 0)
            {
                AppendErrors(cw);
                return cw.Result;
            }

            bool bDraw = true;
            uint uiMarkerType = 0;
            bool bZooming = true;

            cw.AppendWithoutPrefix("{{implicit on}}\r\n");
            // pVisElement is a byte pointer to the element instance; all prefixed assignments
            // below go through this typed pointer.
            cw.AppendWithoutPrefix("pTrace := pVisElement;");

            // Passed as the last argument of the byte-order-aware reader; stays "FALSE" unless the
            // swap check below is emitted.
            var strToSwap = "FALSE";
            if (_bTraceOverDataserver && CompilerVersions.GE_V35_1)
            {
                // The emitted block asks the data server once whether values from the source named
                // by DataSourceName need byte swapping. A result of Unknown leaves
                // knowAboutSwapping FALSE, so the question is asked again on the next call; a
                // missing interface stops further attempts.
                cw.AppendWithoutPrefix(@"
IF NOT knowAboutSwapping THEN
	pds6 := g_DataServer.GetInterface(Data_server.dataserver_Interfaces.InterfaceIds.ITFID_IDataServer6);
	IF pds6 <> 0 THEN
		ds6 := pds6^;
	END_IF

	IF ds6 <> 0 THEN
		swapResult := ds6.IsSwappingNeeded('{0}');
		IF swapResult <> Data_Server.SwappingInfo.Unknown THEN
			knowAboutSwapping := TRUE;
			toSwap := swapResult = Data_Server.SwappingInfo.SwappingNeeded;
		END_IF
	ELSE
		knowAboutSwapping := TRUE;		// We cannot find out further information so don't try again
	END_IF
END_IF", DataSourceName);
                strToSwap = "toSwap";
            }
            // Everything up to the matching END_IF runs only for the init call; the update call is
            // handled by the second block further down.
            cw.AppendWithoutPrefix(String.Format("IF dwFlags = {0} THEN", _identifiers.Visu_Complex_Init));
            if (!_bTraceOverDataserver)
            {
                // A local trace is locked and reset before the element links to its buffers; over
                // the data server no lock calls are emitted here or in the update block.
                cw.AppendWithoutPrefix("{0}.TraceManager.InitLock();", _stTracePrgName);
                cw.AppendWithoutPrefix("{0}.TraceManager.Reset();", _stTracePrgName);
            }
            // The emitted loop runs once per trace variable, reserving uiBufferEntries values in
            // both paint vectors and registering those vectors as the variable's X and Y paint
            // data.
            cw.AppendWithoutPrefix("FOR iCount := 0 TO {0} DO", _tr.VariableList.Count - 1);
            cw.AppendWithoutPrefix("arrRealVectorX[iCount].ReserveSpace({0});", _tr.uiBufferEntries);
            cw.AppendWithoutPrefix("arrRealVectorY[iCount].ReserveSpace({0});", _tr.uiBufferEntries);
            cw.AppendWithoutPrefix("arrTraceVarInfo[iCount].PaintXData.Clear();");
            cw.AppendWithoutPrefix("arrTraceVarInfo[iCount].PaintYData.Clear();");

            cw.AppendWithoutPrefix("arrTraceVarInfo[iCount].PaintXData.AddRealVector(ADR(arrRealVectorX[iCount]));");
            cw.AppendWithoutPrefix("arrTraceVarInfo[iCount].PaintYData.AddRealVector(ADR(arrRealVectorY[iCount]));");
            cw.AppendWithoutPrefix("END_FOR");

            // Points the element at this block's per-variable info and at the trace manager's
            // variable table, value buffer and time-stamp buffer, which the update block reads.
            cw.AppendAssign("m_nTraceVarInfos := {0};", _tr.VariableList.Count);
            cw.AppendAssign("m_pArrTraceVarInfo := ADR(arrTraceVarInfo);");
            cw.AppendAssign("m_pArrTraceVars := ADR({0}.TraceManager.m_arrTraceVars);", _stTracePrgName);
            cw.AppendAssign("m_pArrTraceBuffer := ADR({0}.TraceManager.m_arrTraceBuffer);", _stTracePrgName);
            cw.AppendAssign("m_pArrTraceBufferTimeStamps := ADR({0}.TraceManager.m_arrTraceBufferTimeStamps);", _stTracePrgName);
            
            cw.AppendWithoutPrefix("blackPen.dwFillFlags := 16#{0:X};", uiMarkerType);
            cw.AppendWithoutPrefix("blackPen.dwFrameFlags := 1;");
            cw.AppendWithoutPrefix("blackPen.iLineWidth := 1;");

            cw.AppendAssign("{0}.BindAllAxisX := {1};", "m_plotLib", _plPlotLib.BindAllXAxis);
            cw.AppendAssign("{0}.Selected := {1};", "m_plotLib", bZooming);

            cw.AppendWithoutPrefix("helpBackColor.dwFillColor := 16#{0:X};", _plPlotLib.BackColor.Name);
            cw.AppendWithoutPrefix("helpBackColor.dwFrameColor := 16#{0:X};", _plPlotLib.BackColor.Name);
            cw.AppendAssign("{0}.BackColor := helpBackColor;", "m_plotLib");

            cw.AppendWithoutPrefix("helpBackColorOnSelection.dwFillColor := 16#{0:X};", _plPlotLib.BackColorOnSelection.Name);
            cw.AppendWithoutPrefix("helpBackColorOnSelection.dwFrameColor := 16#{0:X};", _plPlotLib.BackColorOnSelection.Name);
            cw.AppendAssign("{0}.BackColorOnSelection := helpBackColorOnSelection;", "m_plotLib");

            cw.AppendAssign("{0}.VisibleEx := {1};", "m_plotLib", _plPlotLib.VisibleEx);
            cw.AppendAssign("{0}.AppearanceName := '{1}';", "m_plotLib", _plPlotLib.AppearanceName);
            cw.AppendAssign("{0}.m_bInitialized := {1};", "m_plotLib", bDraw);

            // XCount and YCount end up holding the counts of the last axis in the list; XCount
            // keeps the value from the last axis whose X subdivisions are not null.
            int axisCount = _plPlotLib.GetAxis().Length;
            int XCount = 0;
            int YCount = 0;
            for (int k = 0; k < axisCount; k++)
            {
                if (_plPlotLib.GetAxis()[k].GetProperties().psubX != null)
                {
                    XCount = _plPlotLib.GetAxis()[k].GetProperties().psubX.Length;
                }
                YCount = _plPlotLib.GetAxis()[k].GetProperties().psubY.Length;
            }

            cw.AppendWithoutPrefix("vSubDivVectorX.Clear();");
            cw.AppendWithoutPrefix("vSubDivVectorY.Clear();");

            // Subdivision settings are read from axis 0. Each generated name subDivX{i} must exist
            // in the declaration, which has indices 0 and 1 only; the same holds for subDivY{i}.
            for (int i = 0; i < XCount; i++)
            {
                SubDivisionConfigClass[] subX = _plPlotLib.GetAxis()[0].GetProperties().psubX;

                cw.AppendWithoutPrefix("{0}.rDistance := {1};", "subDivX" + i, subX[i].fDistance);
                cw.AppendWithoutPrefix("{0}.rDivision := {1};", "subDivX" + i, subX[i].fDivision);
                cw.AppendWithoutPrefix("{0}.iSize := {1};", "subDivX" + i, subX[i].nSize);
                cw.AppendWithoutPrefix("{0}.laLabelAlignmentType := {1};", "subDivX" + i, subX[i].nLabelAlignmentType); //Text Anchor Point Left/Center/Right
                cw.AppendWithoutPrefix("{0}.iTypeOfLabel := {1};", "subDivX" + i, subX[i].nTypeOfLabel);
                cw.AppendWithoutPrefix("{0}.Direction.iX := {1};", "subDivX" + i, subX[i].pDirection.X);
                cw.AppendWithoutPrefix("{0}.Direction.iY := {1};", "subDivX" + i, subX[i].pDirection.Y);
                cw.AppendWithoutPrefix("{0}.Pen.Look := blackPen;", "subDivX" + i);
                cw.AppendWithoutPrefix("{0}.bGrid := {1};", "subDivX" + i, subX[i].bGrid);
                cw.AppendWithoutPrefix("{0}.Pen.Colors.dwFrameColor := 16#{1:X};", "subDivX" + i, subX[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.Pen.Colors.dwFillColor := 16#{1:X};", "subDivX" + i, subX[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.Pen.Look.dwFillFlags := {1};", "subDivX" + i, (int)subX[i].pPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.Pen.Look.dwFrameFlags := {1};", "subDivX" + i, (int)subX[i].pPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.Pen.iLineWidth := {1};", "subDivX" + i, subX[i].pGridPen.Width);
                cw.AppendWithoutPrefix("{0}.GridPen.Colors.dwFrameColor := 16#{1:X};", "subDivX" + i, subX[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.GridPen.Colors.dwFillColor := 16#{1:X};", "subDivX" + i, subX[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.GridPen.Look.dwFillFlags := {1};", "subDivX" + i, (int)subX[i].pGridPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.GridPen.Look.dwFrameFlags := {1};", "subDivX" + i, (int)subX[i].pGridPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.GridPen.iLineWidth := {1};", "subDivX" + i, subX[i].pGridPen.Width);

                // X-axis labels are centered horizontally and placed below their anchor point.
                cw.AppendWithoutPrefix("{0}.tpLabelFormat.HorizontalAlignment := {1}.HCENTER;", "subDivX" + i, _identifiers.VisuEnumHorizontalAlignment);
                cw.AppendWithoutPrefix("{0}.tpLabelFormat.VerticalAlignment := {1}.BOTTOM;", "subDivX" + i, _identifiers.VisuEnumVerticalAlignment);

                Font subXLabelFont = subX[i].fLabelFont;
                ushort usSubXLabelFontFlags = GetFontFlags(subXLabelFont);
                // The cast drops the fraction of the point size, so 8.25 becomes 8.
                int subXLabelFontHeight = (int)subXLabelFont.Size;
                                
                cw.AppendWithoutPrefix("{0}.LabelFont.Height := {1};", "subDivX" + i, subXLabelFontHeight);
                cw.AppendWithoutPrefix("{0}.LabelFont.Flags := {1};", "subDivX" + i, usSubXLabelFontFlags);
                cw.AppendWithoutPrefix("{0}.LabelFont.Name := '{1}';", "subDivX" + i, subX[i].fLabelFont.FontFamily.Name);
                cw.AppendWithoutPrefix("{0}.LabelFont.Color := 16#{1:X};", "subDivX" + i, subX[i].bLabelColor.Color.Name);
                cw.AppendWithoutPrefix("{0}.LabelColor.dwFrameColor := 16#{1:X};", "subDivX" + i, subX[i].bLabelColor.Color.Name);
                cw.AppendWithoutPrefix("{0}.LabelColor.dwFillColor := 16#{1:X};", "subDivX" + i, subX[i].bLabelColor.Color.Name);

                cw.AppendWithoutPrefix("vSubDivVectorX.AddSubDivisionConfig(ADR({0}));", "subDivX" + i);
            }

            for (int i = 0; i < YCount; i++)
            {
                SubDivisionConfigClass[] subY = _plPlotLib.GetAxis()[0].GetProperties().psubY;

                cw.AppendWithoutPrefix("{0}.rDistance := {1};", "subDivY" + i, subY[i].fDistance);
                cw.AppendWithoutPrefix("{0}.rDivision := {1};", "subDivY" + i, subY[i].fDivision);
                cw.AppendWithoutPrefix("{0}.iSize := {1};", "subDivY" + i, subY[i].nSize);
                cw.AppendWithoutPrefix("{0}.laLabelAlignmentType := {1};", "subDivY" + i, subY[i].nLabelAlignmentType); //Text Anchor Point Left/Center/Right
                cw.AppendWithoutPrefix("{0}.iTypeOfLabel := {1};", "subDivY" + i, subY[i].nTypeOfLabel);
                cw.AppendWithoutPrefix("{0}.Direction.iX := {1};", "subDivY" + i, subY[i].pDirection.X);
                cw.AppendWithoutPrefix("{0}.Direction.iY := {1};", "subDivY" + i, subY[i].pDirection.Y);
                cw.AppendWithoutPrefix("{0}.Pen.Look := blackPen;", "subDivY" + i);
                cw.AppendWithoutPrefix("{0}.bGrid := {1};", "subDivY" + i, subY[i].bGrid);
                cw.AppendWithoutPrefix("{0}.Pen.Colors.dwFillColor := 16#{1:X};", "subDivY" + i, subY[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.Pen.Colors.dwFrameColor := 16#{1:X};", "subDivY" + i, subY[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.Pen.Look.dwFillFlags := {1};", "subDivY" + i, (int)subY[i].pPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.Pen.Look.dwFrameFlags := {1};", "subDivY" + i, (int)subY[i].pPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.Pen.iLineWidth := {1};", "subDivY" + i, subY[i].pGridPen.Width);
                cw.AppendWithoutPrefix("{0}.GridPen.Colors.dwFillColor := 16#{1:X};", "subDivY" + i, subY[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.GridPen.Colors.dwFrameColor := 16#{1:X};", "subDivY" + i, subY[i].pGridPen.Color.Name);
                cw.AppendWithoutPrefix("{0}.GridPen.Look.dwFillFlags := {1};", "subDivY" + i, (int)subY[i].pGridPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.GridPen.Look.dwFrameFlags := {1};", "subDivY" + i, (int)subY[i].pGridPen.DashStyle);
                cw.AppendWithoutPrefix("{0}.GridPen.iLineWidth := {1};", "subDivY" + i, subY[i].pGridPen.Width);

                // Y-axis labels are right-aligned and centered vertically on their anchor point.
                cw.AppendWithoutPrefix("{0}.tpLabelFormat.HorizontalAlignment := {1}.RIGHT;", "subDivY" + i, _identifiers.VisuEnumHorizontalAlignment);
                cw.AppendWithoutPrefix("{0}.tpLabelFormat.VerticalAlignment := {1}.VCENTER;", "subDivY" + i, _identifiers.VisuEnumVerticalAlignment);                               
                
                Font subYLabelFont = subY[i].fLabelFont;
                ushort usSubYLabelFontFlags = GetFontFlags(subYLabelFont);
                int subYLabelFontHeight = (int)subYLabelFont.Size;
                                
                cw.AppendWithoutPrefix("{0}.LabelFont.Height := {1};", "subDivY" + i, subYLabelFontHeight);
                cw.AppendWithoutPrefix("{0}.LabelFont.Flags := {1};", "subDivY" + i, usSubYLabelFontFlags);
                cw.AppendWithoutPrefix("{0}.LabelFont.Name := '{1}';", "subDivY" + i, subY[i].fLabelFont.FontFamily.Name);
                cw.AppendWithoutPrefix("{0}.LabelFont.Color := 16#{1:X};", "subDivY" + i, subY[i].bLabelColor.Color.Name);
                cw.AppendWithoutPrefix("{0}.LabelColor.dwFrameColor := 16#{1:X};", "subDivY" + i, subY[i].bLabelColor.Color.Name);
                cw.AppendWithoutPrefix("{0}.LabelColor.dwFillColor := 16#{1:X};", "subDivY" + i, subY[i].bLabelColor.Color.Name);

                cw.AppendWithoutPrefix("vSubDivVectorY.AddSubDivisionConfig(ADR({0}));", "subDivY" + i);
            }

            // Every iteration writes the same axisSystemConfig and axisSystem, so with several
            // axes the last one's settings remain; AddAxis below is emitted once, after the loop.
            for (int j = 0; j < axisCount; j++)
            {
                AxisSystemConfigClass axis = _plPlotLib.GetAxis()[j].GetProperties();

                cw.AppendWithoutPrefix("{0}.PaintArrow := {1};", "axisSystemConfig", axis.nPaintArrow);
                cw.AppendWithoutPrefix("{0}.iArrowSize := {1};", "axisSystemConfig", axis.nArrowSize);
                cw.AppendWithoutPrefix("{0}.DescriptionX.Clear();", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.DescriptionX.AddString(ADR('{1}'));", "axisSystemConfig", axis.stDescriptionXText);
                cw.AppendWithoutPrefix("{0}.dsDescriptionStyleX := {1};", "axisSystemConfig", axis.nDescriptionXStyle);
                cw.AppendWithoutPrefix("{0}.DescriptionFontX.Height := 8;", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.DescriptionY.Clear();", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.DescriptionY.AddString(ADR('{1}'));", "axisSystemConfig", axis.stDescriptionYText);
                cw.AppendWithoutPrefix("{0}.dsDescriptionStyleY := {1};", "axisSystemConfig", axis.nDescriptionYStyle);
                cw.AppendWithoutPrefix("{0}.DescriptionFontY.Height := 8;", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.Pen.dwFillFlags := 16#{1:X};", "axisSystemConfig", (axis.pPen.Color.Name));
                cw.AppendWithoutPrefix("{0}.Pen.dwFrameFlags := 16#{1:X};", "axisSystemConfig", (axis.pPen.Color.Name));
                cw.AppendWithoutPrefix("{0}.Pen.iLineWidth := {1};", "axisSystemConfig", axis.pPen.Width);
                
                cw.AppendWithoutPrefix("{0}.ssForceFrontiers := {1};", "axisSystemConfig", axis.nForceFrontiers);
                cw.AppendWithoutPrefix("{0}.Direction.iX := {1};", "axisSystemConfig", axis.pDirection.X);
                cw.AppendWithoutPrefix("{0}.Direction.iY := {1};", "axisSystemConfig", axis.pDirection.Y);
                cw.AppendWithoutPrefix("{0}.Position.iX := {1};", "axisSystemConfig", axis.pPosition.X);
                cw.AppendWithoutPrefix("{0}.Position.iY := {1};", "axisSystemConfig", axis.pPosition.Y);

                // Each frontier array holds the low value at index 0 and the high value at index
                // 1, so X uses 0 as left and 1 as right, and Y uses 0 as bottom and 1 as top.
                var xFrontiersArray = (Object[])axis.XFrontiers;
                var yFrontiersArray = (Object[])axis.YFrontiers;
                cw.AppendWithoutPrefix("rFrontiersXLeft := {0};", xFrontiersArray[0]);
                cw.AppendWithoutPrefix("rFrontiersXRight := {0};", xFrontiersArray[1]);
                cw.AppendWithoutPrefix("rFrontiersYTop := {0};", yFrontiersArray[1]);
                cw.AppendWithoutPrefix("rFrontiersYBottom := {0};", yFrontiersArray[0]);
                cw.AppendWithoutPrefix("{0}.FrontiersX.Clear();", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.FrontiersY.Clear();", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.FrontiersX.AddReal(rFrontiersXLeft);", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.FrontiersX.SetReal(1, rFrontiersXRight);", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.FrontiersY.AddReal(rFrontiersYBottom);", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.FrontiersY.SetReal(1, rFrontiersYTop);", "axisSystemConfig");

                cw.AppendWithoutPrefix("{0}.pSubDivisionX := ADR(vSubDivVectorX);", "axisSystemConfig");
                cw.AppendWithoutPrefix("{0}.pSubDivisionY := ADR(vSubDivVectorY);", "axisSystemConfig");

                cw.AppendWithoutPrefix("{0}.m_pAxisConfig := ADR({1});", "axisSystem", "axisSystemConfig");               
                // The config address is stored on the axis system and then passed to
                // EditProperties, so the axis works on this config instance.
                cw.AppendWithoutPrefix("{0}.EditProperties(ADR({1}));", "axisSystem", "axisSystemConfig");
            }

            cw.AppendAssign("{0}.AddAxis(ADR({1}));", "m_plotLib", "axisSystem");

            // number counts graphs actually emitted: only visible ITraceVariable2 entries get one,
            // and emission stops once the configured graphs run out. If variable 0 is hidden and
            // variable 1 visible, arrGraphTypeConfig[0] takes graphInfo[0] and variable 1's
            // warning flags.
            int number = 0;
            for (int i = 0; i < _tr.VariableList.Count; i++)
            {
                GraphInterface[] graphInfo = _plPlotLib.GetGraph();
                ITraceVariable2 tv2;

                tv2 = _tr.VariableList[i] as ITraceVariable2;

                if (tv2 != null && tv2.bVisible && number < graphInfo.Length)
                {
                    GraphTypeConfigClass conf = graphInfo[number].GetProperties();

                    cw.AppendWithoutPrefix("{0}[{1}].gcType := {2};", "arrGraphTypeConfig", number, conf.nType);
                    cw.AppendWithoutPrefix("{0}[{1}].sTypeName := '{2}';", "arrGraphTypeConfig", number, conf.stTypeName);
                    cw.AppendWithoutPrefix("{0}[{1}].Pen.iLineWidth := {2};", "arrGraphTypeConfig", number, conf.pPen.Width);
                    cw.AppendWithoutPrefix("{0}[{1}].Pen.Colors.dwFrameColor := 16#{2:X};", "arrGraphTypeConfig", number, conf.pPen.Color.Name);
                    cw.AppendWithoutPrefix("{0}[{1}].MaxWarningPen.Colors.dwFillColor := 16#{2:X};", "arrGraphTypeConfig", number, conf.pMaximumWarningPen.Color.Name);
                    cw.AppendWithoutPrefix("{0}[{1}].MinWarningPen.Colors.dwFillColor := 16#{2:X};", "arrGraphTypeConfig", number, conf.pMinimumWarningPen.Color.Name);
                    cw.AppendWithoutPrefix("{0}[{1}].iLabeled := {2};", "arrGraphTypeConfig", number, conf.nLabeled);
                    cw.AppendWithoutPrefix("{0}[{1}].bActivateMaxWarning := {2};", "arrGraphTypeConfig", number, tv2.bActivateMaxWarning);
                    cw.AppendWithoutPrefix("{0}[{1}].bActivateMinWarning := {2};", "arrGraphTypeConfig", number, tv2.bActivateMinWarning);
                    cw.AppendWithoutPrefix("{0}[{1}].rMaximumWarning := {2};", "arrGraphTypeConfig", number, conf.oMaximumWarning);
                    cw.AppendWithoutPrefix("{0}[{1}].rMinimumWarning := {2};", "arrGraphTypeConfig", number, conf.oMinimumWarning);
                    
                    // Expands for number 0 to arrLineGraph[0].Initialize(ADR(axisSystem),
                    // ADR(arrGraphTypeConfig[0]), ADR(pTrace^.m_plotLib)); {1} is reused for all
                    // array indices.
                    cw.AppendWithoutPrefix("{0}[{1}].Initialize(ADR({2}), ADR({3}[{1}]), ADR({5}{4}));", "arrLineGraph", number, "axisSystem", "arrGraphTypeConfig", "m_plotLib", prefix);
                    cw.AppendAssign("{0}.AddGraph(ADR({1}), ADR({2}[{3}]), ADR({4}[{3}]));", "m_plotLib", "axisSystem", "arrGraphTypeConfig", number, "arrLineGraph");
                    cw.AppendAssign("{0}.m_bOnline := TRUE;", "m_plotLib");
                    cw.AppendWithoutPrefix("{0}.m_bOnline := TRUE;", "axisSystem");
                    number++;
                }
            }

            // Emitted at the end of both the init and the update block, so the flag is set after
            // either kind of call.
            AppendReturnValueAssignmend(cw);

            cw.AppendWithoutPrefix("END_IF");
            // The update block re-reads the whole trace buffer into the paint vectors on every
            // update call.
            cw.AppendWithoutPrefix(String.Format("IF dwFlags = {0} THEN", _identifiers.Visu_Complex_Update));
            if (!_bTraceOverDataserver)
            {
                // A failed lock makes the RETURN below leave the method before any buffer is read
                // and before UnLock, so no unlock is emitted for a lock that was not taken.
                cw.AppendWithoutPrefix("bResult := {0}.TraceManager.Lock(FALSE);", _stTracePrgName);
            }
            else
            {
                if (!CompilerVersions.GE_V34_3)
                {
                    // Over the data server on compilers before V3.4.3 the trace manager instance
                    // is called directly before its buffers are read.
                    cw.AppendWithoutPrefix("{0}.TraceManager();", _stTracePrgName);
                }
                cw.AppendWithoutPrefix("bResult := TRUE;");
            }

            cw.AppendWithoutPrefix(@"IF NOT bResult THEN
RETURN;
END_IF");
            cw.AppendWithoutPrefix("FOR iCount := 0 TO {0} DO", _tr.VariableList.Count - 1);
            cw.AppendWithoutPrefix("pTraceVarInfo := ADR(pTrace^.m_pArrTraceVarInfo^[iCount]);");

            if (CompilerVersions.GE_V341)
            {
                // The sample counter marks the ring-buffer position where copying starts; its
                // source follows the same version split as VariableList.
                cw.AppendWithoutPrefix("nStarting := {0}.TraceManager.m_nCounter;", _stTracePrgName);
            }
            else
            {
                cw.AppendWithoutPrefix("nStarting := {0}.TraceManager.m_arrTraceVars[0].instTrace.COUNTER;", _stTracePrgName);
            }
            // nLength is the last buffer index: 100 buffer entries give 99, so the loop below runs
            // 100 times from nStarting to nStarting + 99.
            cw.AppendWithoutPrefix("nLength := {0};", _tr.uiBufferEntries - 1u);

            // Variables whose bSet is FALSE skip their value buffer; the ELSE branch below fills
            // their Y data with 0.0.
            cw.AppendWithoutPrefix("IF {0}.TraceManager.m_arrTraceVars[iCount].bSet THEN", _stTracePrgName);
            cw.AppendWithoutPrefix("FOR i := nStarting TO nLength + nStarting DO");
            cw.AppendWithoutPrefix("nIndexWrite := i - nStarting;");
            // Reading wraps with MOD (nLength + 1), so index nLength + 1 maps back to 0; with
            // nStarting 40 and nLength 99, i = 100 reads 0 and i = 139 reads 39. The oldest sample
            // written by the counter therefore lands at plot position 0.
            cw.AppendWithoutPrefix("nIndexRead := i MOD (nLength + 1);");
            cw.AppendWithoutPrefix("// set data for X axis");
            if (CompilerVersions.GE_V35_1 && _bTraceOverDataserver)
            {
                // to swap or not to swap, that's the question!
                cw.AppendWithoutPrefix(@"{{IF defined(pou:TraceFctAnyToRealByteorderAware)}}
	TraceFctAnyToRealByteorderAware(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBufferTimeStamps), nIndexRead, VisuElemTrace.IBaseLibrary.TypeClass.TYPE_DWORD, {1});
{{ELSE}}
	TraceFctAnyToReal(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBufferTimeStamps), nIndexRead, VisuElemTrace.IBaseLibrary.TypeClass.TYPE_DWORD); 
{{END_IF}}", _stTracePrgName, strToSwap);
            }
            else
            {
                cw.AppendWithoutPrefix(@"TraceFctAnyToReal(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBufferTimeStamps), nIndexRead, VisuElemTrace.IBaseLibrary.TypeClass.TYPE_DWORD);",
                                   _stTracePrgName);
            }
            cw.AppendWithoutPrefix("pTraceVarInfo^.PaintXData.SetReal(0, INT_TO_UINT(nIndexWrite), rResult);");

            cw.AppendWithoutPrefix("// set data for Y axis");
            // Y values come from the shared value buffer, offset by this variable's
            // dwTraceDataOffset and converted by its recorded dwType.
            if (CompilerVersions.GE_V35_1 && _bTraceOverDataserver)
            {
                // to swap or not to swap, that's the question!				
                cw.AppendWithoutPrefix(@"{{IF defined(pou:TraceFctAnyToRealByteorderAware)}}
	TraceFctAnyToRealByteorderAware(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBuffer) + {0}.TraceManager.m_arrTraceVars[iCount].dwTraceDataOffset, nIndexRead, {0}.TraceManager.m_arrTraceVars[iCount].varInfo.dwType, {1});
{{ELSE}}
	TraceFctAnyToReal(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBuffer) + {0}.TraceManager.m_arrTraceVars[iCount].dwTraceDataOffset, nIndexRead, {0}.TraceManager.m_arrTraceVars[iCount].varInfo.dwType);
{{END_IF}}", _stTracePrgName, strToSwap);
            }
            else
            {
                cw.AppendWithoutPrefix(@"TraceFctAnyToReal(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBuffer) + {0}.TraceManager.m_arrTraceVars[iCount].dwTraceDataOffset, nIndexRead, {0}.TraceManager.m_arrTraceVars[iCount].varInfo.dwType);",
                                   _stTracePrgName);
            }
            cw.AppendWithoutPrefix("pTraceVarInfo^.PaintYData.SetReal(0, INT_TO_UINT(nIndexWrite), rResult);");
            cw.AppendWithoutPrefix("END_FOR");
            cw.AppendWithoutPrefix("ELSE");
            cw.AppendWithoutPrefix("FOR i := nStarting TO nLength + nStarting DO");
            cw.AppendWithoutPrefix("nIndexWrite := i - nStarting;");
            cw.AppendWithoutPrefix("nIndexRead := i MOD (nLength + 1);");
            // Time stamps for an unset variable are still taken when variable 0 is set, so X
            // positions stay filled; when it is not set they become 0.0 as well.
            cw.AppendWithoutPrefix("IF {0}.TraceManager.m_arrTraceVars[0].bSet THEN", _stTracePrgName);
            if (CompilerVersions.GE_V35_1 && _bTraceOverDataserver)
            {
                // to swap or not to swap, that's the question!
                cw.AppendWithoutPrefix(@"{{IF defined(pou:TraceFctAnyToRealByteorderAware)}}
	TraceFctAnyToRealByteorderAware(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBufferTimeStamps), nIndexRead, VisuElemTrace.IBaseLibrary.TypeClass.TYPE_DWORD, {1});
{{ELSE}}
	TraceFctAnyToReal(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBufferTimeStamps), nIndexRead, VisuElemTrace.IBaseLibrary.TypeClass.TYPE_DWORD);
{{END_IF}}", _stTracePrgName, strToSwap);
            }
            else
            {
                cw.AppendWithoutPrefix(@"TraceFctAnyToReal(ADR(rResult), ADR({0}.TraceManager.m_arrTraceBufferTimeStamps), nIndexRead, VisuElemTrace.IBaseLibrary.TypeClass.TYPE_DWORD);",
                                   _stTracePrgName);
            }
            cw.AppendWithoutPrefix("pTraceVarInfo^.PaintXData.SetReal(0, INT_TO_UINT(nIndexWrite), rResult);");
            cw.AppendWithoutPrefix("ELSE");
            cw.AppendWithoutPrefix("pTraceVarInfo^.PaintXData.SetReal(0, INT_TO_UINT(nIndexWrite), 0.0);");
            cw.AppendWithoutPrefix("END_IF");
            cw.AppendWithoutPrefix("pTraceVarInfo^.PaintYData.SetReal(0, INT_TO_UINT(nIndexWrite), 0.0);");
            cw.AppendWithoutPrefix("END_FOR");
            cw.AppendWithoutPrefix("END_IF");
            // Runs after the copy loop for every variable, set or unset, so the plot always
            // receives a fully filled pair of vectors for each index.
            cw.AppendWithoutPrefix("pTrace^.m_plotLib.FillData(iCount, ADR(pTraceVarInfo^.PaintXData), ADR(pTraceVarInfo^.PaintYData));");
            cw.AppendWithoutPrefix("END_FOR");

            if (CompilerVersions.GE_V341)
            {
                // The trigger time stamp is copied to the element after all variables are filled,
                // using the same version split as the counter.
                cw.AppendWithoutPrefix("pTrace^.m_dwTriggerTimeStamp := {0}.TraceManager.m_udiTriggerTimeStamp;", _stTracePrgName);
            }
            else
            {
                cw.AppendWithoutPrefix("pTrace^.m_dwTriggerTimeStamp := {0}.TraceManager.m_arrTraceVars[0].instTrace.TRIGGERTIMESTAMP;", _stTracePrgName);
            }
            
            if (!_bTraceOverDataserver)
            {
                // Releases the lock taken at the start of the update block; it is reached only
                // when that lock succeeded.
                cw.AppendWithoutPrefix("{0}.TraceManager.UnLock();", _stTracePrgName);
            }
            AppendReturnValueAssignmend(cw);
        
            cw.AppendWithoutPrefix("END_IF");
            cw.AppendWithoutPrefix("{{implicit off}}\r\n");
            
            AppendErrors(cw);
            return cw.ToString();
        }

        private void AppendReturnValueAssignmend(CodeWriter cw)
        {
            if (CompilerVersions.GE_V34)
            {
                string stMacro = @"
{{IF defined(variable:Visu_ElemTrace_Versions._VISUELEMTRACE_VERSION_LARGEROREQUAL_3_4_0_0)}}
	ElementCall := TRUE;
{{END_IF}}";
                cw.AppendWithoutPrefix(stMacro);
            }
        }

        private void AppendErrors(CodeWriter cw)
        {
            foreach (string stErr in _lstCompileErrors)
            {
                cw.AppendWithoutPrefix("{{error '{0}' show_compile}}", stErr);
            }
        }

        /// <summary>
        /// Data source part of the configured name, used in the byte-swap query:
        /// "Dev.App.Trace.Space" gives "Dev.App". A local trace, or a name with two or fewer
        /// segments, gives an empty string.
        /// </summary>
        public string DataSourceName
        {
            get
            {
                if (!_bTraceOverDataserver)
                {
                    return string.Empty;
                }

                string[] parts = _stName.Split('.');
                if (parts.Length > 2)
                {
                    return string.Format("{0}.{1}", parts[0], parts[1]);
                }
                return string.Empty;
            }
        }

        #endregion
    }
    
}
