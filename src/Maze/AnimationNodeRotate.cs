using UnityEngine;

namespace Maze {
    /// <summary>
    /// How long a tile takes for a quarter turn, and its easing.
    /// </summary>
    [CreateAssetMenu]
    public class AnimationNodeRotate : ScriptableObject {
        public float Duration = 0.25f;
        public GoEaseType EaseType = GoEaseType.QuadInOut;
        
        public static AnimationNodeRotate Instance {
            get {
                return Resources.Load<AnimationNodeRotate>("Animation Node Rotate");
            }
        }
    }
}
