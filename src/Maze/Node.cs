/*
 * A clickable maze tile that either turns in quarter steps or swaps places with another swap tile.
 * Awake splits the object so an inner child carries the tile's rotation, collider and children,
 * while the outer transform holds only position; it then gathers the connectors under it. Clicks,
 * and Logic's scramble calls, go through Interact, and the static Selected holds a swap tile
 * waiting for its partner. Each completed swap or turn calls Logic.MarkDirty, after which Logic
 * re-colours connectors and paths by id and tests start tiles with IsConnectedWith. Colours come
 * from ColorPalette, indexed by Id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Shell;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;
using System.Diagnostics;

namespace Maze {
    /// <summary>
    /// Placing a Node on an object also places an ObjectGUID on it.
    /// </summary>
    [RequireComponent(typeof(ObjectGUID))]
    public class Node : SimpleBehaviour, IPointerClickHandler {
        [Header("Properties")]
        public bool IsStart;
        /// <summary>
        /// Colour index into the palette. ValidateId wraps it into range: with 5 colours, -7 % 5 is
        /// -2, and its absolute value gives 2.
        /// </summary>
        public int Id;
        /// <summary>
        /// Second set this node joins while enabled, alongside DefaultCollection. It must be
        /// assigned, because OnEnable and OnDisable use it directly.
        /// </summary>
        public NodeCollection Collection;
        
        [Header("Visuals")]
        public MeshRenderer TileModel;
        [FormerlySerializedAs("HeadBorder")]
        public SpriteRenderer Head;
        [HideInInspector]
        public SpriteRenderer HeadLight;
        public Sprite SelectedHighlight;
        /// <summary>
        /// Built by Select the first time this node is selected. Later selections reuse it, and
        /// deselecting fades it to transparent instead of destroying it.
        /// </summary>
        SimpleHighlight selectedHighlight;
        [FormerlySerializedAs("Lines")][Tooltip("Any other graphic that needs to have the same color as the head")]
        public SpriteRenderer[] ColoredGraphics;
        /// <summary>
        /// Inner child made in Awake that holds the original children, collider, rotation and
        /// scale. Turns rotate it, while swaps move the outer transform.
        /// </summary>
        Transform internalTransform;
        
        /// <summary>
        /// Interact acts only on Swap and Turn, so a None tile ignores clicks.
        /// </summary>
        public enum MovimentType {
            None,
            Swap,
            Turn,
        }
        public MovimentType MoveType = MovimentType.Swap;
        
        [Header("Paths")]
        [FormerlySerializedAs("Connections")]
        public List<Path> Paths = new List<Path>();
        
        /// <summary>
        /// Cleared while a tween runs and set again when it completes or the node is enabled.
        /// OnPointerClick checks it, but direct calls to Interact do not.
        /// </summary>
        [System.NonSerialized]
        public bool EnableInput = true;
        
        /// <summary>
        /// Shared by all nodes: the swap tile clicked first, waiting for a second click on another
        /// tile.
        /// </summary>
        public static Node Selected { get; private set; }
        /// <summary>
        /// Filled in Awake, so it is null before then.
        /// </summary>
        public List<Connector> AvaliableConnectors { get; private set; }
        
        /// <summary>
        /// When set, Swap and Rotate apply at once and mark the board dirty immediately, instead of
        /// starting tweens.
        /// </summary>
        public static bool UseInstantAnimations;
        
        static NodeCollection _defaultCollection;
        /// <summary>
        /// Loaded from Resources on first access and cached in the static field. It reloads only if
        /// the cached reference reads as null under Unity's object check.
        /// </summary>
        public static NodeCollection DefaultCollection {
            get {
                if(!_defaultCollection) {
                    _defaultCollection = Resources.Load<NodeCollection>("Collection All Nodes");
                }
                return _defaultCollection;
            }
        }
        
        void Awake() {
            // Builds the inner object at the scene root first; its pose is copied from the outer
            // transform before any reparenting.
            var sub = new GameObject("internal_transform");
            
            // Remove internal colliders
            var collider = GetComponent<BoxCollider2D>();
            // The box collider is rebuilt on the inner object with the same size and offset, so
            // the shape rotates and scales with the tile.
            if(collider) {
                // Backup the collider
                var local = sub.AddComponent<BoxCollider2D>();
                local.size = collider.size;
                local.offset = collider.offset;
                
                Destroy(collider);
            }
            
            // Remove the sorting group
            var group = GetComponent<UnityEngine.Rendering.SortingGroup>();
            // Removes the sorting group from the outer object.
            Destroy(group);
            
            // Copy transform
            internalTransform = sub.transform;
            internalTransform.position = transform.position;
            internalTransform.rotation = transform.rotation;
            // The inner object has no parent yet, so its local scale is also its world scale.
            internalTransform.localScale = transform.localScale;
            
            // HACK: Skip the inspector warnings about adding an object with a transform to a child node
            for(int i = transform.childCount - 1; i >= 0; --i) {
                var child = transform.GetChild(i);
                child.SetParent(internalTransform, false);
            }
            
            // Reset scale and position
            transform.rotation = Quaternion.identity;
            // From here the outer transform keeps only position. Example: a tile at (3,1) turned
            // 90 degrees ends with an unrotated outer transform at (3,1) and a turned inner child
            // at local (0,0).
            transform.localScale = Vector3.one;
            transform.SetParent(null, true);
            
            // Passing true keeps the inner child's world pose, so its local rotation and scale
            // carry the tile's original orientation.
            internalTransform.SetParent(transform, true);
            
            // Connectors are gathered after the reparenting, so they are found under the internal
            // transform; start tiles stamp their colour id, wrapped into the palette, on them at
            // once.
            ValidateId();
            AvaliableConnectors = new List<Connector>(GetComponentsInChildren<Connector>());
            foreach(var item in AvaliableConnectors) {
                // Owner lets Logic's flood fill and IsConnectedWith step from a connector back to
                // the node it belongs to.
                item.Owner = this;
                if(IsStart) {
                    item.Id = Id;
                }
            }
        }

        void Start() {
            // The wrap is repeated before colouring so that UpdateColors indexes ColorById within
            // range.
            ValidateId();
            UpdateColors();
        }
        
        /// <summary>
        /// Joins both sets and re-enables input.
        /// </summary>
        void OnEnable() {
            EnableInput = true;
            DefaultCollection.Add(this);
            Collection.Add(this);
        }
        
        void OnDisable() {
            // Drops a pending selection, so Selected does not keep pointing at a disabled node.
            if(Selected == this) {
                Select(null);
            }
            DefaultCollection.Remove(this);
            Collection.Remove(this);
        }
        
        /// <summary>
        /// Logic calls this on the common nodes at level start. Each path gets its fading
        /// component, and later colour changes fade instead of snapping.
        /// </summary>
        public void Setup() {
            foreach(var path in Paths) {
                path.Setup();
            }
        }
        
        /// <summary>
        /// Runs when the puzzle is solved. Every path fades to the highlighted form of its colour,
        /// and start tiles also fade their head and coloured graphics to HighlightedColorById[Id].
        /// </summary>
        public void Highlight() {
            foreach(var path in Paths) {
                path.Highlight();
            }
            
            if(IsStart) {
                var pallete = ColorPalette.Instance;
                var color = pallete.HighlightedColorById[Id];
                if(Head) {
                    SoftTransitionToColor(Head.gameObject, color);
                }
                foreach(var item in ColoredGraphics) {
                    SoftTransitionToColor(item.gameObject, color);
                }
            }   
        }
        
        /// <summary>
        /// Each call adds another SimpleHighlight to the object and points it at the target colour,
        /// at velocity 0.1.
        /// </summary>
        void SoftTransitionToColor(GameObject sr, Color color) {
            var soft = sr.AddComponent<SimpleHighlight>();
            soft.Velocity = 0.1f;
            soft.TargetColor = color;
        }
        
        void ValidateId() {
            var pallete = ColorPalette.Instance;
            
            // C# remainder keeps the sign of the dividend, so Abs is needed to turn negative ids
            // into valid indices. ColorById must not be empty, or the modulo divides by zero.
            Id = Mathf.Abs(Id % pallete.ColorById.Length);
        }
        
        void UpdateColors() {
            var pallete = ColorPalette.Instance;

            // Only start tiles take a colour here, and Head must be assigned for them. Other tiles
            // show colour through their paths.
            if(IsStart) {
                var color = pallete.ColorById[Id];
                
                Head.color = color;
                foreach(var item in ColoredGraphics) {
                    item.color = color;
                }
            }
        }
        
        public void OnPointerClick(PointerEventData eventData) {
            if(!EnableInput) {
                return;
            }
            
            // The EnableInput check above blocks clicks on a node while its tween is still
            // running.
            Interact();
        }
        
        /// <summary>
        /// First click on a swap tile selects it. Clicking it again deselects it, and clicking a
        /// second swap tile swaps the two. A turn tile rotates and clears any pending selection.
        /// None does nothing.
        /// </summary>
        public void Interact() {
            if(MoveType == MovimentType.Turn) {
                Rotate();
            } else if(MoveType == MovimentType.Swap) {
                if(IsSelected()) {
                    if(Selected == this) {
                        Select(null);
                    } else {
                        Swap();
                    }
                } else {
                    Select(this);
                }
            }
        }

        void Swap() {
            // Declines to swap when the pending node is not a swap tile, and returns before the
            // selection is cleared.
            if(Selected.MoveType != MovimentType.Swap) {
                Debug.LogError("[ERROR] [NODE] Can not swap nodes");
                return;
            }
            
            // The instant path exchanges the two world positions and marks the board dirty in the
            // same frame.
            if(UseInstantAnimations) {
                var self = transform;
                var other = Selected.transform;

                var tmp = self.position;
                self.position = other.position;
                other.position = tmp;

                Logic.MarkDirty();
            } else {
                var self = transform;
                var other = Selected.transform;

                var from = self.position;
                var to = other.position;
                var props = AnimationNodeSwap.Instance;
                // Each tile runs its own arc toward the other's position. Both complete handlers
                // mark the board dirty.
                Swap_Animation(props, from, to);
                Selected.Swap_Animation(props, to, from);
            }
            
            Select(null);
        }

        GoTween Swap_Animation(AnimationNodeSwap props, Vector3 p0, Vector3 p1) {
            var delta = p1 - p0;
            var magnitude = delta.magnitude;

            // Normalises delta. direction is delta turned a quarter turn in the XY plane, as (dy,
            // -dx).
            delta /= magnitude;
            Vector3 direction = delta;
            direction.x = delta.y;
            direction.y = -delta.x;
            
            // The control point sits halfway along the move, pushed sideways by Radius. Example:
            // p0 (0,0,0) to p1 (2,0,0) gives delta (1,0,0), direction (0,-1,0) and midpoint
            // (1,-Radius,0). The partner moves the other way, so its arc bulges to the opposite
            // side and the two tiles pass each other.
            var p02 = p0 + delta * (magnitude * 0.5f)  + direction * props.Radius;
            // Lowers z by a random amount between HeightMin and HeightMax, so the tile lifts
            // toward the camera along the z axis mid-arc.
            p02.z -= Random.Range(props.HeightMin, props.HeightMax);
            
            var spline = new GoSpline(new []{
                p0, p02, p1 }, false);
            spline.buildPath();
            
            // The duration depends on the distance travelled, through props.GetDuration.
            var tween = Go.to(transform, props.GetDuration(magnitude), new GoTweenConfig()
                .positionPath(spline, false)
                .setUpdateType(GoUpdateType.Update)
                .setEaseType(props.EaseType)
                .setDelay(0)
            );
            EnableInput = false;
            // Input returns and Logic rechecks the board only once the tile has landed.
            tween.setOnCompleteHandler(x => {
                EnableInput = true;
                Logic.MarkDirty();
            });
            tween.play();
            
            return tween;
        }

        void Rotate() {
            if(UseInstantAnimations) {
                // Turns only the inner transform by a quarter turn about z, so the tile's position
                // and outer transform stay as they are.
                internalTransform.localRotation *= Quaternion.Euler(0, 0, 90);
                    
                Logic.MarkDirty();
            } else {
                var z = 90;
                Rotate_Animation(AnimationNodeRotate.Instance, z);
            }
            // Any pending swap selection is cleared after a turn.
            Select(null);
        }

        GoTween Rotate_Animation(AnimationNodeRotate props, float z) {
            var config = new GoTweenConfig();
            config.addTweenProperty(new RotationQuaternionTweenProperty(Quaternion.Euler(0, 0, z), true, true));
            
            // Tweens the inner transform by z degrees, matching the quarter turn of the instant
            // branch, and locks input until it completes.
            var tween = Go.to(internalTransform, props.Duration, config);
            tween.easeType = props.EaseType;
            EnableInput = false;
            tween.setOnCompleteHandler(x => {
                EnableInput = true;
                Logic.MarkDirty();
            });
            tween.play();
            
            return tween;
        }

        /// <summary>
        /// Forces a running tween to its end state and destroys it. A tween that is already
        /// complete or destroyed is only dropped. The ref parameter nulls the caller's field.
        /// </summary>
        void CompleteTween(ref GoTween tween) {
            if(tween != null) {
                var state = tween.state;
                if(state != GoTweenState.Complete && state != GoTweenState.Destroyed) {
                    tween.complete();
                    tween.destroy();
                }
                tween = null;
            }
        }

        public static void Select(Node target) {
            var pallete = ColorPalette.Instance;

            // The previous selection fades to transparent at velocity 0.2. Re-selecting the same
            // node skips this step, and Select(null) does only this step.
            if(Selected && Selected != target) {
                var highlight = Selected.selectedHighlight;
                if(highlight) {
                    var color = pallete.Highlight;
                    color.a = 0;
                    highlight.TargetColor = color;
                    highlight.Velocity = 0.2f;
                }
            }

            Selected = target;
            if(target) {
                // Made once per node on the Overlay sorting layer. It starts with alpha 0, so
                // setting the target below fades it in at velocity 0.05.
                if(!target.selectedHighlight) {
                    var selected = new GameObject("highlight");
                    var renderer = selected.AddComponent<SpriteRenderer>();
                    renderer.sprite = target.SelectedHighlight;
                    var color = pallete.Highlight;
                    color.a = 0;
                    renderer.color = color;
                    renderer.sortingLayerName = "Overlay";
                    target.selectedHighlight = selected.AddComponent<SimpleHighlight>();
                }

                var highlight = target.selectedHighlight;
                highlight.TargetColor = pallete.Highlight;
                highlight.Velocity = 0.05f;
                var tr = highlight.transform;
                // Parented to the outer transform and given the inner child's local pose, so the
                // overlay lines up with the tile's current rotation.
                tr.SetParent(target.transform, false);
                var internalTransform = target.internalTransform;
                tr.localPosition = internalTransform.localPosition;
                tr.localRotation = internalTransform.localRotation;
            }
        }
        
        /// <summary>
        /// True when any node is pending, not necessarily this one. Interact then compares Selected
        /// with this node.
        /// </summary>
        public static bool IsSelected() {
            return Selected != null;
        }

        public static void Deslect() {
            Select(null);
        }

        /// <summary>
        /// Searches breadth-first, separately from each of this node's connectors. Each step
        /// crosses to the connector it is joined to, and goes on only if that connector carries
        /// other's Id, that is, the colour Logic has already spread. A path that reaches other
        /// returns true. If path is given, it gets the connectors from the reached one back toward
        /// the start.
        /// </summary>
        public bool IsConnectedWith(Node other, List<Connector> path = null) {
            int depth = 64;
            
            // Iterative explore nodes with BFS
            foreach(var first in AvaliableConnectors) {
                var visited = new HashSet<Connector>();
                var queue = new Queue<Connector>();
                var backtrackPath = new Dictionary<Connector, Connector>();
                
                visited.Add(first);
                queue.Enqueue(first);
                
                int counter = depth;
                while(queue.Count != 0) {
                    // Counts dequeues for the current start connector. On the 64th pass the whole
                    // call logs an error and returns false, even when other start connectors
                    // remain to be tried.
                    counter--;
                    if(counter <= 0) {
                        Debug.LogErrorFormat("[ERROR] [NODE] Failed to figure out if \"{1}\" and \"{2}\" are connected within {0} step(s)", depth, name, other.name);
                        
                        return false;
                    }
                    
                    var last = queue.Dequeue();
                    var current = last.Connected;
                    
                    // Ignore the current iteration if it's not connected
                    if(!current || current.Id != other.Id) {
                        continue;
                    }

                    // Copy every path to the variable passed as argument
                    var node = current.Owner;
                    // Reaching any connector owned by other counts as connected.
                    if(node == other) {
                        if(path != null) {
                            path.AddRange(GetBacktrackPath(backtrackPath, current));
                        }
                        
                        if(Application.isEditor && path == null) {
                            path = new List<Connector>();
                            path.AddRange(GetBacktrackPath(backtrackPath, current));
                        }
                        
                        return true;
                    }
                    
                    // Avoid regions already explored
                    if(visited.Contains(current)) {
                        continue;
                    }
                    visited.Add(current);
                    
                    // Enqueue every other connection within the path
                    var path_i = node.Paths.FindIndex(x => x.Connectors.Contains(current)); // Find the path that it belongs to
                    // A connector that belongs to none of its node's paths is a dead end.
                    if(path_i < 0) {
                        continue;
                    }
                    // Two kinds of backtrack links are stored: a junction, which leads back to the
                    // connector it came across from, and a path exit, which leads back to its
                    // path's entry. GetBacktrackPath follows these alternately.
                    backtrackPath[current] = last;
                    var path_ = node.Paths[path_i];
                    foreach(var item in path_.Connectors) {
                        if(!item || item == current) {
                            continue;
                        }
                        backtrackPath[item] = current;
                        queue.Enqueue(item);
                    }
                }            
            }

            return false;
        }
        
        /// <summary>
        /// Lazy iterator that walks the predecessor map from current. It stops at the first
        /// connector with no entry, and that connector is not yielded. It also stops, with an
        /// error, after 63 connectors.
        /// </summary>
        IEnumerable<Connector> GetBacktrackPath(Dictionary<Connector, Connector> path, Connector current) {
            int depth = 64;
            // Get the path by backtracking the dictionary
            int counter = depth;
            Connector next;
            while(path.TryGetValue(current, out next)) {
                counter--;
                if(counter <= 0) {
                    Debug.LogErrorFormat("[ERROR] [NODE] Backtraing path failed to get full path within {0} step(s)", depth);
                    yield break;
                }
                
                yield return current;
                current = next;
            }
        }

        [Conditional("UNITY_EDITOR")]
        void DebugSplinePath(GoSpline spline) {
            // Samples the spline at 128 evenly spaced parameters and draws magenta segments that
            // last 2 seconds.
            var step = 1f / (1 << 7);
            
            var last = spline.getPointOnPath(0);
            for(int i = 0; i < 1 << 7; ++i) {
                var next = spline.getPointOnPath((i + 1) * step);
                Debug.DrawLine(last, next, Color.magenta, 2);
                last = next;
            }
        }

        [Conditional("UNITY_EDITOR")]
        void DebugPath(List<Connector> path) {
            // An empty list draws nothing. Otherwise blue segments join consecutive connectors.
            if(path.Count <= 0) {
                return;
            }

            var last = path[0].transform.position;
            for(int i = 1; i < path.Count; ++i) {
                var next = path[i].transform.position;
                Debug.DrawLine(last, next, Color.blue, 2);
                last = next;
            }
        }

        [Conditional("UNITY_EDITOR")]
        void DebugLoop(Vector3 position) {
            // Editor-only marker: a purple circle of radius 0.1 shown for 2 seconds.
            DebugExtension.DebugCircle(position, Vector3.forward, new Color32(180, 0, 255, 255), 0.1f, 2, true);
        }

        [Conditional("UNITY_EDITOR")]
        void DebugDanglingConection(Vector3 position) {
            // Editor-only marker: a red point of size 0.2 shown for 2 seconds.
            DebugExtension.DebugPoint(position, Color.red, 0.2f, 2, true);
        }
        
        /// <summary>
        /// Editor gizmos come from each path, which draws lines between its connectors.
        /// </summary>
        void OnDrawGizmos() {
            foreach(var path in Paths) {
                path.OnDrawGizmos();
            }
        }
    }
    
}
