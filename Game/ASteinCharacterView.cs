/*
 * Unity view for one combat character. Init builds the movement, collider and rigidbody
 * components, then creates a child CreatureView and wires its animation, avatar and model events
 * both ways, replaying the model's current bip and body parts. Scale changes ease toward a target
 * each frame in Update. The HUD is created only after the bip has loaded and InitPos has run.
 * Release undoes the subscriptions and frees the HUD and the creature view.
 */
using System;
using UnityEngine;

public class ASteinCharacterView : MonoBehaviour 
{
    public ASteinCharacterBase ownerCharacter = null;
    public bool _posInited = false;

    public AMoveController moveController;
    public SimplePathAvoid pathAvoid;

    /// 该参数会影响角色是否能被"战斗中"相关效果点击到
    protected int Layer 
	{ 
		get { return _layer; } 
		set 
		{
			// Applies the layer through NGUITools.SetLayer only when the value actually changes.
			if(_layer != value)
			{
				_layer = value;
				NGUITools.SetLayer(gameObject, _layer);
			}
		} 
	}
    private int _layer;

    /// <summary>
    /// Order matters. ownerCharacter must already be assigned because InitSpriteViewRoot passes it
    /// to the move controller, and SetSpeed needs that controller to exist.
    /// </summary>
    public void Init(GameHero ownerModel)
    {
        InitSpriteViewRoot();
        InitMainCreatureView(ownerModel);

        //add speed
        SetSpeed(ownerModel.Speed);
    }

    /// <summary>
    /// Marks the position as set. InitHUD requires this before it will create the HUD.
    /// </summary>
    public void InitPos(CombatUnitTransform unitTransform)
    {
        transform.position = unitTransform.positon;
        transform.localRotation = unitTransform.rotation;

        _posInited = true;
    }

	//===========================================================================================================
    //Transform & MoveMent
	//===========================================================================================================
    protected void InitSpriteViewRoot()
    {
        // Takes the current x scale as the target, so UpdateScale does not animate from zero.
        _targetScale = transform.localScale.x;

        moveController = SteinGeneralUtils.EnsureComponent<SimpleBattleMoveController> (this.gameObject);
        pathAvoid = SteinGeneralUtils.EnsureComponent<SimplePathAvoid>(this.gameObject);

        moveController.Init(ownerCharacter);
        // The controller asks CanMoveCheck before moving, and subclasses can override it to block
        // movement.
        moveController.canMove = CanMoveCheck;
        moveController.OnMoveEvent += HandleOnMoveEvent;

        CapsuleCollider collider = SteinGeneralUtils.EnsureComponent<CapsuleCollider>(gameObject);
        collider.height = 3;
        collider.radius = 1;
        // Putting the center at half the height places the capsule's bottom at the object's
        // origin: height 3 gives center y 1.5.
        collider.center = new Vector3(0,collider.height/2,0);
        collider.isTrigger = true;

        Rigidbody rigidBody = SteinGeneralUtils.EnsureComponent<Rigidbody>(gameObject);
        rigidBody.freezeRotation = true;
        // No gravity, locked rotation and heavy drag keep the body from falling, spinning or
        // drifting after being pushed.
        rigidBody.drag = 20;
        rigidBody.useGravity = false;
    }

    private void Update()
    {
        this.UpdateScale(Time.deltaTime);
    }

    public float Height
    {
        get
        {
            return SteinGeneralUtils.EnsureComponent<CapsuleCollider> (this.gameObject).height;
        }
        set
        {
            // Keeps the center at half the new height: height 4 gives center y 2.
            SteinGeneralUtils.EnsureComponent<CapsuleCollider> (this.gameObject).height = (float)value;
            SteinGeneralUtils.EnsureComponent<CapsuleCollider>(this.gameObject).center = new Vector3(0,(float)value/2,0);
        }
    }

    public float Radius
    {
        get
        {
            return SteinGeneralUtils.EnsureComponent<CapsuleCollider>(this.gameObject).radius;
        }
        set
        {
            SteinGeneralUtils.EnsureComponent<CapsuleCollider>(this.gameObject).radius = (float)value;
        }
    }

	//Size
	protected float scaleSpeed = 6;
	/// <summary>
	/// How close the scale must get to the target before it snaps to it and stops.
	/// </summary>
	protected readonly float SCALE_ECLIPSE = 0.1f;
	protected bool _updateScale = false;
	protected bool _scaleDir = true;
	protected float _targetScale = 0;

	protected float _curScale
	{
		get
		{
			return transform.localScale.x;
		}
		set
		{
			transform.localScale = Vector3.one*value;
		}
	}
	
    public float Scale
    {
        get
        {
            return _targetScale;
        }
        set
        {
			float newScale = (float)value;
			if(newScale != _targetScale)
			{
				_updateScale = true;
				// The direction comes from the current visible scale, not the old target, so
				// changing the target during an animation can reverse it.
				_scaleDir = newScale > _curScale;
			}

			_targetScale = (float)newScale;
		}
    }

	/// <summary>
	/// Moves the visible scale toward _targetScale by scaleSpeed per second and snaps when close.
	/// Growing from 1 to 2 at dt 0.1 gives 1.6; next, 2.2 would leave 2-2.2 = -0.2 &lt; 0.1, so it
	/// snaps to 2. Shrinking from 2 to 1 gives 1.4; next, 0.8 gives 1-0.8 = 0.2 &gt; -0.1, so it
	/// snaps to 1.
	/// </summary>
	protected void UpdateScale(float deltaTime)
	{
		if(_updateScale)
		{
			if(_scaleDir)
			{
				float tempScale = _curScale+scaleSpeed*deltaTime;
				if(_targetScale - tempScale < SCALE_ECLIPSE)
				{
					_updateScale = false;
					_curScale = _targetScale;
				}
				else
				{
					_curScale = tempScale;
				}
			}
			else
			{
				float tempScale = _curScale-scaleSpeed*deltaTime;
				if(_targetScale-tempScale > -1*SCALE_ECLIPSE)
				{
					_updateScale = false;
                    _curScale = _targetScale;
                }
				else
				{
					_curScale = tempScale;
				}
			}
		}
	}

    public void MoveTo(Vector3 dest)
    {
        if(moveController)
        {
            // Keeps the current x and takes only y and z from dest: at x 2, dest (5,0,10) moves
            // toward (2,0,10). ModifyPosTo below uses dest unchanged.
            moveController.MoveTo(new Vector3(transform.position.x, dest.y, dest.z));
        }
    }

    public void ModifyPosTo(Vector3 dest)
    {
        if(moveController)
        {
            moveController.MoveTo(dest);
        }
    }

    public void SetSpeed(float speed)
    {
        if (moveController)
        {
            moveController.speed = speed;
        }
    }

    public void CancelMove()
    {
        if(moveController)
        {
            moveController.Stop();
        }
    }

    protected virtual bool CanMoveCheck()
    {
        //may override
		return true;
    }

    private void HandleOnMoveEvent(SteinMoveEventType eventType, ASteinCharacterBase owner)
    {
    }
	//===========================================================================================================

	//===========================================================================================================
	//Action
	//===========================================================================================================
	public event CharacterActionChangeDele OnActionChange;
    
    protected int _action;
	public int Action
	{
		get
		{
			return _action;
		}
		set
		{
			// Raises OnActionChange on every assignment, even when the value is unchanged. The
			// main creature view subscribes to this event.
			_action = value;
			
			if(OnActionChange != null)
			{
				OnActionChange.Invoke(_action);
			}
		}
	}
	//===========================================================================================================


	//===========================================================================================================
	//MainCreatureView
	//===========================================================================================================
    public void Release()
    {
        // Removes the subscriptions made in InitMainCreatureView, then frees the HUD before
        // releasing the creature view itself.
        OnActionChange -= _mainCreatureView.HandleActionChangeEvent;
        _mainCreatureView.OnSteinAnimEvent -= HandleOnSteinAnimEvent;
		_mainCreatureView.OnCreatureAvatarEvent -= HandleOnCreatureAvatarEvent;
        ownerCharacter.characterModel.CreatureBipChangeEvent -= _mainCreatureView.HandleCreatureBipChangeEvent;
        ownerCharacter.characterModel.CreatureBodypartChangeEvent -= _mainCreatureView.HandleCreatureBodypartChangeEvent;

        ReleaseHUD();

        _mainCreatureView.Release();
    }

    public CreatureView _mainCreatureView;

    public float AnimSpeed
    {
        get 
        { 
            return _mainCreatureView.AnimSpeed; 
        }
        set 
        { 
            _mainCreatureView.AnimSpeed = value; 
        }
    }

    protected void InitMainCreatureView(GameHero ownerModel)
    {
        _mainCreatureView = CreatureView.CreateCreatureView();
        _mainCreatureView.Init();
        // Parented at the local origin, so the creature view follows this object.
        _mainCreatureView.transform.parent = transform;
        _mainCreatureView.transform.localPosition = Vector3.zero;

        OnActionChange += _mainCreatureView.HandleActionChangeEvent;
        _mainCreatureView.OnSteinAnimEvent += HandleOnSteinAnimEvent;
		_mainCreatureView.OnCreatureAvatarEvent += HandleOnCreatureAvatarEvent;
        ownerModel.CreatureBipChangeEvent += _mainCreatureView.HandleCreatureBipChangeEvent;
        ownerModel.CreatureBodypartChangeEvent += _mainCreatureView.HandleCreatureBodypartChangeEvent;

        // Replays the model's current bip and every body part, so the view starts with the model's
        // present state instead of waiting for a change event.
        _mainCreatureView.HandleCreatureBipChangeEvent(ownerModel.MainBipId);
        foreach (CreatureCorporalityElementData data in ownerModel.BodypardMap.Values)
        {
            _mainCreatureView.HandleCreatureBodypartChangeEvent(data);
        }
    }

	private HUDContainer _hud = null;

	private void HandleOnCreatureAvatarEvent(CreatureAvatar.CreatureAvatarEvent eventType)
	{
        switch(eventType)
		{
		// A loaded bip is one of the two conditions InitHUD checks. If InitPos has not run yet,
		// this call creates nothing.
		case CreatureAvatar.CreatureAvatarEvent.BipLoaded:
                {  
			        //new to this,show character hp ui 
			        InitHUD();
                }
			break;
		}
	}
    
    public Transform FindMainCreatureBone(string boneName)
    {
        return _mainCreatureView.FindBone(boneName);
    }

    public event SteinAnimEvent MainCreatureActionEvent;

	public void HandleOnSteinAnimEvent(SteinAnimEventType eventType)
    {
        if(MainCreatureActionEvent != null)
        {
            MainCreatureActionEvent(eventType);
        }
    }

    public void ShowModel(bool show)
    {
        _mainCreatureView.ShowBodyPart(show);
    }

    public void RemoveHUD(HUDType type)
    {
        _hud.RemoveHUD(type, true);
    }

    public void InitHUD()
    {
        // The first call that passes both checks creates the HUD with an HP bar and popup text.
        // Later calls only point the existing HUD's HUDPosUpdater at ownerCharacter again.
        if (_mainCreatureView.bipLoaded && _posInited)
        {
            if (_hud == null)
            {
                //create HUD
                _hud = CharacterHUDManager.GetInstance().CreateHud(ownerCharacter);

				//AddHud first
				_hud.AddHUD(HUDType.HPBar);
				_hud.AddHUD(HUDType.PopupText);
            }
            else
            {
                HUDPosUpdater posUpdater = _hud.GetComponent<HUDPosUpdater>();
                posUpdater.SetOwner(ownerCharacter);
            }
        }
    }

    private void ReleaseHUD()
    {
        if (_hud != null)
        {
            CharacterHUDManager.GetInstance().DestroyHUD(_hud);
            // Clearing the reference lets a later InitHUD build a new HUD.
            _hud = null;
        }
    }
	//===========================================================================================================

    private bool _isManualSkill = false;
    /// <summary>
    /// 是否逻辑上处于手动释放技能的情况，可能会有轮询
    /// </summary>
    public bool IsManualSkill 
    {
        get
        {
            return _isManualSkill;
        }
        set
        {
            // Acts only on a change. It switches the layer (15 when manual, 8 otherwise) and tells
            // the shared manual-skill effect, keyed by spriteId, to add or drop this character.
            if (_isManualSkill != value)
            {
                _isManualSkill = value;
                Layer = value ? 15 : 8;

                SteinManualSkillEffect.GetInstance().SwitchEffect(ownerCharacter.spriteId, value);
            }
        }
    }
}
