/*
 * Fills a CPU sub-section of the live monitor with sample content at construction: a device name
 * and type, four mock readings, twelve mock core-usage rectangles, a row count, a visibility flag
 * and three flags. The visibility flag is worked out once from the rectangle list, so it has to
 * come after the rectangles are added.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OcctCore.Models.SysInfo;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.Mocks.ViewModels.Monitor.Live;
using OxyPlot;

namespace OcctCoreGui.Mocks.ViewModels.Monitor.Summary
{
	/// <summary>
	/// Design-time mock for the live monitoring sub-section view model.
	/// </summary>
	public class LiveMonitoringSubSectionViewModelMock : ViewModelBaseMock,
		ILiveMonitoringSubSectionViewModel
	{
		/// <summary>
		/// Construction.
		/// </summary>
		public LiveMonitoringSubSectionViewModelMock()
		{
			// The device name and type define the header of the sub-section.
			Name = " Intel Core i7 14700K";
			DeviceType = DeviceType.Cpu;

            // Readings is a plain List, so views see its contents as they stand when they read the
            // property, without change notifications.
            Readings = new List<ILiveMonitoringReadingViewModel>();

            // Four identical readings give the section a typical height.
            Readings.Add(new LiveMonitoringReadingViewModelMock());
			Readings.Add(new LiveMonitoringReadingViewModelMock());
			Readings.Add(new LiveMonitoringReadingViewModelMock());
			Readings.Add(new LiveMonitoringReadingViewModelMock());

            // Starts empty so that the twelve rectangles added below are the only content.
            CoreUsageRects = [];
			// Twelve rectangles, each starting with the same grey-to-red colours and a red fill.
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
            CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
            CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());
			CoreUsageRects.Add(new LiveMonitoringCoreUsageRectViewModelMock());

            // Must run after the adds: with twelve rectangles it gives true, but computed earlier
            // on the empty list it would stay false for good, since the property is get-only.
            IsCoreUsageRectsVisible = CoreUsageRects.Any();
			// A fixed row count for laying out the core rectangles.
			CoreUsageRowCount = 4;

            // Three sample flags are copied into an ObservableCollection and wrapped read-only, so
            // views cannot change them.
            Flags = new ReadOnlyObservableCollection<string>(new ObservableCollection<string>(["Flag1", "Flag2", "Flag3"]));
		}

		/// <inheritdoc />
		public List<ILiveMonitoringReadingViewModel> Readings { get; set; }
		
		/// <inheritdoc />
		public DeviceType DeviceType { get; }
		
		/// <inheritdoc />
		public string Name { get; set; }

		/// <inheritdoc />
		public List<ILiveMonitoringCoreUsageRectViewModel> CoreUsageRects { get; set; }
		
		/// <inheritdoc />
		public bool IsCoreUsageRectsVisible { get; }
		
		/// <inheritdoc />
		public int CoreUsageRowCount { get; }
		
		/// <inheritdoc />
		public ReadOnlyObservableCollection<string> Flags { get; }
	}
}
