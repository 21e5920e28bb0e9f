/** Determines how some of the code in graph updates is delegated to the Unity thread */
public enum GraphUpdateThreading {
	/** All script callbacks will run on the Unity thread in a continous fasion */
	UnityThread,
	/// <summary>
	/// UnityThread is 0, so it is the default for unset fields.
	/// </summary>
	SeparateThread,
	SeparateAndUnityInit,
}
