using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public GameObject player;

    private void Update()
    {
        //Si detecta al jugador, comienza la "follow cam"
        if (player != null)
        {
            // Only x follows the player, so y and z keep their scene values and the camera stays
            // at a fixed height.
            Vector3 pos = transform.position;
            pos.x = player.transform.position.x;
            transform.position = pos;
        }
    }
}
