/*
 * Setting IsToggle shows onToggleGo and hides onNotToggleGo, or the reverse; both must be
 * assigned.
 */
using UnityEngine;


public class MyToggle : MonoBehaviour
{
    public GameObject onToggleGo;
    public GameObject onNotToggleGo;
    

    public bool IsToggle
    {
        get { return isToggle; }
        set
        {
            isToggle = value;
            onToggleGo.SetActive(isToggle);
            onNotToggleGo.SetActive(!isToggle);
        }
    }

    private bool isToggle;
}
