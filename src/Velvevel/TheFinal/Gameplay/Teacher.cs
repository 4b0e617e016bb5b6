/*
 * Keeps a tolerance value between 0 and 100. Other code raises it through addTolerance, and it
 * drains by a fixed amount every frame. The bar image shows it as a fill amount and as a color
 * blended from the first color toward the second. Reaching 100 sets a flag that stops the drain
 * and raises OnDetected. Separately, a coroutine started in Start swaps the teacher sprite to a
 * random orientation every 1 to 5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay {
    public class Teacher : MonoBehaviour {
        public Image toleranceBar;
        public Color toleranceBarColor1 = Color.green, toleranceBarColor2 = Color.red;

        public SpriteRenderer teacherSprite;
        public Sprite[] orientation;
        public int startDirection;
        private int _lastDirection, _currentDirection;

        public delegate void DetectedEventHandler();
        private DetectedEventHandler DetectedEvent;
        public event DetectedEventHandler OnDetected {
            add { DetectedEvent += value; }
            remove { DetectedEvent -= value; }
        }
        [Range(0.0f, 1.0f)]
        public float decreaseRate = 0.01f;
        private float _Tolerance;

        bool detected = false;

        public float Tolerance { get { return _Tolerance; } }

        public int currentDirection { get {
                return _currentDirection;
			} }

        void Start () {
            _currentDirection = startDirection;
            _lastDirection = startDirection;
            teacherSprite.sprite = orientation[_currentDirection];
            StartCoroutine(randomlySelect());
        }

        void Update () {
            if(!detected)
                _Tolerance -= Mathf.Min(decreaseRate, _Tolerance);
            // Dividing by 100 maps the 0–100 tolerance onto the image's 0–1 fill and onto the
            // color blend factor.
            toleranceBar.fillAmount = _Tolerance / 100;
            toleranceBar.color = Color.Lerp(toleranceBarColor1, toleranceBarColor2, _Tolerance / 100);
        }

        public void addTolerance(float value) {
            // Caps the total at 100: at 95, adding 20 adds only 5.
            _Tolerance += Mathf.Min(value, 100 - _Tolerance);
            // Once the value is at 100, every later call adds nothing but still passes this test,
            // so the event fires again on each call.
            if (_Tolerance >= 100) {
                detected = true;
                if (DetectedEvent != null)
                    DetectedEvent();
            }
        }

        IEnumerator randomlySelect () {
            // The first delay is drawn before the loop, and each later delay is drawn right after
            // a wait ends.
            float wait = Random.Range(1.0f, 5.0f);
            while (true) {
                yield return new WaitForSeconds(wait);
                wait = Random.Range(1.0f, 5.0f);
                _lastDirection = _currentDirection;
                // The integer overload excludes its upper bound, so this picks 0, 1 or 2, and
                // orientation needs at least three sprites.
                _currentDirection = Random.Range(0, 3);
                teacherSprite.sprite = orientation[_currentDirection];
            }
        }
    }
}
