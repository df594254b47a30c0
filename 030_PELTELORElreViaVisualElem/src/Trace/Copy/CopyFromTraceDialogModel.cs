/*
 * Defines the contract between the copy-from-trace dialog view and its model. The view reports the
 * project handle, the chosen trace and the copy command. The model answers by listing available
 * traces, showing one trace, and enabling or flagging errors on the controls named by
 * EditorPosition.
 */
using System.Collections.Generic;
using System.Diagnostics;

using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TraceObject;

namespace PELTELOR.ElreVia.VisualElem.Trace.Copy
{
	public enum EditorPosition
	{
		Undefined,
		AvailableTrace,
		Ok
	}

	internal interface ICopyFromTraceDialogModelListener
	{
		void SetEnabled(EditorPosition editorPosition, bool bEnable);
		void ShowError(EditorPosition editorPosition, string stErrorMsg);
		void ShowAvailableTraces(ICollection<IObject> availableTraces);
		void ShowTrace(ITraceObject trace);
	}

	internal interface ICopyFromTraceDialogViewListener
	{
		void Initialize(int nProjectHandle);
		void TraceChanged(ITraceObject trace);
		void ExecuteCopy();
	}
}
