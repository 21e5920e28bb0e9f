/*
 * Flat serializable user records, with score and updated_at beside the profile fields, gathered in
 * Users under a status.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UserData {
    public int id;
	public string nickname;
	public string avatar;
	public string thumbnail;
	public int score;
	public int updated_at;
}

[System.Serializable]
public class Users
{
    public int status;
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<UserData> data = new List<UserData>();
}
