/// <summary>
/// Stages a path passes through, from creation through two queues to returned.
/// </summary>
public enum PathState {
	Created,
	PathQueue,
	Processing,
	ReturnQueue,
	Returned
}
