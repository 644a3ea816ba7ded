/*
 * A Path is a group of connectors inside a node that share one line sprite and one colour id.
 * Logic's flood fill sets connector ids, and UpdateId then picks the path's id from them. A
 * changed id recolours the line, either directly or by fading once Setup has added a
 * SimpleHighlight. Star, a component on a node, counts as picked up when one of its connectors
 * carries the same id as the connector it is joined to.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Shell;
using UnityEngine.Serialization;

namespace Maze {
    [System.Serializable]
    public class Path {
        /// <summary>
        /// Colour of the editor gizmo lines only.
        /// </summary>
        [SerializeField]
        Color DebugColor;
        public SpriteRenderer Line;
        /// <summary>
        /// Null until Setup runs. Before that, UpdateColors writes Line.color directly.
        /// </summary>
        SimpleHighlight soft;
        /// <summary>
        /// -1 means the path is uncoloured and shows the palette's neutral Line colour.
        /// </summary>
        int m_Id = -1;
        public List<Connector> Connectors = new List<Connector>();
        public int Id {
            get {
                return m_Id;
            }
            private set {
                if(SetPropertyUtility.SetStruct(ref m_Id, value)) {
                    UpdateColors();
                }
            }
        }

        /// <summary>
        /// Each call adds another fading component, starting from the line's current colour, with
        /// velocity 0.1.
        /// </summary>
        public void Setup() {
            soft = Line.gameObject.AddComponent<SimpleHighlight>();
            soft.Velocity = 0.1f;
            soft.TargetColor = Line.color;
        }
        
        /// <summary>
        /// Runs Setup first if needed, then fades toward the highlighted variant of the current id.
        /// </summary>
        public void Highlight() {
            if(!soft) {
                Setup();
            }
            
            var pallete = ColorPalette.Instance;
            soft.TargetColor = pallete.HighlightedColorById[m_Id];
        }
        
        void UpdateColors() {
            Color color;
            var pallete = ColorPalette.Instance;
            // Any id outside the palette, including -1, falls back to pallete.Line. Example: with
            // 4 colours, id 4 uses Line.
            if(m_Id < 0 || m_Id >= pallete.ColorById.Length) {
                color = pallete.Line;
            } else {
                color = pallete.ColorById[m_Id];
            }
            
            if(soft) {
                soft.TargetColor = color;
            } else {
                Line.color = color;
            }
        }
        
        public int UpdateId() {
            int id = Id;
            
            // Find returns a Connector, and Unity's bool conversion makes this true only for a
            // connector that exists and is not destroyed.
            bool found = Connectors.Find(x => x.Id == id);
            
            if(!found) {
                id = -1;
            }
            
            // Keeps the current id while any connector still carries it. Otherwise it takes the
            // first non-negative id in list order. Example: Id 2 with connector ids [-1, 3]
            // becomes 3, and all -1 ids give -1.
            if(id < 0) {
                foreach(var item in Connectors) {
                    if(item.Id >= 0) {
                        id = item.Id;
                        break;
                    }
                }
            }
            Id = id;
            return id;
        }
        
        /// <summary>
        /// Joins every pair of non-null connectors, so each pair is drawn twice.
        /// </summary>
        public void OnDrawGizmos() {
            Gizmos.color = DebugColor;
            foreach(var conn in Connectors) {
                if(!conn) {
                    continue;
                }
                
                foreach(var other in Connectors) {
                    if(!other) {
                        continue;
                    }
                    
                    if(conn == other) {
                        continue;
                    }
                    
                    Gizmos.DrawLine(conn.transform.position, other.transform.position);
                }
            }
        }
    }
    
    [RequireComponent(typeof(Node))]
    public class Star : SimpleBehaviour {
        Node node;
        
        /// <summary>
        /// Registry of enabled stars. OnEnable adds each star at most once, and OnDisable removes
        /// it.
        /// </summary>
        public static List<Star> AvaliableStars { get; private set; }
        
        static Star() {
            AvaliableStars = new List<Star>();
        }
        
        [Header("Visuals")]
        [FormerlySerializedAs("StartSprite")]
        public SpriteRenderer StarSprite;
        
        [Header("Pick")]
        public GameObject Pick;
        public Color PickColor = Color.clear;
        public float DestroyDelayPick = 1;
        
        [Header("Missing")]
        public GameObject Missing;
        public Color MissingColor = Color.black;
        public float DestroyDelayMissing = 1;
        
        void Awake() {
            node = GetComponent<Node>();
        }
        
        void OnEnable() {
            if(!AvaliableStars.Contains(this)) {
                AvaliableStars.Add(this);
            }
        }
        
        void OnDisable() {
            AvaliableStars.Remove(this);
        }
        
        /// <summary>
        /// Returns true when any connector is joined to a connector with the same id. Either branch
        /// fires its animator trigger, spawns its effect, which is destroyed after the delay, and
        /// tints the star sprite.
        /// </summary>
        public bool Pickup() {
            bool found = node.AvaliableConnectors.Any(x => {
                return x.Connected && x.Id == x.Connected.Id;
            });
            if(found) {
                if(animator) {
                    animator.SetTrigger("Pick");
                }
                
                if(Pick) {
                    var obj = Instantiate(Pick);
                    // The spawned effect has no parent, so local position equals the star's world
                    // position.
                    obj.transform.localPosition = transform.position;
                    Destroy(obj, DestroyDelayPick);
                }
                StarSprite.color = PickColor;

                return true;
            } else {
                if(animator) {
                    animator.SetTrigger("Missing");
                }

                if(Missing) {
                    var obj = Instantiate(Missing);
                    obj.transform.localPosition = transform.position;
                    Destroy(obj, DestroyDelayMissing);                    
                }
                StarSprite.color = MissingColor;
                
                return false;
            }
        }
    }
}
