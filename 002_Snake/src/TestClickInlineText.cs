/*
 * Logs the name of each link clicked in the InlieText on the same object, and listens only while
 * this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestClickInlineText : MonoBehaviour {
	private InlieText _text;
	
	void Awake()
	{
		_text = GetComponent<InlieText>();
	}
	
	void OnEnable()
	{
		_text.onHrefClick.AddListener(OnHrefClick);
	}
	
	void OnDisable()
	{
		_text.onHrefClick.RemoveListener(OnHrefClick);
	}
	
	private void OnHrefClick(string hrefName)
	{
		Debug.Log("点击了 " + hrefName);
	}
}
