/*
 * Lets the user add or replace date range selector, time selector and legend displayer elements
 * around the trend element selected in the open visual editor, each one linked back to that trend
 * by instance name. ExecuteBatch reads which attached elements the trend already names and where
 * the trend sits, shows TrendWizardView and takes its list of generation infos. For each info it
 * queues an undoable update of the trend's member naming that element, then builds the element
 * through a type-specific Create method. Those methods size the element with the
 * CalculateElementPosition overloads relative to the trend rectangle, and get a creator from
 * GetVisualElemCreator. CreateVisualElement then adds the new element or overwrites the existing
 * one in the editor's element list. All changes run inside one compound undo action.
 */
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.VisualEditor.Wizards.Common;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Objects;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
	/// <summary>
	/// This is the command implementing the extended trend wizard,
	/// it provides all what is needed to create the additional graphical trend elements.
	/// </summary>
	[TypeGuid("{543524B5-7950-4C6F-9589-E5913AE3D403}")]
	[AssociatedOnlineHelpTopic("core_Visualization.chm::/_visu_cmd_trend_insert_elements_for_controlling.htm")]
	public class TrendWizardCommand : AbstractWizardCommand, IStandardCommand, ICommand
	{
		#region elements used by framework

		/// <summary>
		/// Command path returned by BatchCommand.
		/// </summary>
		private static readonly string[] BATCH_COMMAND = new string[] { "visual", "trendwizard" };

		/// <summary>
		/// Member paths on the trend element that hold the instance name of each attached element;
		/// ExecuteBatch reads them before the dialog and updates them through undo actions
		/// afterwards.
		/// </summary>
		private const string TREND_DATERANGESELECTOR_INSTANCE_NAME = "m_AttachedElementInstances.m_sDateRangeSelectorInstanceName";
		private const string TREND_TIMESELECTOR_INSTANCE_NAME = "m_AttachedElementInstances.m_sTimeSelectorInstanceName";
		private const string TREND_LEGENDDISPLAYER_INSTANCE_NAME = "m_AttachedElementInstances.m_sLegendDisplayerInstanceName";

		/// <summary>
		/// Default sizes, in the same units as the trend's static position, used when placing new
		/// elements around the trend.
		/// </summary>
		private const short DATERANGESELECTOR_DEFAULT_HEIGHT = 45;
		private const short TIMESELECTOR_DEFAULT_HEIGHT = 30;
		private const short TIMESELECTOR_DEFAULT_WIDTH = 40;
		private const short LEGENDDISPLAYER_DEFAULT_HEIGHT = 20;

		/// <summary>
		/// Maps each control element kind to the trend member that stores its instance name; a kind
		/// missing from this map gets no member update in ExecuteBatch.
		/// </summary>
		private static Dictionary<TrendControlElement, string> s_htControlElement2VisualElemMember;

		static TrendWizardCommand()
		{
			s_htControlElement2VisualElemMember = new Dictionary<TrendControlElement, string>();
			s_htControlElement2VisualElemMember.Add(TrendControlElement.DateRangeSelector, TREND_DATERANGESELECTOR_INSTANCE_NAME);
			s_htControlElement2VisualElemMember.Add(TrendControlElement.TimeSelector, TREND_TIMESELECTOR_INSTANCE_NAME);
			s_htControlElement2VisualElemMember.Add(TrendControlElement.LegendDisplayer, TREND_LEGENDDISPLAYER_INSTANCE_NAME);
		}

		/// <summary>
		/// Places an element flush against the left or right edge of the trend with the trend's
		/// full height; for a trend at (100,50) sized 300x200 and width 40, Left gives
		/// (60,50,40,200) and Right gives (400,50,40,200), while any other location returns
		/// Rectangle.Empty.
		/// </summary>
		private Rectangle CalculateElementPosition(TrendControlElementGenerationInfo tcegi, int iElementWidth, Rectangle trendPosition)
		{
			Rectangle visuElemRectangle = Rectangle.Empty;
			switch (tcegi.m_location)
			{
				case AttachedElementLocation.Left:
					visuElemRectangle = new Rectangle(trendPosition.X - iElementWidth,
						trendPosition.Y,
						iElementWidth,
						trendPosition.Height);
					break;
				case AttachedElementLocation.Right:
					visuElemRectangle = new Rectangle(trendPosition.X + trendPosition.Width,
						trendPosition.Y,
						iElementWidth,
						trendPosition.Height);
					break;
			}
			return visuElemRectangle;
		}

		/// <summary>
		/// Places an element above or below the trend, aligned to its left or right edge, at full
		/// trend width or half of it when another element shares that side; the chosen width is
		/// always returned through iElementWidth, even when the location matches no case and the
		/// result is Rectangle.Empty. Example: trend (100,50,300,200), height 30, shared side,
		/// AboveRightAligned gives width 150, X 100+300-150=250, Y 50-30=20.
		/// </summary>
		private Rectangle CalculateElementPosition(TrendControlElementGenerationInfo tcegi, int iElementHeight, Rectangle trendPosition, bool bInsertOtherElement, out int iElementWidth)
		{
			Rectangle visuElemRectangle = Rectangle.Empty;
			iElementWidth = trendPosition.Width;
			if (bInsertOtherElement)
			{
				iElementWidth = iElementWidth / 2;
			}
			switch (tcegi.m_location)
			{
				case AttachedElementLocation.AboveLeftAligned:
					visuElemRectangle = new Rectangle(trendPosition.X,
						trendPosition.Y - iElementHeight,
						iElementWidth,
						iElementHeight);
					break;
				case AttachedElementLocation.AboveRightAligned:
					visuElemRectangle = new Rectangle(trendPosition.X + trendPosition.Width - iElementWidth,
							trendPosition.Y - iElementHeight,
							iElementWidth,
							iElementHeight);
					break;
				case AttachedElementLocation.BelowLeftAligned:
					visuElemRectangle = new Rectangle(trendPosition.X,
							trendPosition.Y + trendPosition.Height,
							iElementWidth,
							iElementHeight);
					break;
				case AttachedElementLocation.BelowRightAligned:
					visuElemRectangle = new Rectangle(trendPosition.X + trendPosition.Width - iElementWidth,
							trendPosition.Y + trendPosition.Height,
							iElementWidth,
							iElementHeight);
					break;
			}
			return visuElemRectangle;
		}

		/// <summary>
		/// A fresh element gets a new creator from its IEC type name, while an existing one gets a
		/// creator from TrendWizardController based on the already existing instance name, so the
		/// existing element can be rebuilt.
		/// </summary>
		private IVisualElemCreator GetVisualElemCreator(TrendControlElementGenerationInfo tcegi, IVisualElemList allVisualElemsOfVisu, string stAlreadyExistingInstanceName)
		{
			IVisualElemCreatorFactory visualElemCreatorFactory = this.VisualElemCreatorFactory;
			IVisualElemCreator visualElemCreator = null;
			if (tcegi.m_bInsert)
			{
				visualElemCreator = visualElemCreatorFactory.CreateInstance(tcegi.m_visuElement.IECTypeName);
			}
			else
			{
				visualElemCreator = TrendWizardController.GetVisualElemCreator(allVisualElemsOfVisu, visualElemCreatorFactory, stAlreadyExistingInstanceName);
			}
			return visualElemCreator;
		}

		/// <summary>
		/// Hands the editor context to creators that accept it before creating, then either appends
		/// the element or puts it in the old element's list slot. When both old and new elements
		/// expose an Id, the old Id is copied so the replacement keeps the same identity.
		/// </summary>
		private void CreateVisualElement(IVisualElemCreator visualElemCreator, TrendControlElementGenerationInfo tcegi, VisualEditor editor, string stAlreadyExistingInstanceName)
		{
			IVisualElemCreator3 visualElemCreator3 = visualElemCreator as IVisualElemCreator3;
			if (visualElemCreator3 != null)
			{
				visualElemCreator3.EditorContext = editor.EditorContext;
			}
			IVisualElem visualElem = visualElemCreator.CreateVisualElement(tcegi.m_stInstanceName);
			if (tcegi.m_bInsert)
			{
				editor.AddVisualElement((IVisualElementCreator)null, visualElem, false, tcegi.m_stInstanceName);
			}
			else
			{
				int iIndexInList = 0;
				IVisualElem oldVisualElem = TrendWizardController.FindVisualElem(editor.CurrentVisualElemList, stAlreadyExistingInstanceName, out iIndexInList);
				if (oldVisualElem is IVisualElem6 && visualElem is IVisualElem6)
				{
					(visualElem as IVisualElem6).Id = (oldVisualElem as IVisualElem6).Id;
				}
				editor.CurrentVisualElemList[iIndexInList] = visualElem;
			}
		}

		/// <summary>
		/// The date range selector spans the full trend width at a fixed height of 45, with a gap
		/// of 1 from the trend; for a trend at Y=50, Above gives Y=50-45-1=4. Locations other than
		/// Above and Below leave the position empty.
		/// </summary>
		private void CreateDateRangeSelector(TrendControlElementGenerationInfo tcegi, VisualEditor editor, Rectangle trendPosition, string stTrendInstanceName, string stAlreadyExistingInstanceName)
		{
			IVisualElemCreator visualElemCreator = GetVisualElemCreator(tcegi, editor.CurrentVisualElemList, stAlreadyExistingInstanceName);
			IDateRangeSelectorCreator dRangeSelCreator = visualElemCreator as IDateRangeSelectorCreator;
			Rectangle visuElemRectangle = Rectangle.Empty;
			switch (tcegi.m_location)
			{
				case AttachedElementLocation.Above:
					visuElemRectangle = new Rectangle(trendPosition.X, trendPosition.Y - DATERANGESELECTOR_DEFAULT_HEIGHT - 1, trendPosition.Width, DATERANGESELECTOR_DEFAULT_HEIGHT);
					break;
				case AttachedElementLocation.Below:
					visuElemRectangle = new Rectangle(trendPosition.X, trendPosition.Y + trendPosition.Height + 1, trendPosition.Width, DATERANGESELECTOR_DEFAULT_HEIGHT);
					break;
			}
			dRangeSelCreator.Position = visuElemRectangle;
			// Resolution is set to microseconds and the selector is attached to the trend by its
			// instance name before the element is created.
			dRangeSelCreator.Resolution = VisuEnumResolution.Microseconds;
			dRangeSelCreator.AttachedElementInstanceName = stTrendInstanceName;
			CreateVisualElement(visualElemCreator, tcegi, editor, stAlreadyExistingInstanceName);
		}

		/// <summary>
		/// Beside the trend the time selector is 40 wide and is switched to vertical orientation
		/// when the creator supports it. Above or below it is 30 high and takes half the trend
		/// width when a legend displayer is generated in the same run, so the two fit side by side.
		/// </summary>
		private void CreateTimeSelector(TrendControlElementGenerationInfo tcegi, VisualEditor editor, Rectangle trendPosition, string stTrendInstanceName, bool bInsertLegendDisplayer, string stAlreadyExistingInstanceName)
		{
			IVisualElemCreator visualElemCreator = GetVisualElemCreator(tcegi, editor.CurrentVisualElemList, stAlreadyExistingInstanceName);
			ITimeSelectorCreator tLinebReloadCreator = visualElemCreator as ITimeSelectorCreator;
			ITimeSelectorCreator2 tLinebReloadCreator2 = tLinebReloadCreator as ITimeSelectorCreator2;
			Rectangle visuElemRectangle = Rectangle.Empty;
			if (AttachedElementLocation.Left == tcegi.m_location || AttachedElementLocation.Right == tcegi.m_location)
			{
				visuElemRectangle = CalculateElementPosition(tcegi, TIMESELECTOR_DEFAULT_WIDTH, trendPosition);
				if (tLinebReloadCreator2 != null)
				{
					tLinebReloadCreator2.Orientation = EElementOrientation.Vertical;
				}
			}
			else
			{
				// The width returned here is not needed because the rectangle already carries it.
				int iTLinebReloadWidth = 0;
				visuElemRectangle = CalculateElementPosition(tcegi, TIMESELECTOR_DEFAULT_HEIGHT, trendPosition, bInsertLegendDisplayer, out iTLinebReloadWidth);
			}
			tLinebReloadCreator.Position = visuElemRectangle;
			tLinebReloadCreator.Text = "Zoom:";
			tLinebReloadCreator.Resolution = VisuEnumResolution.Microseconds;
			// Zoom steps in microseconds, matching the Resolution set just above: 1 s, 10 s, 30 s,
			// 1 min, 10 min and 30 min.
			tLinebReloadCreator.Times = new long[] 
				{ 1000000L,
					10000000L,
					30000000L,
					60000000L,
					600000000L,
					1800000000L };
			tLinebReloadCreator.AttachedElementInstanceName = stTrendInstanceName;
			CreateVisualElement(visualElemCreator, tcegi, editor, stAlreadyExistingInstanceName);
		}

		/// <summary>
		/// Lays out the legend as a grid of entries 125 wide and 20 high. Beside the trend it is
		/// 125 wide with one column and as many rows as fit the trend height, so height 200 gives
		/// 10 rows.
		/// </summary>
		private void CreateLegendDisplayer(TrendControlElementGenerationInfo tcegi, VisualEditor editor, Rectangle trendPosition, string stTrendInstanceName, int iCountVariables, bool bInsertTimeSelector, string stAlreadyExistingInstanceName)
		{
			IVisualElemCreator visualElemCreator = GetVisualElemCreator(tcegi, editor.CurrentVisualElemList, stAlreadyExistingInstanceName);
			ILegendDisplayerCreator iLegendDispCreator = visualElemCreator as ILegendDisplayerCreator;
			Rectangle visuElemRectangle = Rectangle.Empty;
			int iMaxNumberOfColumns = 0;
			int iMaxNumberOfRows = 0;
			if (AttachedElementLocation.Left == tcegi.m_location || AttachedElementLocation.Right == tcegi.m_location)
			{
				visuElemRectangle = CalculateElementPosition(tcegi, 125, trendPosition);
				iMaxNumberOfColumns = 1;
				iMaxNumberOfRows = (trendPosition.Height / LEGENDDISPLAYER_DEFAULT_HEIGHT);
			}
			else
			{
				// Above or below, a first call with height 0 only yields the available width.
				// Columns are width/125, at least 1, and rows are the variable count divided by
				// columns, rounded up. Example: width 300 gives 2 columns, so 5 variables need 3
				// rows and height 60; sharing the side with a time selector leaves 150, so 1
				// column, 5 rows and height 100.
				int iElementWidth = 0;
				int iPreliminaryPositionX = 0;
				CalculateElementPosition(tcegi, 0, trendPosition, bInsertTimeSelector, out iPreliminaryPositionX);
				iMaxNumberOfColumns = Math.Max(1, iPreliminaryPositionX / 125);
				iMaxNumberOfRows = (int)Math.Ceiling(iCountVariables / (double)iMaxNumberOfColumns);
				visuElemRectangle = CalculateElementPosition(tcegi, iMaxNumberOfRows * LEGENDDISPLAYER_DEFAULT_HEIGHT, trendPosition, bInsertTimeSelector, out iElementWidth);
			}
			iLegendDispCreator.Position = visuElemRectangle;
			// Counts are narrowed to ushort for the creator properties.
			iLegendDispCreator.MaxNumberOfColumns = (ushort)iMaxNumberOfColumns;
			iLegendDispCreator.MaxNumberOfRows = (ushort)iMaxNumberOfRows;

			// The legend is linked to the trend only when its creator supports attached element
			// names.
			IAttachedElementSupportingElementCreator iLegendDisp2 = iLegendDispCreator as IAttachedElementSupportingElementCreator;
			if (iLegendDisp2 != null)
			{
				iLegendDisp2.AttachedElementInstanceName = stTrendInstanceName;
			}
			CreateVisualElement(visualElemCreator, tcegi, editor, stAlreadyExistingInstanceName);
		}

		/// <summary>
		/// Gets the FB name for the given instance name.
		/// </summary>
		/// <param name="stInstanceName">Name of the st instance.</param>
		/// <param name="editor">The editor.</param>
		/// <returns>Name of the FB if found, <c>null</c> if not.</returns>
		private string GetFbName(string stInstanceName, VisualEditor editor)
		{
			string stResult = null;
			int iId = 0;
			IVisualElem visuElem = null;
			if (!string.IsNullOrEmpty(stInstanceName))
			{
				// The out index from the lookup is not needed here; only the found element's type
				// name is returned.
				visuElem = TrendWizardController.FindVisualElem(editor.CurrentVisualElemList, stInstanceName, out iId);
				if (visuElem != null)
				{
					stResult = visuElem.TypeName;
				}
			}
			return stResult;
		}

		#endregion

		#region ICommand Members

		public string ToolTipText
		{
			get { return Name; }
		}

		/// <summary>
		/// The command is offered only while a visual editor is open and a trend is selected in it;
		/// the context menu flag does not change this.
		/// </summary>
		public bool IsVisible(bool bContextMenu)
		{
			VisualEditor e = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
			if (e == null)
			{
				return false;
			}
			int iDummy;
			IVisualElem8 trend = e.GetCurrentlySelectedTrend(out iDummy);

			return (trend != null);
		}

		#endregion

		#region IStandardCommand Members

		public System.Drawing.Icon LargeIcon
		{
			get { return SmallIcon; }
		}

		public string Description
		{
			get { return ToolTipText; }
		}

		public string Name
		{
			get { return Strings.TrendWizard_Name; }
		}

		/// <summary>
		/// The arguments are not read; everything comes from the editor state and the dialog.
		/// </summary>
		public void ExecuteBatch(string[] arguments)
		{
			VisualEditor e = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
			if (e == null)
			{
				return;
			}
			e.Save(true);
			e.GetObjectToModify();
			
			bool bModified = false;
			int iDummy;
			IVisualElem8 trend = e.GetCurrentlySelectedTrend(out iDummy);
			if (e != null && trend != null)
			{
				TrendControlElements tces = default(TrendControlElements);
				// Current attached instance names and their type names are collected so the dialog
				// can show which control elements already exist; empty names give a null type
				// name.
				tces.m_stDateRangeSelectorInstanceName = GetVisualElemMemberStringValue(trend, TREND_DATERANGESELECTOR_INSTANCE_NAME);
				tces.m_stTimeSelectorInstanceName = GetVisualElemMemberStringValue(trend, TREND_TIMESELECTOR_INSTANCE_NAME);
				tces.m_stLegendDisplayerInstanceName = GetVisualElemMemberStringValue(trend, TREND_LEGENDDISPLAYER_INSTANCE_NAME);
				tces.m_stDateRangeSelectorFbName = GetFbName(tces.m_stDateRangeSelectorInstanceName, e);
				tces.m_stTimeSelectorFbName = GetFbName(tces.m_stTimeSelectorInstanceName, e);
				tces.m_stLegendDisplayerFbName = GetFbName(tces.m_stLegendDisplayerInstanceName, e);
				

				// The trend rectangle is rebuilt from its static position members and is the
				// anchor for every placement calculation.
				short sX = GetVisualElemMemberShortValue(trend, "m_StaticPosition.iX");
				short sY = GetVisualElemMemberShortValue(trend, "m_StaticPosition.iY");
				short sHeight = GetVisualElemMemberShortValue(trend, "m_StaticPosition.iHeight");
				short sWidth = GetVisualElemMemberShortValue(trend, "m_StaticPosition.iWidth");
				Rectangle trendPosition = new Rectangle((int)sX, (int)sY, (int)sWidth, (int)sHeight);

				TrendWizardView twv = new TrendWizardView(tces, iDummy, e.CurrentVisualElemList, this.VisualElemCreatorFactory, trendPosition);
				DialogResult result = twv.ShowDialog(e);
				// The generation infos are read before the dialog is disposed.
				ICollection<TrendControlElementGenerationInfo> generationInfos = twv.GenerationInfo;
				twv.Dispose();

				if (DialogResult.OK == result)
				{
					// Falls back to 2 legend entries when the trend has no trace container or its
					// trace has no variables.
					int iCountVariables = 2;
					IVisualElemMember visElMem = trend.GetVisualElemMember("Trace");
					ITraceMgrPacketContainer traceMgrPacketContainer = null;
					if (visElMem != null && visElMem.Value != null)
					{
						traceMgrPacketContainer = visElMem.Value as ITraceMgrPacketContainer;
					}
					if (traceMgrPacketContainer != null)
					{
						ITraceMgrVariable[] traceVariables = traceMgrPacketContainer.Packet.Variables;
						if (traceVariables != null && traceVariables.Length > 0)
						{
							iCountVariables = traceVariables.Length;
						}
					}
					// A first pass records whether both a time selector and a legend displayer are
					// requested, so each can be given half the width on a shared side before
					// either is created.
					bool bInsertLegendDisplayer = false;
					bool bInsertTimeSelector = false;
					foreach (TrendControlElementGenerationInfo tceGenerationInfo in generationInfos)
					{
						// Check if legend handling should be moved next to time selector
						switch (tceGenerationInfo.m_ControlElement)
						{
							case TrendControlElement.TimeSelector:
								bInsertTimeSelector = true;
								break;
							case TrendControlElement.LegendDisplayer:
								bInsertLegendDisplayer = true;
								break;
						}
					}

					// Groups every change into one compound undo step; the finally block ends it
					// even if creating an element throws.
					IUndoManager undoManager = e.UndoManager;
					try
					{
						if (undoManager != null)
							undoManager.BeginCompoundAction("TrendWizard");
						List<IUndoableAction> undoActions = new List<IUndoableAction>();
						foreach (TrendControlElementGenerationInfo tceGenerationInfo in generationInfos)
						{
							string stVMemberName = null;
							// Only mapped kinds have a trend member to update; the collected
							// actions are applied together after all elements have been built.
							if (s_htControlElement2VisualElemMember.TryGetValue(tceGenerationInfo.m_ControlElement, out stVMemberName))
							{
								AddActionIfNeeded(e, undoActions, e.FindElementId(trend), stVMemberName, tceGenerationInfo.m_stInstanceName);
							}

							switch (tceGenerationInfo.m_ControlElement)
							{
								case TrendControlElement.DateRangeSelector:
									CreateDateRangeSelector(tceGenerationInfo, e, trendPosition, trend.InstanceName, tces.m_stDateRangeSelectorInstanceName);
									break;
								case TrendControlElement.TimeSelector:
									CreateTimeSelector(tceGenerationInfo, e, trendPosition, trend.InstanceName, bInsertLegendDisplayer, tces.m_stTimeSelectorInstanceName);
									break;
								case TrendControlElement.LegendDisplayer:
									CreateLegendDisplayer(tceGenerationInfo, e, trendPosition, trend.InstanceName, iCountVariables, bInsertTimeSelector, tces.m_stLegendDisplayerInstanceName);
									break;
							}
						}
						// Applies the queued member updates that point the trend at the new or
						// kept instance names.
						e.PerformUndoActions(undoActions, true);
					}
					finally
					{
						if (undoManager != null)
							undoManager.EndCompoundAction();
					}
					
					// Marked modified only when the dialog was confirmed with OK; otherwise the
					// editor is saved unchanged and not redrawn.
					bModified = true;
				}
			}

			// Saves with the modified flag and, only after a change, refreshes and redraws the
			// editor so the new elements appear.
			e.Save(bModified);
			if (bModified)
			{
				e.UpdateAndInvalidate();
			}
		}

		public System.Drawing.Icon SmallIcon
		{
			// Loads the icon from an embedded resource of this assembly; LargeIcon returns the
			// same icon.
			get { return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.TrendWizardSmall.ico"); }
		}

		/// <inheritdoc/>
		public string[] BatchCommand
		{
			get { return BATCH_COMMAND; }
		}

		#endregion


	}
}
