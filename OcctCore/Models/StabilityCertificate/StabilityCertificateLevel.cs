/*
 * The levels a stability certificate can carry, in declaration order.
 */
namespace OcctCore.Models.StabilityCertificate;

public enum StabilityCertificateLevel
{
    Bronze,
    Silver,
    Gold,
    Platinum
}
