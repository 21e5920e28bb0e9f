/** Determines how graphs are drawn in the editor */
public enum GraphDebugMode {
	Areas,
	/// <summary>
	/// G is the cost from the start, H is the heuristic estimate, and F is G plus H.
	/// </summary>
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags,
}
