// Stand-in for the Simple Waypoint System asset (SWS): splineMove plays a tween along the path that
// the scene sets; navMove walks its waypoints while its NavMeshAgent is enabled.
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Vector3[] path = new Vector3[0];
        public float speed = 5;
        public bool onStart;
        public Tweener tween;

        void Start()
        {
            if (onStart) StartMove();
        }

        /// <summary>A playing tween from the first waypoint to the last.</summary>
        public void StartMove() => tween = new Tweener(transform, path, speed);

        /// <summary>Pauses; above 0 seconds it resumes by itself after them.</summary>
        public void Pause(float seconds = 0f)
        {
            if (tween == null) return;
            tween.playing = false;
            if (seconds > 0) Invoke("Resume", seconds);
        }

        public void Resume()
        {
            if (tween != null) tween.playing = true;
        }

        void Update() => tween?.Advance(Time.deltaTime);
    }

    public class navMove : MonoBehaviour
    {
        public Vector3[] path = new Vector3[0];
        public float speed = 2;
        int next;
        bool stopped;

        void Update()
        {
            if (stopped || path.Length == 0 || !GetComponent<NavMeshAgent>().enabled) return;
            var way = path[next] - transform.position;
            var step = speed * Time.deltaTime;
            if (way.magnitude <= step) next = (next + 1) % path.Length;
            transform.position = transform.position + (way.magnitude <= step ? way : way.normalized * step);
        }

        public void Stop() => stopped = true;
    }
}
