/*
 * Each Update adds deltaTime times speed to a progress clamped to 0–1 and returns the point at
 * that progress, eased if the tween was built with EasyInOut.
 */
using UnityEngine;

// Goes from one position to another in 1 / speed seconds.
public class Vector3Tween {
    private Vector3 from;
    private Vector3 to;
    private float speed;
    private TweenFunction tweenFunction;
    private float time;

    public bool hasEnded { get; private set; }

    public Vector3Tween(Vector3 from, Vector3 to, float speed, TweenFunction tweenFunction) {
        this.from = from;
        this.to = to;
        this.speed = speed;
        this.tweenFunction = tweenFunction;
    }

    public Vector3 Update(float deltaTime) {
        time = Mathf.Clamp01(time + deltaTime * speed);
        // This turns true on the call that reaches 1, and later calls keep returning the end
        // point.
        hasEnded = time >= 1f;

        // Smoothstep: at time 0.25, t = 0.0625 × 2.5 = 0.156.
        float t = tweenFunction == TweenFunction.EasyInOut ? time * time * (3f - 2f * time) : time;
        return Vector3.Lerp(from, to, t);
    }
}
