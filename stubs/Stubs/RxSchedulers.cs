// Stand-in for ReactiveUI's RxSchedulers (newer ReactiveUI than the 20.1.1 used here): the schedulers
// hand on to RxApp's, read each time so that changes to RxApp (e.g. in tests) are seen.
using System.Reactive.Concurrency;

namespace ReactiveUI;

public static class RxSchedulers
{
    public static IScheduler MainThreadScheduler => RxApp.MainThreadScheduler;

    public static IScheduler TaskpoolScheduler => RxApp.TaskpoolScheduler;
}
