/*
 * Plain holder for one user's id, name and score, filled by ScoreToFBUserList.
 */
using UnityEngine;

public class FBUser
{
	public string id	{ get; set; }
	public string name	{ get; set; }
	public int score	{ get; set; }
}
