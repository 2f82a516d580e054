using System.ComponentModel;
using OcctCore.Models.Schedule;

namespace OcctCore.Interfaces.Services.TestServerCommunication;

public interface IScheduleExecutionUploader : INotifyPropertyChanged
{
    UploadResult UploadResult { get; }

    /// <summary>
    ///     Posts the execution's result to the web API; the outcome is also kept in UploadResult.
    /// </summary>
    Task<UploadResult> UploadAsync(ScheduleExecution execution);
}
