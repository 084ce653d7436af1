/*
 * Creates and destroys per-character HUD roots under one shared manager object. Each root gets a
 * HUDContainer bound to the character's model events and a HUDPosUpdater. DestroyHUD releases the
 * container before destroying its GameObject.
 */
using System;
using UnityEngine;

public class CharacterHUDManager : MonoBehaviour
{
  public Camera hudCamera;
  private static CharacterHUDManager _instance;

  /// <summary>
  /// Lazy lookup that tries the cached instance first, then any instance in the scene, and last a
  /// "HUDObject" that is found or created and given the component.
  /// </summary>
  public static CharacterHUDManager GetInstance()
  {
    if ((UnityEngine.Object) CharacterHUDManager._instance == (UnityEngine.Object) null)
      CharacterHUDManager._instance = UnityEngine.Object.FindObjectOfType<CharacterHUDManager>();
    if ((UnityEngine.Object) CharacterHUDManager._instance == (UnityEngine.Object) null)
    {
      GameObject gameObject = GameObject.Find("HUDObject");
      if ((UnityEngine.Object) gameObject == (UnityEngine.Object) null)
        gameObject = new GameObject("HUDObject");
      CharacterHUDManager._instance = SteinGeneralUtils.EnsureComponent<CharacterHUDManager>(gameObject);
    }
    return CharacterHUDManager._instance;
  }

  public HUDContainer CreateHud(ASteinCharacterBase character)
  {
    GameObject gameObject = new GameObject("HUD");
    gameObject.transform.parent = this.gameObject.transform;
    gameObject.transform.localScale = Vector3.zero;
    HUDContainer hudContainer = SteinGeneralUtils.EnsureComponent<HUDContainer>(gameObject);
    hudContainer.SetOwner(character);
    HUDPosUpdater hudPosUpdater = SteinGeneralUtils.EnsureComponent<HUDPosUpdater>(gameObject);
    hudPosUpdater.offset = new Vector3(0.0f, 1f, 0.0f);
    hudPosUpdater.Init();
    hudPosUpdater.SetOwner(character);
    return hudContainer;
  }

  public void DestroyHUD(HUDContainer toDestroy)
  {
    // Release unsubscribes from the owner's model and removes every item first, so none stay
    // hooked to the model once the object is gone.
    toDestroy.Release();
    UnityEngine.Object.Destroy((UnityEngine.Object) toDestroy.gameObject);
  }
}
