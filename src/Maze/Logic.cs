using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shell;
using System.Linq;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace Maze {
    public class Logic : RuntimeSingletonBehaviour<Logic> {
        [Header("Properties")]
        public bool EnableScrambleOnAwake = true;
        public int Seed = 8;
        public NodeCollection StartNodes;
        
        public string TitleDisableTag = "Title";
        [Header("Misc")]
        public GameObject TitlePrefab;
        
        bool dirty;
        NodeCollection commonNodes;
        GameEvent gameoverEvent;
        BoolVariable gameoverBool;

        void Awake() {
            // Instantiate the title object
            if(!DisableByTheRestOfTheSession.IsDisabled(TitleDisableTag)) {
                Instantiate(TitlePrefab);
            }
        }

        void Start() {
            Music.BeginPlay();
            
            var levelName = gameObject.scene.name;
            
            var current = LevelDataHelper.GetLevelDataByName(levelName);
            current.played = true;
            current.unlocked = true;
            LevelDataHelper.SetCheckpoint(levelName);
            
            // Resources
            gameoverEvent = Resources.Load<GameEvent>("Event Gameover");
            gameoverBool = Resources.Load<BoolVariable>("Bool Gameover");
            commonNodes = Resources.Load<NodeCollection>("Collection Common Nodes");
            
            // Scramble board
            if(EnableScrambleOnAwake) {
                AutoScramble();
                dirty = false;
            } else {
                dirty = true;
            }
            
            SetupNodesPaths();
            
            gameoverBool.Value = false;
            
            AnalyticsEvent.LevelStart(levelName);
        }
        
        void OnEnable() {
            StartCoroutine(LateFixedUpdate());
        }

        void AutoScramble() {
            System.Random random = new System.Random(Seed);
            
            var nodes = FindObjectsOfType<Node>();
            int attempt = 8;
            
            var old = Physics2D.autoSimulation;
            Physics2D.autoSimulation = false;
            Node.UseInstantAnimations = true;
            
            while(true) {
                if(attempt <= 0) {
                    Debug.LogErrorFormat("[ERROR] [LOGIC] Could't scramble level {0}", gameObject.scene.name);
                    break;
                }
                
                attempt--;
                
                var count = nodes.Length;
                var interactions = random.Next(count, count * 2);
                for(int i = 0; i < interactions; ++i) {
                    var index = random.Next(0, count);
                    nodes[index].Interact();
                }
                
                Physics2D.Simulate(Time.fixedDeltaTime);
                UpdateNodes();
                if(IsOverConditionMet()) {
                    continue;
                } else {
                    break;
                }
            }
            
            Physics2D.autoSimulation = old;
            Node.UseInstantAnimations = false;
            Node.Deslect();
        }
        
        public static void MarkDirty() {
            Logic.Instance.dirty = true;
        }
        
        IEnumerator LateFixedUpdate() {
            while(true) {
                yield return new WaitForFixedUpdate();
                
                // Update all the nodes
                if(dirty) {
                    UpdateNodes();

                    #if UNITY_ANDROID
                    if(!GooglePlayLicencing.isOriginal) {
                        continue;
                    }
                    #endif
                    
                    if(IsOverConditionMet()) {
                        gameoverBool.Value = true;
                        gameoverEvent.Raise();
                        HighlightNodesPaths();
                        
                        var levelName = gameObject.scene.name;
                        LevelDataHelper.GetLevelDataByName(levelName).complete = true;
                        AnalyticsEvent.LevelComplete(levelName, new Dictionary<string, object> {
                            { "time_to_finish", Time.timeSinceLevelLoad }
                        });
                         
                        string nextLevelName;
                        if(PackageDataHelper.GetNextLevel(levelName, out nextLevelName)) {
                            LevelDataHelper.SetCheckpoint(nextLevelName);
                        } else {
                            LevelDataHelper.ClearCheckpoint();
                        }
                    }
                }
                dirty = false;
            }
        }
        
        void SetupNodesPaths() {
            foreach(var node in commonNodes) {
                node.Setup();
            }
        }
        
        void HighlightNodesPaths() {
            foreach(var node in Node.DefaultCollection) {
                node.Highlight();
            }
        }
        
        void UpdateNodes() {
            // Reset line ids
            foreach(var node in commonNodes) {
                foreach(var item in node.AvaliableConnectors) {
                    item.Id = -1;
                }
            }
            
            var queue = new Queue<Connector>();
            var visited = new HashSet<Connector>();
            
            // Enqueue nodes that are closer to the start nodes
            foreach(var node in StartNodes) {
                foreach(var conn in node.AvaliableConnectors) {
                    int id = node.Id;
                    conn.Id = id;
                    
                    var next = conn.Connected;
                    if(next == null) {
                        continue;
                    }
                    
                    next.Id = id;
                    queue.Enqueue(next);
                }
            }
            
            // Update the ids of all the connectors using BFS
            while(queue.Count > 0) {
                var conn = queue.Dequeue();
                if(conn == null) {
                    continue;
                }

                if(visited.Contains(conn)) {
                    continue;
                }
                visited.Add(conn);
                
                var node = conn.Owner;
                if(node.IsStart) {
                    continue;
                }

                foreach(var path in node.Paths) {
                    int id = path.UpdateId();
                    foreach(var line in path.Connectors) {
                        line.Id = id;
                        
                        var connected = line.Connected;
                        if(connected == null) {
                            continue;
                        }
                        
                        var node2 = connected.Owner;
                        if(node2.IsStart) {
                            continue;
                        }
                        
                        connected.Id = id;
                        queue.Enqueue(connected);
                    }
                }
            }
            
            foreach(var node in commonNodes) {
                foreach(var path in node.Paths) {
                    path.UpdateId();
                }
            }
        }
        
        bool IsOverConditionMet() {
            Debug.Log("[DEBUG] [LOGIC] Verifying if the game over condition is met");
            
            var startNodesById = new Dictionary<int, Queue<Node>>();
            foreach(var item in StartNodes) {
                Queue<Node> nodes;
                if(!startNodesById.TryGetValue(item.Id, out nodes)) {
                    nodes = new Queue<Node>();
                    startNodesById[item.Id] = nodes;
                }
                nodes.Enqueue(item);
            }
            
            var solved = true;
            foreach(var item in startNodesById) {
                var nodes = item.Value;
                while(nodes.Count >= 1) {
                    var self = nodes.Dequeue();
                    foreach(var other in nodes) {
                        if(!self.IsConnectedWith(other)) {
                            solved = false;
                            break;
                        }
                    }
                    if(!solved) {
                        break;
                    }
                }
                if(!solved) {
                    break;
                }
            }
            
            Debug.LogFormat("[DEBUG] [LOGIC] Puzzle <b>{0} solved</b>", !solved ? "isn't" : "is");
            return solved;
        }
        
        void Reset() {
            Seed = (int)System.DateTime.Now.Ticks;
        }
        
    }
}
