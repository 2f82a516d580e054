/*
 * Shared base for view models: reactive change notification, disposal and the current language.
 */
using System;
using OcctCore.Interfaces.Models.Localization;
using ReactiveUI;

namespace OcctCoreGui.Interfaces.ViewModels;

public interface IViewModelBase : IReactiveObject, IDisposable
{
    ILanguage Language { get; }
}
