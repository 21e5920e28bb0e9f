/*
 * Serializable nested types: User wraps a status and a Data profile, whose Data2 holds rank, score
 * and updated_at.
 */
using UnityEngine;

[System.Serializable]
public class Data2 {
	public int rank;
	public int score;
	public int updated_at;
}

[System.Serializable]
public class Data {
	public int id;
	public string nickname;
	public string avatar;
	public string thumbnail;
	public Data2 data;
}

[System.Serializable]
public class User {
	public Data data;
	public int status;
}
