/*
 * Bobs the logo between y 2 and y 3 at one unit per second.
 */
using UnityEngine;

public class LogoController : MonoBehaviour {
    
    void Update()
    {
        transform.position = new Vector3(transform.position.x, 2f + Mathf.PingPong(Time.time, 1), transform.position.z);
    }
}
