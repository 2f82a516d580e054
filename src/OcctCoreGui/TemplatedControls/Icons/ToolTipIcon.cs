/*
 * Shows a Material icon together with a tooltip whose open state follows the pointer. The control
 * stays hidden until Content is given a non-null value, so an icon with nothing to explain never
 * appears. Hover changes TooltipOpen, a direct property that raises change notifications for the
 * template to bind to.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Metadata;
using Material.Icons;

namespace OcctCoreGui.TemplatedControls.Icons
{
    public class ToolTipIcon : TemplatedControl
    {
        public static readonly DirectProperty<ToolTipIcon, MaterialIconKind> KindProperty =
            AvaloniaProperty.RegisterDirect<ToolTipIcon, MaterialIconKind>(nameof(Kind),
                o => o.Kind, (o, v) => o.Kind = v);

        public static readonly DirectProperty<ToolTipIcon, object> ContentProperty =
            AvaloniaProperty.RegisterDirect<ToolTipIcon, object>(
                nameof(Content),
                o => o.Content,
                (o, v) => o.Content = v);

        public static readonly DirectProperty<ToolTipIcon, bool> TooltipOpenProperty =
            AvaloniaProperty.RegisterDirect<ToolTipIcon, bool>(
                nameof(TooltipOpen),
                o => o.TooltipOpen,
                (o, v) => o.TooltipOpen = v);

        private MaterialIconKind _kind;
        private object _content;
        private bool _tooltipOpen;

        public MaterialIconKind Kind
        {
            get => _kind;
            set => SetAndRaise(KindProperty, ref _kind, value);
        }

        [Content]
        public object Content
        {
            get => _content;
            set => SetAndRaise(ContentProperty, ref _content, value);
        }

        public bool TooltipOpen
        {
            get => _tooltipOpen;
            set => SetAndRaise(TooltipOpenProperty, ref _tooltipOpen, value);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == ContentProperty)
            {
                // Hiding works through opacity only, so the icon keeps its layout space when its
                // content is null or is later cleared.
                Opacity = e.NewValue == null ? 0 : 1;
            }
        }

        protected override void OnPointerEntered(PointerEventArgs e)
        {
            // Entering the control opens the tooltip, and leaving it closes the tooltip again.
            TooltipOpen = true;
            base.OnPointerEntered(e);
        }

        protected override void OnPointerExited(PointerEventArgs e)
        {
            TooltipOpen = false;
            base.OnPointerExited(e);
        }

        public ToolTipIcon()
        {
            // The icon starts transparent because the handler above runs only when Content
            // changes; if Content is never set, the icon stays hidden.
            Opacity = 0;
        }
    }
}
