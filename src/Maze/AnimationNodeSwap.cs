using UnityEngine;

namespace Maze {
    /// <summary>
    /// How two swapping tiles travel: along arcs bent sideways by Radius and lifted by a height
    /// between HeightMin and HeightMax.
    /// </summary>
    [CreateAssetMenu]
    public class AnimationNodeSwap : ScriptableObject {
        public float Radius = 0.3f;
        public float HeightMin = 0.5f;
        public float HeightMax = 1f;
        public float Duration = 0.2f;
        public float DurationPerUnit = 0.15f;
        public GoEaseType EaseType = GoEaseType.QuadInOut;
        
        public static AnimationNodeSwap Instance {
            get {
                return Resources.Load<AnimationNodeSwap>("Animation Node Swap");
            }
        }
        
        /// <summary>
        /// Seconds for a swap over the given distance; farther tiles take longer.
        /// </summary>
        public float GetDuration(float distance) {
            return Duration + distance * DurationPerUnit;
        }
    }
}
