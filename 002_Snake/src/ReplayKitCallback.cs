/*
 * Receives recording and broadcast status callbacks as methods taking one string and turns them
 * into EventManager events. SetReplayKitStart carries whether recording is running, and
 * SetBroadcastUIActive carries whether the broadcast UI should show. Failures either log the
 * string or do nothing, and the other handlers ignore the string.
 */
using UnityEngine;

public class ReplayKitCallback : MonoBehaviour {

	public void StartRecordingFail(string str)
	{
		// Start failures only log, so no SetReplayKitStart event is raised and listeners keep
		// their previous state.
		Debug.LogError (str);

	}
	
	public void StartRecordWithError(string str)
	{
		Debug.LogError (str);
	}
	
	public void StartRecordingSuccess(string str)
	{
        EventManager.Instance.TriggerEvent(EventType.SetReplayKitStart, true);
	}
	
	public void StopRecordSuccess(string str)
	{
        EventManager.Instance.TriggerEvent(EventType.SetReplayKitStart, false);
    }
	
	/// <summary>
	/// Success and error both send false, so listeners treat a failed stop the same as a completed
	/// one.
	/// </summary>
	public void StopRecordWithError(string str)
	{
        EventManager.Instance.TriggerEvent(EventType.SetReplayKitStart, false);
    }
	
	public void SaveToCameraRoll(string str)
	{
        // Records an analytics event with three empty extra fields before printing to the console.
        MySkyNet.OnDlogCustomEvent("replaykit-save-click", string.Empty, string.Empty, string.Empty);

        print ( "SaveToCameraRoll");
	}
	
	public void LoadBroadcastActivityViewControllerWithHandlerFail(string str)
	{
	}
	
	public void DidFinishWithBroadcastControllerSuccess(string str)
	{
	}
	
	public void StartBroadcastWithHandlerSuccess(string str)
	{
        bool isTrue = true;
        EventManager.Instance.TriggerEvent(EventType.SetBroadcastUIActive, isTrue);
	}
	
	public void StartBroadcastWithHandlerFail(string str)
	{

	}
	
	public void DidFinishWithBroadcastControllerFail(string str)
	{
	}
	
	public void FinishBroadcastSuccess(string str)
	{
        bool isTrue = false;
        EventManager.Instance.TriggerEvent(EventType.SetBroadcastUIActive, isTrue);
	}
	
	public void FinishBroadcastFail(string str)
	{

	}
	
	/// <summary>
	/// Behaves the same as a successful finish, so the broadcast UI is hidden whether the broadcast
	/// ended normally or with an error.
	/// </summary>
	public void BroadcastDidFinishWithError(string str)
	{
        bool isTrue = false;
        EventManager.Instance.TriggerEvent(EventType.SetBroadcastUIActive, isTrue);
	}

}
