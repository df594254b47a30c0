/*
 * Numeric tags and flag values for paint commands, configuration entries and events, plus option
 * enums and a parameter struct for native controls; each member's number is explicit or
 * positional, so reordering or renumbering changes the values the tags carry.
 */
using System;

namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>
    /// Backed by ushort, so tag values must stay within 0 to 65535.
    /// </summary>
    internal enum ConfigTag : ushort
    {
        KineticScrollingSizeFactor    = 1,
        KineticScrollingDamping       = 2,
        TouchScrollingOutsideElem     = 3,      
        FontSizeReduction             = 4,      
    };

    /// <summary>
    /// Backed by uint; the numbering has gaps, such as 21–22, 38–43 and 54–58, and no member here
    /// uses those numbers.
    /// </summary>
    internal enum CommandTag : uint
    {
        DrawRect = 1,
        DrawPolygon = 2,
        DrawTextA = 3,
        SetFill = 4,
        SetLine = 5,
        SetFont = 6,
        InvalidateRect = 7,
        ClipRect = 8,
        UnClipRect = 9,
        OpenEditControl = 10,
        DrawTextW = 11,
        EditControlResponse = 12,
        DrawBitmap = 13,
        DrawTooltipA = 14,
        DrawTooltipW = 15,
        CloseTooltip = 16,
        ExecuteCommand = 17,
        SetRenderLocation = 18,
        DrawImage = 19,
        ExecuteClientProgram =20,                           
        DrawButtonOnClient = 23,
        SetCursor = 24,
        OpenEditControl2  = 25,
        CreateNativeControl = 26,
        CallNativeControlMethod = 27,
        MoveNativeControl = 28,
        ShowNativeControl = 29,
        SetGradientFill = 30,
        DrawRectRelative = 31,
        StartMeasureString = 32,
        MeasureStringA = 33,
        MeasureStringW = 34,
        EndMeasureString = 35,
        DrawPie = 36,
        SetVisualizationName = 37,
        DrawPixels = 44,
        DrawRectangle2Points = 45,
        DrawTextA2Points = 46,
        DrawTextW2Points = 47,
        SetGradientFillOptimized = 48,
        StartMeasureString2 = 50,
        MeasureString2A = 51,
        MeasureString2W = 52,
        EndMeasureString2 = 53,
        DrawPolygonF = 59,
        DrawRectangleF = 60,
        DrawRectangle2PointsF = 61,
        SetConfigValue = 66,
        FileTransfer = 67,
        FileStreamingDialog = 68,
        SetAntialiasing = 70
    }

    

    public enum ShowNativeControlFlags
    {
        SNCF_SHOW = 0x00000001,
        SNCF_HIDE = 0x00000002
    }

    /// <summary>
    /// Members carry implicit values, EC_START_PROCESS = 0 and EC_PRINT = 1, so inserting a member
    /// before them shifts their numbers.
    /// </summary>
    public enum ExecuteCommandType
    {
        EC_START_PROCESS,
        EC_PRINT
    }

    /// <summary>
    /// Event tags start at 512, above every command tag, and also skip numbers, for example 514 and
    /// 516–517.
    /// </summary>
    internal enum EventTags
    {
        EditboxReturn =                  512,
        InvalidateTooltip=               513,
        CallNativeContolMethodResult =   515,
        MeasureStringResult =            518,
        MeasureString2Result =           519,
        FileStreamingDialogResult =      529,
    };

    public enum CallNativeControlMethodFlags
    {
        CNCMF_WITHOUT_RESULT = 0x00000001,
        CNCMF_WITH_RESULT =    0x00000002
    }

    /// <summary>
    /// Marked [Flags], so Browser | IE is 3 and ToString prints both names; Undefined = 0 means no
    /// control.
    /// </summary>
    [Flags]
    public enum CommonNativeControls
    {
        Undefined = 0,
        Browser = 1,
        IE = 2,
    }

    /// <summary>
    /// Each member is a single bit from 0x4 upward, so members combine with OR, for example
    /// DTF_VCENTER | DTF_ELLIPSIS = 0x204; without [Flags], ToString of such a combination prints
    /// the number.
    /// </summary>
    public enum DrawTextFlags
    {
        DTF_VCENTER                     = 0x00000004,
        DTF_BOTTOM                      = 0x00000008,
        DTF_AUTO_SHRINK_TEXT            = 0x00000010,
        DTF_CALCULATE_RESULTING_POSITION= 0x00000020,
        DTF_DRAW_RELATIVE               = 0x00000040,
        DTF_ROTATE                      = 0x00000080,
        DTF_LINEBREAK                   = 0x00000100,
        DTF_ELLIPSIS                    = 0x00000200,
        DTF_SAVE_PREVIOUS_POSITION      = 0x00000400,
        DTF_USE_PREVIOUS_POSITION       = 0x00000800
    }
   
    /// <summary>
    /// Twelve single-bit values from 0x1 to 0x800, which combine with OR like DrawTextFlags.
    /// </summary>
    public enum DrawImageFlags
    {
        DBF_ISOTROPIC = 0x00000001,
        DBF_ANISOTROPIC = 0x00000002,
        DBF_FIXED = 0x00000004,
        DBF_SHOWFRAME = 0x00000008,
        DBF_CLIPFRAME = 0x00000010,
        DBF_TRANSPARENT = 0x00000020,
        DBF_LEFT = 0x00000040,
        DBF_HCENTER = 0x00000080,
        DBF_RIGHT = 0x00000100,
        DBF_TOP = 0x00000200,
        DBF_VCENTER = 0x00000400,
        DBF_BOTTOM = 0x00000800
    }

    /// <summary>
    /// A mutable value type with public fields, so assigning or passing it copies all five fields,
    /// including the obj reference.
    /// </summary>
    public struct NativeControlParam
    {
        public uint dwType;
        public uint dwSize;
        public uint dwFlags;
        public bool bValid;
        public object obj;

    }
}
