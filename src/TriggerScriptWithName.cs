/*
 * Raises OnTriggered when a 2D trigger is entered, either by any collider or only by one whose
 * name contains triggeredName. PlaySound lets the event forward a sound name to the sound manager.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerScriptWithName : MonoBehaviour {

	public UnityEvent OnTriggered;
	public bool isTriggeredByName = true;
	public string triggeredName = string.Empty;

	public void SuccessfullyTriggered()
	{
		if(OnTriggered != null)
		{
			OnTriggered.Invoke();
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.name.Contains (triggeredName) && isTriggeredByName) {
			SuccessfullyTriggered ();
		}
		else if (!isTriggeredByName)
		{
			SuccessfullyTriggered ();
		}
	}

	public void PlaySound(string soundName)
    {
		SoundManager._instance.Play(soundName);
    }

}
