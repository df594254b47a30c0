// Stand-in for the host platform: the alarm configuration object model (alarm groups, alarms, observation
// types, alarm classes and their notification actions, alarm storages).
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.AlarmConfigurationObjects
{
    public enum ObservationType
    {
        Digital,
        UpperLimit,
        LowerLimit,
        Inside,
        Outside,
        Change,
        Undefined
    }

    [Flags]
    public enum AlarmStateTransition
    {
        NormalToActive = 1,
        ActiveToNormal = 2,
        ActiveToAcknowledged = 4,
        AcknowledgedToNormal = 8,
        NormalToWaitForConfirm = 16
    }

    /// <summary>Which part of an editor an undone or redone action shows.</summary>
    public enum EditorPosition
    {
        Position0,
        Position1,
        Position2,
        Position3,
        Position4,
        Position5,
        Position6,
        Position7,
        Position8
    }

    public interface IObservationType
    {
        ObservationType Type { get; }

        /// <summary>A new, empty observation of the same type.</summary>
        IObservationType NewInstance { get; }
    }

    public interface ISupportSimpleCsvExport
    {
        /// <summary>The observation's details as nCount fields joined by the delimiter.</summary>
        string GetCsvSnippet(string stDelimiter, int nCount);
    }

    public interface ISupportSimpleCsvImport
    {
        /// <summary>Fills the observation's details from the fields; the problems found, or null.</summary>
        ICollection<IMessage> FillFromCsv(string[] tokens, int nLine, int nStartColumn);
    }

    public interface IObservationTypeFactory
    {
        IObservationType[] SupportedInstances { get; }
    }

    public interface IAlarm
    {
        string ID { get; set; }
        IObservationType ObservationType { get; set; }
        string Deactivation { get; set; }
        string MinPendingTime { get; set; }
        string LatchVariable1 { get; set; }
        string LatchVariable2 { get; set; }
        string HigherPrioAlarm { get; set; }
        IAlarmClassObject GetAlarmClass(int nProjectHandle);
        void SetAlarmClass(IAlarmClassObject alarmClass);
    }

    public interface IAlarm2 : IAlarm
    {
        long InternalID { get; set; }
    }

    /// <summary>An alarm with more than one message and more than two latch variables (both counted from 1).</summary>
    public interface IAlarm3 : IAlarm2
    {
        int CountMessages { get; }
        string GetMessageID(int nMessage);
        void SetMessageID(int nMessage, string stID);
        void AddMessage();
        void RemoveMessage(int nMessage);
        int CountLatchVariables { get; }
        string GetLatchVariable(int nLatch);
        void SetLatchVariable(int nLatch, string stVariable);
        void AddLatchVariable();
        void RemoveLatchVariable(int nLatch);
    }

    public interface IAlarmColumnLookup2
    {
        int CountLatchVariables { get; }
        int CountMessageColumns { get; }
    }

    public interface IAlarmNotificationAction : ICloneable
    {
        AlarmStateTransition StateTransitions { get; set; }
    }

    public interface IAlarmClassObject : IObject
    {
        IAlarmNotificationAction[] NotificationActions { get; set; }
    }

    public interface IAlarmClassTemplateObject : IAlarmClassObject
    {
    }

    public interface IAlarmStorageObject : IObject
    {
    }

    public interface IAlarmGroupObject
    {
        IAlarm[] Alarms { get; }
        string Deactivation { get; set; }
        ITextListObject TextList { get; }
        IAlarmStorageObject AlarmStorage { get; }
        void SetAlarmStorage(IAlarmStorageObject storage);
        void AddAlarm(IAlarm alarm);
        void RemoveAlarm(IAlarm alarm);
    }

    public interface IAlarmGroupObject2 : IAlarmGroupObject
    {
        void SetTextList(ITextListObject textList);
    }

    public class AlarmClassNotFoundException : Exception
    {
        public AlarmClassNotFoundException(string stMessage) : base(stMessage) { }
    }

    public interface IAlarmNotifiableFactory { }
    public interface IAlarmNotificationActionFactory { }
    public interface IAlarmStateGraphFactory { }
    public interface ICallNotifiable { }
    public interface IDisplayOptions { }
    public interface IEditorPositionCalculator2 { }
    public interface INullableColor { }
}
