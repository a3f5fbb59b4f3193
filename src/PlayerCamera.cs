using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    Transform player;
    void Start()
    {
        player = GameObject.Find("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The target is a quarter of the player position plus three forward units, e.g. (4,0,8)
        // plus (0,0,3) gives (1,0,2.75).
        transform.LookAt((player.position + (transform.forward * 3)) / 4);
    }
}
