// Stand-in for the DOTween asset (DG.Tweening): the tween that a splineMove plays, moving its target
// along straight segments at a speed and facing the way it goes.
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly Transform target;
        readonly Vector3[] points;
        readonly float speed;
        float position;
        internal bool playing = true;

        internal Tweener(Transform target, Vector3[] points, float speed)
        {
            this.target = target;
            this.points = points;
            this.speed = speed;
            fullPosition = 0;
        }

        public bool IsPlaying() => playing;

        public float Duration(bool includeLoops = true)
        {
            return points.Zip(points.Skip(1), Vector3.Distance).Sum() / speed;
        }

        /// <summary>The time along the path; setting it moves the target there.</summary>
        public float fullPosition
        {
            get => position;
            set
            {
                position = Mathf.Clamp(value, 0, Duration());
                var left = position * speed;
                for (int i = 1; i < points.Length; i++)
                {
                    var length = Vector3.Distance(points[i - 1], points[i]);
                    if (left <= length || i == points.Length - 1)
                    {
                        target.position = Vector3.Lerp(points[i - 1], points[i], length > 0 ? left / length : 1);
                        var way = points[i] - points[i - 1];
                        target.eulerAngles = new Vector3(0, (float)(System.Math.Atan2(way.x, way.z) * 180 / System.Math.PI), 0);
                        return;
                    }
                    left -= length;
                }
            }
        }

        internal void Advance(float seconds)
        {
            if (!playing) return;
            fullPosition = position + seconds;
            if (position >= Duration()) playing = false;
        }
    }
}
