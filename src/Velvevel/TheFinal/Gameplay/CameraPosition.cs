using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay{
    public class CameraPosition : MonoBehaviour{
        public Camera MainCam;
        public Transform[] CamPoint;
        public int startPoint;
        public AnimationCurve curve;
        public float speed = 1f;
        float t;
        int currentPoint;
        Vector3 from;

        bool playing;
        
    void Start()
    {
        currentPoint = startPoint;
        MainCam.transform.position = CamPoint[currentPoint].position;
    }

    public void switchPosition(int index){
        if(index >= 0 && index < CamPoint.Length){
            currentPoint = index;
        }

        // A second call while gliding only resets t and glides on from where the camera is. The
        // running coroutine reads the start and the target every frame, so it retargets without a
        // second coroutine. An out-of-range index keeps the old target but still replays the glide.
        from = MainCam.transform.position;
        if( !playing )          StartCoroutine( tween() );
        else            t = 0f;
    }

    IEnumerator tween(){
        playing = true;
        t = 0f;
        while( t < 1f ){
            // The clamp makes the last frame land exactly at 1, so the camera ends on the point.
            // With speed 1 a glide takes about one second.
            t = Mathf.Clamp(t + Time.deltaTime * speed, 0f, 1f);
            MainCam.transform.position = Vector3.Lerp(from, CamPoint[currentPoint].position, curve.Evaluate(t));
            yield return new WaitForEndOfFrame();
        }
        playing = false;
    }
    }
}
