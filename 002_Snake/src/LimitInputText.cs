/*
 * When the user finishes editing, this replaces the InputField's text with the result of
 * TraceUtil.GetPlaces called with mLimitNum.
 */
using UnityEngine;

using UnityEngine.UI;

public class LimitInputText : MonoBehaviour {

    public int mLimitNum;

    InputField mInput;

    string mPreStr;
    void Awake()
    {
        // An InputField is required on the same GameObject.
        mInput = GetComponent<InputField>();

        mPreStr = mInput.text;
        mInput.onEndEdit.AddListener(OnEndEdit);
    }

    void OnEndEdit(string str)
    {
        mInput.text = TraceUtil.GetPlaces(str,mLimitNum);
    }

}
