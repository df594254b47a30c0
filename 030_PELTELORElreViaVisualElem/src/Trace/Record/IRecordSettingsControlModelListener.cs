/*
 * Declares what the record settings model pushes back to its view. Controls are addressed through
 * EditorPosition, which lets the model enable, show or hide each one and attach an error message
 * to it. The two Initialize methods hand the view input assistant categories and a completion
 * callback for the trigger variable and record condition fields. The Show methods then put single
 * values on screen, while ShowTriggerEdges and ShowTasks list the choices that ShowTriggerEdge and
 * ShowTask then select.
 */
using System.Collections.Generic;

using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.VisualElem.Trace.Common;
using PELTELOR.ElreVia.VisualElem.Trace.Common.Task;
using PELTELOR.ElreVia.VisualElem.Trace.TableModel;

namespace PELTELOR.ElreVia.VisualElem.Trace.Record
{
	/// <summary>
	/// This EditorPosition identifies the record settings controls; other namespaces declare enums
	/// of the same name.
	/// </summary>
	public enum EditorPosition
	{
		Undefined,
		Task,
		Trigger,
		TriggerVariable,
		TriggerEdge,
		PostTrigger,
		TriggerLevel,
		RecordCondition,
		PersistentRecord,
		CopyFromTrace,
		TrendStorage,
		AppearanceSetting
	}

	internal interface IRecordSettingsControlModelListener
	{
		void SetEnabled(EditorPosition editorPosition, bool bEnable);
		void SetVisible(EditorPosition editorPosition, bool bVisible);
		void ShowError(EditorPosition editorPosition, string stErrorMsg);

		void InitializeTriggerVariableSelection(IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback);
		void InitializeRecordConditionSelection(IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback);
		
		void ShowTriggerSignal(ESignal eSignal);
		void ShowTriggerEnabled(bool bEnabled);
		void ShowTriggerVariable(string stVariable);
		void ShowTriggerLevel(string stValue);
		void ShowRecordCondition(string stVariable);
		void ShowSignal(ESignal eSignal);
		void ShowAutostartOption(bool bAutostart);
		void ShowComment(string stComment);
		
		void ShowTriggerEdges(ICollection<TriggerEdge> triggerEdges);
		void ShowTriggerEdge(TriggerEdge eTriggerEdge);

		void ShowResolution(Resolution eResolution);

		void ShowTasks(ICollection<ITaskWrapper> allTasks);
		void ShowTask(ITaskWrapper task);

		void ShowPostTrigger(uint uiValue);
		void ShowBufferDuration(string stDuration);
	}
}
