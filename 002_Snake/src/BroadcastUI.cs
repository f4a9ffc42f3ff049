/*
 * Shows a floating control panel for a ReplayKit broadcast. Each button calls ReplayKitManager and
 * swaps its on/off pair, so only the control for the next action is visible. The
 * EventType.SetBroadcastUIActive handler is registered in Init rather than in the empty
 * RegisteEvent, and it shows or hides the panel. The control button slides a drop-down box with a
 * rect tween, and the opened field tracks whether that box is down.
 */
using UnityEngine;
using UnityEngine.UI;

public class BroadcastUI : MyWndBase
{
    [SerializeField]
    private Button m_controlButton;

    [SerializeField]
    private Button m_shutdownButton;

    [SerializeField]
    private Button m_playButton;

    [SerializeField]
    private Button m_pauseButton;

    [SerializeField]
    private Button m_microphoneOnButton;

    [SerializeField]
    private Button m_microphoneOffButton;

    [SerializeField]
    private Button m_cameraOnButton;

    [SerializeField]
    private Button m_cameraOffButton;

    [SerializeField]
    private uTools.uTweenRect mDownBoxRectTween;

    [SerializeField]
    private DragControl m_DragControl;

    public GameObject   mRoot;

    /// <summary>
    /// Whether the drop-down box is down; DropBoxAnim is driven by its negation before the flip.
    /// </summary>
    private bool opened=true;

    public override void Init()
    {
        base.Init();
         MyUIEventListener.AddEventLister (m_controlButton, 	my_UiEventType.click, OnControlButtonClick);
         MyUIEventListener.AddEventLister (m_shutdownButton, my_UiEventType.click, OnShutDownButtonClick);
         MyUIEventListener.AddEventLister (m_playButton, my_UiEventType.click, OnPlayButtonClick);
         MyUIEventListener.AddEventLister (m_pauseButton, my_UiEventType.click, OnPauseButtonClick);
         MyUIEventListener.AddEventLister (m_microphoneOnButton, my_UiEventType.click, OnMicroPhoneOnButtonClick);
         MyUIEventListener.AddEventLister (m_microphoneOffButton, my_UiEventType.click, OnMicroPhoneOffButtonClick);
         MyUIEventListener.AddEventLister (m_cameraOnButton, my_UiEventType.click, OnCameraOnButtonClick);
         MyUIEventListener.AddEventLister (m_cameraOffButton, my_UiEventType.click, OnCameraOffButtonClick);

         // The panel starts hidden until a SetBroadcastUIActive event with true arrives.
         SetBroadcastUIActive(false);
         EventManager.Instance.RegisteEvent(EventType.SetBroadcastUIActive,SetBroadcastUIActive);
    }
    public override void AddWidgetListener()
    {

    }

    public void SetBroadcastUIActive(object obj)
    {
        // The event argument must be a boxed bool; any other value makes the cast throw.
        bool change=(bool)obj;

        if (change)
        {
            mRoot.SetActive(true);
            // The buttons reset to pause, microphone-off and camera-off, the controls for a
            // running broadcast with mic and camera on; ReplayKitManager itself is not called
            // here.
            m_playButton.gameObject.SetActive(false);
            m_pauseButton.gameObject.SetActive(true);
            m_microphoneOnButton.gameObject.SetActive(false);
            m_microphoneOffButton.gameObject.SetActive(true);
            m_microphoneOnButton.gameObject.SetActive(false);
            m_cameraOnButton.gameObject.SetActive(false);
            m_cameraOffButton.gameObject.SetActive(true);          
            // With isPlay false the tween only snaps to its down pose, and opened is set to match.
            DropBoxAnim(true,false);
            opened = true;
        }
        else
        {
            mRoot.SetActive(false);
        }
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
    }

    public override void RegisteEvent()
    {
    }

    public override void RemoveEvent()
    {
    }

    public override void RefreshView()
    {
        base.RefreshView();
    }

    private void OnControlButtonClick(GameObject go)
    {
        // A click that ends a drag is ignored, so moving the panel does not also toggle the box.
        if(m_DragControl.IsInDragMode)
        {
            return;
        }

        // Example: with opened true the box animates up (isDown false), and opened becomes false.
        DropBoxAnim(!opened, true);
        opened = !opened;
    }

    private void OnShutDownButtonClick(GameObject go)
    {
        ReplayKitManager.finishBroadcast();
    }

    private void OnPlayButtonClick(GameObject go)
    {
        ReplayKitManager.resumeBroadcast();
        m_playButton.gameObject.SetActive(false);
        m_pauseButton.gameObject.SetActive(true);
    }

    private void OnPauseButtonClick(GameObject go)
    {
        ReplayKitManager.pauseBroadcast();
        m_playButton.gameObject.SetActive(true);
        m_pauseButton.gameObject.SetActive(false);
    }

    private void OnMicroPhoneOnButtonClick(GameObject go)
    {
        ReplayKitManager.enableMicrophone(true);
        m_microphoneOnButton.gameObject.SetActive(false);
        m_microphoneOffButton.gameObject.SetActive(true);
    }

    private void OnMicroPhoneOffButtonClick(GameObject go)
    {
        ReplayKitManager.enableMicrophone(false);
        m_microphoneOnButton.gameObject.SetActive(true);
        m_microphoneOffButton.gameObject.SetActive(false);
    }
    private void OnCameraOnButtonClick(GameObject go)
    {
        ReplayKitManager.enableCamera(true);
        m_cameraOnButton.gameObject.SetActive(false);
        m_cameraOffButton.gameObject.SetActive(true);
    }

    private void OnCameraOffButtonClick(GameObject go)
    {
        ReplayKitManager.enableCamera(false);
        m_cameraOnButton.gameObject.SetActive(true);
        m_cameraOffButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the tween to its reverse or beginning pose depending on isDown, then, when isPlay is
    /// set, plays it with isDown as the direction argument; with isPlay false it only snaps.
    /// </summary>
    private void DropBoxAnim(bool isDown,bool isPlay = true)
    {

        if(isDown)
        {
           mDownBoxRectTween.ResetToReverse();
        }
        else
        {
            mDownBoxRectTween.ResetToBeginning();
        }

        if(isPlay)
        {
           mDownBoxRectTween.Play(isDown);
        }
    }
}
