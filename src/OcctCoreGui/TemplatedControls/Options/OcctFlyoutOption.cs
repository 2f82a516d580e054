using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Metadata;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctFlyoutOption : TemplatedControl
{
    #region Fields

    private Button _flyoutAnchorControl;
    private FlyoutBase _flyout;
    private DateTime _flyoutClosingTime;
    private string _title;
    private object? _content;
    private object? _flyoutContent;
    private bool _isFlyoutOpen;

    #endregion

    #region Template Override

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        _flyoutAnchorControl = e.NameScope.Find<Button>("PART_FlyoutAnchor");
        if (_flyoutAnchorControl is null) return;
        _flyoutAnchorControl.Click += FlyoutAnchorControlOnClick;

        var arrowBlock = e.NameScope.Find<Control>("PART_DropIcon");
        arrowBlock.PointerPressed += FlyoutAnchorControlOnPointerPressed;

        _flyout = FlyoutBase.GetAttachedFlyout(_flyoutAnchorControl);
        if (_flyout is null) return;
        _flyout.Opened += (sender, args) => IsFlyoutOpen = true;
        _flyout.Closed += (sender, args) =>
        {
            _flyoutClosingTime = DateTime.Now;
            IsFlyoutOpen = false;
        };
    }

    private void FlyoutAnchorControlOnClick(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if (_flyoutAnchorControl is null) return;
        if (_flyout is null || _flyout.IsOpen) return;
        if ((DateTime.Now - _flyoutClosingTime).TotalMilliseconds >= 500)
            FlyoutBase.ShowAttachedFlyout(_flyoutAnchorControl);
    }

    private void FlyoutAnchorControlOnPointerPressed(object? sender, Avalonia.Input.PointerPressedEventArgs e)
    {
        if (_flyoutAnchorControl is null) return;
        if (_flyout is null || _flyout.IsOpen) return;
        if ((DateTime.Now - _flyoutClosingTime).TotalMilliseconds >= 150)
            FlyoutBase.ShowAttachedFlyout(_flyoutAnchorControl);
    }

    #endregion

    #region Properties

    /// <summary>
    ///     Flyout title.
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    /// <summary>
    ///     Main content of the control.
    /// </summary>
    [Content]
    public object? Content
    {
        get => _content;
        set => SetAndRaise(ContentProperty, ref _content, value);
    }

    /// <summary>
    ///     Flyout content.
    /// </summary>
    public object? FlyoutContent
    {
        get => _flyoutContent;
        set => SetAndRaise(FlyoutContentProperty, ref _flyoutContent, value);
    }

    /// <summary>
    ///     Is the flyout open?.
    /// </summary>
    public bool IsFlyoutOpen
    {
        get => _isFlyoutOpen;
        set => SetAndRaise(IsFlyoutOpenProperty, ref _isFlyoutOpen, value);
    }

    #endregion

    #region Constructor
    #endregion

    #region Property Definitions

    /// <summary>
    ///     Flyout title.
    /// </summary>
    public static readonly DirectProperty<OcctFlyoutOption, string> TitleProperty =
        AvaloniaProperty.RegisterDirect<OcctFlyoutOption, string>(
            nameof(Title),
            o => o.Title,
            (o, v) => o.Title = v);

    /// <summary>
    ///     Main content of the control.
    /// </summary>
    public static readonly DirectProperty<OcctFlyoutOption, object?> ContentProperty =
        AvaloniaProperty.RegisterDirect<OcctFlyoutOption, object?>(
            nameof(Content),
            o => o.Content,
            (o, v) => o.Content = v);
    
    /// <summary>
    ///     Flyout content.
    /// </summary>
    public static readonly DirectProperty<OcctFlyoutOption, object?> FlyoutContentProperty =
        AvaloniaProperty.RegisterDirect<OcctFlyoutOption, object?>(
            nameof(FlyoutContent),
            o => o.FlyoutContent,
            (o, v) => o.FlyoutContent = v);

    /// <summary>
    ///     Is the flyout open?.
    /// </summary>
    public static readonly DirectProperty<OcctFlyoutOption, bool> IsFlyoutOpenProperty =
        AvaloniaProperty.RegisterDirect<OcctFlyoutOption, bool>(
            nameof(IsFlyoutOpen),
            o => o.IsFlyoutOpen,
            (o, v) => o.IsFlyoutOpen = v);

    #endregion
}
