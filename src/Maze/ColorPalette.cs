using UnityEngine;

namespace Maze {
    /// <summary>
    /// The board's colours: one per colour id, the same once the level is solved, the line colour
    /// no colour reaches, and the selection highlight.
    /// </summary>
    [CreateAssetMenu]
    public class ColorPalette : ScriptableObject {
        public Color[] ColorById = {
            new Color(0.90f, 0.30f, 0.24f),
            new Color(0.20f, 0.60f, 0.86f),
            new Color(0.18f, 0.80f, 0.44f),
            new Color(0.95f, 0.77f, 0.06f),
        };
        public Color[] HighlightedColorById = {
            new Color(1f, 0.55f, 0.50f),
            new Color(0.50f, 0.80f, 1f),
            new Color(0.50f, 1f, 0.70f),
            new Color(1f, 0.92f, 0.45f),
        };
        public Color Line = new Color(0.45f, 0.45f, 0.45f);
        public Color Highlight = Color.white;
        
        public static ColorPalette Instance {
            get {
                return Resources.Load<ColorPalette>("Color Palette");
            }
        }
    }
}
