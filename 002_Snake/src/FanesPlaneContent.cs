/*
 * Configures the fans tab of the friend panel: it sets the list state to fans and fills the column
 * titles and the empty-list text.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using Snake.Friend;

public class FanesPlaneContent : PlaneContenBase {
    public override void Init()
    {
        base.Init();

        mFriendState = eFriendType.fans;
    }

    public override void RefreshLanguage()
    {
        mTitle1_text.text = LanguageTextManager.GetString("IDS_FANS_FRIEND_LISTTITLE_NAME");
        mTitle2_text.text = LanguageTextManager.GetString("IDS_FANS_FRIEND_LISTTITLE_TIER");
        mTitle3_text.text = LanguageTextManager.GetString("IDS_FANS_FRIEND_LISTTITLE_CARE");
        mTitle4_text.text = LanguageTextManager.GetString("IDS_FANS_FRIEND_LISTTITLE_FANS");
        // The empty-list text is set with the titles, so a language change updates it too.
        mNotData_text.text = LanguageTextManager.GetString("IDS_FRIEND_NOFANS");
    }
}
