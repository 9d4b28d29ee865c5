/*
 * Lists seventeen achievement identifiers: three firsts, eleven unlocks named after maps and
 * buses, and three GET_ thresholds.
 */
namespace SteamAchievements
{
    public enum Achievements
    {
        FIRST_LAUNCH,
        FIRST_GAME,
        FIRST_SUBMIT,
        UNLOCK_SUBURB,
        UNLOCK_MIAMI,
        UNLOCK_MUSEUM,
        UNLOCK_RING,
        UNLOCK_CORIOLIS,
        UNLOCK_ENDLESS,
        UNLOCK_PARIS_NIGHT,
        UNLOCK_SCHOOL,
        UNLOCK_PARTY,
        UNLOCK_CLUSTER,
        UNLOCK_DRAGON,
        GET_150,
        GET_300,
        GET_420
    }
}
