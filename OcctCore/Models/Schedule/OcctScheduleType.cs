/*
 * Schedule kinds and upload outcomes, with extensions that tell which kinds upload their results
 * after running and whether an upload succeeded.
 */
namespace OcctCore.Models.Schedule;

public enum OcctScheduleType
{
    Custom,
    OneTime,
    StabilityCertificate
}

public enum UploadStatus
{
    Success,
    Failed
}

public class UploadResult
{
    public UploadStatus UploadStatus { get; set; }
    public string CertificateUrl { get; set; }
}

public static class ScheduleExtensions
{
    /// <summary>
    /// Custom is the only kind that returns false.
    /// </summary>
    public static bool HasUploadAfterExecution(this OcctScheduleType scheduleType) =>
        scheduleType is OcctScheduleType.OneTime or OcctScheduleType.StabilityCertificate;

    public static bool IsSuccess(this UploadStatus uploadStatus) => uploadStatus == UploadStatus.Success;
}
