/*
 * A Text whose setter passes each value through TraceUtil.GetPlaces with mLimitByteNum when that
 * number is above zero. Zero or less stores the value unchanged.
 */
using UnityEngine;

using UnityEngine.UI;

public class MyLimitText : Text
{
    [SerializeField]
    public int mLimitByteNum;


    public override string text
    {
        get
        {
            return base.text;
        }
        set
        {
            string str = value;
            if (mLimitByteNum > 0)
            {
                str = TraceUtil.GetPlaces(value, mLimitByteNum);
            }

            base.text = str;
        }
    }

}
