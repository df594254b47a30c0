using System;
using System.Drawing;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.Common
{
	/// <summary>
	/// Helpers shared by the alarm configuration editors.
	/// </summary>
	internal static class Utils
	{
		/// <summary>An icon of the plug-in's resources by its file name without extension.</summary>
		internal static Icon GetIcon(string stName)
		{
			return APEnvironment.Engine.ResourceManager.GetIcon(typeof(Utils), "PELTELOR.ElreVia.AlarmConfigurationEditors.Resources." + stName + ".ico");
		}

		/// <summary>The controller of the alarm group editor in front, or null.</summary>
		internal static AlarmGroupObjectEditorController GetAlarmGroupObjectEditorController()
		{
			AlarmGroupObjectEditorView view = APEnvironment.Engine.Frame?.EditorViewInFront as AlarmGroupObjectEditorView;
			return view?.GetController() as AlarmGroupObjectEditorController;
		}

		/// <summary>How many latch variables and message columns the alarms of the alarm's group have.</summary>
		internal static IAlarmColumnLookup2 GetAlarmColumnLookup(IAlarm alarm)
		{
			return (IAlarmColumnLookup2)alarm;
		}

		internal static Guid GetTypeGuid(Type type)
		{
			return TypeGuidAttribute.FromType(type).Guid;
		}

		/// <summary>The text list id of the alarm's additional message number iMessage (2 and up).</summary>
		internal static string GetAdditionalTextID(string stAlarmID, int iMessage)
		{
			return stAlarmID + "_" + iMessage;
		}

		internal static string GetAdditionalTextID(IAlarm alarm, int iMessage)
		{
			return GetAdditionalTextID(alarm.ID, iMessage);
		}

		/// <summary>Alarm ids are non-negative whole numbers.</summary>
		internal static bool IsValidAlarmID(string stID)
		{
			long lID;
			return long.TryParse(stID, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out lID);
		}
	}
}
