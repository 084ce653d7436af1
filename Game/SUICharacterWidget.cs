/*
 * Shows a 3D character inside a 2D NGUI widget. Init builds a stage from a prefab under the owner.
 * It sets up the stage's Mount3DUI so a 3D camera renders onto the widget's rectangle, using the
 * owning displayer's UI camera, and it creates a CreatureView under the stage. SetCharacter
 * rebuilds that view with a skeleton, body part, animation and rotation, and SetBackGround
 * configures the stage. PlayEffect attaches one effect at a time to the view and relays its events
 * through EffectViewEvent, and Release tears down the stage, the view and the current effect.
 */
using UnityEngine;

public class SUICharacterWidget : ASteinUIWidgetBase
{
    private CreatureView _view;
    private GameObject _stageRootPrefab;
    private GameObject _stageRoot;
    private UIWidget to2DRect;
    private Camera toCamera2D;
    private Mount3DUI _mount3DUI;
    private CharacterStage _stage;
    private GameEffectBase _effect;

    public SUICharacterWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    /**特效事件**/
    public event EffectViewEventDelegate EffectViewEvent;

    /// <summary>
    /// Sets the layer on the stage root and, through NGUITools.SetLayer, on its children. These
    /// include the character view that CreateView parents there.
    /// </summary>
    public int layer
    {
        set
        {
            NGUITools.SetLayer(_stageRoot, value);
        }
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        var uiType = GetUIType(owner);
        var displayer = SteinGUIManager.GetInstance().GetUIDisplayer(uiType);

        // The prefab is loaded only while the field is still null, but each Init still
        // instantiates a new stage root.
        if (_stageRootPrefab == null)
        {
            _stageRootPrefab = Resources.Load<GameObject>("character_stage_root");
        }

        _stageRoot = GameObject.Instantiate(_stageRootPrefab) as GameObject;
        _stageRoot.transform.parent = owner.transform;
        _stageRoot.transform.localPosition = new Vector3(0, 2000, 0);

        // Cancels the displayer's scale so the stage keeps unit size in world space; a displayer
        // scale of 0.5 gives the stage a scale of 2.
        var displayScale = 1 / displayer.transform.localScale.x;
        _stageRoot.transform.localScale = new Vector3(displayScale, displayScale, displayScale);

        _mount3DUI = _stageRoot.GetComponent<Mount3DUI>();
        _mount3DUI.toCamera2D = displayer.UICamera;
        // The 3D camera sees only layer 13 for a Normal2D owner and only layer 12 otherwise.
        _mount3DUI.fromCamera3D.cullingMask = 1 << (uiType == SteinUIType.Normal2D ? 13 : 12);
        // A depth 0.1 below the UI camera makes the 3D camera render first; a UI camera depth of 5
        // gives 4.9.
        _mount3DUI.fromCamera3D.depth = _mount3DUI.toCamera2D.depth - 0.1f;
        _mount3DUI.fromCamera3D.orthographicSize = 1.1f;
        _mount3DUI.to2DRect = data.widget.GetComponent<UIWidget>();

        _stage = _stageRoot.GetComponent<CharacterStage>();


        if (_view == null)
        {
            _view = CreateView();
        }
    }

    /// <summary>
    /// Falls back to Normal2D when no AStein2DUIBase is found among the owner's parents.
    /// </summary>
    private SteinUIType GetUIType(WidgetOwner owner)
    {
        var uiType = SteinUIType.Normal2D;

        var ui2DBase = NGUITools.FindInParents<AStein2DUIBase>(owner.gameObject);
        if (ui2DBase != null)
        {
            uiType = (SteinUIType)ui2DBase.UIType;
        }
        return uiType;
    }

    public void SetCharacter(int bipId, int bodyId, float rotation, int actionId = 5)
    {
        if (_view == null)
        {
            _view = CreateView();
        }

        // Releasing and reinitializing clears the previous character before the new skeleton,
        // animation, rotation and body part are applied.
        _view.Release();
        _view.Init();

        _view.HandleCreatureBipChangeEvent(bipId);
        _view.lagecyAnimator.CrossFade(actionId);
        _view.transform.localRotation = Quaternion.Euler(0, rotation, 0);

        _view.HandleCreatureBodypartChangeEvent(new CreatureCorporalityElementData(0, bodyId));
    }

    public void SetDrty()
    {
        _mount3DUI.isDrty = true;
    }

    public void SetBackGround(int bgIndex, float bgScale, bool synViewScale = false)
    {
        // An index of -1 leaves the stage background and its scale unchanged.
        if (bgIndex != -1)
        {
            _stage.SetupLoader(bgIndex);
            _stage.Scale = bgScale;
        }

        // Scales the view on x and y only, by the inverse of bgScale; a bgScale of 2 gives 0.5.
        if (synViewScale)
        {
            _view.transform.localScale = new Vector3(1 / bgScale, 1 / bgScale, 1f);
        }
    }

    protected CreatureView CreateView()
    {
        var view = CreatureView.CreateCreatureView();
        view.transform.parent = _stageRoot.transform;
        view.transform.localPosition = new Vector3(0, -1.2f, 0);
        view.transform.localScale = Vector3.one;
        // Faces the character 180 degrees around y; SetCharacter later replaces this with its own
        // rotation.
        view.transform.localRotation = Quaternion.Euler(0, 180, 0);
        view.gameObject.layer = 11;

        view.useShadow = false;

        view.Init();

        return view;
    }

    public void ResetView()
    {
        _view.Release();
        ReleaseEffect();
    }

    public override void Release()
    {
        _stage.Release();
        // ResetView already calls ReleaseEffect, which nulls _effect, so the second ReleaseEffect
        // finds nothing to stop.
        ResetView();
        ReleaseEffect();
    }

    /// <summary>
    /// Passes each event to EffectViewEvent subscribers first, then on EndEvent detaches from the
    /// current effect so it stops calling back.
    /// </summary>
    protected void InvokePendingStateChangeEvent(EffectViewEventType type, object effect)
    {
        if (EffectViewEvent != null)
        {
            EffectViewEvent(type, effect);
        }

        switch (type)
        {
            case EffectViewEventType.EndEvent:
                if (_effect != null)
                {
                    _effect.ViewObject.effectViewEvent -= InvokePendingStateChangeEvent;
                }
                break;
        }
    }

    public void PlayEffect(int effectId)
    {
        // Detaches from the previous effect before _effect is replaced, so an old effect can no
        // longer call into this widget.
        if (_effect != null)
        {
            _effect.ViewObject.effectViewEvent -= InvokePendingStateChangeEvent;
        }

        _effect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, effectId,
               true, _view, null, null, null);

        //callback InvokePendingStateChangeEvent
        _effect.ViewObject.effectViewEvent -= InvokePendingStateChangeEvent;
        // Removing before adding keeps the handler from being attached twice to the same view
        // object.
        _effect.ViewObject.effectViewEvent += InvokePendingStateChangeEvent;
    }

    public void StopEffect()
    {
        // Removes the effect through the manager but keeps the reference; ReleaseEffect is what
        // clears it.
        if (_effect != null)
        {
            GameEffectManager.GetInstance().RemoveEffect(_effect);
        }
    }

    private void ReleaseEffect()
    {
        StopEffect();
        _effect = null;
    }
}
