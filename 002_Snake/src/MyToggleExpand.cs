/*
 * Keeps two groups of objects in step with a UI Toggle: one group is shown when the toggle is on,
 * the other when it is off.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// toggle与一些UI的显示隐藏
/// </summary>
public class MyToggleExpand : MonoBehaviour
{
    [SerializeField] private Toggle toggle;

    [SerializeField] private GameObject[] activeGroup;//toggle为true时显示的UI  toggle为false时隐藏的UI
    [SerializeField] private GameObject[] disActiveGroup;//toggle为true时隐藏的UI toggle为false时显示的UI

    private void Awake()
    {

        // Only changes are handled, so the groups keep their scene state until the toggle is first
        // changed.
        toggle.onValueChanged.AddListener(OnToggle);  
    }

    private void OnToggle(bool isOn)
    {
        for (int i = 0; i < activeGroup.Length; i++)
        {
            activeGroup[i].SetActive(isOn);
        }
        for (int i = 0; i < disActiveGroup.Length; i++)
        {
            disActiveGroup[i].SetActive(!isOn);
        }
    }
}
