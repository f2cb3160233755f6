/*
 * Plays an Animation clip as a coroutine that can ignore Time.timeScale, advancing the clip by
 * real elapsed time each frame and calling onComplete when a non-looping clip ends.
 */
using UnityEngine;
using System.Collections;
using System;

public static class AnimationExtensions
{
    /// <summary>
    /// Runs only when the returned enumerator is stepped, e.g. by StartCoroutine; with useTimeScale
    /// true it just calls the normal Play and onComplete is never called.
    /// </summary>
    public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, Action onComplete = null)
    {
        if (!useTimeScale)
        {
            var _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0.0f;
            float _timeAtLastFrame = 0.0f;
            float _timeAtCurrentFrame = 0.0f;
            float deltaTime = 0.0f;
            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Drives the clip by hand from real time: 0.3 s of progress on a 1.2 s clip gives
                // normalizedTime 0.25, which Sample then applies.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                        _progressTime = 0.0f;
                }

                yield return new WaitForEndOfFrame();
            }
            yield return null;
            if (onComplete != null)
                onComplete();
        }
        else
            animation.Play(clipName);
    }
}
