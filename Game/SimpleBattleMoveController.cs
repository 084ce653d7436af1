/*
 * Moves a character toward a destination each physics step in two phases. First it turns to face
 * forward or backward along the world Z axis. Then it steps in one of eight directions and snaps
 * onto the ground with a downward raycast. MoveTo and Stop set moveState and raise move events,
 * and FixedUpdate acts on that state and reports ReachDest once within destReachDistance.
 */
using UnityEngine;

public class SimpleBattleMoveController : AMoveController {

	public enum Direction{
		forward = 0,
		backward
	}
	
	public Direction lastDir = Direction.forward;
	public Direction curDir = Direction.forward;
	
	/// <summary>
	/// worldX is the world Z axis and worldY the world X axis, so facing only chooses between +Z
	/// and -Z.
	/// </summary>
	private Vector3 worldX = Vector3.forward;
    private Vector3 worldY = Vector3.right;

    protected Vector3 curDest;
	public float destReachDistance = 1f;
	
	public bool raycastingForGroundPlacement = true;
	/// <summary>
	/// Layer 10 only.
	/// </summary>
	public LayerMask groundMask = 1 << 10;
	public float centerOffset = 1f;

	public override void Init(ASteinCharacterBase owner){
		base.Init(owner);
	}
	
	public override void MoveTo (Vector3 dest)
	{
		curDest = dest;
		
		// From rest the character turns first. If it is already moving, it keeps moving toward the
		// new destination.
		if(moveState == SteinMoveState.Idle){
			moveState = SteinMoveState.FacingDir;
			InvokeMoveEvent(SteinMoveEventType.BeginFacing);
		}
		else{
			moveState = SteinMoveState.Moving;
			InvokeMoveEvent(SteinMoveEventType.BeginMove);
		}
	}

	public override void FaceTo (Vector3 dest)
	{
	}
	
	public override void Stop ()
	{
		moveState = SteinMoveState.Idle;
		InvokeMoveEvent(SteinMoveEventType.Stop);
	}
	
	protected void FaceTo ()
	{
	}
	
	protected bool NeedFacing ()
	{
		return false;
	}
	
	public void FixedUpdate()
	{
		if(moveState == SteinMoveState.Idle){
			return;
		}
		
		if(Vector3.Distance(transform.position, curDest) < destReachDistance){
			moveState = SteinMoveState.Idle;
			InvokeMoveEvent(SteinMoveEventType.ReachDest);
			return;
		}

		
		Vector3 dir = (curDest - transform.position).normalized;
		
		float forward_dot = Vector3.Dot(dir, worldX);
		float right_dot = Vector3.Dot(dir, worldY);

		lastDir = curDir;
		// A direction with a zero Z component keeps the previous facing.
		if(forward_dot > 0){
			curDir = Direction.forward;
		}
		else if(forward_dot < 0){
			curDir = Direction.backward;
		}
		
		// Crossing the target's Z position flips the facing and starts the turn again.
		if(lastDir != curDir){
			moveState = SteinMoveState.FacingDir;
			InvokeMoveEvent(SteinMoveEventType.BeginFacing);
		}
		
		if(moveState == SteinMoveState.FacingDir){
			Vector3 v = curDir == Direction.forward ? worldX : -worldX;
			float angle = Vector3.Angle(v, transform.forward);
			// Within 5 degrees the turn counts as done, and movement starts in this same step.
			if(angle < 5){
				moveState = SteinMoveState.Moving;
				InvokeMoveEvent(SteinMoveEventType.BeginMove);
			}
			else{
				RotateTowards(v);
			}
		}
		
		if(moveState == SteinMoveState.Moving){
			
			float worldDirX = 0;
			
			// Each component is rounded to one decimal and reduced to its sign, which gives eight
			// directions. For example, dir (0.96, 0, 0.28) becomes (1, 0, 1), is normalized to
			// about (0.71, 0, 0.71) and is scaled by speed times the fixed step. A component
			// smaller than 0.05 rounds to 0 and drops out.
			float dirX = Round(dir.x, 1);
			float dirZ = Round(dir.z, 1);
			
			if(dirX > 0){
				worldDirX = 1;
			}
			else if(dirX < 0){
				worldDirX = -1;
			}
			
			float worldDirZ = 0;
			
			if(dirZ > 0){
				worldDirZ = 1;
			}
			else if(dirZ < 0){
				worldDirZ = -1;
			}
			
			Vector3 worldDir = new Vector3(worldDirX, 0, worldDirZ);
			worldDir = worldDir.normalized;
			worldDir *= speed * Time.fixedDeltaTime;
			
			Vector3 position = transform.position;
			position += worldDir;
			transform.position = RaycastPosition(position, position.y);
			
		}
	}
	
	/// <summary>
	/// Rounds the absolute value and then restores the sign, so Round(-0.26, 1) gives -0.3.
	/// </summary>
	private float Round(float value, int length){
		bool negative = false;
		
		if(value < 0){
			negative = true;
			value = -value;
		}
		
		int mul = 1;
		for(int i=0;i < length; ++i){
			mul *= 10;
		}
		
		float r = Mathf.Round(value * mul);
		r /= mul;
		
		if(negative){
			r = -r;
		}
		
		return r;
	}
	
	private Vector3 RaycastPosition(Vector3 position, float lasty){
		if(raycastingForGroundPlacement){
			RaycastHit hit;
			// It is called with lasty equal to position.y, so the ray starts centerOffset above
			// the new position. Without a hit, the position is kept unchanged.
			float maxheight = Mathf.Max(centerOffset, lasty - position.y + centerOffset);
			
			if(Physics.Raycast(position + Vector3.up * maxheight, Vector3.down, out hit, Mathf.Infinity, groundMask)){
				position = hit.point;
			}
			else{
				
			}
		}
		
		return position;
	}
}
