// The start's and the tests' handles on the Steam client stand-in: the signed-in persona's name,
// the achievements set so far, and the overlay opening or closing.
using System.Collections.Generic;
using Steamworks;

namespace StandIn {
    public static class Steam {
        /// <summary>The name SteamFriends.GetPersonaName() gives; the start fills it from its setting. Kept across Engine.Reset.</summary>
        public static string PersonaName { get; set; } = "Player";

        /// <summary>The user's achievements: those kept in the save folder and those set since the start.</summary>
        public static IReadOnlySet<string> Achievements => SteamState.achievements;

        /// <summary>Opens or closes the Steam overlay: GameOverlayActivated_t reaches the callbacks next frame.</summary>
        public static void SetOverlayActive(bool active) => SteamState.raise(new GameOverlayActivated_t { m_bActive = (byte)(active ? 1 : 0) });
    }
}
