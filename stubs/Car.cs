// Stand-in for the car physics (UnityStandardAssets.Vehicles.Car): the AI driver keeps its target, its driving flag
// and its accel input, and the controller tells whether the car moves; moving the car is the host's part.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarAIControl : MonoBehaviour
    {
        public bool m_Driving;
        public float accel;

        public Transform target { get; private set; }

        public void SetTarget(Transform target) => this.target = target;
    }

    public class CarController : MonoBehaviour
    {
        public bool carIsMoving;
    }
}
