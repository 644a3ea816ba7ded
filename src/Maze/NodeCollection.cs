/*
 * Asset set of Nodes that each Node joins while enabled.
 */
using UnityEngine;using Shell;

namespace Maze {
    [CreateAssetMenu]
    public class NodeCollection : RuntimeSet<Node> {}
}
