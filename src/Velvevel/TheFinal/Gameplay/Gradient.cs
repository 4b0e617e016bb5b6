/*
 * Fades this object's CanvasGroup alpha toward 1 or 0, with the G key flipping the state. Toggle
 * acts only when the requested state differs from the current one. A single coroutine chases
 * targetValue until it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velvevel.TheFinal.Gameplay{
    public class Gradient : MonoBehaviour
    {
        public float speed = 1f;
        CanvasGroup group;
        float targetValue;
        bool currentCondition, playing;

    void Awake() {
        group = GetComponent<CanvasGroup>();
    }
    void Start()
    {
        
    }

    void Update()
    {
        if( Input.GetKeyDown(KeyCode.G) ){
            Toggle( !currentCondition );
        }
    }

    public void Toggle( bool turnOn ){
        if( turnOn != currentCondition ){
            currentCondition = turnOn;
            targetValue = currentCondition ? 1f : 0f;

            if( !playing )      StartCoroutine( toggleAnimation() );
        }
    }

    IEnumerator toggleAnimation(){
        playing = true;
        // targetValue is reread every frame, so a reversal mid-fade turns the running coroutine
        // around. The Min clamp makes alpha land exactly on the target, letting the != test end
        // the loop.
        while( group.alpha != targetValue ){
            if( group.alpha > targetValue )      group.alpha -= Mathf.Min(Time.deltaTime * speed, group.alpha - targetValue );
            else        group.alpha += Mathf.Min(Time.deltaTime * speed, targetValue - group.alpha );
            yield return new WaitForEndOfFrame();
        }

        playing = false;
    }
    }
}
