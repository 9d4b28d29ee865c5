/*
 * Names six bus variants, numbered from zero in declaration order.
 */
namespace BusNames
{
    public enum BusName
    {
        TRANSIT,
        SCHOOL,
        PARTY,
        CLUSTERTRUCK,
        DRAGON,
        LONDONBUS
    }
}
