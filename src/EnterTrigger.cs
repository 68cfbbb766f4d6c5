/*
 * Puts its object on TriggerLayer at Start. When a Player-tagged collider enters, it sets the
 * player's current room to the parent Room, and on exit it sets it to null.
 */
using UnityEngine;
using FrameWork;

public class EnterTrigger : MonoBehaviour
{
    private bool isIn;

    private void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("TriggerLayer");
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            isIn = true;
            Player.player.role.room = GetComponentInParent<Room>();
        }

    }



    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            isIn = false;
            Player.player.role.room = null;
        }

    }


}
