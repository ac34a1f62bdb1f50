// Replacement for Simple Waypoint System's splineMove: moves its GameObject at constant speed along the
// waypoints (the children of pathContainer, in order), with Pause/Resume.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public enum LoopType { none, loop, pingPong }

        /// <summary>Its children, in sibling order, are the waypoints.</summary>
        public Transform pathContainer;
        /// <summary>World units per second.</summary>
        public float speed = 5f;
        /// <summary>Start walking the path in Start.</summary>
        public bool onStart = true;
        public LoopType loopType = LoopType.loop;

        bool moving;
        bool paused;
        float resumeAt = -1f;
        int target;
        int step = 1;

        void Start()
        {
            if (onStart && pathContainer != null && pathContainer.childCount > 0)
            {
                transform.position = pathContainer.GetChild(0).position;
                target = pathContainer.childCount > 1 ? 1 : 0;
                step = 1;
                moving = true;
            }
        }

        /// <summary>Stops moving; with seconds &gt; 0 moving resumes by itself after that time.</summary>
        public void Pause(float seconds = 0f)
        {
            paused = true;
            resumeAt = seconds > 0f ? Time.time + seconds : -1f;
        }

        public void Resume()
        {
            paused = false;
            resumeAt = -1f;
        }

        void Update()
        {
            if (paused && resumeAt >= 0f && Time.time >= resumeAt)
            {
                Resume();
            }

            if (!moving || paused || pathContainer == null || pathContainer.childCount == 0)
            {
                return;
            }

            float distance = speed * Time.deltaTime;
            // The guard stops the walk for this frame when waypoints sit on top of each other
            for (int guard = 0; distance > 0f && moving && guard <= 2 * pathContainer.childCount; guard++)
            {
                target = Mathf.Clamp(target, 0, pathContainer.childCount - 1);
                Vector3 goal = pathContainer.GetChild(target).position;
                Vector3 delta = goal - transform.position;
                float left = delta.magnitude;
                if (left > distance)
                {
                    transform.position += delta * (distance / left);
                    return;
                }

                transform.position = goal;
                distance -= left;
                NextWaypoint();
            }
        }

        void NextWaypoint()
        {
            int count = pathContainer.childCount;
            int next = target + step;
            if (next >= 0 && next < count)
            {
                target = next;
                return;
            }

            switch (loopType)
            {
                case LoopType.loop:
                    target = 0;
                    break;
                case LoopType.pingPong:
                    step = -step;
                    target = Mathf.Clamp(target + step, 0, count - 1);
                    break;
                default:
                    moving = false;
                    break;
            }
        }
    }
}
