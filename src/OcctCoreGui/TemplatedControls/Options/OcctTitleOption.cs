/*
 * Declares a templated option row with a title, a tooltip and body content. Its only logic keeps
 * IsTitleContentVisible in step with Content. Setting Content goes through SetAndRaise, which
 * raises a change only if the value differs. That change reaches the OnPropertyChanged override,
 * which sets the flag to whether the new content is non-null. Title layout values (alignment,
 * margin, background) are styled properties so that styles can supply them, while the rest are
 * direct properties held in private fields.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Metadata;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctTitleOption : TemplatedControl
{
    public static readonly DirectProperty<OcctTitleOption, int?> TitleWidthProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, int?>(
        nameof(TitleWidth),
        o => o.TitleWidth,
        (o, v) => o.TitleWidth = v);

    public static readonly DirectProperty<OcctTitleOption, string?> TitleProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, string?>(
        nameof(Title),
        o => o.Title,
        (o, v) => o.Title = v);

    /// <summary>
    /// Cpu is the registered unset value, used when the property is cleared. The field starts at
    /// default(OcctIconKind), so the getter returns that until a value is assigned.
    /// </summary>
    public static readonly DirectProperty<OcctTitleOption, OcctIconKind> IconKindProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, OcctIconKind>(
        nameof(IconKind),
        o => o.IconKind,
        (o, v) => o.IconKind = v,
        OcctIconKind.Cpu);
    
    public static readonly DirectProperty<OcctTitleOption, object?> ToolTipContentProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, object?>(
        nameof(ToolTipContent),
        o => o.ToolTipContent,
        (o, v) => o.ToolTipContent = v);

    public static readonly DirectProperty<OcctTitleOption, object?> ContentProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, object?>(
        nameof(Content),
        o => o.Content,
        (o, v) => o.Content = v);

    public static readonly StyledProperty<VerticalAlignment> TitleVerticalAlignmentProperty = AvaloniaProperty.Register<OcctTitleOption, VerticalAlignment>(
        nameof(TitleVerticalAlignment),
        defaultValue: VerticalAlignment.Center);

    public static readonly StyledProperty<Thickness> TitleMarginProperty = AvaloniaProperty.Register<OcctTitleOption, Thickness>(
        nameof(TitleMargin),
        defaultValue: new Thickness(0));

    /// <summary>
    /// No default is given, so the title background is null unless it is set or styled.
    /// </summary>
    public static readonly StyledProperty<IBrush?> TitleBackgroundProperty = AvaloniaProperty.Register<OcctTitleOption, IBrush?>(
        nameof(TitleBackground));

    /// <summary>
    /// Registered with false, which matches the field's initial value and the initially null
    /// Content.
    /// </summary>
    public static readonly DirectProperty<OcctTitleOption, bool> IsTitleContentVisibleProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, bool>(
        nameof(IsTitleContentVisible),
        o => o.IsTitleContentVisible,
        (o, v) => o.IsTitleContentVisible = v,
        false);
    
    public static readonly DirectProperty<OcctTitleOption, bool> ShowIconProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, bool>(
        nameof(ShowIcon),
        o => o.ShowIcon,
        (o, v) => o.ShowIcon = v);
    
    /// <summary>
    /// Registered the same way as IconKind, with Cpu as the unset value. It is stored in a separate
    /// field, so the two properties can hold different kinds.
    /// </summary>
    public static readonly DirectProperty<OcctTitleOption, OcctIconKind> OcctIconKindProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, OcctIconKind>(
        nameof(OcctIconKind),
        o => o.OcctIconKind,
        (o, v) => o.OcctIconKind = v,
        OcctIconKind.Cpu);

    public static readonly DirectProperty<OcctTitleOption, bool> IsSubtitleProperty = AvaloniaProperty.RegisterDirect<OcctTitleOption, bool>(
        nameof(IsSubtitle),
        o => o.IsSubtitle,
        (o, v) => o.IsSubtitle = v);

    /// <summary>
    /// Runs for every property change on the control. Calling base first lets Avalonia's own
    /// handling run before the flag is derived.
    /// </summary>
    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // Only Content changes affect the flag. For example, assigning a TextBlock to Content
        // raises a change with a non-null NewValue, so IsTitleContentVisible becomes true.
        // Assigning null afterwards sets it back to false. Assigning the same object twice raises
        // nothing, so the flag is left alone.
        if (e.Property == ContentProperty)
        {
            IsTitleContentVisible = e.NewValue != null;
        }
    }

    private int? _titleWidth;

    public int? TitleWidth
    {
        get => _titleWidth;
        set => SetAndRaise(TitleWidthProperty, ref _titleWidth, value);
    }

    private string? _title;

    public string? Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    private OcctIconKind _iconKind;

    public OcctIconKind IconKind
    {
        get => _iconKind;
        set => SetAndRaise(IconKindProperty, ref _iconKind, value);
    }

    private object? _toolTipContent;

    public object? ToolTipContent
    {
        get => _toolTipContent;
        set => SetAndRaise(ToolTipContentProperty, ref _toolTipContent, value);
    }

    private object? _content;

    /// <summary>
    /// Child elements written in XAML are assigned to Content, which in turn drives
    /// IsTitleContentVisible.
    /// </summary>
    [Content]
    public object? Content
    {
        get => _content;
        set => SetAndRaise(ContentProperty, ref _content, value);
    }

    public VerticalAlignment TitleVerticalAlignment
    {
        get => GetValue(TitleVerticalAlignmentProperty);
        set => SetValue(TitleVerticalAlignmentProperty, value);
    }

    public Thickness TitleMargin
    {
        get => GetValue(TitleMarginProperty);
        set => SetValue(TitleMarginProperty, value);
    }

    public IBrush? TitleBackground
    {
        get => GetValue(TitleBackgroundProperty);
        set => SetValue(TitleBackgroundProperty, value);
    }

    /// <summary>
    /// The public setter lets callers change the flag directly, but the next Content change
    /// replaces that value.
    /// </summary>
    private bool _isTitleContentVisible;

    public bool IsTitleContentVisible
    {
        get => _isTitleContentVisible;
        set => SetAndRaise(IsTitleContentVisibleProperty, ref _isTitleContentVisible, value);
    }

    private bool _showIcon;

    public bool ShowIcon
    {
        get => _showIcon;
        set => SetAndRaise(ShowIconProperty, ref _showIcon, value);
    }

    private OcctIconKind _occtIconKind;

    public OcctIconKind OcctIconKind
    {
        get => _occtIconKind;
        set => SetAndRaise(OcctIconKindProperty, ref _occtIconKind, value);
    }

    private bool _isSubtitle;

    public bool IsSubtitle
    {
        get => _isSubtitle;
        set => SetAndRaise(IsSubtitleProperty, ref _isSubtitle, value);
    }
}
