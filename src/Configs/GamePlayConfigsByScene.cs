using System.Collections.Generic;

namespace Configs
{
    public static class GamePlayConfigsByScene
    {
        // seconds before the next drop-off appears once one is used, as DropOffManager's default
        private const int DefaultDropOffDelay = 0;

        // scenes that wait longer (or shorter) than the default; scenes not listed use the default
        private static readonly Dictionary<MapNames.Map, int> DropOffDelayByScene = new Dictionary<MapNames.Map, int>();

        public static int DropOffDelay(MapNames.Map map)
        {
            int delay;
            return DropOffDelayByScene.TryGetValue(map, out delay) ? delay : DefaultDropOffDelay;
        }
    }
}
