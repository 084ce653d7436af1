/*
 * Component that turns an integer animation-event parameter into a typed event, appends each
 * dispatch to a growing text buffer and raises it to subscribers, logging any exception instead of
 * rethrowing it.
 */
using UnityEngine;
using System.Text;
public delegate void SteinAnimEvent(SteinAnimEventType animEventType);
public class AnimEventDispatcher : MonoBehaviour {

	public event SteinAnimEvent OnSteinAnimEvent;
    public StringBuilder debugstring = new StringBuilder();
    
	protected void InvokeEvent(SteinAnimEventType eventType)
	{
		try {

            debugstring.AppendLine("Dispatch AnimEvent[" + eventType + "]");
		
			//event
			if (this.OnSteinAnimEvent != null)
				this.OnSteinAnimEvent(eventType);
	
		} catch (System.Exception e) {
			Debug.LogError(e.ToString());
		}
	}

	public void TriggerAnimEvent(int param)
	{
		 InvokeEvent((SteinAnimEventType) param);
	}
}
