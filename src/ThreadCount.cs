/// <summary>
/// Negative values select automatic modes. Other values are the thread count itself.
/// </summary>
public enum ThreadCount {
	/** Automatically set number of threads depending on the number of processors and how many graphs are scanned.
	 * The Automatic Low Load setting will set it to at most number of cores-1 (but at least 1)
	 * while automatic high load will use as many threads as there are cores */
	AutomaticLowLoad = -1,
	AutomaticHighLoad = -2,
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8,
}
