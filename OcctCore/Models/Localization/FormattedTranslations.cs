namespace OcctCore.Models.Localization;

/// <summary>
///     Translations whose value is a format string ({0} is the count).
/// </summary>
public class FormattedTranslations
{
    public Translation ExecutionErrorsDetected { get; set; }
    public Translation WheaErrorsDetected { get; set; }
}
