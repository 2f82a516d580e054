// Stand-in for the Steam client (Steamworks), which is not present: Steam is never running and this is
// never a Steam Deck.
using OcctCore.Interfaces.Services.Steam;

namespace OcctCore.Services.Steam;

public class SteamworksService : ISteamworksService
{
    public bool IsSteamRunning => false;

    public bool IsSteamDeck => false;
}
