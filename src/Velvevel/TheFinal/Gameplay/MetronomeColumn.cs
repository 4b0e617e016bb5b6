/*
 * A UI column that, each time it is enabled, grows from zero height to its original size along
 * curve. Mark recolors it to show it was counted.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay
{
	public class MetronomeColumn : MonoBehaviour {
		[Range(0f,5f)]
		public float speed;
		public AnimationCurve curve;
		public Color colorNormal;
		public Color colorMarked;
		private bool _marked;

		public bool marked{
			get { return _marked; }
		}

		private Image mImage;
		private float t;
		private bool isPlaying;
		private Vector2 startSize;
		private Vector2 originalSize;
		private IEnumerator activateAnimation;

		// Use this for initialization
		void  Awake () {
			mImage = GetComponent<Image> ();
			originalSize = mImage.rectTransform.sizeDelta;
			startSize.x = mImage.rectTransform.sizeDelta.x;
			// The growth starts at the original width with zero height.
			startSize.y = 0;
		}

		void Start () {
		
		}

		/// <summary>
		/// Re-enabling stops any running growth, restarts it from t = 0 and clears the mark;
		/// MetronomeScroll relies on this when it reuses a column.
		/// </summary>
		void OnEnable(){
			if (isPlaying) {
				StopCoroutine (activateAnimation);
				t = 0;
			}
			activateAnimation = activate ();
			StartCoroutine (activateAnimation);
			_marked = false;
			mImage.color = colorNormal;
		}

		void OnDisable(){
			if (isPlaying) {
				StopCoroutine (activateAnimation);
				t = 0;
			}
		}

		IEnumerator activate(){
			isPlaying = true;
			while (t < 1f){
				// t rises by speed per second, so speed 2 finishes the growth in about half a
				// second.
				t += Time.deltaTime * speed;
				t = Mathf.Clamp (t, 0, 1);
				mImage.rectTransform.sizeDelta = Vector2.Lerp (startSize, originalSize, curve.Evaluate (t));
				yield return new WaitForEndOfFrame ();
			}
			t = 0;
			isPlaying = false;
		}

		public void Mark(){
			_marked = true;
			mImage.color = colorMarked;
		}
	}
}
