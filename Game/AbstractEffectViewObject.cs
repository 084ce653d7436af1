/*
 * Base for effect views. Awake runs Startup once to stamp bornTime, SetSource and SetTarget place
 * and aim the object, and BeginUpdate switches on ticking. Each TryUpdate then calls the subclass
 * FrameUpdate, and a false result terminates and destroys the object. PreProcess runs
 * InternalPreProcess only while the dirty flag is set. Pause records the real time so subclasses
 * can measure how long they were paused, and DispatchEvent forwards events to effectViewEvent
 * listeners.
 */
using System;
using UnityEngine;

public abstract class AbstractEffectViewObject : MonoBehaviour
{
	public float bornTime;

	protected ICreatureBip _source;
	protected ICreatureBip _target;
	private bool _inited = false;
	private bool _prePrecessed = false;
	private bool _updateFlag = false;
	protected float additionRotation;
	/// <summary>
	/// 挂载节点
	/// </summary>
	public static Transform DefaultNode = null;



	public abstract EffectType effectType { get; }

	public event EffectViewEventDelegate effectViewEvent;

	/// <summary>
	/// Updates this instance.
	/// </summary>
	/// @deltaTime 上一次刷新到此次刷新的时间间隔
	/// <returns>The update.</returns>
	public abstract bool FrameUpdate(float detlaTime);
	public ICreatureBip Target
	{
		get
		{
			return _target;
		}
	}

	void Start()
	{

	}

	/// <summary>
	/// Nothing runs until BeginUpdate sets the flag; after EndUpdate, calls are ignored rather than
	/// terminating the effect.
	/// </summary>
	public virtual void TryUpdate(float deltaTime)
	{
		if (_updateFlag && !FrameUpdate(deltaTime))
		{
			Terminate();
		}
	}

	void Awake()
	{
		OnSpawned();
	}

	public virtual void OnSpawned()
	{
		// The guard keeps Startup to one run even when OnSpawned is called again after Awake.
		if (!_inited)
		{
			Startup();
			_inited = true;
		}
	}

	public virtual void OnDesPawned()
	{

	}

	public abstract void SetEffectParams(string[] effectParam);

	public virtual void Startup()
	{
		bornTime = Time.time;
	}
	public virtual void OnDestroy()
	{

	}
	
	public virtual void Terminate()
	{
		_source = null;
		_target = null;
		UnityEngine.Object.Destroy(gameObject);
	}

	private bool _paused = false;
	private float _pauseBornTime = 0;
	protected bool paused
	{
		get
		{
			return _paused;
		}
	}
	protected float pauseBornTime
	{
		get
		{
			return _pauseBornTime;
		}
	}
	/// <summary>
	/// 暂停特效（GameUnit身上对应的特效）
	/// </summary>
	public virtual void Pause()
	{
		_paused = true;
		// Stored in real time so a subclass can subtract it on Resume; CommonEffectViewObject
		// shifts bornTime by that gap.
		_pauseBornTime = Time.realtimeSinceStartup;
	}

	public virtual void Resume()
	{
		_paused = false;
		this.gameObject.SetActive(true);
	}

	private void SetSouceInternal(ICreatureBip source)
	{
		Transform node = null;
		if (source != null)
		{
			node = source.GetTransform;
		}
		// Parenting to the source and zeroing the local pose copies its world position and
		// rotation. The yaw is read in radians (90 degrees gives about 1.571) before reparenting
		// under DefaultNode, which keeps the world pose. A null source leaves the effect at the
		// world origin.
		transform.parent = node;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		additionRotation = transform.rotation.eulerAngles.y*Mathf.Deg2Rad;
		transform.parent = DefaultNode;
	}

	private void SetTargetInternal(ICreatureBip target)
	{
		Transform node = null;
		if (target != null)
		{
			node = target.GetTransform;
			// Turns the effect's forward axis toward the target; a null target leaves the rotation
			// set from the source.
			transform.LookAt(node);
		}
	}
	public virtual void SetSource(ICreatureBip source)
	{
		_source = source;
		SetSouceInternal(source);
	}

	public virtual void SetTarget(ICreatureBip target)
	{
		_target = target;
		SetTargetInternal(target);
	}

	protected virtual void DispatchEvent(EffectViewEventType type, object param = null)
	{
		if (effectViewEvent != null)
		{
			effectViewEvent(type, param);
		}
	}


    public virtual void Show(bool tf)
    {
        if(GetComponent("Renderer")!=null)
            GetComponent<Renderer>().enabled = tf;
    }

	/// <summary>
	/// 特效预处理
	/// </summary>
	public virtual void PreProcess()
	{
		if (!_prePrecessed)
		{
			_prePrecessed = true;
			InternalPreProcess();
		}
	}

	/// <summary>
	/// 设置预处理标志，以便下次预处理时，能重新预处理
	/// </summary>
	public virtual void SetDirty()
	{
		_prePrecessed = false;
	}

	/// <summary>
	/// 特效是否脏了，脏了的预处理才会生效
	/// </summary>
	public virtual bool IsDirty()
	{
		return !_prePrecessed;
	}

	public virtual void InternalPreProcess()
	{

	}

	public virtual void BeginUpdate()
	{
		_updateFlag = true;
	}
	public virtual void EndUpdate()
	{
		_updateFlag = false;
	}

	protected void ChangeLayer()
	{
		// Only direct children are switched: layer 0 while paused, 15 otherwise.
		if (_paused)
		{
			foreach (Transform child in this.transform)
			{
				child.gameObject.layer = 0;
			}
		}
		else
		{
			foreach (Transform child in this.transform)
			{
				child.gameObject.layer =15;
			}
		}	
	}
}
