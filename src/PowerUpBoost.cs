/*
 * Turns on infinite boost and no jump cooldown, plays a sound, and uses Invoke to schedule its own
 * deactivate after the configured duration, which restores normal boosting.
 */
using UnityEngine;

public class PowerUpBoost : PowerUp
{
    public NetworkBoost boost;
    public AudioSource noise = default;

    public override void activate()
    {
        // Reset Before Start
        boost.useInfiniteBoost(true);

        Invoke("deactivate", MultiplayerConfig.INFINITE_BOOST_DURATION);

        noise.Play();

        onActivateCallback();
    }

    public override void deactivate()
    {
        boost.useInfiniteBoost(false);

        onDeactivateCallback();
    }
}
