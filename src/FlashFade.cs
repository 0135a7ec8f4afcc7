/*
 * Runs the death effects. BeginFlash starts the camera-shake animator on the camera's parent, and
 * for a plain flash it also shows a full-screen GUI texture that Update fades out. Either kind of
 * flash then schedules Stop. Stop halts the shake, moves the camera parent back to the origin and,
 * only after the plain flash, sets STATE_GAMEOVER. The shake call comes when the player collides;
 * the flash call comes later, when the player falls past the ground.
 */
using UnityEngine;

public class FlashFade : MonoBehaviour {
    public GUITexture guitexture;
    public GameObject cam;
    private Animator shakeCamAnim;
    private bool isShakeCamera;
    private float fadeSpeed = 2f;
    private float waitToCall = 0.2f;

    void Update ()
    {
        if (isShakeCamera)
        {
            // Disabling the component stops Update from running again, so Stop is scheduled only
            // once per flash.
            enabled = false;
            Invoke("Stop", waitToCall);
            return;
        }

        guitexture.color = new Color(guitexture.color.r, guitexture.color.g, guitexture.color.b, guitexture.color.a - Time.deltaTime * fadeSpeed);

        if(guitexture.color.a <= 0)
        {
            enabled = false;
            guitexture.enabled = false;
            // Alpha is reset to 0.5 so the next flash starts half-opaque. At fadeSpeed 2 it fades
            // out in 0.25 s.
            guitexture.color = new Color(guitexture.color.r, guitexture.color.g, guitexture.color.b, 0.5f);
            Invoke("Stop", waitToCall);
        }
    }

    public void BeginFlash(bool isShakeCamera = false)
    {
        enabled = true;
        this.isShakeCamera = isShakeCamera;
        shakeCamAnim = cam.transform.parent.GetComponent<Animator>();

        if (!isShakeCamera)
        {
            guitexture.enabled = true;
        }
        shakeCamAnim.enabled = true;
    }

    public void Stop()
    {
        shakeCamAnim.enabled = false;
        cam.transform.parent.transform.position = Vector3.zero;

        if (!isShakeCamera)
        {
            GameManager.instance.SetGameState(GameState.STATE_GAMEOVER);
        }
    }
}
