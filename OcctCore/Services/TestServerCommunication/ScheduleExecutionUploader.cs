/*
 * Sends a summary of a schedule execution to a web API as JSON and keeps the last outcome as an
 * observable property. The address comes from the OCCT_API_URL environment variable, or a built-in
 * default when it is unset. On success the reply supplies the certificate link.
 */
using System.Reactive.Concurrency;
using Flurl;
using Flurl.Http;
using OcctCore.Interfaces.Services.TestServerCommunication;
using OcctCore.Models.Schedule;
using ReactiveUI;

namespace OcctCore.Services.TestServerCommunication;

/// <summary>
///     Posts a schedule execution's result to the maker's web API (OCCT_API_URL, or the default address).
/// </summary>
public class ScheduleExecutionUploader : ReactiveObject, IScheduleExecutionUploader
{
    private const string DefaultApiUrl = "https://api.updates.example/";
    private const string ResultsAction = "api/occt/results";

    private UploadResult _uploadResult;

    public UploadResult UploadResult
    {
        get => _uploadResult;
        private set => this.RaiseAndSetIfChanged(ref _uploadResult, value);
    }

    private static string ApiUrl => Environment.GetEnvironmentVariable("OCCT_API_URL") ?? DefaultApiUrl;

    public async Task<UploadResult> UploadAsync(ScheduleExecution execution)
    {
        UploadResult result;
        try
        {
            // Each period reports its test type and cycle count, with zero cycles when it has no
            // result object.
            var answer = await ApiUrl.AppendPathSegment(ResultsAction).PostJsonAsync(new
            {
                scheduleType = execution.Schedule.ScheduleType.ToString(),
                state = execution.State.ToString(),
                duration = execution.Elapsed,
                errors = execution.Errors,
                wheaErrors = execution.WheaErrors,
                tests = execution.PeriodExecutions
                    .Select(p => new { testType = p.TestType.ToString(), cycles = p.Result?.Cycle ?? 0 })
            }).ReceiveJson<UploadResult>();
            result = new UploadResult { UploadStatus = UploadStatus.Success, CertificateUrl = answer.CertificateUrl };
        }
        catch (FlurlHttpException)
        {
            // Only Flurl HTTP errors become a Failed result; any other exception reaches the
            // caller and leaves UploadResult unchanged.
            result = new UploadResult { UploadStatus = UploadStatus.Failed };
        }

        // The property is assigned through the main-thread scheduler so bound views get the
        // notification on the UI thread. The caller receives the result at once, possibly before
        // that assignment has run.
        RxApp.MainThreadScheduler.Schedule(() => UploadResult = result);
        return result;
    }
}
