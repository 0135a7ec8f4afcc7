/*
 * Holds parsed FBUser entries. The constructor starts data as an empty list rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class FBUserList
{
	public FBUserList () {
		data = new List<FBUser> ();
	}
	public List<FBUser> data	{ get; set; }
}
