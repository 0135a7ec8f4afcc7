/*
 * Plays one-shot sound effects by index into sfxClips, with FLAP through HIT_GROUND naming the
 * indices. A static switch mutes all of them.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static bool isSoundOn = true;
    public AudioClip[] sfxClips;

    public static int FLAP = 0;
    public static int POINT = 1;
    public static int HIT = 2;
    public static int FALL = 3;
    public static int HIT_GROUND = 4;

    private static SoundManager _instance;
    
    public static SoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

                if (_instance == null)
                {
                    var gObject = new GameObject("_audiomanager");
                    DontDestroyOnLoad(gObject);
                    _instance = gObject.AddComponent<SoundManager>();
                }
            }

            return _instance;
        }
    }

    public void playSound(int index)
    {
        if (isSoundOn)
        {
            // PlayClipAtPoint creates a temporary audio source at the world origin for each call,
            // so overlapping effects do not cut each other off.
            AudioSource.PlayClipAtPoint(sfxClips[index], Vector3.zero);
        }
    }
}
