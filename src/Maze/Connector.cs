using System.Collections.Generic;
using UnityEngine;

namespace Maze {
    /// <summary>
    /// One end of a tile's paths, on an edge of the tile; it carries the colour id that reaches it.
    /// </summary>
    public class Connector : MonoBehaviour {
        static readonly List<Connector> enabledConnectors = new List<Connector>();
        
        [Tooltip("How near another tile's connector must be to touch this one")]
        public float Radius = 0.1f;
        
        public Node Owner { get; set; }
        public int Id { get; set; } = -1;
        
        /// <summary>
        /// The connector of another tile that touches this one, or null; read from where the tiles
        /// stand now, so it follows them as they turn and swap.
        /// </summary>
        public Connector Connected {
            get {
                foreach(var other in enabledConnectors) {
                    if(other.Owner != Owner && Vector2.Distance(other.transform.position, transform.position) <= Radius) {
                        return other;
                    }
                }
                return null;
            }
        }
        
        void OnEnable() {
            enabledConnectors.Add(this);
        }
        
        void OnDisable() {
            enabledConnectors.Remove(this);
        }
    }
}
