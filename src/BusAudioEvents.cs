using System;

public class BusAudioEvents
{

        public Action<float> onStartHonk = (float rand) => {};
    
        public Action onEndHonk = () => {};
}
