using Avalonia.Controls;

namespace OcctCoreGui.UserControls.Monitor;

public class SensorToolTip : UserControl
{
    public SensorToolTip()
    {
        this.InitializeComponent();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator","11.3.14.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
