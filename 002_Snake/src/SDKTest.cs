/*
 * A test screen that draws three immediate-mode buttons whose clicks have no effect. The
 * StartShare coroutine copies share.png from StreamingAssets to persistent storage through WWW,
 * then passes the copy's path to MySkyNet.NativeShare.
 */
using UnityEngine;
using System.Collections;

using System.IO;

public class SDKTest : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	void OnGUI()
	{
		if(GUI.Button(new Rect(10, 10, 120, 50),"StartRecord"))
		{
		}
		if(GUI.Button(new Rect(130, 10, 120, 50),"StopRecord"))
		{
		}
		if(GUI.Button(new Rect(10, 70, 120, 50),"DisplayRecord"))
		{
		}
	}
		
    private IEnumerator StartShare()
    {
		// WWW is used here because on Android StreamingAssets sits inside the compressed package,
		// where the File APIs cannot read it.
		string path = Path.Combine(Application.streamingAssetsPath, "share.png");
        WWW www = new WWW(path);
        yield return www;
         // 如果没加载完成就让循环继续，直到加载完成后才执行下面的代码操作。
        while (!www.isDone)
        { 
            yield return null; 
        }
        // 把www.bytes保存到savePath这个路径里面。
        string savePath = Path.Combine(Application.persistentDataPath, "share.png");
        File.WriteAllBytes(savePath, www.bytes);
        MySkyNet.NativeShare(savePath, "share text", string.Empty);
    }
	
}
