using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Demo that has the inline sprite manager save text once at start.
/// </summary>
public class TextInlineSpriteDemo : MonoBehaviour {

	public InlineSpriteManager lsManager;
	
	// Use this for initialization
	void Start () {
		// Runs in Start so the manager's own Awake has already run.
		lsManager.SaveTextfor();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
