/*
 * Runs full-screen GUI-texture fades between scenes. BeginFade with a negative index fades in from
 * opaque; any other index fades out and loads that build level partway through. The static
 * isFading flag stays raised while a fade runs, and the managers' OnGUI methods skip drawing while
 * it is set.
 */
using UnityEngine;
using System.Collections;

public class SceneFading : MonoBehaviour {
    public GUITexture guitexture;

    public static bool isFading = false;

    private int level;

    IEnumerator FadeOut()
    {
        float alpha = 0f;

        while(alpha < 0.9f)
        {
            var color = guitexture.color;
            color.a = alpha;
            guitexture.color = color;

            // The level load is issued from inside the loop, at the step whose alpha equals 0.5,
            // while the fade is still running.
            if (alpha == 0.5f)
            {
                Application.LoadLevel(level);
            }

            yield return new WaitForSeconds(0.01f);
            alpha += 0.1f;
        }

        gameObject.SetActive(false);
        isFading = false;
    }

    IEnumerator FadeIn()
    {
        float alpha = 1f;

        while (alpha > 0f)
        {
            var color = guitexture.color;
            color.a = alpha;
            guitexture.color = color;
            yield return new WaitForSeconds(0.01f);
            alpha -= 0.1f;
        } 

        gameObject.SetActive(false); 
        isFading = false;
    }

    public void BeginFade(int level)
    {
        isFading = true;
        gameObject.SetActive(true);

        this.level = level;

        guitexture.enabled = true;

        if (level < 0)
        {
           
            StartCoroutine("FadeIn");
        }
        else
        {
            StartCoroutine("FadeOut");
        }
    }
}
