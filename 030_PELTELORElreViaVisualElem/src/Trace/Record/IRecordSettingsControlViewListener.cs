/*
 * Declares the calls a record settings view makes into its model when the user edits a field.
 * Trigger level and post trigger arrive as raw strings. The dialog-opening methods take an
 * IWin32Window owner, and BeforeVariableSelection and LauchInputAssistant use EKindOfVariable to
 * say which variable field is meant. ConfigurationCopied lets subscribers react after a copy.
 */
using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.VisualElem.Trace.Common;
using PELTELOR.ElreVia.VisualElem.Trace.Common.Task;
using PELTELOR.ElreVia.VisualElem.Trace.TableModel;

namespace PELTELOR.ElreVia.VisualElem.Trace.Record
{
	internal interface IRecordSettingsControlViewListener
	{
		void TriggerEnabledChanged(bool bEnabled);
		void TriggerSignalChanged(ESignal eTriggerSignal);
		void TriggerVariableChanged(string stVariable);
		void TriggerLevelChanged(string stVariable);
		void RecordConditionChanged(string stVariable);
		
		void BeforeVariableSelection(EKindOfVariable eKindOfVariable);
		void LauchInputAssistant(IWin32Window owner, EKindOfVariable eKindOfVariable);

		void OpenAdvancedSettingsDialog(IWin32Window owner);
		void OpenAppearanceDialog(IWin32Window owner);
		void CopyFromTrace(IWin32Window owner);

		void OpenTrendStorageDialog(IWin32Window owner);
		event EventHandler ConfigurationCopied;

		void AutostartOptionChanged(bool bAutostart);
		void CommentChanged(string stComment);
		
		void TriggerEdgeChanged(TriggerEdge eTriggerEdge);
		
		void ResolutionChanged(Resolution eResolution);
		
		void TaskChanged(ITaskWrapper task);
		void PostTriggerChanged(string stValue);
	}
}
