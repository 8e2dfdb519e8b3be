/*
 * Raises the serialized UnityEvent when something enters its trigger or hits its collider, with a
 * flag to switch each path on or off. ApplyForce pushes nearby rigid bodies away from this object.
 */
using UnityEngine;
using SWS;
using UnityEngine.Events;
using System.Collections.Generic;          //Allows us to use Lists. 

namespace SWS
{
    /// <summary>
    /// Invokes an Unity Event when collided
    /// </summary>
    public class EventCollisionTrigger : MonoBehaviour
    {
        public UnityEvent myEvent;
        public bool onTrigger = true;
        public bool onCollision = true;

        void OnTriggerEnter(Collider other)
        {
            if (!onTrigger)
                return;

            myEvent.Invoke();
        }

        void OnCollisionEnter(Collision other)
        {
            if (!onCollision)
                return;

            myEvent.Invoke();
        }

        /// <summary>
        /// Affects every collider within 5 units. Objects driven by navMove are stopped, their
        /// NavMeshAgent is disabled and their collider made solid so physics can take over. Any
        /// Rigidbody then gets an explosion force of power from this position, with an upward
        /// modifier of 100.
        /// </summary>
        public void ApplyForce(int power)
        {
            Vector3 pos = transform.position;
            float radius = 5.0F;
            Collider[] hitColliders = Physics.OverlapSphere(pos, radius);
            foreach (Collider hit in hitColliders)
            {
                navMove navmove = hit.GetComponent<navMove>();
                if(navmove != null)
                {
                    navmove.Stop();
                    hit.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    hit.isTrigger = false;
                }
                Rigidbody rb = hit.GetComponent<Rigidbody>();
                if (rb != null)
                    rb.AddExplosionForce(power, pos, radius, 100);
            }
        }
    }
}
