/*
 * Turns accumulated time into a cosine-shaped value, and Reset puts the phase back to the start.
 */
using UnityEngine;

namespace Custom {
    // A value that swings between 1 and 0, starting at 1.
    public class SineAnimator {
        private float speed;
        private float time;

        public SineAnimator(float speed) {
            this.speed = speed;
        }

        public void Reset() {
            time = 0f;
        }

        public float UpdateTime(float deltaTime) {
            time += deltaTime;
            // The period is 2π/speed seconds; with speed π the value goes from 1 to 0 at one
            // second and back to 1 at two.
            return 0.5f + 0.5f * Mathf.Cos(time * speed);
        }
    }
}
