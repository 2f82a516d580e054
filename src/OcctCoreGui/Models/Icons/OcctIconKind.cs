/*
 * Lists nineteen icon kinds with explicit values from 0 to 18, so each name keeps its integer even
 * if members are reordered or added.
 */
namespace OcctCoreGui.Models.Icons;

public enum OcctIconKind
{
    Cpu = 0,
    Gpu = 1,
    PowerSupply = 2,
    Motherboard = 3,
    Storage = 4,
    Memory = 5,
    Magnifier = 6,
    Other = 7,
    System = 8,
    StabilityCertificate = 9,
    Stability = 10,
    Info = 11,
    Monitoring = 12,
    Settings = 13,
    CustomCertificate = 14,
    Benchmark = 15,
    Combined = 16,
    SupportUs = 17,
    LttScrewdriver = 18
}
