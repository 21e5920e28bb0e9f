public enum PathLog {
	/** No path debugging (default) */
	None,
	/** Only log the path's load/wait time and the calculation time */
	Normal,
	/** Log the path's search info */
	Heavy,
	/// <summary>
	/// Unity stores enum fields as integers, so append new modes after these.
	/// </summary>
	InGame,
	OnlyErrors,
}
