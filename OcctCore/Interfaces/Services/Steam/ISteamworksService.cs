/*
 * Exposes two flags: whether Steam is running and the Steam Deck flag.
 */
namespace OcctCore.Interfaces.Services.Steam;

public interface ISteamworksService
{
    bool IsSteamRunning { get; }
    bool IsSteamDeck { get; }
}
