using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;
using Path = Avalonia.Controls.Shapes.Path;
using Material.Icons;
using Material.Icons.Avalonia;
using OcctCore.Models.Localization;
using OcctCoreGui.Controls;
using OcctCoreGui.Models.Icons;
using OcctCoreGui.TemplatedControls.Icons;
using OcctCoreGui.TemplatedControls.Options;
using OcctCoreGui.TemplatedControls.Tabs;
using OcctCoreGui.TemplatedControls.Titles;
using OcctCoreGui.TemplatedControls.ToolTip;
using Xunit;

namespace OcctCoreGui.Tests;

public class ControlThemeTests
{
    /// <summary>
    ///     Shows the controls in a window, renders a frame and saves it to /tmp/controls-{name}.png.
    /// </summary>
    private static Window Show(string name, params Control[] controls)
    {
        var panel = new StackPanel { Spacing = 8, Margin = new Thickness(8) };
        panel.Children.AddRange(controls);
        var window = new Window { Width = 500, Height = 600, Content = panel };
        window.Show();
        window.CaptureRenderedFrame()!.Save($"/tmp/controls-{name}.png");
        return window;
    }

    private static IEnumerable<T> Visible<T>(Visual visual) where T : Visual =>
        visual.GetVisualDescendants().OfType<T>().Where(v => v.IsEffectivelyVisible);

    private static TextBlock Text(Visual visual, string text) =>
        Visible<TextBlock>(visual).Single(t => t.Text == text);

    [AvaloniaFact]
    public void Options_ShowTheirTitlesIconsToolTipsAndContent()
    {
        var option = new OcctOption { Title = "Frequency", IconKind = MaterialIconKind.Speedometer, ToolTipContent = "Help", Content = "4200", TitleWidth = 150 };
        var vertical = new OcctVerticalOption { Title = "Duration", HasSquare = true, SquareBrush = new SolidColorBrush(Colors.Red), IsMandatory = true, Content = "1 hour" };
        var titleOption = new OcctTitleOption { Title = "Mode", ShowIcon = true, OcctIconKind = OcctIconKind.Gpu, IsSubtitle = true, Content = "Auto" };
        var section = new OcctSection { Title = "Processor", TitleContent = "extra", Content = "body" };
        var subSection = new OcctSection { Title = "Cores", IsSubSection = true, ShowIcon = true, OcctIconKind = OcctIconKind.Memory };
        var status = new OcctStatusLabel { Title = "Status", Value = "Running" };
        var iconOnly = new OcctIconOnlyStatusLabel { Title = "All good", IconKind = MaterialIconKind.Check, IconBrush = Brushes.Green };
        var ratio = new CoreRatioLimit { CoreCount = "1-2", Ratio = 53 };
        var window = Show("options", option, vertical, titleOption, section, subSection, new OcctTitle { Title = "Settings" }, status, iconOnly, ratio);

        Assert.Equal(150, Text(option, "Frequency").GetVisualParent<StackPanel>()!.Bounds.Width);
        Assert.Equal(MaterialIconKind.Speedometer, Visible<MaterialIcon>(option).First().Kind);
        var toolTipIcon = option.GetVisualDescendants().OfType<ToolTipIcon>().Single();
        Assert.Equal(("Help", MaterialIconKind.InformationOutline, 1d), (toolTipIcon.Content, toolTipIcon.Kind, toolTipIcon.Opacity));
        Text(option, "4200");

        Assert.Equal(Colors.Red, ((ISolidColorBrush)Visible<Rectangle>(vertical).Single().Fill!).Color);
        Text(vertical, "*");
        Text(vertical, "1 hour");

        Assert.Equal(OcctIconKind.Gpu, Visible<OcctIcon>(titleOption).Single().Kind);
        Assert.Equal(["Caption"], Text(titleOption, "Mode").Classes);
        Text(titleOption, "Auto");

        Assert.Empty(Visible<OcctIcon>(section));
        Assert.Equal(["Headline3"], Text(section, "Processor").Classes);
        Text(section, "extra");
        Text(section, "body");
        Assert.Equal(OcctIconKind.Memory, Visible<OcctIcon>(subSection).Single().Kind);
        Assert.Equal(["Headline5"], Text(subSection, "Cores").Classes);

        Assert.Equal(["Headline2"], Text(window, "Settings").Classes);
        Assert.Empty(Visible<MaterialIcon>(status));
        Text(status, "Running");
        var icon = Visible<MaterialIcon>(iconOnly).Single();
        Assert.Equal((MaterialIconKind.Check, Brushes.Green, "All good"), (icon.Kind, icon.Foreground, ToolTip.GetTip(icon)));
        Text(ratio, "1-2");
        Text(ratio, "53");
        window.Close();
    }

    [AvaloniaFact]
    public void FlyoutOption_OpensItsFlyoutOnClick()
    {
        var option = new OcctFlyoutOption { Title = "Preset", Content = "Custom", FlyoutContent = "Preset list" };
        var window = Show("flyout", option);
        Text(option, "Preset");
        Text(option, "Custom");
        Assert.Single(Visible<MaterialIcon>(option), i => i.Name == "PART_DropIcon");

        var anchor = option.GetVisualDescendants().OfType<Button>().Single(b => b.Name == "PART_FlyoutAnchor");
        anchor.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

        window.CaptureRenderedFrame()!.Save("/tmp/controls-flyout.png");
        Assert.True(option.IsFlyoutOpen);
        var presenter = (ContentPresenter)((Flyout)FlyoutBase.GetAttachedFlyout(anchor)!).Content!;
        Assert.NotNull(presenter.GetVisualRoot());
        Text(presenter, "Preset list");
        window.Close();
    }

    [AvaloniaFact]
    public void Titles_ShowTheirIconsAndTexts()
    {
        var iconTitle = new IconTitle { Title = "Monitoring", IconKind = MaterialIconKind.Monitor };
        var device = new DeviceIconTitle { Title = "Graphics", IconKind = OcctIconKind.Gpu, Margin = new Thickness(4) };
        var dual = new DualDeviceIconTitle { Title = "Both", IconKind = OcctIconKind.Cpu, Icon2Kind = OcctIconKind.Gpu };
        var box = new TitleBox { Title = "Score", Value = "1234" };
        var warning = new WarningMessage { Content = "Careful" };
        var window = Show("titles", iconTitle, device, dual, box, warning);

        Assert.Equal(MaterialIconKind.Monitor, Visible<MaterialIcon>(iconTitle).Single().Kind);
        Text(iconTitle, "Monitoring");
        Assert.Equal(OcctIconKind.Gpu, Visible<OcctIcon>(device).Single().Kind);
        Assert.Equal(new Thickness(4), Text(device, "Graphics").GetVisualParent<StackPanel>()!.Margin);
        Assert.Equal([OcctIconKind.Cpu, OcctIconKind.Gpu], Visible<OcctIcon>(dual).Select(i => i.Kind));
        Assert.Equal(new Thickness(10), Text(dual, "Both").GetVisualParent<StackPanel>()!.Margin);
        Text(box, "Score");
        Text(box, "1234");
        Assert.Equal(MaterialIconKind.Alert, Visible<MaterialIcon>(warning).Single().Kind);
        Text(warning, "Careful");
        window.Close();
    }

    [AvaloniaFact]
    public void TabHeaders_ShowTheirIconsAndTitles()
    {
        var withoutIcon = new OcctTabHeader { Title = "Monitoring" };
        var withIcon = new OcctTabHeader { Title = "Stability", IconKind = OcctIconKind.Stability };
        var device = new OcctTabHeaderDevice { Title = "CPU #1", IconKind = OcctIconKind.Cpu };
        var window = Show("tabs", withoutIcon, withIcon, device);

        Text(withoutIcon, "Monitoring");
        Assert.Empty(Visible<OcctIcon>(withoutIcon));
        Text(withIcon, "Stability");
        Assert.Equal(OcctIconKind.Stability, Visible<OcctIcon>(withIcon).Single().Kind);
        Text(device, "CPU #1");
        Assert.Equal(OcctIconKind.Cpu, Visible<OcctIcon>(device).Single().Kind);
        window.Close();
    }

    [AvaloniaFact]
    public void ShapesAndIcons_DrawTheirGeometryAndContent()
    {
        var logo = new OcctLogoShapeWithContent { Width = 60, Height = 60, FillBrush = Brushes.Red, Content = "A" };
        var notch = new TitleNotchShape { Width = 120, Height = 40, FillBrush = Brushes.Blue };
        var notched = new HalfRightNotchedShape { Width = 120, Height = 30, FillBrush = Brushes.Green, Content = "Go" };
        var icon = new OcctIcon { Width = 32, Height = 32, Kind = OcctIconKind.Gpu, Foreground = Brushes.White };
        var materialIcon = new MaterialIconEx { Kind = MaterialIconKind.Fan };
        var window = Show("shapes", logo, notch, notched, icon, materialIcon);

        var logoPath = Visible<Path>(logo).Single();
        Assert.Equal((logo.Geometry, Brushes.Red), (logoPath.Data, logoPath.Fill));
        Assert.Equal(new Rect(1, 1, 58, 58), logo.Geometry.Bounds);
        Text(logo, "A");
        var notchPath = Visible<Path>(notch).Single();
        Assert.Same(notch.PathFigures, ((PathGeometry)notchPath.Data!).Figures);
        Assert.Equal((new Rect(0, 0, 120, 40), Brushes.Blue), (notchPath.Data!.Bounds, notchPath.Fill));
        Assert.Equal(notched.Geometry, Visible<Path>(notched).Single().Data);
        Text(notched, "Go");
        Assert.Equal(icon.Data, Visible<Path>(icon).Single().Data);
        Assert.Equal(MaterialIconKind.Fan, Visible<MaterialIcon>(materialIcon).Single().Kind);
        window.Close();
    }

    [AvaloniaFact]
    public void WrapPanel_GivesAnOverwideChildItsOwnLine_AndAlignsTheNextLine()
    {
        Border Child(double width, double height) => new() { Width = width, Height = height };
        var panel = new AlignableWrapPanel { HorizontalContentAlignment = HorizontalAlignment.Center, Children = { Child(150, 10), Child(30, 20), Child(30, 20) } };
        panel.Measure(Size.Infinity);
        panel.Arrange(new Rect(0, 0, 100, 100));

        Assert.Equal([new Rect(-25, 0, 150, 10), new Rect(20, 10, 30, 20), new Rect(50, 10, 30, 20)], panel.Children.Select(c => c.Bounds));
    }

    [AvaloniaFact]
    public void ToolTip_ShowsTheTranslationOfItsKeyElseItsDefaultValue()
    {
        var english = new Translator().English;
        var translated = new OcctToolTip { Language = english, Text = "SplashScreen|||Loading", DefaultValue = "Default" };
        var noLanguage = new OcctToolTip { Text = "SplashScreen|||Loading", DefaultValue = "Loading" };
        var unknownKey = new OcctToolTip { Language = english, Text = "Nowhere|||Missing", DefaultValue = "Fallback" };
        var window = Show("tooltip", translated, noLanguage, unknownKey);

        Text(translated, "Loading...");
        Text(noLanguage, "Loading");
        Text(unknownKey, "Fallback");
        window.Close();
    }
}
