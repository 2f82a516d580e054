/*
 * Observer that receives exceptions from reactive pipelines. On each error it breaks into an
 * attached debugger, queues the exception's handling on the main-thread scheduler, and then asks
 * the desktop lifetime to shut down with exit code 10. Completion only triggers the debugger
 * break.
 */
using System;
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using OcctCore.Services.Exceptions;
using ReactiveUI;

namespace OcctCoreGui.Helpers;

public class ReactiveExceptionHandler : IObserver<Exception>
{
    public void OnNext(Exception exception)
    {
        if (Debugger.IsAttached) Debugger.Break();
        System.Reactive.Concurrency.Scheduler.ScheduleAsync(RxSchedulers.MainThreadScheduler, async (_, _) =>
        {
            await ExceptionService.HandleExceptionAsync(exception);
        });
        // Shutdown is requested right after scheduling, without waiting for the handler to finish.
        Shutdown();
    }

    public void OnError(Exception exception)
    {
        if (Debugger.IsAttached) Debugger.Break();
        System.Reactive.Concurrency.Scheduler.ScheduleAsync(RxSchedulers.MainThreadScheduler, async (_, _) =>
        {
            await ExceptionService.HandleExceptionAsync(exception);
        });
        Shutdown();
    }

    public void OnCompleted()
    {
        if (Debugger.IsAttached) Debugger.Break();
    }

    private void Shutdown()
    {
        // With no current application or a non-desktop lifetime, it returns without shutting down.
        if (Application.Current?.ApplicationLifetime is not IClassicDesktopStyleApplicationLifetime lifetime) return;

        lifetime.Shutdown(10);
    }
}
