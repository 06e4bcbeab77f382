/*
 * Forwards an animation event to endAnimationEvent with the main image; by default the handler
 * does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{
    public Image main;
    public Image small;
    public ParticleSystem particle;

    public Action<Image> endAnimationEvent = (a) => { };

    public void EndSplasAnimationEvent()
    {
        endAnimationEvent(main);
    }
}
