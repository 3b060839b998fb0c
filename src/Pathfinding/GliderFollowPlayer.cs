using UnityEngine;

namespace Pathfinding {
	[RequireComponent (typeof(Seeker))]
	public class GliderFollowPlayer : AIPath {	

		/// <summary>
		/// effect when reaching glider pos
		/// </summary>
		public GameObject endOfPathEffect;

		/// <summary>
		/// Last target position We calculated a path to
		/// </summary>
		protected Vector3 lastTarget;

		public float sleepVelocity = 0.4F;

		
		public void Start () {
			base.Start ();


			// Overrides any speed set in the inspector once Start runs.
			speed=300f; 

		}


		public override void OnTargetReached () {
			// The effect spawns only when this spot is more than 1 unit from where the last one
			// spawned, so it does not repeat while resting.
			if (endOfPathEffect != null && Vector3.Distance (tr.position, lastTarget) > 1) {
				GameObject.Instantiate (endOfPathEffect, tr.position, tr.rotation);
				lastTarget = tr.position;
			}
		}

		public override Vector3 GetFeetPosition ()
		{
			return tr.position;
		}


		/** Determines how the agent should move */
		protected void Update () {

			Vector3 vel;


			if( canMove) {

				Vector3 dir = CalculateVelocity(GetFeetPosition());

				//Rotate towards targetDirection (filled in by CalculateVelocity)
				RotateTowards (targetDirection);


				 
				
				// Movement stays horizontal.
				dir.y = 0;

				// Speeds under sleepVelocity (0.4) are zeroed so the glider stops instead of
				// creeping.
				if (dir.sqrMagnitude <= sleepVelocity * sleepVelocity) {
					dir = Vector3.zero;
				}

				if (rvoController != null) {
					rvoController.Move (dir);
					vel = rvoController.velocity;
				} else if (navController != null) {
					// A navController gets no move call here.
					vel = Vector3.zero;
				} else if (controller != null) {
					controller.SimpleMove (dir);
					vel = controller.velocity;
				} else {	
					Debug.LogWarning ("No NavmeshController or CharacterController attached to GameObject");
					vel = Vector3.zero;					
				}


			} else {
				vel = Vector3.zero;
				
			}

		}
	}
}
