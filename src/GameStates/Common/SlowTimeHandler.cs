/*
 * Slow motion for the end of a single-player round. SlowTime eases the time scale from where it is
 * down to the given value over slowDownTime real seconds (the physics step shrinks with it so
 * motion stays smooth), then calls back; time stays slowed until RestoreTimeScale puts back the
 * time scale and physics step that were in use before the slow motion began.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameStates.Common
{
    public class SlowTimeHandler : MonoBehaviour
    {
        [SerializeField] private float slowDownTime = 1f;

        private bool _isSlowed;
        private float _originalTimeScale;
        private float _originalFixedDeltaTime;
        private IEnumerator _slowTime;

        public void SlowTime(Action callback, float value)
        {
            stopSlowTime();

            if (!_isSlowed)
            {
                _originalTimeScale = Time.timeScale;
                _originalFixedDeltaTime = Time.fixedDeltaTime;
                _isSlowed = true;
            }

            _slowTime = slowTime(callback, value);
            StartCoroutine(_slowTime);
        }

        public void RestoreTimeScale()
        {
            stopSlowTime();

            if (!_isSlowed)
            {
                return;
            }

            Time.timeScale = _originalTimeScale;
            Time.fixedDeltaTime = _originalFixedDeltaTime;
            _isSlowed = false;
        }

        private IEnumerator slowTime(Action callback, float value)
        {
            float startScale = Time.timeScale;
            float t = 0;

            while (t < 1)
            {
                t = Mathf.Clamp01(t + Time.unscaledDeltaTime / slowDownTime);
                Time.timeScale = Mathf.Lerp(startScale, value, t);
                Time.fixedDeltaTime = _originalFixedDeltaTime * Time.timeScale;
                yield return null;
            }

            _slowTime = null;
            callback();
        }

        private void stopSlowTime()
        {
            if (_slowTime != null)
            {
                StopCoroutine(_slowTime);
                _slowTime = null;
            }
        }
    }
}
