/*
 * Mirrors a Toggle on the same GameObject: when on, every object in actives is activated and every
 * object in inactives deactivated, and the reverse when off. Awake subscribes to the toggle and
 * Start applies its initial state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
	/// <summary>
	/// Toggle active objects.
	/// </summary>
	public class ToggleActiveObjects : MonoBehaviour
	{
		void Awake ()
		{
			toggle = gameObject.GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(OnClick);
		}
	
		// Use this for initialization
		void Start () 
		{
			ActiveObject(toggle.isOn);
		}

		void OnClick (bool isOn)
		{
			ActiveObject(isOn);
		}

		void ActiveObject (bool toggle)
		{
			foreach (var item in actives) 
			{
				item.SetActive(toggle);
			}
			foreach (var item in inactives) 
			{
				item.SetActive(!toggle);
			}
		}

		public GameObject[] actives;
		public GameObject[] inactives;

		private Toggle toggle;
	}
}
