/** Delegate for scan events */
public delegate void OnScanDelegate (AstarPath script);
