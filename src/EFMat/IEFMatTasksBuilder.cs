using System.Collections.Generic;
using TaskPattern;

namespace EFMat
{
/// <summary>
/// Builds the ordered list of tasks (practice, remedial, assessment ...) a controller runs.
/// </summary>
public interface IEFMatTasksBuilder
{
    List<ITask> Tasks { get; }
    int Count { get; }
    void BuildTasks();
}
}
