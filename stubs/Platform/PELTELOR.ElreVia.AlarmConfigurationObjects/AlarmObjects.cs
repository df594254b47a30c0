// Stand-in for the host platform: the alarm configuration objects as the object manager holds them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.AlarmConfigurationObjects
{
    /// <summary>The base of the objects: their meta object is set when the object manager takes them.</summary>
    public abstract class AlarmConfigurationObject : IObject, ICloneable
    {
        public IMetaObject MetaObject { get; set; }

        public virtual object Clone() => MemberwiseClone();
    }

    public class AlarmGroupObject : AlarmConfigurationObject, IAlarmGroupObject2
    {
        private List<IAlarm> _alarms = new List<IAlarm>();
        private Guid _textListGuid;
        private Guid _storageGuid;

        public IAlarm[] Alarms => _alarms.ToArray();
        public string Deactivation { get; set; }

        public ITextListObject TextList
        {
            get
            {
                ITextListObject textList = MetaObject == null ? null : ObjectManager.FindObject(MetaObject.ProjectHandle, _textListGuid) as ITextListObject;
                if (textList == null)
                    throw new TextListNotFoundException("No text list set for the alarm group");
                return textList;
            }
        }

        public IAlarmStorageObject AlarmStorage => MetaObject == null ? null : ObjectManager.FindObject(MetaObject.ProjectHandle, _storageGuid) as IAlarmStorageObject;

        public void SetTextList(ITextListObject textList) => _textListGuid = (textList as IObject)?.MetaObject?.ObjectGuid ?? Guid.Empty;
        public void SetAlarmStorage(IAlarmStorageObject storage) => _storageGuid = storage?.MetaObject?.ObjectGuid ?? Guid.Empty;
        public void AddAlarm(IAlarm alarm) => _alarms.Add(alarm);
        public void RemoveAlarm(IAlarm alarm) => _alarms.Remove(alarm);

        public override object Clone()
        {
            AlarmGroupObject clone = (AlarmGroupObject)base.Clone();
            clone._alarms = new List<IAlarm>(_alarms);
            return clone;
        }
    }

    [TypeGuid("{24db3d30-991e-4330-9002-3d2815bba445}")]
    public class Alarm : IAlarm3, IAlarmColumnLookup2
    {
        private readonly List<string> _messageIds = new List<string> { null };
        private readonly List<string> _latches = new List<string> { null, null };
        private Guid _classGuid;

        public string ID { get; set; }
        public IObservationType ObservationType { get; set; }
        public string Deactivation { get; set; }
        public string MinPendingTime { get; set; }
        public string LatchVariable1 { get => _latches[0]; set => _latches[0] = value; }
        public string LatchVariable2 { get => _latches[1]; set => _latches[1] = value; }
        public string HigherPrioAlarm { get; set; }
        public long InternalID { get; set; }

        public IAlarmClassObject GetAlarmClass(int nProjectHandle)
        {
            IAlarmClassObject alarmClass = ObjectManager.FindObject(nProjectHandle, _classGuid) as IAlarmClassObject;
            if (alarmClass == null)
                throw new AlarmClassNotFoundException("Alarm class of alarm " + ID + " not found");
            return alarmClass;
        }

        public void SetAlarmClass(IAlarmClassObject alarmClass) => _classGuid = alarmClass?.MetaObject?.ObjectGuid ?? Guid.Empty;

        public int CountMessages => _messageIds.Count;
        public string GetMessageID(int nMessage) => nMessage == 1 ? ID : _messageIds[nMessage - 1];
        public void SetMessageID(int nMessage, string stID) => _messageIds[nMessage - 1] = stID;
        public void AddMessage() => _messageIds.Add(null);
        public void RemoveMessage(int nMessage) => _messageIds.RemoveAt(nMessage - 1);
        public int CountLatchVariables => _latches.Count;
        public string GetLatchVariable(int nLatch) => _latches[nLatch - 1];
        public void SetLatchVariable(int nLatch, string stVariable) => _latches[nLatch - 1] = stVariable;
        public void AddLatchVariable() => _latches.Add(null);
        public void RemoveLatchVariable(int nLatch) => _latches.RemoveAt(nLatch - 1);
        public int CountMessageColumns => CountMessages;
    }

    /// <summary>
    /// An observation of a variable: digital (a boolean expression) or against limits. Its details are the
    /// expression, the limits and the hysteresis, in this order.
    /// </summary>
    public class ObservationTypeObject : IObservationType, ISupportSimpleCsvExport, ISupportSimpleCsvImport
    {
        public ObservationTypeObject(ObservationType type)
        {
            Type = type;
        }

        public ObservationType Type { get; }
        public string[] Details { get; private set; } = new string[0];
        public IObservationType NewInstance => new ObservationTypeObject(Type);

        private int DetailCount => Type == ObservationType.Digital || Type == ObservationType.Change ? 1 : Type == ObservationType.Inside || Type == ObservationType.Outside ? 4 : 3;

        public string GetCsvSnippet(string stDelimiter, int nCount)
        {
            string[] fields = new string[nCount];
            for (int i = 0; i < nCount; i++)
                fields[i] = i < Details.Length ? Details[i] : string.Empty;
            return string.Join(stDelimiter, fields);
        }

        /// <summary>Fields beyond what the observation type has must be empty; each that is not is reported.</summary>
        public ICollection<IMessage> FillFromCsv(string[] tokens, int nLine, int nStartColumn)
        {
            List<IMessage> problems = new List<IMessage>();
            Details = tokens.Take(DetailCount).ToArray();
            for (int i = DetailCount; i < tokens.Length; i++)
                if (!string.IsNullOrEmpty(tokens[i]))
                    problems.Add(new Message(string.Format(CultureInfo.InvariantCulture, "Line {0}, column {1}: {2} has no detail '{3}'", nLine, nStartColumn + i, Type, tokens[i]), Severity.Warning));
            if (string.IsNullOrEmpty(Details.FirstOrDefault()))
                problems.Add(new Message(string.Format(CultureInfo.InvariantCulture, "Line {0}, column {1}: the observed expression is missing", nLine, nStartColumn), Severity.Error));
            return problems;
        }

        public override string ToString() => Type.ToString();
    }

    /// <summary>An observation whose type the import did not know; it keeps the name it had.</summary>
    public class UndefinedObservationType : IObservationType
    {
        private readonly string _stName;

        public UndefinedObservationType(string stName)
        {
            _stName = stName;
        }

        public ObservationType Type => ObservationType.Undefined;
        public IObservationType NewInstance => new UndefinedObservationType(_stName);
        public override string ToString() => _stName;
    }

    [TypeGuid("{bd753d0c-3c05-4556-b207-52f8328abd82}")]
    public class ObservationTypeFactory : IObservationTypeFactory
    {
        public IObservationType[] SupportedInstances => Enum.GetValues(typeof(ObservationType)).Cast<ObservationType>()
            .Where(t => t != ObservationType.Undefined).Select(t => (IObservationType)new ObservationTypeObject(t)).ToArray();
    }

    public class AlarmNotificationAction : IAlarmNotificationAction
    {
        public AlarmNotificationAction(string stName)
        {
            Name = stName;
        }

        public string Name { get; }
        public AlarmStateTransition StateTransitions { get; set; }
        public object Clone() => MemberwiseClone();
        public override string ToString() => Name;
    }

    public class AlarmClassObject : AlarmConfigurationObject, IAlarmClassObject
    {
        public IAlarmNotificationAction[] NotificationActions { get; set; } = new IAlarmNotificationAction[0];

        public override object Clone()
        {
            AlarmClassObject clone = (AlarmClassObject)base.Clone();
            clone.NotificationActions = NotificationActions.Select(a => (IAlarmNotificationAction)a.Clone()).ToArray();
            return clone;
        }
    }

    public class AlarmClassTemplateObject : AlarmClassObject, IAlarmClassTemplateObject
    {
    }

    public class AlarmStorageObject : AlarmConfigurationObject, IAlarmStorageObject
    {
    }
}
