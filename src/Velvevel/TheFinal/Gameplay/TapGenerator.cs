/*
 * Plays a number as taps on MetronomeScroll. For each decimal digit d it calls CreateColumn d + 1
 * times at random gaps, then pauses long enough for the group to close. For example, 20 plays
 * three taps, a pause, one tap and a pause. generate is ignored while a playback is running.
 */
using UnityEngine;
using System.Collections;

namespace Velvevel.TheFinal.Gameplay
{
	public class TapGenerator : MonoBehaviour {
		public float tapIntervalMin = 0.1f;
		public float tapIntervalMax = 0.8f;
		public float tapTremble = 0.1f;
		public float waitMax = 2f;
		public MetronomeScroll MS;

		private string valueToString;
		private bool playing;
		private IEnumerator coroutine_autoTap;
		public bool isPlaying{
			get {return playing;}
		}

		// Use this for initialization
		void Start () {
		
		}

		public void generate(int value){
			if (!playing) {
				valueToString = value.ToString ();
				coroutine_autoTap = autoTap ();
				StartCoroutine (coroutine_autoTap);
			}
		}

		public void StopGenerating(){
			if (playing) {
				StopCoroutine (coroutine_autoTap);
				playing = false;
			}
		}

		IEnumerator autoTap(){
			playing = true;
			for (int i = 0; i < valueToString.Length; i++) {
				int current = int.Parse(valueToString[i].ToString());
				for (int j = 0; j <= current; j++) {
					// Each gap lies between tapIntervalMin and tapIntervalMax, plus up to
					// tapTremble; with the defaults it stays under the default interval of 2, so
					// taps for one digit land in the same group.
					yield return new WaitForSeconds (Random.Range(tapIntervalMin,tapIntervalMax) + Random.Range (0,tapTremble));
					MS.CreateColumn ();
				}
				// The pause of MS.interval to waitMax seconds lets the digit's group close before
				// the next digit starts.
				yield return new WaitForSeconds (Random.Range(MS.interval,waitMax));
			}
			playing = false;
		}
	}
}
