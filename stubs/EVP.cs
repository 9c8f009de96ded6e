// Stand-in for the vehicle-physics asset (EVP), which no registry serves: a vehicle that does not
// drive, and the camera's follow settings that the scripts set.
using UnityEngine;

namespace EVP {

	public class VehicleController : MonoBehaviour {
	}

	public class VehicleCameraController : MonoBehaviour {

		public class SmoothFollowSettings {
			public float rotationDamping;
			public bool followVelocity = true;
		}

		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings ();
	}
}
