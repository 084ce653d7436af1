/*
 * Abstract base for a character's movement component: subclasses supply FaceTo, MoveTo and Stop,
 * while this base keeps speed and move state, turns the object by yaw only, reports move events
 * with the owner set by Init, and asks an optional canMove callback.
 */
using UnityEngine;

public delegate void OnSteinMoveEvent(SteinMoveEventType eventType,ASteinCharacterBase owner);

public delegate bool CanMoveDelegate();

public abstract class AMoveController : MonoBehaviour
{
    protected ASteinCharacterBase owner;
    public CanMoveDelegate canMove;

    public float rotationSpeed = 6.0f;
	public float speed = 6.5f;
	public SteinMoveState moveState = SteinMoveState.Idle;
	
	public event OnSteinMoveEvent OnMoveEvent;
	
	public virtual void Init(ASteinCharacterBase owner)
	{
        this.owner = owner;
	}
	
	protected virtual void RotateTowards(Vector3 dir)
	{
        if (dir == Vector3.zero)
        {
            return;
        }
		// Pitch and roll are zeroed so a direction like (1,1,0) still faces +X while staying
		// level.
		Quaternion directionQuat = Quaternion.LookRotation(dir);
        Vector3 eulerAngles = directionQuat.eulerAngles;
        eulerAngles.z = 0;
        eulerAngles.x = 0;
        directionQuat = Quaternion.Euler(eulerAngles);
		transform.rotation = directionQuat;
	}
	
	public abstract void FaceTo(Vector3 dest);

	public abstract void MoveTo(Vector3 dest);
	
	public abstract void Stop();

    protected void InvokeMoveEvent(SteinMoveEventType eventType)
	{
        if (OnMoveEvent != null)
        {
            OnMoveEvent(eventType, owner);
        }
	}

    protected bool CanMove()
    {
        // No callback assigned means movement is allowed.
        if (canMove == null)
        {
            return true;
        }
        else
        {
            return canMove();
        }
    }
}
