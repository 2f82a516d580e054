using Avalonia.Media;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;

namespace OcctCoreGui.Mocks.ViewModels.Monitor.Live
{
	/// <summary>
	/// Represents a tiny fill rectangle. It is used for displaying the graphical core usage visualizations of individual CPU cores.
	/// </summary>
	public class LiveMonitoringCoreUsageRectViewModelMock : 
		ViewModelBaseMock,
		ILiveMonitoringCoreUsageRectViewModel
	{
		/// <summary>
		/// Construction
		/// </summary>
		public LiveMonitoringCoreUsageRectViewModelMock()
		{
			// FillBrush uses EndColor at full opacity, so every sample rectangle previews the end
			// of the start-to-end color range.
			StartColor = Color.FromRgb(0x42, 0x42, 0x42);
			EndColor = Color.FromRgb(0xd3, 0x2f, 0x2f);
			FillBrush = new SolidColorBrush(EndColor, 1);
		}

		/// <inheritdoc />
		public SolidColorBrush FillBrush { get; set; }
		/// <inheritdoc />
		public Color StartColor { get; set; }
		/// <inheritdoc />
		public Color EndColor { get; set; }
	}
}
