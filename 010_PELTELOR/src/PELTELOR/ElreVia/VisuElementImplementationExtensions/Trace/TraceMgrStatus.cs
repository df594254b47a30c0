/*
 * Holds trace-manager status values: packet state, trigger state, trace start and trigger
 * timestamps, trigger start date and a trigger timestamp history. Every property is a plain field
 * accessor with no validation. The history list is stored and returned by reference, so changes
 * made by one holder are seen by every other.
 */
using System;
using PELTELOR.ElreVia.Core.Online;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	internal sealed class TraceMgrStatus: ITraceMgrStatus
	{
		private PacketState _packetState;
		private ulong _ulTraceStartTimeStamp;
		private TriggerState _triggerState;
		private ulong _ulTriggerTimeStamp;
		private DateTime _triggerStartDate;
		/// <summary>
		/// Stays null until a caller assigns a list; it is not created here.
		/// </summary>
		private List<System.UInt64> _lstTriggerTimeStampHistory;
		
		#region ITraceMgrStatus Members

		public PELTELOR.ElreVia.Core.Online.PacketState psPacketState
		{
			get
			{
				return _packetState;
			}
			set
			{
				_packetState = value;
			}
		}

		public ulong ulTraceStartTimeStamp
		{
			get
			{
				return _ulTraceStartTimeStamp;
			}
			set
			{
				_ulTraceStartTimeStamp = value;
			}
		}

		public PELTELOR.ElreVia.Core.Online.TriggerState tsTriggerState
		{
			get
			{
				return _triggerState;
			}
			set
			{
				_triggerState = value;
			}
		}

		public ulong ulTriggerTimeStamp
		{
			get
			{
				return _ulTriggerTimeStamp;
			}
			set
			{
				_ulTriggerTimeStamp = value;
			}
		}

		public DateTime dtTriggerStartDate
		{
			get
			{
				return _triggerStartDate;
			}
			set
			{
				_triggerStartDate = value;
			}
		}

		public List<System.UInt64> alTriggerTimeStampHistory
		{
			get
			{
				return _lstTriggerTimeStampHistory;
			}
			set
			{
				_lstTriggerTimeStampHistory = value;
			}
		}

		#endregion
	}
}
