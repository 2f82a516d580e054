/*
 * Declares the live monitoring root as a settable list of sections; unlike the other contracts
 * here, it does not extend IViewModelBase.
 */
using System.Collections.Generic;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor.Live;

public interface ILiveMonitoringViewModel
{
    List<ILiveMonitoringSectionViewModel> Sections { get; set; }
}
