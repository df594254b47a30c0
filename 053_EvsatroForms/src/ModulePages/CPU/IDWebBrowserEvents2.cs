/*
 * COM import of a browser event dispatch interface that declares only the navigation-error event,
 * matched by DispId through IDispatch. The sender, URL, frame and status code arrive as object
 * references from the COM side.
 */
namespace Evsatro.Forms.ModulePages.CPU
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IDWebBrowserEvents2
    {
        /// <summary>
        /// cancel is passed In and Out, so a value the handler writes to it goes back to the COM
        /// caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Out parameter is by COM interface design")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Ref parameters are by COM interface design")]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Use of Object is by COM interface design")]
        [DispId(271)]
        void NavigateError(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sender,
            [In] ref object url,
            [In] ref object frame,
            [In] ref object statusCode,
            [In, Out] ref bool cancel);
    }
}
