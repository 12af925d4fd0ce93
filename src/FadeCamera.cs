using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeCamera : MonoBehaviour
{
    public Image overlay;
    public float fadeTime = 2f;

    /// <summary>
    /// Starts the fade-in again: the full-screen overlay goes from black to clear over fadeTime.
    /// </summary>
    public void RedoFade()
    {
        StopAllCoroutines();
        StartCoroutine(FadeIn());
    }

    private IEnumerator FadeIn()
    {
        float currentTime = 0;

        while (currentTime < fadeTime)
        {
            overlay.color = new Color(0, 0, 0, Mathf.Lerp(1, 0, currentTime / fadeTime));
            currentTime += Time.deltaTime;
            yield return null;
        }

        overlay.color = Color.clear;
    }
}
