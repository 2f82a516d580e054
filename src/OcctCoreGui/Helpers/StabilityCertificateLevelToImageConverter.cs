/*
 * Turns a certificate level into its badge image, loaded from a PNG bundled as an application
 * asset. A value that is not a level yields null, an unlisted level throws, and ConvertBack always
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using OcctCore.Models.StabilityCertificate;

namespace OcctCoreGui.Helpers;
public class StabilityCertificateLevelToImageConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object param, CultureInfo culture)
    {
        if (value is not StabilityCertificateLevel level) return null;

        using var stream = AssetLoader.Open(new Uri(level switch
        {
            StabilityCertificateLevel.Bronze => "avares://OCCTCoreGui/Assets/stability.certificate.bronze.png",
            StabilityCertificateLevel.Silver => "avares://OCCTCoreGui/Assets/stability.certificate.silver.png",
            StabilityCertificateLevel.Gold => "avares://OCCTCoreGui/Assets/stability.certificate.gold.png",
            StabilityCertificateLevel.Platinum => "avares://OCCTCoreGui/Assets/stability.certificate.platinum.png",
            _ => throw new ArgumentOutOfRangeException()
        }));
        // The bitmap is built while the asset stream is still open; the using declaration disposes
        // the stream when Convert returns.
        return new Bitmap(stream);
    }

    public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
