using System.Globalization;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Headless.XUnit;
using Avalonia.Media.Imaging;
using Material.Icons;
using OcctCore.Models.Monitoring;
using OcctCore.Models.StabilityCertificate;
using OcctCore.Models.SysInfo;
using OcctCore.Models.Tests;
using OcctCoreGui.Helpers;
using OcctCoreGui.Models.Icons;
using Xunit;

namespace OcctCoreGui.Tests;

public class ConverterTests
{
    private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

    [Fact]
    public void HexToDecimal_ParsesHexAndFormatsBack()
    {
        var converter = new HexToDecimalConverter();
        object Convert(object value) => converter.Convert(value, typeof(decimal), null, Culture);
        object Back(object value) => converter.ConvertBack(value, typeof(string), null, Culture);

        Assert.Equal(31m, Convert("0x1F"));
        Assert.Equal(255m, Convert(" ff "));
        Assert.Equal(12.5m, Convert(12.5m));
        Assert.Equal(BindingOperations.DoNothing, Convert("zz"));
        Assert.Equal(BindingOperations.DoNothing, Convert(" "));
        Assert.Equal("FF", Back(255));
        Assert.Equal("1F", Back(31m));
        Assert.Equal("abc", Back("abc"));
    }

    [Fact]
    public void TextCase_AppliesItsFormatsToStrings()
    {
        object Convert(object value, string format, Type targetType = null) =>
            TextCaseConverter.Instance.Convert(value, targetType ?? typeof(string), format, Culture);

        Assert.Equal("HELLO WORLD", Convert("hello World", "upper"));
        Assert.Equal("HELLO WORLD", Convert("hello World", "SQL"));
        Assert.Equal("hello world", Convert("hello World", "lower"));
        Assert.Equal("Hello World", Convert("hello wORLD", "title"));
        Assert.IsType<BindingNotification>(Convert("hello", "other"));
        Assert.IsType<BindingNotification>(Convert(1, "upper"));
        Assert.IsType<BindingNotification>(Convert("hello", "upper", typeof(int)));
    }

    [Fact]
    public void SelectionConverters_MapBackAndShiftIndexes()
    {
        foreach (IValueConverter converter in new IValueConverter[] { new EnumToBooleanConverter(), new IntToBooleanConverter() })
        {
            Assert.Equal(true, converter.Convert(2, typeof(bool), 2, Culture));
            Assert.Equal(false, converter.Convert(1, typeof(bool), 2, Culture));
            Assert.Equal(2, converter.ConvertBack(true, typeof(int), 2, Culture));
            Assert.Equal(BindingOperations.DoNothing, converter.ConvertBack(false, typeof(int), 2, Culture));
        }

        Assert.Equal((4, 6), (new MinusOneConverter().Convert(5, typeof(int), null, Culture), new MinusOneConverter().ConvertBack(5, typeof(int), null, Culture)));
        Assert.Equal((6, 4), (new PlusOneConverter().Convert(5, typeof(int), null, Culture), new PlusOneConverter().ConvertBack(5, typeof(int), null, Culture)));
        Assert.Equal(BindingOperations.DoNothing, new PlusOneConverter().Convert("5", typeof(int), null, Culture));
    }

    [Fact]
    public void KindConverters_MapEachValue()
    {
        var template = new FuncDataTemplate<object>((_, _) => new TextBlock());
        var templates = new TemplateDictionaryConverter { ["1"] = template, ["list"] = template };
        Assert.Same(template, templates.Convert(1, typeof(IDataTemplate), null, Culture));
        Assert.Same(template, templates.Convert("list", typeof(IDataTemplate), null, Culture));
        Assert.Null(templates.Convert(1.0, typeof(IDataTemplate), null, Culture));

        var devices = new DeviceTypeToOcctIconConverter();
        Assert.Equal(
            [OcctIconKind.Cpu, OcctIconKind.Gpu, OcctIconKind.Motherboard, OcctIconKind.Storage, OcctIconKind.Memory,
             OcctIconKind.Other, OcctIconKind.Other, OcctIconKind.Other, OcctIconKind.Other, OcctIconKind.Other],
            Enum.GetValues<DeviceType>().Cast<object>().Append(null).Select(d => devices.Convert(d, typeof(OcctIconKind), null, Culture)));

        var sensors = new SensorClassToMaterialIconKindConverter();
        Assert.Equal(
            [MaterialIconKind.Clock, MaterialIconKind.QuestionMark, MaterialIconKind.Fan, MaterialIconKind.QuestionMark,
             MaterialIconKind.QuestionMark, MaterialIconKind.Power, MaterialIconKind.Thermometer, MaterialIconKind.Flash,
             MaterialIconKind.Brain, MaterialIconKind.Database, MaterialIconKind.SwapVertical, MaterialIconKind.QuestionMark],
            Enum.GetValues<SensorClass>().Cast<object>().Append("Fan").Select(s => sensors.Convert(s, typeof(MaterialIconKind), null, Culture)));

        Assert.All([TestType.CPU_SSE, TestType.CPU_AVX, TestType.CPU_AVX2], t => Assert.Equal(OcctIconKind.Cpu, t.GetOcctIconKind()));
        Assert.Equal(0, new BooleanVisibilityToOpacityConverter().Convert(null, typeof(double), null, Culture));
    }

    [AvaloniaFact]
    public void StabilityCertificateLevel_LoadsItsImage()
    {
        var converter = new StabilityCertificateLevelToImageConverter();
        foreach (var level in Enum.GetValues<StabilityCertificateLevel>())
            Assert.IsType<Bitmap>(converter.Convert(level, typeof(Bitmap), null, Culture));
        Assert.Null(converter.Convert("Gold", typeof(Bitmap), null, Culture));
    }
}
