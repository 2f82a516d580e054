/*
 * Chooses the OCCT icon for a hardware device type for one-way display bindings: CPU, GPU,
 * motherboard, storage and memory get their own icons, and every other type falls back to the
 * generic icon.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using OcctCore.Models.SysInfo;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Maps a <see cref="DeviceType"/>
    /// to a <see cref="OcctIconKind"/> so it can be displayed.
    /// </summary>
    public class DeviceTypeToOcctIconConverter : IValueConverter
    {
	    /// <inheritdoc />
	    public object Convert(object? value, Type targetType, object? param, CultureInfo culture)
	    {
		    // A null value, such as a binding that has not resolved yet, gets the generic icon
		    // instead of reaching the cast below.
		    if (value == null)
		    {
			    // The generic icon doubles as the fallback for every device type without a
			    // dedicated glyph.
			    return OcctIconKind.Other;
		    }
		    
		    // The value is unboxed as DeviceType, so the binding must supply that enum; combined
		    // CPU-GPU parts, accelerators and unlisted values all share the generic icon.
		    return (DeviceType) value switch
		    {
			    DeviceType.Cpu => OcctIconKind.Cpu,
				DeviceType.Gpu => OcctIconKind.Gpu,
				DeviceType.Motherboard => OcctIconKind.Motherboard,
				DeviceType.Storage => OcctIconKind.Storage,
				DeviceType.Memory => OcctIconKind.Memory,
				DeviceType.Cpu_Gpu => OcctIconKind.Other,
				DeviceType.Accelerator => OcctIconKind.Other,
				_ => OcctIconKind.Other,
		    };
	    }
		
	    /// <inheritdoc />
	    public object ConvertBack(object? value, Type targetType, object? param, CultureInfo culture)
	    {
		    // Icons cannot be mapped back to a device type, so bindings must be one-way.
		    throw new NotSupportedException();
	    }
	}
}
