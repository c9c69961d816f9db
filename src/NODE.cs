/*
 * Models a graph of points where each node holds an array of neighbour references, and offers
 * depth-first searches over it: by point, all reachable nodes, edge segments, nearest node,
 * neighbour by direction and shortest path. A traversal records visited nodes in a scratch Node
 * whose nodes array is the visited set. That one object is passed down every branch, so a node
 * entered in one branch is skipped in later ones. Point searches and node listing share a static
 * call counter that their public entry points reset. Path search keeps its own counter and
 * per-branch lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Node {
	public Vector3 point;
	/// <summary>
	/// Neighbour references, compared by identity. Null until a constructor or addNodes sets it.
	/// </summary>
	public Node[] nodes;

	public string name;

	public Node(Vector3 point, string name) {
		this.point = point;
		this.name = name;
	}
	public Node(Vector3 point) {
		this.point = point;
	}
	public Node(Vector3 point, Node[] nodes) {
		this.point = point;
		this.nodes = nodes;
	}

	/// <summary>
	/// Matches by reference, so a different Node at the same point does not count.
	/// </summary>
	public bool hasNode(Node node) {
		if(node == null) {
			return false;
		}
		if(nodes != null) {
			foreach(Node n in nodes) {
				if(n == node) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Uses Unity's Vector3 equality, which also accepts points that differ by a tiny amount.
	/// </summary>
	public bool hasNode(Vector3 point) {
		if(nodes != null) {
			foreach(Node n in nodes) {
				if(n != null && n.point == point) {
					return true;
				}
			}
		}
		return false;
	}

	public void addNodes(Node[] nodeList) {
		if(nodeList != null) {
			if(nodes == null) {
				// With no neighbours yet, the caller's array is adopted as is rather than copied.
				nodes = nodeList;
			} else {
				ArrayList newnodes = new ArrayList();
				for(int i = 0; i < nodeList.Length; i++) {
					// Checks only against existing neighbours, so a node repeated inside nodeList
					// is appended more than once, and null entries are appended too.
					if(!hasNode(nodeList[i])) {
						newnodes.Add(nodeList[i]);
					}
				}
				if(newnodes.Count > 0) {
					Node[] temp = nodes;
					nodes = new Node[temp.Length + newnodes.Count];
					temp.CopyTo(nodes, 0);
					for(int i = 0; i < newnodes.Count; i++) {
						nodes[temp.Length + i] = (Node)newnodes[i];
					}
				}
			}
		}
	}
	public void addNode(Node node) {
		if(node != null) {
			addNodes(new Node[]{node});
		}
	}

	public Node findNode(Vector3 point) {
		searchCallCount = 0;
		return findNode(this, point);
	}
	/// <summary>
	/// Shared by findNode, findNodes and GetNodeList: each call adds one, and past 1000 the call
	/// logs an error and returns null, which cuts off deeper parts of large graphs.
	/// </summary>
	private static float searchCallCount = 0;
	private static Node findNode(Node enterNode, Vector3 point, Node passedNodes) {
		searchCallCount++;
		if(searchCallCount > 1000) {
			Debug.LogError("Node: overcycling!");
			return null;
		}
		if(passedNodes != null) {
			// Already entered in this traversal, so stop here. This check is what ends cycles.
			foreach(Node n in passedNodes.nodes) {
				if(n == enterNode) {
					return null;
				}
			}
			// addNode replaces the array but keeps the same object, so sibling branches see this
			// entry.
			passedNodes.addNode(enterNode);
		} else {
			// The root call creates the visited set, holding just the entry node.
			passedNodes = new Node(Vector3.zero, new Node[]{enterNode});
		}
		if(enterNode.point == point) {
			return enterNode;
		}
		if(enterNode.nodes != null) {
			// Returns the first match in neighbour order, not necessarily the nearest by hops.
			foreach(Node n in enterNode.nodes) {
				Node z = findNode(n, point, passedNodes);
				if(z != null) {
					return z;
				}
			}
		}
		return null;
	}
	public static Node findNode(Node enterNode, Vector3 point) {
		searchCallCount = 0;
		return findNode(enterNode, point, null);
	}

	/// <summary>
	/// Returns segment endpoints in pairs, from each node to each of its neighbours. For A and B
	/// that list each other, the result is [A, B, B, A], because B is entered before A is reached
	/// again from B.
	/// </summary>
	public Vector3[] collectLines() {
		return collectLines(this, null);
	}
	private static Vector3[] collectLines(Node node, Node passedNodes) {
		// A node with no neighbour array adds no segments and is not marked visited.
		if(node == null || node.nodes == null) {
			return null;
		}
		if(passedNodes != null && passedNodes.hasNode(node)) {
			return null;
		}
		if(passedNodes != null) {
			passedNodes.addNode(node);
		} else {
			passedNodes = new Node(Vector3.zero, new Node[]{node});
		}
		// Entries 2i and 2i+1 hold the segment to neighbour i.
		Vector3[] lines = new Vector3[node.nodes.Length * 2];
		for(int i = 0; i < node.nodes.Length; i++) {
			lines[i * 2] = node.point;
			lines[i * 2 + 1] = node.nodes[i].point;
		}
		ArrayList addlines = new ArrayList();
		for(int i = 0; i < node.nodes.Length; i++) {
			addlines.Add(collectLines(node.nodes[i], passedNodes));
		}
		if(addlines.Count > 0) {
			for(int i = 0; i < addlines.Count; i++) {
				Vector3[] z = (Vector3[])addlines[i];
				if(z != null) {
					Vector3[] temp = lines;
					lines = new Vector3[lines.Length + z.Length];
					temp.CopyTo(lines, 0);
					z.CopyTo(lines, temp.Length);
				}
			}
		}
		return lines;
	}

	public Node[] findNodes(Vector3 point) {
		return findNodes(point, 0);
	}
	public Node[] findNodes(Vector3 point, float precision) {
		searchCallCount = 0;
		return findNodes(this, point, null, precision);
	}

	/// <summary>
	/// With maxDist 0 this falls back to Unity's approximate equality. Otherwise the distance must
	/// be at most maxDist.
	/// </summary>
	private static bool isNearPoints(Vector3 p1, Vector3 p2, float maxDist) {
		if(maxDist == 0 && p1 == p2) {
			return true;
		}
		if((p2 - p1).magnitude <= maxDist) {
			return true;
		}
		return false;
	}

	private static Node[] findNodes(Node enterNode, Vector3 point, Node passedNodes, float precision) {
		searchCallCount++;
		if(searchCallCount > 1000) {
			Debug.LogError("Node: overcycling!");
			return null;
		}
		if(passedNodes != null) {
			foreach(Node n in passedNodes.nodes) {
				if(n == enterNode) {
					return null;
				}
			}
			passedNodes.addNode(enterNode);
		} else {
			passedNodes = new Node(Vector3.zero, new Node[]{enterNode});
		}
		// A match is returned without searching its neighbours, so nodes reached only through a
		// matching node are never tested.
		if(isNearPoints(enterNode.point, point, precision)) {
			return new Node[]{enterNode};
		}
		Node[] found = null;
		if(enterNode.nodes != null) {
			foreach(Node n in enterNode.nodes) {
				Node[] z = findNodes(n, point, passedNodes, precision);
				if(z != null) {
					// Matches from separate branches are joined in branch order.
					if(found != null) {
						Node[] temp = found;
						found = new Node[temp.Length + z.Length];
						temp.CopyTo(found, 0);
						z.CopyTo(found, temp.Length);
					} else {
						found = z;
					}
				}
			}
		}
		return found;
	}
	private static Node[] findNodes(Node enterNode, Vector3 point, Node passedNodes) {
		return findNodes(enterNode, point, passedNodes, 0);
	}
	public static Node[] findNodes(Node enterNode, Vector3 point) {
		searchCallCount = 0;
		return findNodes(enterNode, point, null);
	}

	public Node[] getNodeList() {
		return GetNodeList(this);
	}
	/// <summary>
	/// Lists every reachable node once, in depth-first preorder starting with enterNode.
	/// </summary>
	public static Node[] GetNodeList(Node enterNode) {
		searchCallCount = 0;
		return GetNodeList(enterNode, null);
	}
	private static Node[] GetNodeList(Node enterNode, Node passedNodes) {
		searchCallCount++;
		if(searchCallCount > 1000) {
			Debug.LogError("Node: overcycling!");
			return null;
		}
		if(passedNodes != null) {
			foreach(Node n in passedNodes.nodes) {
				if(n == enterNode) {
					return null;
				}
			}
			passedNodes.addNode(enterNode);
		} else {
			passedNodes = new Node(Vector3.zero, new Node[]{enterNode});
		}
		Node[] list = new Node[]{enterNode};
		if(enterNode.nodes != null) {
			foreach(Node n in enterNode.nodes) {
				Node[] z = GetNodeList(n, passedNodes);
				if(z != null) {
					if(list != null) {
						Node[] temp = list;
						list = new Node[temp.Length + z.Length];
						temp.CopyTo(list, 0);
						z.CopyTo(list, temp.Length);
					} else {
						list = z;
					}
				}
			}
		}
		return list;
	}

	public Node GetNearestNode(Vector3 pos) {
		return GetNearestNode(this, pos);
	}

	/// <summary>
	/// Scans every reachable node. With the strict comparison, the earliest one in list order wins
	/// a tie.
	/// </summary>
	public static Node GetNearestNode(Node enterNode, Vector3 pos) {
		Node res = null;
		float resDist = float.MaxValue;
		Node[] arr = enterNode.getNodeList();
		foreach(Node node in arr) {
			float dist = (pos - node.point).magnitude;
			if(dist < resDist) {
				resDist = dist;
				res = node;
			}
		}
		return res;
	}

	public Vector3[] CollectAxis(Matrix4x4 matrix) {
		return CollectAxis(this, matrix);
	}
	/// <summary>
	/// Returns one vector per neighbour: the neighbour's transformed point minus this node's
	/// transformed point. Returns null when there are no neighbours.
	/// </summary>
	public static Vector3[] CollectAxis(Node node, Matrix4x4 matrix) {
		Vector3[] res = null;
		if(node != null && node.nodes != null && node.nodes.Length > 0) {
			res = new Vector3[node.nodes.Length];
			Vector3 p1 = node.point;
			p1 = matrix.MultiplyPoint(p1);
			for(int i = 0; i < node.nodes.Length; i++) {
				Vector3 p2 = node.nodes[i].point;
				p2 = matrix.MultiplyPoint(p2);
				res[i] = p2 - p1;
			}
		}
		return res;
	}
	/// <summary>
	/// Picks the neighbour whose direction best matches dir. For axes (1,0,0) and (0,1,0) and dir
	/// (0.8,-0.6,0), the scores are 0.8 and 0, because the second projection points against its
	/// axis, so nodes[0] is returned.
	/// </summary>
	public Node GetNodeTo(Vector3 dir, Matrix4x4 matrix) {
		Node res = null;
		Vector3[] axis = CollectAxis(matrix);
		// Starting at 0 means only a positive projection can select a neighbour. Otherwise null is
		// returned.
		float resprj = 0;
			if(axis != null) {
				for(int i = 0; i < axis.Length; i++) {
					Vector3 curAxis = axis[i];
					Vector3 prj = Vector3.Project(dir, curAxis.normalized);
					float magn = prj.magnitude;
					// A projection pointing opposite its axis has a normalized sum shorter than
					// its difference, and is scored zero.
					if((prj.normalized + curAxis.normalized).magnitude < (prj.normalized - curAxis.normalized).magnitude) {
						magn = 0;
					}
					if(magn > resprj) {
						resprj = magn;
						res = nodes[i];
					}
				}
			}
		return res;
	}

	// сборка списка узлов между точками
	private static bool HasNode(Node node, List<Node> nodes) {
		// Compares by reference. A null or empty list never contains the node.
		if(nodes != null) {
			if(nodes.Count > 0) {
				foreach(Node n in nodes) {
					if(node == n) {
						return true;
					}
				}
			}
		}
		return false;
	}
	private static List<Node> AddNode(Node node, List<Node> nodes) {
		if(!HasNode(node, nodes)) {
			nodes.Add(node);
		}
		return nodes;
	}
	private static List<Node> GetPath(Node nodeFrom, Node nodeTo, List<Node> doneList) {
		// Each call copies the visited list, so a node visited in one branch stays open to sibling
		// branches. This lets every route be compared.
		List<Node> done = new List<Node>();
		done.AddRange(doneList);
		AddNode(nodeFrom, done);

		List<Node> path = new List<Node>(){nodeFrom};

		if(nodeFrom != nodeTo) {
			// Past 1000 expansions, further branches fail, so the result can be longer than the
			// shortest path, or null.
			if(pathExpandCount > 1000) {
				Debug.Log("OVERFLOW!");
				return null;
			}
			if(nodeFrom.nodes != null) {
				pathExpandCount++;
				List<Node> shortest = null;
				foreach(Node node in nodeFrom.nodes) {
					if(!HasNode(node, done)) {
						List<Node> track = GetPath(node, nodeTo, done);
						if(track != null) {
							// Keeps the shortest neighbour track, and the first one on a tie. For
							// A with neighbours [B, C], B with [C] and C with [D], a path from A
							// to D yields [A, C, D] rather than [A, B, C, D].
							if(shortest == null || shortest.Count > track.Count) {
								shortest = track;
							}
						}
					}
				}
				// No neighbour reaches the target, so this branch fails.
				if(shortest == null) {
					return null;
				}
				path.AddRange(shortest);
			} else {
				// A dead end that is not the target is no path.
				return null;
			}
		}

		return path;
	}
	private static int pathExpandCount = 0;
	/// <summary>
	/// The result runs from nodeFrom to nodeTo inclusive. It is [nodeFrom] when the two are the
	/// same node, and null when nodeTo cannot be reached.
	/// </summary>
	public static List<Node> GetPath(Node nodeFrom, Node nodeTo) {
		List<Node> list = new List<Node>();
		// The start is seeded as visited so no route loops back through it.
		list.Add(nodeFrom);
		pathExpandCount = 0;
		return GetPath(nodeFrom, nodeTo, list);
	}

	public override string ToString() {
		// Lists neighbour names, with NULL for null entries. Nodes built without a name show an
		// empty name.
		string nds = "none";
		if(nodes != null) {
			nds = "{";
			for(int i = 0; i < nodes.Length; i++) {
				if(nodes[i] != null) {
					nds += nodes[i].name + " ";
				} else {
					nds += "NULL ";
				}
			}
			nds += "}";
		}
		return "[name=" + name + ", point=" + point.ToString() + ", nodes=" + nds + "]";
	}
}
