/*
 * Represents one quick-phrase button: SetupText gives it its text and the owning
 * ObserverUIController, and a click sends that text through the SendWatchMessage event with an
 * empty sender, then asks the controller to close the phrase panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.WatchSystem;

public class QuickSubtitleItemController : MonoBehaviour
{

    [SerializeField]
    private Button m_sendButton;
    [SerializeField]
    private Text m_text;

    private ObserverUIController m_obController;

	// Use this for initialization
	void Start () {
        m_sendButton.onClick.AddListener(OnSendButtonClick);
	}

    private void OnSendButtonClick()
    {
        WatchMessage_CTS sentMessage = new WatchMessage_CTS();
        sentMessage.sender = "";
        sentMessage.message = m_text.text;
        EventManager.Instance.TriggerEvent(EventType.SendWatchMessage, sentMessage);
        m_obController.OnQuickSubTitleItemClick();
    }

    public void SetupText(string text, ObserverUIController controller)
    {
        m_text.text = text;
        m_obController = controller;
    }
}
