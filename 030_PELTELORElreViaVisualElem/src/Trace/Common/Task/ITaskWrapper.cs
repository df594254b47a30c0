/*
 * Wraps a task with its name, validity and optional cycle time.
 */
using System;

namespace PELTELOR.ElreVia.VisualElem.Trace.Common.Task
{
	public interface ITaskWrapper
	{
		string Name { get; }
		ulong? GetTaskCycleTimeMicros(int iProjectHandle, Guid gdApplication);
		bool Valid { get; }
	}
}
