using System.Drawing;
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElem.XYChart;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.XYChart
{
    /// <summary>
    /// State flows between calls through fields. Initialize and SetSourcePosition fill them, the
    /// three Generate methods read them, and the axis and curve counts are recomputed while the
    /// body is generated. One instance therefore serves one element.
    /// </summary>
    [TypeGuid("{C387B6E6-5FD2-4468-875D-03B5F0D6947A}")]
    public class XYChartElementInitialization : IComplexElementInitializationProvider2, IComplexElementInitializationProvider, IXYChartElementInitialization
    {
        /// <summary>
        /// Library type and enum names used in the generated text. When written, they are prefixed
        /// with LIBID_NAME_SPACE; for example, the element structure becomes
        /// VisuElemXYChart.VisuStructXYChart and an update type literal becomes
        /// VisuElemXYChart.EnXYChartUpdateType.UPD_VARIABLE.
        /// </summary>
        private const string LIBID_ELEM_NAME = "XYChart";
        private const string LIBID_ELEM_FB_TYPE = "StruXYChartElementCallParam";
        private const string LIBID_CALL_PARAM_STRUCT = "VisuFbElemXYChart";
        private const string LIBID_ELEMBASE_NAME_SPACE = "VisuElemBase";
        private const string LIBID_NAME_SPACE = "VisuElemXYChart";
        private const string LIBID_ELEM_STRUCT = "VisuStructXYChart";
        private const string LIBID_AXIS_STRUCT = "VisuStructXYChartAxis";
        private const string LIBID_CURVE_STRUCT = "VisuStructXYChartCurve";
        private const string LIBID_WD_STRUCT_CURVE = "StruXYChartWorkingDataCurve";
        private const string LIBID_WD_STRUCT_AXIS = "StruXYChartWorkingDataAxis";
        private const string LIBID_FB_DATA_PROVIDER = "VisuFbXYChartDataProvider";
        private const string LIBID_FB_DATA_PROVIDER_CURVE = "VisuFbXYChartDataProviderCurve";
        private const string LIBID_ITF_DATA_PROVIDER_CURVE = "IXYChartDataProviderCurve";
        private const string LIBID_FB_GENERIC_VAR = "VisuFbXYChartGenericVariable";
        private const string LIBID_ENUM_BG_TYPE = "VisuEnumXYChartBgType";            
        private const string LIBID_ENUM_AX_TYPE = "VisuEnumXYChartAxType";           
        private const string LIBID_ENUM_CV_CHART_TYPE = "VisuEnumXYChartCvChartType";      
        private const string LIBID_ENUM_CHART_LINE_TYPE = "VisuEnumXYChartLineType";      
        private const string LIBID_ENUM_CHART_BAR_TYPE = "VisuEnumXYChartBarType";       
        private const string LIBID_ENUM_POINT_STYLE = "VisuEnumXYChartPointStyle";       
        private const string LIBID_ENUM_PEN_STYLE = "VisuEnumPenStyle";           
        private const string LIBID_ENUM_GRADIENT_TYPE = "VisuEnumXYChartGradientType";    
        private const string LIBID_ENUM_IMAGE_STYLE = "VisuEnumIsotropicType";      
        private const string LIBID_ENUM_CURSOR_TYPE = "VisuEnumXYChartCursorType";     
        private const string LIBID_ENUM_GRID_TYPE = "VisuEnumXYChartGridType";       
        private const string LIBID_ENUM_ZEROL_TYPE = "VisuEnumXYChartZeroLineType";     
        private const string LIBID_ENUM_UPDATE_TYPE = "EnXYChartUpdateType";        
        private const string LIBID_ENUM_CURSOR_VIS = "VisuEnumXYChartCursorVisible";    
        private const string LIBID_ENUM_AXIS_POS = "VisuEnumXYChartAxisPosition";      
        private const string LIBID_ENUM_LVLINELABEL_POS = "VisuEnumXYChartLvlLineLbPos";    
        /// <summary>
        /// Global variable list holding the axis option constants. CreateAxesPacketStatements ORs
        /// these constants together into an axis dwFlags member, as
        /// VisuElemXYChart.GVL_AXIS.&lt;option&gt;.
        /// </summary>
        private const string LIBID_GVL_AXIS = "GVL_AXIS";               
                
        
		/// <summary>
		/// The 21 elementary types that IsVariableTypeOk expands into hastype tests when the
		/// configurator answers with the __XWORD marker pair instead of concrete type names.
		/// </summary>
		private readonly static TypeClass[] s_AllTypes = new TypeClass[] {
			TypeClass.SINT, TypeClass.INT, TypeClass.DINT, TypeClass.UDINT, 
			TypeClass.LINT, TypeClass.USINT, TypeClass.UINT, TypeClass.ULINT, TypeClass.REAL, TypeClass.LREAL,
			TypeClass.BYTE, TypeClass.WORD, TypeClass.DWORD, TypeClass.LWORD, 
			TypeClass.STRING, TypeClass.WSTRING, TypeClass.TIME, TypeClass.DATE, TypeClass.DATE_AND_TIME, TypeClass.TIME_OF_DAY,
			TypeClass.BOOL};
        #region Param names for initialize statements
        // local variable used when one of the customer ones is not present
        private const string LB__XYLocVar  = "_XYLocVar";
        /// <summary>
        /// Names of the function block's own VAR members and of the method locals. The declaration
        /// generators declare these names and the body generators reference them, so any rename
        /// must stay consistent across all three methods.
        /// </summary>
        private const string LB__axisLocVar = "_axisLocVar";
        private const string LB__curveLocVar = "_curveLocVar";
        // to know if we're using a local or user axes
        private const string LB__axisIsLocVar = "_axisIsLocVar";
        /// <summary>
        /// Per-index BOOL flags, written TRUE when slot i uses the FB's own structure and FALSE
        /// when it uses the user's variable. The data provider receives both arrays by address.
        /// </summary>
        private const string LB__curveIsLocVar = "_curveIsLocVar";
        // Array of local variables for curves and axes
        private const string LB__aAxisVar    = "_aAxisVar";
        private const string LB__aCurveVar   = "_aCurveVar";
        // instantiated only to get proper data size
        private const string LB__aCurveStruWD = "_aCurveStruWD";
        /// <summary>
        /// Working-data arrays that are declared with the same bounds as the axes and curves. Only
        /// their addresses are passed to the data provider.
        /// </summary>
        private const string LB__aAxisStruWD  = "_aAxisStruWD";
        // FB data provider
        private const string LB__fbDataProvider      = "_fbDataProvider";
        private const string LB__fbDataProviderCurve = "_fbDataProviderCurve";
        /// <summary>
        /// Interface array filled from the per-curve data provider FBs. Its address is handed to
        /// the main data provider, so the provider reaches every curve through it.
        /// </summary>
        private const string LB__itfDataProviderCurve = "_itfDataProviderCurve";        
        // Update variables, automatic update variables, cursor position variable
        private const string LB__fbUpdateVar    = "_fbUpdateVar";
        private const string LB__fbAutoUpdEnaVar= "_fbAutoUpdEnaVar";
        private const string LB__fbCursXPosVar  = "_fbCursXPosVar";
        // Generic variables for get/set data
        private const string LB__fbGenericDataX = "_fbGenericDataX";
        private const string LB__fbGenericDataY = "_fbGenericDataY";
        private const string LB_pVisElement  = "pVisElement";                 // parameter
        private const string LB_dwFlags      = "dwFlags";
        private const string LB_pElementCallParam  = "pElementCallParam";     // local variable
        private const string LB_pVarElement  = "pElementVar";
        private const string LB_pVarAxis     = "pVarAxis";                    // Local variable
        private const string LB_pVarCurve    = "pVarCurve";                   // Local variable
        private const string LB_pFbXYChart   = "pFbXYChart";
        private const string LB_ix           = "ix";
        private const string LB_xIsLocal     = "xIsLocal";
        #endregion
        #region FB data provider variables to set         
        /// <summary>
        /// Members of the single data provider FB, assigned at the end of the initialization
        /// branch. The border, firstData and cursPosVar names are instead members of each per-curve
        /// data provider FB in _fbDataProviderCurve.
        /// </summary>
        private const string FB_VAR_iNumOfAxes = "iNumOfAxes";
        private const string FB_VAR_paAxisVar = "paAxisVar";
        private const string FB_VAR_paAxisIsLocVar = "paAxisIsLocVar";
        private const string FB_VAR_iNumOfCurves = "iNumOfCurves";
        private const string FB_VAR_paCurveVar = "paCurveVar";
        private const string FB_VAR_paCurveIsLocVar = "paCurveIsLocVar";
        private const string FB_VAR_pVarElement = "pElementVar";
        private const string FB_VAR_xElementIsLocVar = "xElementIsLocVar";
        private const string FB_VAR_eUpdateType = "eUpdateType";
        private const string FB_VAR_itfUpdateVar = "itfUpdateVar";
        private const string FB_VAR_itfAutoUpdEnaVar = "itfAutoUpdEnaVar";        
        private const string FB_VAR_pItfDataProviderCurve = "pItfDataProviderCurve";        
        private const string FB_VAR_itfCursXPosVar = "itfCursXPosVar";
        private const string FB_VAR_paAxisStruWD = "paAxisStruWD";
        private const string FB_VAR_paCurveStruWD = "paCurveStruWD";
        private const string FB_VAR_iMaxClient = "iMaxClient";
        private const string FB_VAR_firstDataX = "firstDataX";
        private const string FB_VAR_firstDataY = "firstDataY";
        private const string FB_VAR_diLowerBorderX1 = "diLowerBorderX1";
        private const string FB_VAR_diUpperBorderX1 = "diUpperBorderX1";
        private const string FB_VAR_diLowerBorderX2 = "diLowerBorderX2";
        private const string FB_VAR_diUpperBorderX2 = "diUpperBorderX2";
        private const string FB_VAR_diLowerBorderY1 = "diLowerBorderY1";
        private const string FB_VAR_diUpperBorderY1 = "diUpperBorderY1";
        private const string FB_VAR_diLowerBorderY2 = "diLowerBorderY2";
        private const string FB_VAR_diUpperBorderY2 = "diUpperBorderY2";
        private const string FB_VAR_cursPosVar = "cursPosVar";
        // generic variables
        private const string FB_GENVAR_pVar = "pVar";
        private const string FB_GENVAR_varType = "varType";
        private const string FB_GENVAR_diSize = "diSize";
        #endregion

        #region Struct XYChartElement variables for initialize statements
        /// <summary>
        /// Members of the element structure. CreateBackgroundPacketStatements writes them through
        /// pElementVar^, so they land in the local or user structure chosen at the start of that
        /// method.
        /// </summary>
        private const string STR_EL_iBackgroundType      = "eBackgroundType";       
        private const string STR_EL_diColorBg            = "diColorBg";       
        private const string STR_EL_bTranspBg            = "bTranspBg";       
        private const string STR_EL_diColorSecondBg      = "diColorSecondBg";       
        private const string STR_EL_BgGradient           = "BgGradient";       
        private const string STR_EL_wsIPImage            = "wsIPImage";       
        private const string STR_EL_eImgStyle            = "eImgStyle";       
        private const string STR_EL_diImgTranspColor     = "diImgTranspColor";       
        private const string STR_EL_eZLine               = "eZLine";       
        private const string STR_EL_eZLineStyle          = "eZLineStyle";       
        private const string STR_EL_iZLineWidth          = "iZLineWidth";       
        private const string STR_EL_diZLineColor         = "diZLineColor";       
        private const string STR_EL_eGrid                = "eGrid";       
        private const string STR_EL_eGLineStyle          = "eGLineStyle";       
        private const string STR_EL_diGColor             = "diGColor";       
        private const string STR_EL_eCursor              = "eCursor";       
        private const string STR_EL_eCursorType          = "eCursorType";       
        private const string STR_EL_eCursorStyleM        = "eCursorStyleM";       
        private const string STR_EL_diCursorColorM       = "diCursorColorM";       
        private const string STR_EL_eCursorStyleS        = "eCursorStyleS";       
        private const string STR_EL_diCursorColorS       = "diCursorColorS";       
        private const string STR_EL_wsFocus              = "wsFocus";                            
        #endregion
               
        #region Struct XYChartAxis variables for initialize statements
        /// <summary>
        /// Members of the axis structure, written through pVarAxis^. aLevelLine is indexed from 1
        /// by the level line loop in CreateAxesPacketStatements.
        /// </summary>
        private const string STR_AX_wsAxName         = "wsAxName";       
        private const string STR_AX_rMin             = "rMin";       
        private const string STR_AX_rMax             = "rMax";       
        private const string STR_AX_ePosition        = "ePosition";       
        private const string STR_AX_xAutoScale       = "xAutoScale";       
        private const string STR_AX_diColor          = "diColor";       
        private const string STR_AX_iBackgroundType  = "eBackgroundType";       
        private const string STR_AX_diColorBg        = "diColorBg";       
        private const string STR_AX_bTranspBg        = "bTranspBg";       
        private const string STR_AX_BgGradient       = "BgGradient";       
        private const string STR_AX_dwFlags          = "dwFlags";       
        private const string STR_AX_wsIPImage        = "wsIPImage";       
        private const string STR_AX_eImgStyle        = "eImgStyle";       
        private const string STR_AX_diImgTranspColor = "diImgTranspColor";       
        private const string STR_AX_aLevelLine       = "aLevelLine";     
        #endregion
        #region Struct XYChartCurve variables for initialize statements
        /// <summary>
        /// Members of the curve structure, written through pVarCurve^ by
        /// CreateCurvesPacketStatements in packet order.
        /// </summary>
        private const string STR_CV_wsCvName       = "wsCvName";       
        private const string STR_CV_wsAxAttach     = "wsAxAttach";       
        private const string STR_CV_eCharType      = "eCharType";       
        private const string STR_CV_diColor        = "diColor";       
        private const string STR_CV_eLineType      = "eLineType";       
        private const string STR_CV_eLineStyle     = "eLineStyle";       
        private const string STR_CV_iLineWidth     = "iLineWidth";       
        private const string STR_CV_ePointStyle    = "ePointStyle";       
        private const string STR_CV_eBarType       = "eBarType";       
        private const string STR_CV_diColorAlt     = "diColorAlt";       
        private const string STR_CV_diColorBorder  = "diColorBorder";       
        private const string STR_CV_iPriority      = "iPriority";       
        private const string STR_CV_iCurveHeapSize = "iCurveHeapSize";       
        private const string STR_CV_wsRefCurve     = "wsRefCurve";       
        private const string STR_CV_diColorRef     = "diColorRef";       
        #endregion
        #region Grdient variables for initialize statements
        /// <summary>
        /// Members of the gradient sub-structure. AddGradient writes them under either the
        /// element's or an axis's BgGradient member.
        /// </summary>
        private const string STR_GRAD_diColor1         = "diColor1";       
        private const string STR_GRAD_bTranspColor1    = "bTranspColor1";       
        private const string STR_GRAD_diColor2         = "diColor2";       
        private const string STR_GRAD_bTranspColor2    = "bTranspColor2";       
        private const string STR_GRAD_iAngle           = "iAngle";       
        private const string STR_GRAD_iCenterX         = "iCenterX";       
        private const string STR_GRAD_iCenterY         = "iCenterY";       
        private const string STR_GRAD_eGradientType    = "eGradientType";       
        private const string STR_GRAD_xUseTwoColors    = "xUseTwoColors";       
        private const string STR_GRAD_dwColorBrightness= "dwColorBrightness";       
        #endregion
        #region Level Line variables for initialize statements
        /// <summary>
        /// Members of one aLevelLine entry of an axis structure. They are written only when the
        /// packet sets a non-default value.
        /// </summary>
        private const string STR_LL_xEnable       = "xEnable";       
        private const string STR_LL_rValue        = "rValue";       
        private const string STR_LL_eLineStyle    = "eLineStyle";      
        private const string STR_LL_iLineWidth    = "iLineWidth";       
        private const string STR_LL_diColor       = "diColor";       
        private const string STR_LL_ePosition     = "ePosition";       
        #endregion
        #region Generic variables for initialize statements
        /// <summary>
        /// Members of the call parameter structure reached through pElementCallParam^. iCallType
        /// selects the generated CASE branch, iError reports its outcome, and iCurve with
        /// diArrayPos pick the data point in call type 1.
        /// </summary>
        private const string STR_CALL_iCallType       = "iCallType";
        private const string STR_CALL_iError          = "iError";
        private const string STR_CALL_itfDataProvider = "itfDataProvider";
        private const string STR_CALL_iCurve          = "iCurve";
        private const string STR_CALL_diArrayPos      = "diArrayPos";
        private const string STR_CALL_itfXData        = "itfXData";
        private const string STR_CALL_itfYData        = "itfYData";        
        #endregion
        #region Label variables for initialize statements
        /// <summary>
        /// Label members written by AddLabel. The same names are used on the axis structure and on
        /// each level line entry.
        /// </summary>
        private const string STR_LAB_wsTLLabel   = "wsTLLabel";
        private const string STR_LAB_iRotationLb = "iRotationLb";
        private const string STR_LAB_font        = "font";
        #endregion

        private string[] BG_TYPE = { "" };
        /// <summary>
        /// Cursor visibility literals. NOVIS is used when the main cursor type is CrsNoCursor and
        /// VISIBLE_MAIN for every other type.
        /// </summary>
        const string STR_MIX_NOVIS = "NOVIS";
        const string STR_MIX_VISMAIN = "VISIBLE_MAIN";
        // Spaces needed for else
        private const string SPACE_1 = "   ";
        private const string SPACE_2 = "      ";
        private const string SPACE_3 = "         ";
        private const string SPACE_4 = "            ";
        #region Vars to get index from its value

        /// <summary>
        /// One row of a translation table. valuePK is compared with a packet enum value cast to
        /// int, literalRT is the literal written after the library enum type name, and valueRT is
        /// the number that GetEnumValueRT returns. Rows that set no valueRT keep the default 0.
        /// </summary>
        private struct S_TABENUM
		{
			public int valuePK;
			public string literalRT;
            public int valueRT;
		}
        /// <summary>
        /// Element background types. Each valueRT matches its row position, 0 to 4. A background
        /// type that has no row falls back to the first row, NO.
        /// </summary>
        private S_TABENUM[] s_BgType = 
        {
			new S_TABENUM() {valuePK = (int) EXYBackgroundType.XYBkgNo, literalRT = "NO", valueRT = 0},
			new S_TABENUM() {valuePK = (int) EXYBackgroundType.XYBkgPlain, literalRT = "PLAIN", valueRT = 1},
			new S_TABENUM() {valuePK = (int) EXYBackgroundType.XYBkgGradient, literalRT = "GRADIENT", valueRT = 2},
            new S_TABENUM() {valuePK = (int) EXYBackgroundType.XYBkgImage, literalRT = "IMAGE", valueRT = 3},
            new S_TABENUM() {valuePK = (int) EXYBackgroundType.XYBkgFromStyle, literalRT = "FROM_STYLE", valueRT = 4}
        };

        /// <summary>
        /// Axis background types: the same literals as s_BgType but without FROM_STYLE.
        /// </summary>
        private S_TABENUM[] s_AxBgType = 
        {
			new S_TABENUM() {valuePK = (int) EXYAxisBackgroundType.XYAxisBkgNo, literalRT = "NO", valueRT = 0},
			new S_TABENUM() {valuePK = (int) EXYAxisBackgroundType.XYAxisBkgPlain, literalRT = "PLAIN", valueRT = 1},
			new S_TABENUM() {valuePK = (int) EXYAxisBackgroundType.XYAxisBkgGradient, literalRT = "GRADIENT", valueRT = 2},
            new S_TABENUM() {valuePK = (int) EXYAxisBackgroundType.XYAxisBkgImage, literalRT = "IMAGE", valueRT = 3}
		};

        private S_TABENUM[] s_GradientType =
        {
            new S_TABENUM() {valuePK = (int) EXYGradientTypes.GDTEnumLinear, literalRT = "LINEAR", valueRT = 0},
            new S_TABENUM() {valuePK = (int) EXYGradientTypes.GDTEnumRadial, literalRT = "RADIAL", valueRT = 1},
            new S_TABENUM() {valuePK = (int) EXYGradientTypes.GDTEnumAxial, literalRT = "AXIAL", valueRT = 2}
        };

        private S_TABENUM[] s_ImageType =
        {
            new S_TABENUM() {valuePK = (int) EXYBackgroundImageStyle.ISO, literalRT = "ISOTROPIC", valueRT = 0},
            new S_TABENUM() {valuePK = (int) EXYBackgroundImageStyle.ANISO, literalRT = "ANISOTROPIC", valueRT = 1},
            new S_TABENUM() {valuePK = (int) EXYBackgroundImageStyle.FIXED, literalRT = "FIXED", valueRT = 2}
        };

        /// <summary>
        /// CrsNoCursor has no row in this table. For that type CreateBackgroundPacketStatements
        /// writes the first row's literal itself and makes the cursor invisible.
        /// </summary>
        private S_TABENUM[] s_CursorType =
        {
            new S_TABENUM() {valuePK = (int) ECursorTypes.CrsCross, literalRT = "VERTICAL", valueRT = 0},
            new S_TABENUM() {valuePK = (int) ECursorTypes.CrsVertical, literalRT = "CROSS_BIG", valueRT = 1},
            new S_TABENUM() {valuePK = (int) ECursorTypes.CrsCrossShort, literalRT = "CROSS_SMALL", valueRT = 2},
            new S_TABENUM() {valuePK = (int) ECursorTypes.CrsInterceptor, literalRT = "INTERCEPTOR", valueRT = 3}
        };

        /// <summary>
        /// Pen styles. PStyleSolid is the first row, so it is also the fallback that GetEnumString
        /// returns for an unknown style, while AddLineStyle skips solid styles entirely.
        /// </summary>
        private S_TABENUM[] s_PenStyle =
        {
            new S_TABENUM() {valuePK = (int) EPenStyle.PStyleSolid, literalRT = "PS_SOLID", valueRT = 0},
            new S_TABENUM() {valuePK = (int) EPenStyle.PStyleDash, literalRT = "PS_DASH", valueRT = 1},
            new S_TABENUM() {valuePK = (int) EPenStyle.PStyleDot, literalRT = "PS_DOT", valueRT = 2},
            new S_TABENUM() {valuePK = (int) EPenStyle.PStyleDashDot, literalRT = "PS_DASHDOT", valueRT = 3},
            new S_TABENUM() {valuePK = (int) EPenStyle.PStyleDashDotDot, literalRT = "PS_DASHDOTDOT", valueRT = 4},
            new S_TABENUM() {valuePK = (int) EPenStyle.PStyleNull, literalRT = "PS_HOLLOW", valueRT = 5}
        };

        private S_TABENUM[] s_GridType =
        {
            new S_TABENUM() {valuePK = (int) EGridTypes.GRDNoGrid, literalRT = "NO", valueRT = 0},
            new S_TABENUM() {valuePK = (int) EGridTypes.GRDLarge, literalRT = "LARGE", valueRT = 1},
            new S_TABENUM() {valuePK = (int) EGridTypes.GRDNarrow, literalRT = "NARROW", valueRT = 2},
            new S_TABENUM() {valuePK = (int) EGridTypes.GRDDotLarge, literalRT = "DOT_LARGE", valueRT = 3},
            new S_TABENUM() {valuePK = (int) EGridTypes.GRDDotNarrow, literalRT = "DOT_NARROW", valueRT = 4}
        };

        private S_TABENUM[] s_ZeroLineType =
        {
            new S_TABENUM() {valuePK = (int) EZeroLineTypes.ZRONoZero, literalRT = "NO", valueRT = 0},
            new S_TABENUM() {valuePK = (int) EZeroLineTypes.ZROYAxis, literalRT = "YAXIS", valueRT = 1},
            new S_TABENUM() {valuePK = (int) EZeroLineTypes.ZROXAxis, literalRT = "XAXIS", valueRT = 2},
            new S_TABENUM() {valuePK = (int) EZeroLineTypes.ZROBoth, literalRT = "BOTH", valueRT = 3}
        };

        /// <summary>
        /// Only the literals of this table are used. The public GetEnumValueRT has no selector for
        /// the update type.
        /// </summary>
        private S_TABENUM[] s_UpdateType =
        {
            new S_TABENUM() {valuePK = (int) EXYUpdateType.EXY_UPD_VARIABLE, literalRT = "UPD_VARIABLE"},
            new S_TABENUM() {valuePK = (int) EXYUpdateType.EXY_UPD_AUTOMATIC, literalRT = "UPD_AUTOMATIC"}
        };

        /// <summary>
        /// Only LEFT and RIGHT have rows. X axes are written as LEFTSIDE by
        /// CreateAxesPacketStatements, and GetEnumValueRT returns the first row's 1 for any other
        /// position.
        /// </summary>
        private S_TABENUM[] s_AxisPos =
        {
            new S_TABENUM() {valuePK = (int) EXYAxisPosition.EXY_AXIS_LEFT, literalRT = "LEFTSIDE", valueRT = 1 },
            new S_TABENUM() {valuePK = (int) EXYAxisPosition.EXY_AXIS_RIGHT, literalRT = "RIGHTSIDE", valueRT = 2 }
        };
        /// <summary>
        /// Axis option bits. valuePK is tested against IXYChartPropertiesAxis.Options, literalRT
        /// names a constant in GVL_AXIS, and valueRT holds the runtime bit: 1, 2, 4, 8, 16, 256,
        /// 512 and 4096.
        /// </summary>
        private S_TABENUM[] s_Option =
        {
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_NUMBER_DISABLE, literalRT = "VIS_NUM_DISABLE",  valueRT = 1 },
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_MIN_NUMBER_DISABLE, literalRT = "VIS_MINNUM_DISABLE", valueRT = 2 },
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_MAX_NUMBER_DISABLE, literalRT = "VIS_MAXNUM_DISABLE", valueRT = 4 },
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_MIDDLE_NUMBER_DISABLE, literalRT = "VIS_MIDDLENUM_DISABLE", valueRT = 8 },
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_OVER_NUMBER_ENABLE, literalRT = "VIS_OVERNUMBER_ENABLE", valueRT = 16 },
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_AXIS_DISABLE, literalRT = "VIS_AXIS_DISABLE", valueRT = 256 },
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_X_AXIS_EXTRA_SPACE_DISABLE, literalRT = "VIS_X_AXIS_EXTRASP_DISABLE", valueRT = 512 },
            new S_TABENUM() {valuePK = (int) EXYAxisOption.EXY_AXIS_OPT_ORIG_AXES_OVERLAP_DISABLE, literalRT = "VIS_ORIG_AXES_OVERLAP_DISABLE", valueRT = 4096 }
        };

        /// <summary>
        /// Level line label positions. INLINE is the first row and is never written by
        /// CreateAxesPacketStatements.
        /// </summary>
        private S_TABENUM[] s_LvLabelPos =
        {
            new S_TABENUM() {valuePK = (int) EXYLvLLabelPosition.EXY_LVLLABEL_POS_INLINE, literalRT = "INLINE", valueRT = 0 },
            new S_TABENUM() {valuePK = (int) EXYLvLLabelPosition.EXY_LVLLABEL_POS_ABOVE, literalRT = "ABOVE", valueRT = 1 },
            new S_TABENUM() {valuePK = (int) EXYLvLLabelPosition.EXY_LVLLABEL_POS_BELOW, literalRT = "BELOW", valueRT = 2 },
            new S_TABENUM() {valuePK = (int) EXYLvLLabelPosition.EXY_LVLLABEL_POS_LEFT, literalRT = "LEFT", valueRT = 3 },
            new S_TABENUM() {valuePK = (int) EXYLvLLabelPosition.EXY_LVLLABEL_POS_RIGHT, literalRT = "RIGHT", valueRT = 4 }
        };

        /// <summary>
        /// The chart type, line type, point and bar tables carry no valueRT and are used only to
        /// produce literals.
        /// </summary>
        private S_TABENUM[] s_CvChartType = 
        {
            new S_TABENUM() {valuePK = (int) EXYCurveChartType.EXY_CHART_TYPE_LINE, literalRT = "LINE"},
            new S_TABENUM() {valuePK = (int) EXYCurveChartType.EXY_CHART_TYPE_BAR, literalRT = "BAR"}
        };

        private S_TABENUM[] s_ChartLineType =
        {
            new S_TABENUM() {valuePK = (int) EXYCurveLineType.EXY_CHART_LINE_LINE, literalRT = "LINE"},
            new S_TABENUM() {valuePK = (int) EXYCurveLineType.EXY_CHART_LINE_STEP_LOW, literalRT = "STEP_LOW"},
            new S_TABENUM() {valuePK = (int) EXYCurveLineType.EXY_CHART_LINE_STEP_HIGH, literalRT = "STEP_HIGH"},
            new S_TABENUM() {valuePK = (int) EXYCurveLineType.EXY_CHART_LINE_ONLY_POINTS, literalRT = "ONLY_POINTS"}
        };

        private S_TABENUM[] s_PointType = 
        {
			new S_TABENUM() {valuePK = (int) EXYPointType.EXY_POINT_DOT, literalRT = "DOT"},
			new S_TABENUM() {valuePK = (int) EXYPointType.EXY_POINT_CROSS, literalRT = "CROSS"},
			new S_TABENUM() {valuePK = (int) EXYPointType.EXY_POINT_NONE, literalRT = "NONE"}
		};

        private S_TABENUM[] s_ChartBarType = 
        {
			new S_TABENUM() {valuePK = (int) EXYChartBarType.EXY_BAR_TYPE_FIXED, literalRT = "FIXED"},
			new S_TABENUM() {valuePK = (int) EXYChartBarType.EXY_BAR_TYPE_VARIABLE, literalRT = "VARIABLE"}
		};
        #endregion

        /// <summary>
        /// Name of the generated function block; set by Initialize and used as the FUNCTION_BLOCK
        /// name.
        /// </summary>
        private string _stFbName;
		private IMetaObject _moVisu;
		/// <summary>
		/// Provides InstanceName, which is inserted as argument {0} into every error message
		/// format.
		/// </summary>
		private IVisualElem _elem;
		/// <summary>
		/// Source of every generated value. It stays null when Initialize records an error, and in
		/// that case the body generators are not reached.
		/// </summary>
		private IXYChartPropertiesPacket _packet;
        /// <summary>
        /// Supplies the base FB and interface names for the declarations. It is created in
        /// Initialize before the packet checks, so the declaration methods work even when the
        /// packet is missing.
        /// </summary>
        private ILibraryIdentifiers _identifiers;
		
        /// <summary>
        /// Counts recomputed from the packet while the body is generated.
        /// CreateInitializationStatements writes them as iNumOfAxes and iNumOfCurves, so the axis
        /// and curve generators must run before that point.
        /// </summary>
        private int _numAxes;
        private int _numCurves;
        private long _lPosition;
  

        private List<string> _lstCompileErrors = new List<string>();

	    #region IComplexElementInitializationProvider Members

		/// <summary>
		/// Stores the element context and extracts the packet from initData. Three cases add an
		/// error and leave _packet null: initData null gives XY_ERR_NoData; initData that is not a
		/// packet container, or a container whose Packet is null, gives XY_ERR_NoPacketContainer.
		/// </summary>
		public void Initialize(IMetaObject moVisu, IVisualElem elem, object initData, string stFbName, bool bImplicit)
		{
			_stFbName = stFbName;
			_moVisu = moVisu;
			_elem = elem;
            // Created before any check, so the declaration text can still name the base FB and
            // interface when the packet is invalid.
            _identifiers = LibraryIdentifiersFactory.CreateLibraryIdentifiers(moVisu);
			
			if (initData != null)
			{
				if (initData is IXYChartPropertiesPacketContainer)
					_packet = (initData as IXYChartPropertiesPacketContainer).Packet; 
				else
				{
                    _lstCompileErrors.Add(Strings.XY_ERR_NoPacketContainer);
					return;
				}
				if (_packet == null)
				{
                    _lstCompileErrors.Add(Strings.XY_ERR_NoPacketContainer);
					return;
				}
			}
			else
			{
				// ERROR
                _lstCompileErrors.Add(Strings.XY_ERR_NoData);
                return;
			}
		}

        /// <summary>
        /// Builds the FUNCTION_BLOCK header and VAR block from one format string with placeholders
        /// {0} to {31}, so the argument order below must match those indices. Arrays are bounded by
        /// the highest 0-based index; for example, 3 axes and 2 curves give ARRAY [0..2] and ARRAY
        /// [0..1].
        /// </summary>
        public string GenerateInitFbDeclaration()
        {
            int maxAx = 0;
	        int maxCv = 0;
	        
	        if (_packet != null)
	        {
		        // For axes and curves I have to do -1 because I'm working with 0-based arrays
		        maxAx = _packet.Axes.Length;
		        // A length of 0 stays 0 instead of becoming -1, so an element with no axes or
		        // curves still declares ARRAY [0..0] rather than the range [0..-1].
		        if (maxAx > 0) maxAx--;
		        maxCv = _packet.Curves.Length;
		        if (maxCv > 0) maxCv--;
	        }

	        return string.Format(
@"
{{implicit}}FUNCTION_BLOCK {0} EXTENDS {1} IMPLEMENTS {2}
VAR
   {9} : {3}.{4};                                     // local variable, if the customer one is not present     
   {10} : ARRAY [0..{5}] OF {3}.{6};                  // local axis variables, if the customer ones are not present     
   {11} : ARRAY [0..{7}] OF {3}.{8};                  // local curve variables, if the customer ones are not present 
   {28} : ARRAY [0..{5}] OF BOOL;                     // to know if I'm using a local or user axis variable     
   {29} : ARRAY [0..{7}] OF BOOL;                     // to know if I'm using a local or user curve variable     

   {12} : ARRAY [0..{5}] OF POINTER TO {3}.{6};       // Array of axis variable address, local or custom 
   {13} : ARRAY [0..{7}] OF POINTER TO {3}.{8};       // Array of axis variable address, local or custom 

   // These variable are only instantiated here, not used in generated code
   {16} : ARRAY [0..{7}] OF {3}.{17};                 // Data for single curve elaboration, working data     
   {18} : ARRAY [0..{5}] OF {3}.{19};                 // Data for single axis elaboration, working data     

   // Data providers FBs
   {20} : {3}.{21};                                   // Data provider     
   {22} : ARRAY [0..{7}] OF {3}.{23};                 // Data provider curve    
   {30} : ARRAY [0..{7}] OF {3}.{31};                 // interfaces of data provider curve    
   {25} : {3}.{26};                                   // Update variable      
   {27} : {3}.{26};                                   // Automatic update variable      
   {24} : {3}.{26};                                   // cursor position variable     
   {14} : {3}.{26};                                   // Generic variable to get curve X value     
   {15} : {3}.{26};                                   // Generic variable to get curve Y value     
END_VAR
",
		_stFbName,
		_identifiers.Visu_FbComplexElementCallBase,
		_identifiers.Interfaces.IComplexElementCall,
		LIBID_NAME_SPACE,
		LIBID_ELEM_STRUCT,
        maxAx,
        LIBID_AXIS_STRUCT,
        maxCv,
        LIBID_CURVE_STRUCT,
        LB__XYLocVar,
        LB__axisLocVar,
        LB__curveLocVar,
        LB__aAxisVar,
        LB__aCurveVar,
        LB__fbGenericDataX,
        LB__fbGenericDataY,
        LB__aCurveStruWD,
        LIBID_WD_STRUCT_CURVE,
        LB__aAxisStruWD,
        LIBID_WD_STRUCT_AXIS,
        LB__fbDataProvider,
        LIBID_FB_DATA_PROVIDER,
        LB__fbDataProviderCurve,
        LIBID_FB_DATA_PROVIDER_CURVE,
        LB__fbCursXPosVar,
        LB__fbUpdateVar,
        LIBID_FB_GENERIC_VAR,
        LB__fbAutoUpdEnaVar,
        LB__axisIsLocVar,
        LB__curveIsLocVar,
        LB__itfDataProviderCurve,
        LIBID_ITF_DATA_PROVIDER_CURVE);
        }
        /// <summary>
        /// Emits the method header and the locals the body relies on. Placeholders {4} and {5} both
        /// receive LIBID_ELEM_FB_TYPE, so pFbXYChart and pElementCallParam get the same pointer
        /// type. pElementVar, pVarAxis and pVarCurve point to the element, axis and curve
        /// structures; ix is a DINT and xIsLocal a BOOL.
        /// </summary>
        public string GenerateInitFbInitializeDeclaration(string stMethodName, bool bImplicit)
        {
            return string.Format(
            @"
METHOD {0} : BOOL
VAR_INPUT
   {9} : POINTER TO BYTE;
   parentVis : {1};
   {10} : __XWORD;
END_VAR
VAR
   {2} : POINTER TO {3}.{4};
   {11} : POINTER TO {3}.{5};
   {12} : POINTER TO {3}.{6};
   {13} : POINTER TO {3}.{7}; 
   {14} : POINTER TO {3}.{8}; 
   {15} : DINT;
   {16} : BOOL;
END_VAR
",
			stMethodName,
			_identifiers.Interfaces.IVisualization,
			LB_pFbXYChart,
            LIBID_NAME_SPACE,
			LIBID_ELEM_FB_TYPE,
			LIBID_ELEM_FB_TYPE,
			LIBID_ELEM_STRUCT,
            LIBID_AXIS_STRUCT,
            LIBID_CURVE_STRUCT,
			LB_pVisElement,
			LB_dwFlags,
			LB_pElementCallParam,
			LB_pVarElement,
			LB_pVarAxis,
			LB_pVarCurve,
			LB_ix,
			LB_xIsLocal);
        }

        /// <summary>
        /// Produces the method body. It copies the inputs into typed pointers, clears iError and
        /// switches on iCallType. Case 0 runs the initialization statements, case 1 fetches one
        /// curve data point, and any other value sets iError to 1. The method result ElementCall is
        /// TRUE only when iError is still 0 after the CASE.
        /// </summary>
        public string GenerateInitFbInitializeImplementation(string stMethodName, bool bImplicit)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Preallocates 65536 characters, because the text grows with every axis, curve and
            // level line.
            sb.Capacity = 0x10000;

		    // Every generator below dereferences _packet, and _packet is null only when Initialize
		    // logged an error. Returning here keeps those generators from running without a
		    // packet.
		    if( _lstCompileErrors.Count > 0)
		    {
			    AppendErrors( sb);
			    return sb.ToString();
		    }

            sb.AppendLine(
@"{implicit on}
");
            // The dwFlags input carries the call parameter address, so it is stored in the typed
            // pointer before any member of the call parameter is read or written.
            sb.AppendFormat("{0} := {1};\r\n", LB_pFbXYChart, LB_pVisElement);
            sb.AppendFormat("{0} := {1};\r\n", LB_pElementCallParam, LB_dwFlags);
            // iError is reset to 0 before the CASE. Only the ELSE branches set it to a nonzero
            // value (1 for an unknown call type, 2 for an unknown curve).
            sb.AppendFormat("{0}^.{1} := {2};\r\n", LB_pElementCallParam, STR_CALL_iError, 0);
            sb.AppendFormat("CASE {0}^.{1} OF\r\n", LB_pElementCallParam, STR_CALL_iCallType);
            sb.AppendLine();
            sb.AppendLine("//************************************");
            sb.AppendLine("//          INITILIZATION            *");
            sb.AppendLine("//************************************");
            // Writes the case label as "   0:" by concatenating SPACE_1, the number and the colon.
            sb.AppendLine(SPACE_1 + 0 + ":");
            CreateInitializationStatements(sb);
            sb.AppendLine();
            sb.AppendLine("//************************************");
            sb.AppendLine("//     GET SINGLE CURVE DATA         *");
            sb.AppendLine("//************************************");
            sb.AppendLine(SPACE_1 + 1 + ":");
            CreateCurvesDataStatements(sb);            
            sb.AppendLine("ELSE");
            sb.AppendFormat("   {0}^.{1} := {2};\r\n", LB_pElementCallParam, STR_CALL_iError, 1);
            sb.AppendLine("END_CASE\r\n");
            sb.AppendLine("{implicit off}\r\n");
            sb.AppendFormat("IF {0}^.{1} <> {2} THEN\r\n", LB_pElementCallParam, STR_CALL_iError, 0);
            sb.AppendLine("   ElementCall := FALSE;");
            sb.AppendLine("ELSE");
            sb.AppendLine("   ElementCall := TRUE;");
            sb.AppendLine("END_IF\r\n");
            AppendErrors( sb);
            return sb.ToString();
        }

        public void SetSourcePosition(long lPosition)
        {
            _lPosition = lPosition;
        }
        #endregion
        /// <summary>
        /// Writes the iCallType 0 branch in a fixed order: element, axes, curves, per-curve data
        /// providers, then the data provider feeding. The order matters because the feeding lines
        /// read _numAxes and _numCurves, which the axis and curve generators set.
        /// </summary>
        private void CreateInitializationStatements(System.Text.StringBuilder sb)
        {
            if (_packet != null)
            {
                CreateBackgroundPacketStatements(sb);
                sb.AppendLine();
                CreateAxesPacketStatements(sb);
                sb.AppendLine();
                CreateCurvesPacketStatements(sb);
                sb.AppendLine();
                CreateCurvesAuxStatements(sb);
                sb.AppendLine();
                sb.AppendLine("//************************************");
                sb.AppendLine("// FB Data Provider feeding");
                sb.AppendLine("      // Axes designed by the customer");
                sb.AppendFormat("      {0}.{1} := {2};\r\n", LB__fbDataProvider, FB_VAR_iNumOfAxes, _numAxes);
                // The provider receives the address of each whole array plus the count. Counts and
                // array bounds both come from the packet lengths, so they agree as long as the
                // packet does not change between the declaration and the body.
                sb.AppendFormat("      {0}.{1} := ADR({2});\r\n", LB__fbDataProvider, FB_VAR_paAxisVar, LB__aAxisVar);
                sb.AppendFormat("      {0}.{1} := ADR({2});\r\n", LB__fbDataProvider, FB_VAR_paAxisIsLocVar, LB__axisIsLocVar);
                sb.AppendLine("      // Curves designed by the customer");
                sb.AppendFormat("      {0}.{1} := {2};\r\n", LB__fbDataProvider, FB_VAR_iNumOfCurves, _numCurves);
                sb.AppendFormat("      {0}.{1} := ADR({2});\r\n", LB__fbDataProvider, FB_VAR_paCurveVar, LB__aCurveVar);
                sb.AppendFormat("      {0}.{1} := ADR({2});\r\n", LB__fbDataProvider, FB_VAR_paCurveIsLocVar, LB__curveIsLocVar);
                sb.AppendLine("      // Pointer to the XY element structure");
                // pElementVar and xIsLocal were set by CreateBackgroundPacketStatements to the
                // user structure or to _XYLocVar.
                sb.AppendFormat("      {0}.{1} := {2};\r\n", LB__fbDataProvider, FB_VAR_pVarElement, LB_pVarElement);
                sb.AppendFormat("      {0}.{1} := {2};\r\n", LB__fbDataProvider, FB_VAR_xElementIsLocVar, LB_xIsLocal);
                sb.AppendLine("      // Update type");
                string pragmaPos, update;
                // The update type is written as a library literal. A value with no row in the
                // table falls back to UPD_VARIABLE.
                string stType = GetEnumString(s_UpdateType, (int)_packet.UpdateType);
                sb.AppendFormat("      {0}.{1} := {2}.{3}.{4};\r\n", LB__fbDataProvider, FB_VAR_eUpdateType, LIBID_NAME_SPACE, LIBID_ENUM_UPDATE_TYPE, stType);
                if (_packet.UpdateType == EXYUpdateType.EXY_UPD_VARIABLE)
                {
                    pragmaPos = GetPositionPragma(EXYCodeGenPosition.UPDATE_VARIABLE, 0, 0);
                    if (_packet.VariableUpdate.Length > 0)
                    {
                        update = _packet.VariableUpdate;                              
                        sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", update);
                        IsVariableTypeOk(sb, EXYCodeGenPosition.UPDATE_VARIABLE, update, pragmaPos, Strings.XY_ERR_InvalidUpdateVariableType, "       ");
                        sb.AppendFormat("        {0}.{1} := ADR({2});\r\n", LB__fbUpdateVar, FB_GENVAR_pVar, update);
                        sb.AppendFormat("        {0}.{1} := __TYPEOF({2});\r\n", LB__fbUpdateVar, FB_GENVAR_varType, update);
                        sb.AppendFormat("        {0}.{1} := SIZEOF({2});\r\n", LB__fbUpdateVar, FB_GENVAR_diSize, update);                        
                        sb.AppendLine("      {ELSE}");
                        AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidUpdateVariable, update, pragmaPos, "       ");
                        sb.AppendFormat("        {0}.{1} := 0;\r\n", LB__fbUpdateVar, FB_GENVAR_pVar);
                        sb.AppendLine("      {END_IF}");
                    }
                    else
                    {
                        AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidUpdateVariable, "??", pragmaPos, SPACE_2);
                    }
                    sb.AppendFormat("      {0}.{1} := {2};\r\n", LB__fbDataProvider, FB_VAR_itfUpdateVar, LB__fbUpdateVar);
                    sb.AppendFormat("      {0}.{1} := 0;\r\n", LB__fbDataProvider, FB_VAR_itfAutoUpdEnaVar);
                }
                else if (_packet.UpdateType == EXYUpdateType.EXY_UPD_AUTOMATIC)
                {
                    pragmaPos = GetPositionPragma(EXYCodeGenPosition.AUTOUPD_ENA_VARIABLE, 0, 0);
                    if (_packet.AutoUpdEnaVariable.Length > 0)
                    {
                        update = _packet.AutoUpdEnaVariable;                      
                        sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", update);
                        IsVariableTypeOk(sb, EXYCodeGenPosition.AUTOUPD_ENA_VARIABLE, update, pragmaPos, Strings.XY_ERR_InvalidAutoUpdEnaVarType, "       ");
                        sb.AppendFormat("        {0}.{1} := ADR({2});\r\n", LB__fbAutoUpdEnaVar, FB_GENVAR_pVar, update);
                        sb.AppendFormat("        {0}.{1} := __TYPEOF({2});\r\n", LB__fbAutoUpdEnaVar, FB_GENVAR_varType, update);
                        sb.AppendFormat("        {0}.{1} := SIZEOF({2});\r\n", LB__fbAutoUpdEnaVar, FB_GENVAR_diSize, update);                        
                        sb.AppendLine("      {ELSE}");
                        AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidAutoUpdEnaVar, update, pragmaPos, "       ");
                        sb.AppendFormat("        {0}.{1} := 0;\r\n", LB__fbAutoUpdEnaVar, FB_GENVAR_pVar);                       
                        sb.AppendLine("      {END_IF}");
                        sb.AppendFormat("      {0}.{1} := {2};\r\n", LB__fbDataProvider, FB_VAR_itfAutoUpdEnaVar, LB__fbAutoUpdEnaVar);
                    }
                    else
                    {
                        sb.AppendFormat("      {0}.{1} := 0;\r\n", LB__fbDataProvider, FB_VAR_itfAutoUpdEnaVar);
                    }
                    sb.AppendFormat("      {0}.{1} := 0;\r\n", LB__fbDataProvider, FB_VAR_itfUpdateVar);
                }
                else
                {
                    sb.AppendFormat("      {0}.{1} := 0;\r\n", LB__fbDataProvider, FB_VAR_itfUpdateVar);
                    sb.AppendFormat("      {0}.{1} := 0;\r\n", LB__fbDataProvider, FB_VAR_itfAutoUpdEnaVar);
                }
                sb.AppendLine("      // Pointer to the interfaces of curves data provider");
                // The provider reaches the per-curve FBs through this address;
                // _itfDataProviderCurve was filled by CreateCurvesAuxStatements.
                sb.AppendFormat("      {0}.{1} := ADR({2});\r\n", LB__fbDataProvider, FB_VAR_pItfDataProviderCurve, LB__itfDataProviderCurve);
                sb.AppendLine("      // Variable of X axis value at cursor position");
                // The cursor position variable is optional. Without it, pVar is set to 0, but the
                // FB is still handed over as itfCursXPosVar just below, so the provider always
                // receives an instance.
                if (_packet.MainCursorPosVariable.Length > 0)
                {
                    pragmaPos = GetPositionPragma(EXYCodeGenPosition.CURSOR_POS_VARIABLE, 0, 0);
                    update = _packet.MainCursorPosVariable;
                    sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", update);
                    IsVariableTypeOk(sb, EXYCodeGenPosition.CURSOR_POS_VARIABLE, update, pragmaPos, Strings.XY_ERR_InvalidCursorPosVariableType, "       ");
                    sb.AppendFormat("        {0}.{1} := ADR({2});\r\n", LB__fbCursXPosVar, FB_GENVAR_pVar, update);
                    sb.AppendFormat("        {0}.{1} := __TYPEOF({2});\r\n", LB__fbCursXPosVar, FB_GENVAR_varType, update);
                    sb.AppendFormat("        {0}.{1} := SIZEOF({2});\r\n", LB__fbCursXPosVar, FB_GENVAR_diSize, update);                    
                    sb.AppendLine("      {ELSE}");
                    AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidCursorPosVariable, update, pragmaPos, "        ");
                    sb.AppendFormat("        {0}.{1} := 0;\r\n", LB__fbCursXPosVar, FB_GENVAR_pVar);
                    sb.AppendLine("      {END_IF}");
                }
                else
                {
                    sb.AppendFormat("      {0}.{1} := 0;\r\n", LB__fbCursXPosVar, FB_GENVAR_pVar);
                }
                sb.AppendFormat("      {0}.{1} := {2};\r\n", LB__fbDataProvider, FB_VAR_itfCursXPosVar, LB__fbCursXPosVar);
                sb.AppendLine("      // Data instantiated in generated code");
                // Working-data arrays declared only to reserve memory; their addresses are passed
                // here.
                sb.AppendFormat("      {0}.{1} := ADR({2});\r\n",LB__fbDataProvider, FB_VAR_paAxisStruWD, LB__aAxisStruWD);
                sb.AppendFormat("      {0}.{1} := ADR({2});\r\n",LB__fbDataProvider, FB_VAR_paCurveStruWD, LB__aCurveStruWD);
                sb.AppendLine();
                // Hands the configured data provider to the caller through the call parameter;
                // this is the last statement of the initialization branch.
                sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pElementCallParam, STR_CALL_itfDataProvider, LB__fbDataProvider);
            }
        }      
        private void CreateBackgroundPacketStatements(System.Text.StringBuilder sb)
        {
            string update, pragmaPos;
            sb.AppendLine("//************************************");
            sb.AppendLine("// Background");
            if (_packet.VariableElement.Length == 0)
            {
                sb.AppendFormat("      {0} := ADR({1});\r\n", LB_pVarElement, LB__XYLocVar);
                sb.AppendFormat("      {0} := TRUE;\r\n", LB_xIsLocal);
            }
            else
            {
                update = _packet.VariableElement;
                pragmaPos = GetPositionPragma(EXYCodeGenPosition.BACKGROUND, 0, 0);
                sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", update);
                sb.AppendFormat("        {{IF NOT hastype(variable:{0}, {1})}}\r\n", update, LIBID_ELEM_STRUCT);
                AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidVariableType, update, pragmaPos, "          ");
                sb.AppendFormat("        {{END_IF}}\r\n");
                sb.AppendFormat("        {0} := ADR({1});\r\n", LB_pVarElement, update);
                sb.AppendFormat("        {0} := FALSE;\r\n", LB_xIsLocal);
                sb.AppendLine("      {ELSE}");                
                AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidBgVariable, update, pragmaPos, "        ");
                sb.AppendFormat("        {0} := ADR({1});\r\n", LB_pVarElement, LB__XYLocVar);
                sb.AppendFormat("        {0} := TRUE;\r\n", LB_xIsLocal);
                sb.AppendLine("      {END_IF}");
            }

            sb.AppendLine();
            sb.AppendLine("      // Background type, color, alpha, gradient");
            string stType = GetEnumString(s_BgType, (int)_packet.BackgroundType);
            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_iBackgroundType, LIBID_NAME_SPACE, LIBID_ENUM_BG_TYPE, stType);
            update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_diColorBg);
            AddStyleColorAssignment(sb, _packet.BackgroundStyleColor, update);
            // Alpha is written in hex; for example, 128 becomes 16#80.
            sb.AppendFormat("      {0}^.{1} := 16#{2:X};\r\n", LB_pVarElement, STR_EL_bTranspBg, _packet.BackgroundAlphaColor);
            update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_diColorSecondBg);
            // Second background color: if a named second color is set, its variable is used when
            // defined, and otherwise the first style color or black. If no second color is set,
            // the first style color is written, or 16#000000 when that is null too.
            if (_packet.BackgroundStyleSecondColor != null)
            {
                string identifier = StylesNamedObjectsHelper.GetNamedObjectIdentifier(_packet.BackgroundStyleSecondColor.CanonicalName, true);
                sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", identifier);
                // AND 16#FFFFFF keeps the low 24 color bits of the style variable and drops its
                // top byte.
                sb.AppendFormat("        {0} := {1} AND 16#FFFFFF;\r\n", update, identifier);
                sb.AppendLine("      {ELSE}");

                if( _packet.BackgroundStyleColor != null)
                    AddStyleColorAssignment(sb, _packet.BackgroundStyleColor, update); 
                else
                    sb.AppendFormat("        {0} := 16#000000;\r\n", update);

                sb.AppendLine("      {END_IF}");
            }
            else
            {
                AddStyleColorAssignment(sb, _packet.BackgroundStyleColor, update);
            }

            // Gradient fields are written only for gradient backgrounds; other types leave
            // BgGradient untouched.
            if (_packet.BackgroundType == EXYBackgroundType.XYBkgGradient)
            {
                update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_BgGradient);
                AddGradient(sb, _packet.BackgroundGradient, update);
            }
            // Image settings are written only when an image ID is set. The ANISO style is never
            // written, and the transparent color only when BackgroundUseImageTranspColor is set.
            if (_packet.BackgroundImageID != string.Empty)
            {
                sb.AppendFormat("      {0}^.{1} := \"{2}\";\r\n", LB_pVarElement, STR_EL_wsIPImage, _packet.BackgroundImageID);
                if (_packet.BackgroundImageStyle != EXYBackgroundImageStyle.ANISO)
                {
                    stType = GetEnumString(s_ImageType, (int)_packet.BackgroundImageStyle);
                    sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_eImgStyle, LIBID_NAME_SPACE, LIBID_ENUM_IMAGE_STYLE, stType);
                }
                if(_packet.BackgroundUseImageTranspColor)
                {
                    update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_diImgTranspColor);
                    AddStyleColorAssignment(sb, _packet.BackgroundImageTranspColor, update);                 
                }                
            }

            sb.AppendLine();
            sb.AppendLine("      // Cursors");
            string usage;
            // CrsNoCursor has no table row, so the cursor is made invisible and eCursorType
            // receives the first row's literal.
            if (_packet.MainCursorType == ECursorTypes.CrsNoCursor)
            {
                usage = STR_MIX_NOVIS;
                stType = s_CursorType[0].literalRT;
            }
            else
            {
                usage = STR_MIX_VISMAIN;
                stType = GetEnumString(s_CursorType, (int)_packet.MainCursorType);
            }
            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_eCursor, LIBID_NAME_SPACE, LIBID_ENUM_CURSOR_VIS, usage);
            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_eCursorType, LIBID_NAME_SPACE, LIBID_ENUM_CURSOR_TYPE, stType);

            // Both cursor line styles are written directly rather than through AddLineStyle, so a
            // solid style is written too.
            stType = GetEnumString(s_PenStyle, (int)_packet.MainCursorLine);
            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_eCursorStyleM, LIBID_NAME_SPACE, LIBID_ENUM_PEN_STYLE, stType);
            update = string.Format("{0}^.{1}",  LB_pVarElement, STR_EL_diCursorColorM);
            AddStyleColorAssignment(sb, _packet.MainCursorStyleColor, update);

            stType = GetEnumString(s_PenStyle, (int)_packet.SecondCursorLine);
            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_eCursorStyleS, LIBID_NAME_SPACE, LIBID_ENUM_PEN_STYLE, stType);
            update = string.Format("{0}^.{1}",  LB_pVarElement, STR_EL_diCursorColorS);
            AddStyleColorAssignment(sb, _packet.SecondCursorStyleColor, update);

            // Grid and zero line blocks are skipped entirely when their type is "none", including
            // their style and color.
            if (_packet.GridType != EGridTypes.GRDNoGrid)
            {
                sb.AppendLine();
                sb.AppendLine("      // Grid");
                stType = GetEnumString(s_GridType, (int)_packet.GridType);
                sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_eGrid, LIBID_NAME_SPACE, LIBID_ENUM_GRID_TYPE, stType);
                update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_eGLineStyle);
                AddLineStyle(sb, _packet.GridLine, update);
                update= string.Format("{0}^.{1}",  LB_pVarElement, STR_EL_diGColor);
                AddStyleColorAssignment(sb, _packet.GridStyleColor, update);
            }

            if (_packet.ZeroType != EZeroLineTypes.ZRONoZero)
            {
                sb.AppendLine();
                sb.AppendLine("      // Zero line");
                stType = GetEnumString(s_ZeroLineType, (int)_packet.ZeroType);
                sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarElement, STR_EL_eZLine, LIBID_NAME_SPACE, LIBID_ENUM_ZEROL_TYPE, stType);
                
                update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_eZLineStyle);
                AddLineStyle(sb, _packet.ZeroLineStyle, update);

                update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_iZLineWidth);
                // AddLineWidth writes the width plus 1 and skips a width of 0.
                AddLineWidth(sb, _packet.ZeroLineWidth, update);

                update = string.Format("{0}^.{1}", LB_pVarElement, STR_EL_diZLineColor);
                AddStyleColorAssignment(sb, _packet.ZeroStyleColor, update);
            }

            // wsFocus receives the first curve's name; with no curves it is not written.
            IXYChartPropertiesCurve[] ac = _packet.Curves;
            if (ac.Length > 0)
            {
                sb.AppendFormat("      {0}^.{1} := \"{2}\";\r\n",  LB_pVarElement, STR_EL_wsFocus, ac[0].CurveName);
            }
        }

        private void CreateAxesPacketStatements(System.Text.StringBuilder sb)
        {
            string update, pragmaPos, stType, stSign, stAxName;
	        int max, levelLineIndex, left, right;
			// Set once an X axis, respectively a non-X axis, is seen. A flag still false after the
			// loop adds the matching missing-axis error.
			bool errAxisX = false;
			bool errAxisY = false;

	        IXYChartPropertiesAxis[] ax = _packet.Axes;
	        _numAxes = ax.Length;
	        sb.AppendLine( "//************************************");
	        sb.AppendLine( "// Axes");
            if (_numAxes > 0)
            {
                max = 0;
                foreach (IXYChartPropertiesAxis axis in ax)
                {
                    if (axis.AxisPosition == EXYAxisPosition.EXY_AXIS_X)
                    {
                        // X axes are written as LEFTSIDE. right is 0, so max does not advance and
                        // the next non-X axis keeps its slot.
                        left = _numAxes - 1;
                        right = 0;
                        stType = GetEnumString(s_AxisPos, (int)EXYAxisPosition.EXY_AXIS_LEFT);
                        errAxisX = true;
                    }
                    else
                    {
                        left = max;
                        // right is 1, so max advances after this axis and the next non-X axis
                        // takes the following slot.
                        right = 1;
                        stType = GetEnumString(s_AxisPos, (int)axis.AxisPosition);
                        errAxisY = true;
                    }

                    sb.AppendLine("      //---------------------------------");
                    sb.AppendFormat("      // Axis {0}\r\n", left);
                    if (axis.VariableAxis.Length == 0)
                    {
                        sb.AppendFormat("      {0} := ADR({1}[{2}]);\r\n", LB_pVarAxis, LB__axisLocVar, left);
                        sb.AppendFormat("      {0}[{1}] := TRUE;\r\n", LB__axisIsLocVar, left);
                    }
                    else
                    {
                        update = axis.VariableAxis;
                        // Passes the axis number as left+1 because GetPositionPragma treats 0 as
                        // "no axis".
                        pragmaPos = GetPositionPragma(EXYCodeGenPosition.AXIS_VARIABLE, 0, left + 1);
                        sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", update);
                        sb.AppendFormat("        {{IF NOT hastype(variable:{0}, {1})}}\r\n", update, LIBID_AXIS_STRUCT);
                        AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidVariableType, update, pragmaPos, "          ");
                        sb.AppendFormat("        {{END_IF}}\r\n");
                        sb.AppendFormat("        {0} := ADR({1});\r\n", LB_pVarAxis, update);
                        sb.AppendFormat("        {0}[{1}] := FALSE;\r\n", LB__axisIsLocVar, left);

                        sb.AppendLine("      {ELSE}");
                        AppendVariableErrorMessage(sb, Strings.XY_ERR_InvalidAxVariable, update, pragmaPos, "        ");
                        sb.AppendFormat("        {0} := ADR({1}[{2}]);\r\n", LB_pVarAxis, LB__axisLocVar, left);
                        sb.AppendFormat("        {0}[{1}] := TRUE;\r\n", LB__axisIsLocVar, left);
                        sb.AppendLine("      {END_IF}");
                    }                    
                    sb.AppendFormat("      {0}^.{1} := \"{2}\";\r\n", LB_pVarAxis, STR_AX_wsAxName, axis.AxisName);
                    sb.AppendLine();
                    sb.AppendLine("      // Position, start, stop, autoscale");
                    sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pVarAxis, STR_AX_rMin, PELTELOR.ElreVia.Utilities.FloatFormat.Free(axis.MinValue));
                    sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pVarAxis, STR_AX_rMax, PELTELOR.ElreVia.Utilities.FloatFormat.Free(axis.MaxValue));
                    sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarAxis, STR_AX_ePosition, LIBID_NAME_SPACE, LIBID_ENUM_AXIS_POS, stType);
                    // Autoscale is written as a TRUE or FALSE literal.
                    stSign = axis.Autoscale ? "TRUE" : "FALSE";
                    sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pVarAxis, STR_AX_xAutoScale, stSign);
                    sb.AppendLine();
                    sb.AppendLine("      // Colors, background");
                    update = string.Format("{0}^.{1}", LB_pVarAxis, STR_AX_diColor);
                    AddStyleColorAssignment(sb, axis.AxisColor, update);
                    // An axis background type with no table row falls back to NO.
                    stType = GetEnumString(s_AxBgType, (int)axis.BackgroundType);
                    sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarAxis, STR_AX_iBackgroundType, LIBID_NAME_SPACE, LIBID_ENUM_AX_TYPE, stType);
                    update = string.Format("{0}^.{1}", LB_pVarAxis, STR_AX_diColorBg);
                    AddStyleColorAssignment(sb, axis.BackgroundStyleColor, update);               
                    sb.AppendFormat("      {0}^.{1} := 16#{2:X};\r\n", LB_pVarAxis, STR_AX_bTranspBg, axis.BackgroundAlphaColor);
                    if (axis.BackgroundType == EXYAxisBackgroundType.XYAxisBkgGradient)
                    {
                        update = string.Format("{0}^.{1}", LB_pVarAxis, STR_AX_BgGradient);
                        AddGradient(sb, axis.BackgroundGradient, update);
                    }

                    // stAxName is reused here to collect the option flag expression. For example,
                    // Options with the NUMBER_DISABLE and AXIS_DISABLE bits set gives
                    // VisuElemXYChart.GVL_AXIS.VIS_NUM_DISABLE OR
                    // VisuElemXYChart.GVL_AXIS.VIS_AXIS_DISABLE, and dwFlags is written only when
                    // at least one bit matches.
                    stAxName = string.Empty;

                    for (int i = 0; i < s_Option.Length; i++)
                    {
                        EXYAxisOption valuePK = (EXYAxisOption)s_Option[i].valuePK;
                        if (GetOption(valuePK, axis))
                        {
                            if (stAxName.Length > 0)
                                stAxName += " OR ";
                            stAxName += LIBID_NAME_SPACE;
                            stAxName += ".";
                            stAxName += LIBID_GVL_AXIS;
                            stAxName += ".";
                            stAxName += s_Option[i].literalRT;
                        }
                    }
                    if (stAxName.Length > 0)
                        sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pVarAxis, STR_AX_dwFlags, stAxName);                    

                    // Image
                    if (axis.BackgroundImageID != string.Empty)
                    {
                        sb.AppendFormat("      {0}^.{1} := \"{2}\";\r\n", LB_pVarAxis, STR_AX_wsIPImage, axis.BackgroundImageID);
                        if (axis.BackgroundImageStyle != EXYBackgroundImageStyle.ANISO)
                        {
                            stType = GetEnumString(s_ImageType, (int)axis.BackgroundImageStyle);
                            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarAxis, STR_AX_eImgStyle, LIBID_NAME_SPACE, LIBID_ENUM_IMAGE_STYLE, stType);
                        }
                        if (axis.BackgroundUseImageTranspColor)
                        {
                            update = string.Format("{0}^.{1}", LB_pVarAxis, STR_AX_diImgTranspColor);
                            AddStyleColorAssignment(sb, axis.BackgroundImageTranspColor, update);                           
                        }
                    }

                    // Label
                    if (axis.LabelID != string.Empty)
                    {
                        sb.AppendLine();
                        sb.AppendLine("      // Label");
                        // AddLabel receives pVarAxis^, so the label text, rotation and font
                        // members are written directly on the axis structure.
                        update = string.Format("{0}^", LB_pVarAxis);
                        AddLabel(sb, axis.LabelID, axis.LabelRotation, axis.LabelFont, update);

                        // The font color is the style color when LabelUseColor is set and 0
                        // otherwise. It is written after AddLabel, which does not set Color.
                        if (axis.LabelUseColor)
                        {
                            update = string.Format("{0}^.{1}.Color", LB_pVarAxis, STR_LAB_font);
                            AddStyleColorAssignment(sb, axis.LabelColor, update);                            
                        }
                        else
                        {
                            sb.AppendFormat("      {0}^.{1}.Color := 0;\r\n", LB_pVarAxis, STR_LAB_font);
                        }
                    }

                    // Level lines are numbered from 1 to match the aLevelLine index used in the
                    // generated code. Each attribute is written only when set, or only when it is
                    // not solid, not zero width, or not inline.
                    levelLineIndex = 1;
                    foreach (IXYChartPropertiesLevelLine level in axis.LevelLines)
                    {
                        sb.AppendFormat("      // Axis {0}, level line {1}\r\n", left, levelLineIndex);
                        // LineUseValue both enables the line and writes its value; without it
                        // neither xEnable nor rValue is written.
                        if (level.LineUseValue)
                        {
                            sb.AppendFormat("      {0}^.{1}[{2}].{3} := TRUE;\r\n", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex, STR_LL_xEnable);
                            sb.AppendFormat("      {0}^.{1}[{2}].{3} := {4};\r\n", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex, STR_LL_rValue, PELTELOR.ElreVia.Utilities.FloatFormat.Free(level.LineValue));
                        }
                        if (level.LineStyle != EPenStyle.PStyleSolid)
                        {
                            stType = GetEnumString(s_PenStyle, (int)level.LineStyle);
                            sb.AppendFormat("      {0}^.{1}[{2}].{3} := {4}.{5}.{6};\r\n", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex, STR_LL_eLineStyle, LIBID_NAME_SPACE, LIBID_ENUM_PEN_STYLE, stType);
                        }
                        update = string.Format("{0}^.{1}[{2}].{3}", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex, STR_LL_iLineWidth);
                        AddLineWidth(sb, level.LineWidth, update);
                        if (level.LineUseColor)
                        {
                            update = string.Format("{0}^.{1}[{2}].{3}", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex, STR_LL_diColor);
                            AddStyleColorAssignment(sb, level.StyleColor, update);                            
                        }
                        if (level.LabelID != string.Empty)
                        {
                            update = string.Format("{0}^.{1}[{2}]", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex);
                            AddLabel(sb, level.LabelID, level.LabelRotation, level.LabelFont, update);
                            if (level.LabelPosition != EXYLvLLabelPosition.EXY_LVLLABEL_POS_INLINE)
                            {
                                stType = GetEnumString(s_LvLabelPos, (int)level.LabelPosition);
                                sb.AppendFormat("      {0}^.{1}[{2}].{3} := {4}.{5}.{6};\r\n", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex, STR_LL_ePosition, LIBID_NAME_SPACE, LIBID_ENUM_LVLINELABEL_POS, stType);
                            }
                            // A labelled level line always gets font color 0, even though AddLabel
                            // may have written a font.
                            sb.AppendFormat("      {0}^.{1}[{2}].{3}.Color := 0;\r\n", LB_pVarAxis, STR_AX_aLevelLine, levelLineIndex, STR_LAB_font);                            
                        }
                        ++levelLineIndex;
                    }
                    // Stores the chosen structure's address; the data provider later reads it
                    // through paAxisVar.
                    sb.AppendFormat("      {0}[{1}] := {2};\r\n", LB__aAxisVar, left, LB_pVarAxis);
                    sb.AppendLine();
                    max += right;
                }
                if (!errAxisX) AppendErrorMessage(sb, Strings.XY_ERR_NoAxesX);
				if (!errAxisY) AppendErrorMessage(sb, Strings.XY_ERR_NoAxesY);
            }
            else
            {
                AppendErrorMessage(sb, Strings.XY_ERR_NoAxes);
            }
        }

        private void CreateCurvesPacketStatements(System.Text.StringBuilder sb)
        {
            string update, pragmaPos, stType;
	        int curveIndex;

	        IXYChartPropertiesCurve[] ac = _packet.Curves;
	        _numCurves = ac.Length;
	        sb.AppendLine( "//************************************");
	        sb.AppendLine( "// Curves, customer struct data");
	        if (_numCurves > 0)
	        {
		        curveIndex = 0;
                foreach (IXYChartPropertiesCurve cv in ac)
                {
			        sb.AppendLine("      //---------------------------------");
			        sb.AppendFormat("      // Curve {0}\r\n", curveIndex);
			        if (cv.CurveVariable.Length == 0)
			        {
                        sb.AppendFormat("      {0} := ADR({1}[{2}]);\r\n", LB_pVarCurve, LB__curveLocVar, curveIndex);
                        sb.AppendFormat("      {0}[{1}] := TRUE;\r\n", LB__curveIsLocVar, curveIndex);
			        }
			        else
			        {
				        update = cv.CurveVariable;
				        pragmaPos = GetPositionPragma(EXYCodeGenPosition.CURVE_VARIABLE, curveIndex+1, 0);
                        sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", update);
                        sb.AppendFormat("        {{IF NOT hastype(variable:{0}, {1})}}\r\n", update, LIBID_CURVE_STRUCT);
				        AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidVariableType, update, pragmaPos, "          ");
				        sb.AppendFormat("        {{END_IF}}\r\n");
                        sb.AppendFormat("        {0} := ADR({1});\r\n", LB_pVarCurve, update);                        
				        sb.AppendFormat("        {0}[{1}] := FALSE;\r\n", LB__curveIsLocVar, curveIndex);
				        sb.AppendLine("      {ELSE}");

				        AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCvVariable, update, pragmaPos, "        ");
				        sb.AppendFormat("        {0} := ADR({1}[{2}]);\r\n", LB_pVarCurve, LB__curveLocVar, curveIndex);
				        sb.AppendFormat("        {0}[{1}] := TRUE;\r\n", LB__curveIsLocVar, curveIndex);
                        sb.AppendLine("      {END_IF}");
			        }
                    sb.AppendLine();
                    sb.AppendLine("      // Name, axis to use");
                    sb.AppendFormat("      {0}^.{1} := \"{2}\";\r\n", LB_pVarCurve, STR_CV_wsCvName, cv.CurveName);
                    // The axis is attached by name as a string, so a curve can refer to an axis
                    // regardless of the slot it was placed in.
                    sb.AppendFormat("      {0}^.{1} := \"{2}\";\r\n", LB_pVarCurve, STR_CV_wsAxAttach, cv.AxisToUse);
                    sb.AppendLine();
                    sb.AppendLine("      // Chart type");
                    stType = GetEnumString(s_CvChartType, (int)cv.ChartType);
                    sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarCurve, STR_CV_eCharType, LIBID_NAME_SPACE, LIBID_ENUM_CV_CHART_TYPE, stType);
			        // The two chart-type branches are independent ifs. A chart type matching
			        // neither writes no line or bar attributes.
			        if (cv.ChartType == EXYCurveChartType.EXY_CHART_TYPE_LINE)
			        {
				        if (cv.ChartUseLineColor)
				        {
					        update = string.Format("{0}^.{1}", LB_pVarCurve, STR_CV_diColor);
					        AddStyleColorAssignment( sb, cv.ChartLineStyleColor, update);
				        }
				        if (cv.ChartLineLineType != EXYCurveLineType.EXY_CHART_LINE_LINE)
				        {
                            stType = GetEnumString(s_ChartLineType, (int)cv.ChartLineLineType);
                            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarCurve, STR_CV_eLineType, LIBID_NAME_SPACE, LIBID_ENUM_CHART_LINE_TYPE, stType);
				        }
                        update = string.Format("{0}^.{1}", LB_pVarCurve, STR_CV_iLineWidth);
                        AddLineWidth(sb, cv.ChartLineLineWidth, update);                                                  
				        update= string.Format("{0}^.{1}", LB_pVarCurve, STR_CV_eLineStyle);
				        AddLineStyle(sb, cv.ChartLineLineStyle, update);
				        if (cv.ChartLinePointType != EXYPointType.EXY_POINT_NONE)
				        {
                            stType = GetEnumString(s_PointType, (int)cv.ChartLinePointType);
                            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarCurve, STR_CV_ePointStyle, LIBID_NAME_SPACE, LIBID_ENUM_POINT_STYLE, stType);
				        }
			        }
			        if (cv.ChartType == EXYCurveChartType.EXY_CHART_TYPE_BAR)
			        {
				        if (cv.ChartBarType != EXYChartBarType.EXY_BAR_TYPE_FIXED)
				        {
                            stType = GetEnumString(s_ChartBarType, (int)cv.ChartBarType);
                            sb.AppendFormat("      {0}^.{1} := {2}.{3}.{4};\r\n", LB_pVarCurve, STR_CV_eBarType, LIBID_NAME_SPACE, LIBID_ENUM_CHART_BAR_TYPE, stType);
				        }
                        update = string.Format("{0}^.{1}", LB_pVarCurve, STR_CV_diColor);
				        AddStyleColorAssignment( sb, cv.ChartBarStyleColorMain, update);
                        update= string.Format("{0}^.{1}", LB_pVarCurve, STR_CV_diColorAlt);
                        AddStyleColorAssignment( sb, cv.ChartBarStyleColorAlt, update);
                        update = string.Format("{0}^.{1}", LB_pVarCurve, STR_CV_diColorBorder);
                        AddStyleColorAssignment( sb, cv.ChartBarStyleColorBorder, update);														
			        }
                    sb.AppendLine();
                    sb.AppendLine("      // Priority and heap");
			        // A priority or heap size of 0 is not written, leaving the structure's own
			        // value.
			        if (cv.Priority != 0)
                        sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pVarCurve, STR_CV_iPriority, cv.Priority);
			        if (cv.HeapSize != 0)
                        sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pVarCurve, STR_CV_iCurveHeapSize, cv.HeapSize);
                    sb.AppendLine();
                    sb.AppendLine("      // Reference curve");
                    // The reference curve is also attached by name; its color is written only when
                    // a reference curve is named.
                    if (cv.ReferenceCurveToUse.Length > 0)
                    {                        
                        sb.AppendFormat("      {0}^.{1} := \"{2}\";\r\n", LB_pVarCurve, STR_CV_wsRefCurve, cv.ReferenceCurveToUse);
                        update = string.Format("{0}^.{1}", LB_pVarCurve, STR_CV_diColorRef);
                        AddStyleColorAssignment(sb, cv.ReferenceCurveColor, update);
                    }
			        sb.AppendFormat("      {0}[{1}] := {2};\r\n", LB__aCurveVar, curveIndex, LB_pVarCurve);
			        sb.AppendLine();
			        curveIndex++;
		        }
	        }
	        else
	        {
                AppendErrorMessage(sb, Strings.XY_ERR_NoCurves);
	        }
        }

        private void CreateCurvesAuxStatements(System.Text.StringBuilder sb)
        {
            int curveIndex;
	        string update, pragmaPos;
	        bool structElem;

	        IXYChartPropertiesCurve[] ac = _packet.Curves;
	        _numCurves = ac.Length;
            sb.AppendLine("//************************************");
            sb.AppendLine("// Curves, data provider");
            if (_numCurves > 0)
            {
                curveIndex = 0;
                foreach (IXYChartPropertiesCurve cv in ac)
                {
			        sb.AppendLine("      //---------------------------------");
			        sb.AppendFormat("      // Curve {0}\r\n", curveIndex);
                    sb.AppendLine("      // Array limits");
                    // Both index ranges are passed per axis direction. The second range is
                    // relevant only to two-dimensional data.
                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diLowerBorderX1, cv.LowerBorderX1);
                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diUpperBorderX1, cv.UpperBorderX1);
                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diLowerBorderX2, cv.LowerBorderX2);
                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diUpperBorderX2, cv.UpperBorderX2);

                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diLowerBorderY1, cv.LowerBorderY1);
                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diUpperBorderY1, cv.UpperBorderY1);
                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diLowerBorderY2, cv.LowerBorderY2);
                    sb.AppendFormat("      {0}[{1}].{2} := {3};\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_diUpperBorderY2, cv.UpperBorderY2);

                    sb.AppendLine();
                    sb.AppendLine("      // Data X");
			        pragmaPos = GetPositionPragma(EXYCodeGenPosition.DATA_X, curveIndex+1, 0);
                    sb.AppendFormat("      {0}[{1}].{2}.{3} := 0;\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataX, FB_GENVAR_pVar);
                    // Up to four checks guard the X array: the array is defined, it has the exact
                    // array type from GetStringType, a struct member exists when one is used, and
                    // the entry's base type is allowed by IsVariableTypeOk.
                    sb.AppendFormat("      {{IF NOT defined (variable:{0})}}\r\n", cv.DataXVariable);
                    AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCvDataXVariable, cv.DataXVariable, pragmaPos, "        ");
                    sb.AppendLine("      {END_IF}");
			        // For example, lower 0, upper 99 and base REAL give ARRAY[0..99] OF REAL, and
			        // a bracketed element adds the second range.
			        update = GetStringType(cv.DataXVariableElement, cv.DataXVariableBaseType, cv.LowerBorderX1, cv.UpperBorderX1, cv.LowerBorderX2, cv.UpperBorderX2);
                    sb.AppendFormat("      {{IF NOT hastype(variable:{0}, {1})}}\r\n", cv.DataXVariable, update);
			        AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCvDataXVariableType, cv.DataXVariable, pragmaPos, "        ");
                    sb.AppendLine("      {END_IF}");
			        // Addresses the first entry; for example, aX with LowerBorderX1 2 and no
			        // element gives aX[2]. The struct member flag decides whether the extra
			        // existence check below is written.
			        update = GetDataString(cv.DataXVariable, cv.DataXVariableElement, cv.LowerBorderX1.ToString(), out structElem);
			        if (structElem)
			        {
				        // Variables of struct type must exist
                        sb.AppendFormat("      {{IF NOT defined (variable:{0})}}\r\n", update);
				        AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCvDataXVariable, update, pragmaPos, "        ");
                        sb.AppendLine("      {END_IF}");
			        }
                    IsVariableTypeOk(sb, EXYCodeGenPosition.DATA_X, update, pragmaPos, Strings.XY_ERR_InvalidCvDataXVariableType, SPACE_2);
                    sb.AppendFormat("      {0}[{1}].{2}.{3} := ADR({4});\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataX, FB_GENVAR_pVar, update);
                    sb.AppendFormat("      {0}[{1}].{2}.{3} := __TYPEOF({4});\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataX, FB_GENVAR_varType, update);
                    update = string.Format("      {0}[{1}].{2}.{3}", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataX, FB_GENVAR_diSize);
                    // diSize is the step from one entry to the next, not the size of the addressed
                    // member. The provider can therefore walk the array from the first entry's
                    // address.
                    AddDataSizeCv(sb, update, cv.ArrayDimX, cv.LowerBorderX1, cv.UpperBorderX1, cv.LowerBorderX2, cv.DataXVariable);
                    sb.AppendLine();
                    sb.AppendLine("      // Data Y");
				    pragmaPos= GetPositionPragma(EXYCodeGenPosition.DATA_Y, curveIndex+1, 0);
                    sb.AppendFormat("      {0}[{1}].{2}.{3} := 0;\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataY, FB_GENVAR_pVar);
                    sb.AppendFormat("      {{IF NOT defined (variable:{0})}}\r\n", cv.DataYVariable);
                    AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCvDataYVariable, cv.DataYVariable, pragmaPos, "        ");
                    sb.AppendLine("      {END_IF}");
			        update = GetStringType(cv.DataYVariableElement, cv.DataYVariableBaseType, cv.LowerBorderY1, cv.UpperBorderY1, cv.LowerBorderY2, cv.UpperBorderY2);
                    sb.AppendFormat("      {{IF NOT hastype(variable:{0}, {1})}}\r\n", cv.DataYVariable, update);
			        AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCvDataYVariableType, cv.DataYVariable, pragmaPos, "        ");
                    sb.AppendLine("      {END_IF}");
			        update = GetDataString(cv.DataYVariable, cv.DataYVariableElement, cv.LowerBorderY1.ToString(), out structElem);
			        if (structElem)
			        {
				        // Variables of struct type must exist
                        sb.AppendFormat("      {{IF NOT defined (variable:{0})}}\r\n", update);
				        AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCvDataYVariable, update, pragmaPos, "        ");
                        sb.AppendLine("      {END_IF}");
			        }
                    IsVariableTypeOk(sb, EXYCodeGenPosition.DATA_Y, update, pragmaPos, Strings.XY_ERR_InvalidCvDataYVariableType, SPACE_2 );
                    sb.AppendFormat("      {0}[{1}].{2}.{3} := ADR({4});\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataY, FB_GENVAR_pVar, update);
                    sb.AppendFormat("      {0}[{1}].{2}.{3} := __TYPEOF({4});\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataY, FB_GENVAR_varType, update);
                    update = string.Format("      {0}[{1}].{2}.{3}", LB__fbDataProviderCurve, curveIndex, FB_VAR_firstDataY, FB_GENVAR_diSize);
                    AddDataSizeCv(sb, update, cv.ArrayDimY, cv.LowerBorderY1, cv.UpperBorderY1, cv.LowerBorderY2, cv.DataYVariable);						
                    sb.AppendLine();
                    sb.AppendLine("      // Cursor variable");
                    // The cursor value variable is optional per curve; without it, pVar is set to
                    // 0.
                    if (cv.ValueVariable.Length > 0)
                    {
                        update = cv.ValueVariable;
                        pragmaPos = GetPositionPragma(EXYCodeGenPosition.VALUE_VARIABLE, curveIndex+1, 0);
			            sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", update);
						IsVariableTypeOk(sb, EXYCodeGenPosition.VALUE_VARIABLE, update, pragmaPos, Strings.XY_ERR_InvalidCurveValueVariableType, "        ");
				        sb.AppendFormat("        {0}[{1}].{2}.{3} := ADR({4});\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_cursPosVar, FB_GENVAR_pVar, update);
				        sb.AppendFormat("        {0}[{1}].{2}.{3} := __TYPEOF({4});\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_cursPosVar, FB_GENVAR_varType, update);
				        sb.AppendFormat("        {0}[{1}].{2}.{3} := SIZEOF({4});\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_cursPosVar, FB_GENVAR_diSize, update);						                       
			            sb.AppendLine("      {ELSE}");
				        AppendVariableErrorMessage( sb, Strings.XY_ERR_InvalidCurveValueVariable, update, pragmaPos, "        ");
				        sb.AppendFormat("        {0}[{1}].{2}.{3} := 0;\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_cursPosVar, FB_GENVAR_pVar);
				        sb.AppendLine("      {END_IF}");
                    }
			        else
			        {
				        sb.AppendFormat("      {0}[{1}].{2}.{3} := 0;\r\n", LB__fbDataProviderCurve, curveIndex, FB_VAR_cursPosVar, FB_GENVAR_pVar);							
			        }
                    sb.AppendLine();
			        // Assigning the FB instance to the interface array element lets the main
			        // provider reach this curve's FB through pItfDataProviderCurve.
			        sb.AppendFormat("      {0}[{1}] := {2}[{1}];\r\n", LB__itfDataProviderCurve, curveIndex, LB__fbDataProviderCurve);
			        sb.AppendLine();
			        curveIndex++;
		        }
            }
            else
            {
                AppendErrorMessage(sb, Strings.XY_ERR_NoCurves);
            }
        }

        /// <summary>
        /// Writes the iCallType 1 branch. It hands the X and Y generic FBs to the caller, reads the
        /// requested entry from diArrayPos into ix, and, per curve index, points both FBs at entry
        /// ix of that curve's data. An iCurve outside 0 to count-1 sets iError to 2. With no
        /// curves, no inner CASE is written.
        /// </summary>
        private void CreateCurvesDataStatements(System.Text.StringBuilder sb)
        {
            string update, index;
	        IXYChartPropertiesCurve[] ac = _packet.Curves;
	        _numCurves = ac.Length;
            bool structElem;
            sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pElementCallParam, STR_CALL_itfXData, LB__fbGenericDataX);
            sb.AppendFormat("      {0}^.{1} := {2};\r\n", LB_pElementCallParam, STR_CALL_itfYData, LB__fbGenericDataY);
            sb.AppendFormat("      {0} := {1}^.{2};\r\n", LB_ix, LB_pElementCallParam, STR_CALL_diArrayPos);
            if (_numCurves > 0)
            {
                sb.AppendFormat("      CASE {0}^.{1} OF\r\n", LB_pElementCallParam, STR_CALL_iCurve);
                int curveIndex = 0;
                foreach (IXYChartPropertiesCurve cv in ac)
                {
                    sb.AppendFormat("         {0}:\r\n", curveIndex);
                    sb.AppendLine("            // Data X (all the tests of \"data type\" have been done in other section");
					index = LB_ix;
                    // The index is the name ix, so the access is resolved at runtime; for example,
                    // aX with element rVal gives aX[ix].rVal. No type checks are written here
                    // because the initialization branch holds them.
                    update = GetDataString(cv.DataXVariable, cv.DataXVariableElement, index, out structElem);
                    sb.AppendFormat("            {0}.{1} := ADR({2});\r\n", LB__fbGenericDataX, FB_GENVAR_pVar, update);
                    sb.AppendFormat("            {0}.{1} := __TYPEOF({2});\r\n", LB__fbGenericDataX, FB_GENVAR_varType, update);
                    AddDataSizeCv(sb, string.Format("            {0}.{1}", LB__fbGenericDataX, FB_GENVAR_diSize), cv.ArrayDimX, cv.LowerBorderX1, cv.UpperBorderX1, cv.LowerBorderX2, cv.DataXVariable);
                    sb.AppendLine("            // Data Y (all the tests of \"data type\" have been done in other section");
                    update = GetDataString(cv.DataYVariable, cv.DataYVariableElement, index , out structElem);
                    sb.AppendFormat("            {0}.{1} := ADR({2});\r\n", LB__fbGenericDataY, FB_GENVAR_pVar, update);
                    sb.AppendFormat("            {0}.{1} := __TYPEOF({2});\r\n", LB__fbGenericDataY, FB_GENVAR_varType, update);
                    AddDataSizeCv(sb, string.Format("            {0}.{1}", LB__fbGenericDataY, FB_GENVAR_diSize), cv.ArrayDimY, cv.LowerBorderY1, cv.UpperBorderY1, cv.LowerBorderY2, cv.DataYVariable);
                    curveIndex++;
                }
                sb.AppendLine("      ELSE");
                sb.AppendFormat("            {0}^.{1} := {2};\r\n", LB_pElementCallParam, STR_CALL_iError, 2);
                sb.AppendLine("      END_CASE\r\n");
            }
        }

        /// <summary>
        /// Builds an access to one entry. An empty element gives var[index]. An element containing
        /// '[' is a second array index, with the outer brackets trimmed, so "[3]" gives
        /// var[index,3]. Any other element is a struct member, var[index].element, and sets
        /// structElem so callers add an existence check.
        /// </summary>
        private string GetDataString(string variable, string variableElement, string index, out bool structElem)
        {
            structElem = false;
            string stRtn = string.Empty;
			if (variableElement.Length == 0)
			{
                stRtn = string.Format("{0}[{1}]", variable, index);
			}
			else
			{
				if (variableElement.Contains("["))
                {                   
                    string stMultiDim = variableElement.Trim(new char[]{'[',']'});
					stRtn = string.Format("{0}[{1},{2}]", variable, index, stMultiDim);
				}
				else
				{
                    stRtn = string.Format("{0}[{1}].{2}", variable, index, variableElement);
					structElem = true;
				}
			}
            return stRtn;
        }

        /// <summary>
        /// Builds the expected array type for the hastype check. For example, 0..9 of REAL gives
        /// ARRAY[0..9] OF REAL, and with a bracketed element and a second range 0..1 it gives
        /// ARRAY[0..9,0..1] OF REAL.
        /// </summary>
        private string GetStringType(string variableElement, string variableType, int lowerBorder1, int upperBorder1, int lowerBorder2, int upperBorder2)
        {
            string stRtn = string.Empty;
			if (variableElement.Contains("["))
			{
				stRtn= string.Format("ARRAY[{0}..{1},{2}..{3}] OF {4}",lowerBorder1, upperBorder1, lowerBorder2, upperBorder2, variableType);
            }
			else
			{
				stRtn = string.Format("ARRAY[{0}..{1}] OF {2}", lowerBorder1, upperBorder1, variableType);
			}
            return stRtn;
        }

        /// <summary>
        /// Writes the byte step between consecutive entries of the first index. For 2 dimensions it
        /// is the address difference of [lb1+1,lb2] and [lb1,lb2]; for example, lb1 0 and lb2 0
        /// give DWORD_TO_DINT(ADR(v[1,0]) - ADR(v[0,0])). This needs at least two rows, so nothing
        /// is written when ub1 equals lb1. For 1 dimension it is SIZEOF of entry lb1; other
        /// dimension counts write nothing.
        /// </summary>
        private void AddDataSizeCv(System.Text.StringBuilder sb, string where, int numDim, int lb1, int ub1, int lb2, string variable)
		{
			if (numDim == 2)
			{
				if ((ub1 - lb1) >= 1)
				{
                    sb.AppendFormat("{0} := DWORD_TO_DINT(ADR({1}[{2},{3}]) - ADR({1}[{4},{3}]));\r\n", where, variable, lb1+1, lb2, lb1);
				}
			}
			else if (numDim == 1)
			{
                sb.AppendFormat("{0} := SIZEOF({1}[{2}]);\r\n", where, variable, lb1);
			}
		}

        /// <summary>
        /// Solid is skipped, so a solid style leaves the member at whatever the structure already
        /// holds.
        /// </summary>
        private void AddLineStyle(System.Text.StringBuilder sb, EPenStyle lineStyle, string stIecMemberName)
		{
			if (lineStyle != EPenStyle.PStyleSolid)
			{
                string useStyle = GetEnumString(s_PenStyle, (int) lineStyle);
                sb.AppendFormat("      {0} := {1}.{2}.{3};\r\n", stIecMemberName, LIBID_NAME_SPACE, LIBID_ENUM_PEN_STYLE, useStyle);
			}
		}
        /// <summary>
        /// Writes width plus 1, so a width of 2 becomes 3; a width of 0 writes nothing.
        /// </summary>
        private void AddLineWidth(System.Text.StringBuilder sb, int width, string stIecMemberName)
        {
            if (width != 0)
                sb.AppendFormat("      {0} := {1};\r\n", stIecMemberName, (width+1));
        }
		/// <summary>
		/// Writes the label text, the rotation when nonzero, and the font name, height and flags.
		/// Flags combine italic 16#1, bold 16#2, underline 16#4 and strikeout 16#8, joined with OR
		/// in the order bold, italic, underline, strikeout; for example, bold italic gives 16#2 OR
		/// 16#1. Without a font, only an empty name is written.
		/// </summary>
		private void AddLabel(System.Text.StringBuilder sb, string labelID, int labelRotation, IXYNamedFontDescription labelFont, string stIecMemberName)
		{
            string bit = string.Empty;
            // The label ID is written in double quotes, a WSTRING literal, while the font name
            // below uses single quotes, a STRING literal.
            sb.AppendFormat("      {0}.{1} := \"{2}\";\r\n", stIecMemberName, STR_LAB_wsTLLabel, labelID);
            if (labelRotation != 0)
                sb.AppendFormat("      {0}.{1} := {2};\r\n", stIecMemberName, STR_LAB_iRotationLb, labelRotation);
			if (labelFont != null)
			{
                sb.AppendFormat("      {0}.{1}.Name := '{2}';\r\n", stIecMemberName, STR_LAB_font, labelFont.Name);
                sb.AppendFormat("      {0}.{1}.Height := {2};\r\n", stIecMemberName, STR_LAB_font, labelFont.Size);

                if ((labelFont.Style & FontStyle.Bold) != 0)
                {
                    if (bit.Length > 0)
                        bit += " OR ";
                    bit += "16#2";
                }
                if ((labelFont.Style & FontStyle.Italic) != 0)
                {
                    if (bit.Length > 0)
                        bit += " OR ";
                    bit += "16#1";
                }
                if ((labelFont.Style & FontStyle.Underline) != 0)
                {
                    if (bit.Length > 0)
                        bit += " OR ";
                    bit += "16#4";
                }
                if ((labelFont.Style & FontStyle.Strikeout) != 0)
                {
                    if (bit.Length > 0)
                        bit += " OR ";
                    bit += "16#8";
                }
                if (bit.Length > 0)
                    sb.AppendFormat("      {0}.{1}.Flags := {2};\r\n", stIecMemberName, STR_LAB_font, bit);
                else
                    sb.AppendFormat("      {0}.{1}.Flags := 0;\r\n", stIecMemberName, STR_LAB_font);
			}
			else
			{
                sb.AppendFormat("      {0}.{1}.Name := '';\r\n", stIecMemberName, STR_LAB_font);
			}
		}
        /// <summary>
        /// Writes every gradient field under stStructName. The two colors take their alpha from the
        /// top byte of the packed value; for example, 0x80FF0000 gives 16#80. Angle, center, type,
        /// the two-color switch and the brightness follow. A gradient type with no table row falls
        /// back to LINEAR.
        /// </summary>
        private void AddGradient(System.Text.StringBuilder sb, IXYGradientViewEx gradientView, string stStructName)
        {
            string update = string.Format("{0}.{1}", stStructName, STR_GRAD_diColor1);
            AddStyleColorAssignment( sb, gradientView.NamedColor1, gradientView.Color1, update);
            sb.AppendFormat("      {0}.{1} := 16#{2:X};\r\n", stStructName, STR_GRAD_bTranspColor1, (gradientView.Color1 & 0xff000000) >> 24);
            update = string.Format("{0}.{1}", stStructName, STR_GRAD_diColor2);
            AddStyleColorAssignment( sb, gradientView.NamedColor2, gradientView.Color2, update);
            sb.AppendFormat("      {0}.{1} := 16#{2:X};\r\n", stStructName, STR_GRAD_bTranspColor2, (gradientView.Color2 & 0xff000000) >> 24);
            sb.AppendFormat("      {0}.{1} := {2};\r\n", stStructName, STR_GRAD_iAngle, gradientView.Angle);
            sb.AppendFormat("      {0}.{1} := {2};\r\n", stStructName, STR_GRAD_iCenterX, gradientView.CenterX);
            sb.AppendFormat("      {0}.{1} := {2};\r\n", stStructName, STR_GRAD_iCenterY, gradientView.CenterY);
            string stType = GetEnumString(s_GradientType, gradientView.GradientType);
            sb.AppendFormat("      {0}.{1} := {2}.{3}.{4};\r\n", stStructName, STR_GRAD_eGradientType, LIBID_NAME_SPACE, LIBID_ENUM_GRADIENT_TYPE, stType);
            string bstVar = gradientView.UseTwoColors == 0 ? "TRUE" : "FALSE";
            sb.AppendFormat("      {0}.{1} := {2};\r\n", stStructName, STR_GRAD_xUseTwoColors, bstVar);
            update = string.Format("{0}.{1}", stStructName, STR_GRAD_dwColorBrightness);
            AddStyleColorAssignment( sb, gradientView.NamedColorBrightness, gradientView.ColorBrightness, update);               
        }
        private void AddStyleColorAssignment(System.Text.StringBuilder sb, INamedStyleColor namedStyleColor, string stIecMemberName)
        {
            if( namedStyleColor != null)
            {
                string identifier = StylesNamedObjectsHelper.GetNamedObjectIdentifier( namedStyleColor.CanonicalName, true);
                sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", identifier);
                sb.AppendFormat("        {0} := {1} AND 16#FFFFFF;\r\n", stIecMemberName, identifier);
                sb.AppendLine("      {ELSE}");
                sb.AppendFormat("        {0} := 16#{1:X};\r\n", stIecMemberName, (uint)namedStyleColor.FallbackValue & 0xFFFFFF);
                sb.AppendLine("      {END_IF}");
            }
            else
            {
                sb.AppendFormat("        {0} := 16#000000;\r\n", stIecMemberName);
            }
        }

        private void AddStyleColorAssignment(System.Text.StringBuilder sb, object[] namedColor, int color, string stIecMemberName)
        {
            if( namedColor != null)
            {
                string identifier = string.Empty;
                if(namedColor!=null) identifier = StylesNamedObjectsHelper.GetNamedObjectIdentifier((string)namedColor[1], true);
                sb.AppendFormat("      {{IF defined (variable:{0})}}\r\n", identifier);
                sb.AppendFormat("        {0} := {1} AND 16#FFFFFF;\r\n", stIecMemberName, identifier);
                sb.AppendLine("      {ELSE}");
                sb.AppendFormat("        {0} := 16#{1:X};\r\n", stIecMemberName, (color & 0xFFFFFF));
                sb.AppendLine("      {END_IF}");
            }
            else
            {
                sb.AppendFormat("      {0} := 16#{1:X};\r\n", stIecMemberName, (color & 0xFFFFFF));
            }
        }
        private void AppendVariableErrorMessage(System.Text.StringBuilder sb, string stErrMsg, string stVariable, string pragmaPos, string extraSpace)
        {
            string st = string.Format(stErrMsg, _elem.InstanceName, stVariable);
		    if (pragmaPos.Length>0)
			    sb.AppendFormat( "{2}{0}{{error '{1}' show_compile}}\r\n", pragmaPos, st, extraSpace);
		    else
			    sb.AppendFormat( "{1}{{error '{0}' show_compile}}\r\n", st, extraSpace);
        }
        
		private void AppendErrorMessage(System.Text.StringBuilder sb, string stErrMsg)
		{
			string st = string.Format(stErrMsg, _elem.InstanceName);
            sb.AppendFormat("        {{error '{0}' show_compile}}\r\n", st);
		}

        /// <summary>
        /// A nonzero curve number takes precedence over the axis number, and both at 0 select the
        /// element-wide position. The configurator's 16-bit result is stored into a
        /// VisualSourcePosition built from _lPosition, and the result reads "{p &lt;Position&gt;}".
        /// Callers therefore pass 1-based curve and axis numbers.
        /// </summary>
        private string GetPositionPragma(EXYCodeGenPosition editorPosition, int curve, int axis)
		{
            VisualSourcePosition sourcePos = new VisualSourcePosition(_lPosition);
			ushort position;
            IXYChartConfigurator cfg = APEnvironment.XYChartConfigurator;
			if (curve>0)
			{
				position = cfg.CalculatePositionForCurve(editorPosition, curve);
			}
			else if (axis>0)
			{
				position = cfg.CalculatePositionForAxis(editorPosition, axis);
			}
			else
			{
				position = cfg.CalculatePosition(editorPosition, 0);
			}

			sourcePos.SetElementSpecificPosition(position);
			return string.Format("{{p {0}}}", sourcePos.Position);
		}
        
        private void IsVariableTypeOk(System.Text.StringBuilder sb, EXYCodeGenPosition position, string variableName, string pragmaPos, string errMsg, string extraSpace)
        {
            System.Collections.ArrayList ar = new System.Collections.ArrayList();
            if (APEnvironment.XYChartConfigurator.GetVariableTypes(position, ar) && ar.Count > 0)
            {
                string stType;
                string stOperand = "AND";
                string stNot = "NOT";
                // With exactly two entries whose first is the __XWORD type name, the list is
                // replaced by s_AllTypes and the test becomes a plain OR without NOT. The error
                // branch is then taken when the variable has any of those elementary types.
                if (ar.Count == 2)
                {
                    stType = ar[0] as string;
                    if (stType == TypeClass.__XWORD.ToString())
                    {
                        stOperand = "OR";
                        stNot = "";
                        ar.Clear();
                        foreach (TypeClass tc in s_AllTypes)
                        {
                            ar.Add(tc.ToString());
                        }
                    }
                }
                
                for (int i = 0; i < ar.Count; i++)
                {
                    if (i == 0)
                    {
                        sb.AppendFormat("{0}{{IF ", extraSpace);
                    }
                    else
                    {
                        sb.AppendFormat(" {0} ", stOperand);
                    }

                    stType = ar[i] as string;
                    // Type names are uppercased before they go into hastype, whatever case the
                    // configurator returns.
                    stType = stType.ToUpper();
                    sb.AppendFormat("{0} (hastype(variable:{1},{2}))", stNot, variableName, stType);
                }
                sb.AppendFormat(" }}\r\n");
                AppendVariableErrorMessage(sb, errMsg, variableName, pragmaPos, extraSpace+"  ");
                sb.AppendFormat("{0}{{END_IF}}\r\n", extraSpace);
            }
        }
        private void AppendErrors(System.Text.StringBuilder sb)
        {
            foreach( string error in _lstCompileErrors)
            {
                sb.AppendFormat(@"{{error '{0}' show_compile}}
", error);
            }
        }
        #region Utility routines
        /// <summary>
        /// Linear search by valuePK. An unmatched value yields the first row's literal; for
        /// example, a pen style with no row gives PS_SOLID. The table must not be empty.
        /// </summary>
        private string GetEnumString(S_TABENUM[] tabEnum, int value)
        {
            string res = tabEnum[0].literalRT;
            for (int i = 0; i < tabEnum.Length; i++)
            {
                if (tabEnum[i].valuePK == value)
                {
                    res = tabEnum[i].literalRT;
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// Same search as GetEnumString but returns valueRT, falling back to the first row's
        /// valueRT.
        /// </summary>
        private int GetEnumValueRT(S_TABENUM[] tabEnum, int value)
        {
            int res = tabEnum[0].valueRT;
            for (int i = 0; i < tabEnum.Length; i++)
            {
                if (tabEnum[i].valuePK == value)
                {
                    res = tabEnum[i].valueRT;
                    break;
                }
            }
            return res;
        }
        
        /// <summary>
        /// True when the option's bit is set in the axis Options mask.
        /// </summary>
        private bool GetOption(EXYAxisOption option, IXYChartPropertiesAxis axis)
        {
            bool boolean = false;
            if ((axis.Options & (int)option) != 0)
            {
                boolean = true;
            }
            return (boolean);
        }
        /// <summary>
        /// Expose the unqualified element and structure type names used in the generated code.
        /// </summary>
        public string ElemName
        {
            get { return LIBID_ELEM_NAME; }
        }
        public string ElemStructName
        {
            get { return LIBID_ELEM_STRUCT; }
        }
        public string AxisStructName
        {
            get { return LIBID_AXIS_STRUCT; }
        }
        public string CurveStructName
        {
            get { return LIBID_CURVE_STRUCT; }
        }

        /// <summary>
        /// Maps a packet enum value to the runtime number of the selected table. A selector with no
        /// table returns 0, and a value with no row returns the table's first valueRT. For example,
        /// ECX_AXIS_OPT with EXY_AXIS_OPT_AXIS_DISABLE gives 256, and ECX_AXIS_POS with an X
        /// position gives 1.
        /// </summary>
        public int GetEnumValueRT( EXYEnumForConversion useEnum, int value)
        {
            S_TABENUM[] varEnum = null;
            int rtnVal = 0;
            switch (useEnum)
            {
                case EXYEnumForConversion.ECX_BG_TYPE: 
                    varEnum = s_BgType;
                    break;
                case EXYEnumForConversion.ECX_GRADIENT_TYPE: 
                    varEnum = s_GradientType;
                    break;
                case EXYEnumForConversion.ECX_IMAGE_STYLE: 
                    varEnum = s_ImageType;
                    break;
                case EXYEnumForConversion.ECX_ZEROLINE_TYPE: 
                    varEnum = s_ZeroLineType;
                    break;
                case EXYEnumForConversion.ECX_PEN_STYLE: 
                    varEnum = s_PenStyle;
                    break;
                case EXYEnumForConversion.ECX_GRID_TYPE: 
                    varEnum = s_GridType;
                    break;
                case EXYEnumForConversion.ECX_AXIS_POS: 
                    varEnum = s_AxisPos;
                    break;
                case EXYEnumForConversion.ECX_AXIS_BG_TYPE: 
                    varEnum = s_AxBgType;
                    break;
                case EXYEnumForConversion.ECX_AXIS_OPT: 
                    varEnum = s_Option;
                    break;
                case EXYEnumForConversion.ECX_LABEL_POS: 
                    varEnum = s_LvLabelPos;
                    break;
                case EXYEnumForConversion.ECX_CURSOR_TYPE: 
                    varEnum = s_CursorType;
                    break;
            }

            if (varEnum != null)
            {
                rtnVal = GetEnumValueRT(varEnum, value);
            }
            return rtnVal;
        }

        /// <summary>
        /// Returns the row count of s_Option, which is 8.
        /// </summary>
        public int GetNumAxisOption()
        {
            return s_Option.Length;
        }

        #endregion
	}
}
