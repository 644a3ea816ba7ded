/*
 * Eases the attached sprite's colour toward TargetColor each frame and destroys the object once
 * its alpha nearly reaches zero.
 */
using UnityEngine;

namespace Maze
{

    public class SimpleHighlight : MonoBehaviour
    {

        public Color TargetColor;
        private SpriteRenderer spriteRenderer;
        [Range(0.01f, 1)]
        public float Velocity = 1;

        private void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        private void Update()
        {
            // Each frame closes a fixed fraction of the remaining gap; with Velocity 0.5 the gap
            // halves per frame.
            Color color = Color.Lerp(spriteRenderer.color, TargetColor, Velocity);
            spriteRenderer.color = color;
            // Fires only when TargetColor's alpha is near zero; otherwise the object persists.
            if (color.a <= 0.001f)
            {
                Destroy(this.gameObject);
            }
        }

    }

}
