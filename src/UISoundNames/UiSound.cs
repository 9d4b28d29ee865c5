/*
 * Names four interface sound cues, numbered zero to three in declaration order.
 */
namespace UISoundNames
{
    public enum UiSound
    {
        MAP_SELECT,
        HOVER_1,
        DROPDOWN_1,
        SELECT_2
    }
}
