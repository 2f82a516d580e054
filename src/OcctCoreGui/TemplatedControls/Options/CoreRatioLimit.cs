using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace OcctCoreGui.TemplatedControls.Options;

public class CoreRatioLimit : TemplatedControl
{
    #region Fields

    private string _coreCount;
    private int _ratio;

    #endregion

    #region Properties

    public string CoreCount
    {
        get => _coreCount;
        set => SetAndRaise(CoreCountProperty, ref _coreCount, value);
    }

    public int Ratio
    {
        get => _ratio;
        set => SetAndRaise(RatioProperty, ref _ratio, value);
    }

    #endregion

    #region Constructor
    #endregion

    #region Property Definitions

    public static readonly DirectProperty<CoreRatioLimit, string> CoreCountProperty =
        AvaloniaProperty.RegisterDirect<CoreRatioLimit, string>(
            nameof(CoreCount),
            o => o.CoreCount,
            (o, v) => o.CoreCount = v);

    public static readonly DirectProperty<CoreRatioLimit, int> RatioProperty =
        AvaloniaProperty.RegisterDirect<CoreRatioLimit, int>(
            nameof(Ratio),
            o => o.Ratio,
            (o, v) => o.Ratio = v);

    #endregion
}
