/*
 * Hides the system pointer and drives a sprite cursor that drifts toward the mouse with random
 * jitter. Its four child parts spread apart as the cursor moves away from ValidZone, and shoot
 * casts a ray from a random point inside that spread, so a wider spread makes a miss more likely.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay
{
	public class Cursor : MonoBehaviour
	{
		public Camera mainCam;
		public SpriteRenderer ValidZone;
		public float maxValidDistance = 1f;
		public float maxCursorScale = 3f;
		public float randomFieldSize = 0.5f;
		private float cursorScale = 1f;
		public AudioSource audioSource;
		public AudioClip rub;
		public AudioClip fling;
		private float pct;
		private Vector3 newCursorPos;
		private Vector3 randomCursorOffset;

		private Transform[] parts;
		private Vector3[] originalPos;

		void Awake()
		{
			// The object needs at least four children; their starting local positions are the
			// layout at scale 1.
			parts = new Transform[4];
			originalPos = new Vector3[4];
			for (int i=0; i<parts.Length; i++) {
				parts [i] = transform.GetChild (i);
				originalPos [i] = parts [i].localPosition;
			}
		}

		// Use this for initialization
		void Start()
		{
			newCursorPos = Vector3.zero;
			newCursorPos.z = transform.position.z;
			randomCursorOffset = Vector3.zero;
		}

		void OnEnable()
		{
			audioSource.PlayOneShot (rub);
			newCursorPos = mainCam.ScreenToWorldPoint (new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			newCursorPos.z = transform.position.z;
			transform.position = newCursorPos;
			UnityEngine.Cursor.visible = false;
		}

		void OnDisable()
		{
			UnityEngine.Cursor.visible = true;
		}
		
		// Update is called once per frame
		void Update()
		{
			newCursorPos = mainCam.ScreenToWorldPoint(Input.mousePosition);
			newCursorPos.z = transform.position.z; 
			// Squared distance over maxValidDistance, clamped to 0..1: with the default 1, a
			// distance of 0.5 gives pct 0.25.
			pct = Vector3.SqrMagnitude (ValidZone.transform.position - transform.position) / maxValidDistance;
			pct = Mathf.Clamp (pct, 0f, 1f);
			// Moves 1% per frame toward a target between 1 and maxCursorScale; pct 0.25 with
			// maxCursorScale 3 gives a target of 1.5.
			cursorScale = Mathf.Lerp (cursorScale, Mathf.Lerp (1f, maxCursorScale, pct), 0.01f);
			randomCursorOffset.x = Random.Range (-randomFieldSize, randomFieldSize);
			randomCursorOffset.y = Random.Range (-randomFieldSize, randomFieldSize);
			// Closes 1% of the gap per frame toward the mouse plus jitter of up to randomFieldSize
			// on each axis, so the speed depends on frame rate.
			transform.position = Vector3.Lerp(transform.position,newCursorPos + randomCursorOffset,0.01f);
			for (int i=0; i<parts.Length; i++) {
				parts [i].localPosition = originalPos [i] * cursorScale;
			}
		}

		public bool shoot()
		{
			// The start point falls within ±0.3 × cursorScale; the ray points straight up, and any
			// 2D collider it hits counts as success.
			Vector3 offset = new Vector3(Random.Range(-0.3f * cursorScale,0.3f * cursorScale), Random.Range(-0.3f * cursorScale,0.3f * cursorScale), 0);
			RaycastHit2D hit = Physics2D.Raycast(transform.position + offset,Vector2.up);
			audioSource.PlayOneShot (fling);
			if (hit.collider != null) {
				Debug.Log ("succeed");
				return true;
			}
			Debug.Log ("fail");
			return false;
		}
	}
}
