/*
 * Fades a plane's material in or out on a repeating timer instead of per frame. Reset installs a
 * material at zero opacity and starts UpdateSelf every updateRate seconds, FadeOut reverses the
 * direction, and RemoveSelf stops the timer and hides the object. Opacity goes into the alpha of
 * _MainTexColor or, for materials without that property, into _MainTexAmt scaled by
 * TutorialPlaneDarkenss. Fade-in and fade-out callbacks share one delegate, called with true when
 * faded in and false when faded out.
 */
using System;
using UnityEngine;

public class BlurPlaneFadeInScript : MonoBehaviour
{
    private float sign = 1f;
    private float time;
    public float updateRate;
    public Material transparentMaterial;
    public Material opaqueMaterial;
    public float TutorialPlaneDarkenss;
    private Action<bool> fadeInCompleteAction;
    private DirectorScript director;

    private void Start()
    {
        director = GameObject.Find("Director").GetComponent<DirectorScript>();
        Reset(transparentMaterial);
        gameObject.SetActive(false);
    }

    public void RegisterCallbackOnFinishFadeIn(Action<bool> fadeInCompleteActionIn)
    {
        fadeInCompleteAction += fadeInCompleteActionIn;
    }

    public void UnregisterCallbackOnFinishFadeIn(Action<bool> actionToUnregister)
    {
        fadeInCompleteAction -= actionToUnregister;
    }

    public void FadeOut(Action<bool> fadeOutCompleteActionIn)
    {
        fadeInCompleteAction += fadeOutCompleteActionIn;
        // Starting at time 1 holds alpha at 1 until time falls below 0.5, so the visible fade-out
        // begins after about half a second of ticks.
        time = 1f;
        sign = -1f;
        renderer.material = transparentMaterial;
    }

    public void Reset(Material mat)
    {
        renderer.material = mat;
        if (renderer.material.HasProperty("_MainTexColor"))
        {
            Color color = renderer.material.GetColor("_MainTexColor");
            color.a = 0.0f;
            renderer.material.SetColor("_MainTexColor", color);
        }
        else
        {
            renderer.material.SetFloat("_MainTexAmt", 0.0f);
        }
        sign = 1f;
        time = 0.0f;
        CancelInvoke("UpdateSelf");
        InvokeRepeating("UpdateSelf", 0.0f, updateRate);
        // Clearing here drops callbacks left from an earlier fade, so register them after calling
        // Reset.
        fadeInCompleteAction = null;
        gameObject.SetActive(true);
    }

    public void RemoveSelf()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }

    private void UpdateSelf()
    {
        time += updateRate*sign;
        // Each tick changes time by updateRate, so time tracks elapsed seconds and alpha reaches 1
        // at time 0.5; with updateRate 0.05 that is about the tenth tick.
        float alpha = Mathf.Clamp01(time*2f);
        if (renderer.material.HasProperty("_MainTexColor"))
        {
            Color color = renderer.material.GetColor("_MainTexColor");
            color.a = alpha;
            renderer.material.SetColor("_MainTexColor", color);
        }
        else
        {
            renderer.material.SetFloat("_MainTexAmt", alpha*TutorialPlaneDarkenss);
        }
        // After fading in, the callback runs again on every later tick, because time keeps growing
        // while alpha stays clamped at 1; the fade-out branch behaves the same way at 0.
        if (alpha >= 1.0 && sign > 0f)
        {
            if (fadeInCompleteAction != null)
            {
                fadeInCompleteAction(true);
            }
        }
        else if (alpha <= 0f && sign < 0f && fadeInCompleteAction != null)
        {
            fadeInCompleteAction(false);
        }
    }
}
