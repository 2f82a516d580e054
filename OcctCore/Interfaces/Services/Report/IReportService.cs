/*
 * Saves a schedule execution to a file, optionally overwriting it.
 */
using OcctCore.Interfaces.Models.Schedule;

namespace OcctCore.Interfaces.Services.Report;

public interface IReportService
{
    void Save(IScheduleExecution execution, string file, bool overwrite);
}
