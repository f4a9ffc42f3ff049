/*
 * Holds a share call's return code, URL and message.
 */
using UnityEngine;

public class ShareResult
{


	public int ret ;

	public string url ;

	public string message ;
}
