/*
 * Singleton MonoBehaviour that sends HTTP requests as coroutines and hands the trimmed response
 * text to a callback, repeating failed requests a limited number of times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DatacontrollerMgr : BaseDataController
{


	public static DatacontrollerMgr Instance;

	// Use this for initialization
	void Awake () {
		// The last instance to wake becomes Instance; DontDestroyOnLoad keeps it alive across
		// scene loads.
		Instance=this;
		DontDestroyOnLoad(this);
		
	}

	public void PostMessage(string url, Hashtable ht, Action<string> action, int connectNum = 3)
	{
        StartCoroutine(Message(url, ht, action, connectNum));
	}

    IEnumerator Message(string url, Hashtable ht, Action<string> action, int connectNum)
    {
        int count = connectNum;
        WWW www = null;
        // A parameter table makes this a form POST; with no table it is a plain GET.
        if (ht != null)
        {
            WWWForm form = getForm(ht);
            www = new WWW(url, form.data);
        }
        else
        {
            www = new WWW(url);
        }

        yield return www;

        if (www.error == null)
        {
            if (action != null)
            {
                string jsons = www.text;
                jsons = jsons.Trim();

                action(jsons);

            }
            www.Dispose();

        }
        else
        {
            www.Dispose();
            // Each retry starts a new coroutine with one fewer remaining. Example: connectNum 3
            // allows the first try plus three retries (3, 2, 1, 0); after the fourth failure the
            // callback receives null.
            if (count > 0)
            {


                count--;
                PostMessage(url, ht, action, count);
            }
            else if (action != null)
            {
                action(null);
            }

        }
    }
}
