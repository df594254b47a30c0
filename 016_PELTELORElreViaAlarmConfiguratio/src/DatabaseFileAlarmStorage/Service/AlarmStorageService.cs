/*
 * Holds the command and tag numbers for a tagged message exchange with an alarm storage service.
 * It also defines the callback interface that receives each decoded alarm field as a typed raw
 * value.
 */
namespace PELTELOR.ElreVia.AlarmConfigurationEditors.DatabaseFileAlarmStorage.Service
{
	#region component "constants"

	internal static class AlarmStorageServiceConstants
	{
		internal const int COMMAND_GET_MIN_MAX_TIMESTAMPS = 0x84;
		internal const ushort COMMAND_GET_ALARMS3 = 0x85;

		internal const int TAG_APPLICATION_NAME = 0x01;

		internal const int TAG_GET_ALARMS3_PARAMETER = 0x07;
		internal const int TAG_GET_ALARMS3_GLOBAL_PARAMETER = 0x08;

		/// <summary>
		/// This shares the value 0x01 with TAG_APPLICATION_NAME, so a tag number means something
		/// only within its own message context.
		/// </summary>
		internal const int TAG_ERROR = 0x01;

		// GetMinMaxTimestamps
		internal const int TAG_MIN_MAX_TIMESTAMPS = 0x23;

		// GetAlarms3
		internal const int TAG_GET_ALARMS3_RESULT = 0x24;

		internal const int TAG_GET_ALARMS3_ALARM = 0x84;

		internal const int TAG_GET_ALARMS3_ALARM_CONSTANT_VALUES = 0x21;
		internal const int TAG_GET_ALARMS3_ALARM_LATCH_VARIABLE = 0x22;
	}

	#endregion

	internal interface IAlarmStorageServiceClientConsumer
	{
		void TimestampLastRead(long lTimestamp);
		void TimestampActiveRead(long lTimestamp);
		void TimestampInactiveRead(long lTimestamp);
		void TimestampAcknowledgeRead(long lTimestamp);
		void TriggerValueRead(ulong ulValue);
		void TriggerTypeRead(byte byType);
		void AlarmIDRead(uint uiID);
		void AlarmGroupIDRead(uint uiID);
		void StateRead(byte byState);
		/// <summary>
		/// iWhichLatchVariable says which latch variable the raw 64-bit value and its type byte
		/// belong to. LatchVarCountRead reports how many latch variables there are.
		/// </summary>
		void LatchVarRead(int iWhichLatchVariable, ulong ulValue, byte byType);
		void LatchVarCountRead(int iCountLatchVariables);
		void BeforeNewAlarm();
		void AfterLastAlarm();

		void Cleanup();
	}
}
