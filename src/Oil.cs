/*
 * Eases an oil object toward a point along a direction while the disappear logic runs each frame.
 */
using UnityEngine;

public class Oil : DisappearObject {
		private float smoothTime;
		
		private Vector3 dest;
		Vector3 velocity;

		public Oil() {
		}

		protected override void Update() {
				UpdateDisappear();

			  transform.position = Vector3.SmoothDamp(transform.position, dest, ref velocity, smoothTime);
		}



		public void Init(Vector3 position, Vector3 direction, float time, float distance) {
				Init();
				transform.position = position;

				smoothTime = time;
				// For example, start (0,0,0), direction (1,0,0) and distance 2 give (2,0,0).
				dest = position + (direction * distance);
		}
}
