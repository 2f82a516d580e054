/*
 * Exposes one styled Kind property, holding a Material icon kind that defaults to the enum's
 * default value, so that a control template can bind to it.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Material.Icons;

namespace OcctCoreGui.TemplatedControls.Icons
{
    public class MaterialIconEx : TemplatedControl
    {
        public static readonly AvaloniaProperty<MaterialIconKind> KindProperty =
            AvaloniaProperty.Register<MaterialIconEx, MaterialIconKind>(nameof(Kind), default(MaterialIconKind));

        public MaterialIconKind Kind
        {
            get => (MaterialIconKind) GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }
}
