/*
 * Labels a networked player's object with its owner's nickname, or "Local Player" when the view
 * has no owner. It removes the label from the local client's own player.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerNameDisplay: MonoBehaviour
{
    public Text display;
    public NetworkPlayer player;
    void Start()
    {
        if (player.photonView.IsMine)
        {
            // Destroy is deferred, so the text assignment below still runs in this call.
            Destroy(gameObject);
        }
        display.text = player.photonView.Owner == null ? "Local Player" : player.photonView.Owner.NickName;
    }
}
