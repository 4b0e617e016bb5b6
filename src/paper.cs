/*
 * Moves a paper object from pointA toward pointB. Start places it at pointA and halves its scale
 * when pointA is not below pointB. move uses the same comparison to pick one of two coroutines.
 * Each coroutine applies an upward force and eases x toward pointB, scaling toward 0.5 on the way
 * up or toward 1 on the way down. Update spins the paper every frame and deactivates it once both
 * x and y are within bingo of pointB.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class paper : MonoBehaviour {
    public Transform pointA;
    public Transform pointB;
    public float upPower;
    public float xSpeed;
    float posx;
    Rigidbody body;
    public float bingo;
	// Use this for initialization
	void Start () {
        body = GetComponent<Rigidbody>();
        posx = transform.position.x;
        // The empty branch keeps the existing scale when pointA is below pointB.
        if (pointA.transform.position.y < pointB.transform.position.y) {
        
        }
        else
        {

            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }

        transform.position = pointA.transform.position;
    }

    public void move() {
        if (pointA.transform.position.y < pointB.transform.position.y)
        {
            print("dfd");
            StartCoroutine(go());
        }
        else

            StartCoroutine(get());

    }
	IEnumerator go() {
        // Only the upward push is physical. The loop below drives x directly, forces z to 0, and
        // leaves y to the Rigidbody.
        GetComponent<Rigidbody>().AddForce(Vector3.up * upPower);
        while (Mathf.Abs(transform.position.x - pointB.transform.position.x) > 0.1f)
        {
            // xSpeed is the fraction of the remaining gap covered each frame: with 0.1 and a gap
            // of 2 units, the first step moves 0.2.
            float _x = Mathf.Lerp(transform.position.x, pointB.transform.position.x, xSpeed);
            float size = Mathf.Lerp(transform.localScale.x, 0.5f, xSpeed);
            transform.position = new Vector3(_x, transform.position.y, 0);
            transform.localScale = new Vector3(size, size, size);
            yield return new WaitForEndOfFrame();
        }

    }

    IEnumerator get()
    {
        GetComponent<Rigidbody>().AddForce(Vector3.up * upPower);
        // The loop ends within 0.1 of pointB's x. If Update deactivates the object first, the
        // coroutine stops with it.
        while (Mathf.Abs(transform.position.x - pointB.transform.position.x) > 0.1f)
        {
            float _x = Mathf.Lerp(transform.position.x, pointB.transform.position.x, xSpeed);
            float size = Mathf.Lerp(transform.localScale.x, 1f, xSpeed);
            transform.position = new Vector3(_x, transform.position.y, 0);
            transform.localScale = new Vector3(size, size, size);
            yield return new WaitForEndOfFrame();
        }

    }

   

    public void rotate () {

        // Five degrees per frame, not scaled by time, so at 60 frames per second the spin is 300
        // degrees per second.
        transform.Rotate(0, 0, 5f);
    }
	// Update is called once per frame
	void Update () {
        rotate();
        if (Mathf.Abs(transform.position.x - pointB.transform.position.x) <= bingo)
        {
            if (Mathf.Abs(transform.position.y - pointB.transform.position.y) <= bingo)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
