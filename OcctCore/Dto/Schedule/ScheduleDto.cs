/*
 * Plain data for a schedule: its type and a list of periods, each giving a test type, a duration
 * or infinite flag, and settings.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using OcctCore.Models.Schedule;
using OcctCore.Models.Tests;

namespace OcctCore.Dto.Schedule;

/// <summary>
///     A schedule as read from a schedule file.
/// </summary>
public class ScheduleDto
{
    public OcctScheduleType ScheduleType { get; set; }
    public List<SchedulePeriodDto> Periods { get; set; } = new();
}

public class SchedulePeriodDto
{
    public TestType TestType { get; set; }
    public TimeSpan Duration { get; set; }
    public bool IsInfinite { get; set; }
    /// <summary>
    /// Test settings are kept as raw JSON and start empty rather than null.
    /// </summary>
    public JObject Settings { get; set; } = new();
}
