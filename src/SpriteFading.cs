/*
 * Fades the sprite's material alpha in steps of 0.1 every 0.02 s. Fading out ends by deactivating
 * the object; fading in first activates it and ends fully opaque.
 */
using UnityEngine;
using System.Collections;

public class SpriteFading : MonoBehaviour {

    public void BeginFade(bool fadeIn = false)
    {
        if(fadeIn)
        {
            // The object must be active before StartCoroutine can run a coroutine on it.
            gameObject.SetActive(true);
            StartCoroutine("FadeIn");
        } else
        {
            StartCoroutine("FadeOut");
        }
    }

    IEnumerator FadeOut()
    {
        float alpha = 1f;

        while (alpha >= 0f)
        {
            var color = renderer.material.color;
            color.a = alpha;
            renderer.material.color = color;

            yield return new WaitForSeconds(0.02f);
            alpha -= 0.1f;
        }

        gameObject.SetActive(false);
    }

    IEnumerator FadeIn()
    {
        float alpha = 0f;

        while (alpha < 1f)
        {
            var color = renderer.material.color;
            color.a = alpha;
            renderer.material.color = color;
            yield return new WaitForSeconds(0.02f);
            alpha += 0.1f;
        }

        // The loop exits before it can apply a value of 1, so alpha is set to exactly 1 here.
        var opaque = renderer.material.color;
        opaque.a = 1f;
        renderer.material.color = opaque;
    }
}
