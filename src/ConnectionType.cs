/// <summary>
/// Two kinds of link: a plain connection or a node modification.
/// </summary>
public enum ConnectionType {
	Connection,
	ModifyNode,
}
