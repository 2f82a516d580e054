using System.ComponentModel;
using OcctCore.Models.Schedule;

namespace OcctCore.Interfaces.Services.TestServerCommunication;

public interface IScheduleExecutionUploader : INotifyPropertyChanged
{
    UploadResult UploadResult { get; }
}
