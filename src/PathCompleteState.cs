/** State of a path, for example #Complete, #Error etc.
  * \ingroup enums
  */
public enum PathCompleteState {
	/** The path is currently not calculated */
	NotCalculated,
	/** The path encountered an error while calculating (and does not contain a valid path).
	 * Check the error log for more info. \see #ErrorMessage */
	Error,
	/** The path has been calculated and is the best possible. */
	Complete,
	/** The path has been calculated which is along the path to the target, but not the whole path. */
	Partial
}
