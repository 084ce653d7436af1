/*
 * Singleton created on first use. It keeps the list of live characters, parents each character's
 * view under a scene root named SpriteNode, and passes per-frame updates, buff clearing and
 * collider removal to every character in the list. Startup registers it with the network manager
 * and SDevidedUpdater, and Terminate undoes both. Characters are unique by spriteId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteinCharacterManager : IMessageListener, IUpdateListener, IHFUpdateListener
{
	private static SteinCharacterManager _instance = null;

	private Transform SpriteRootNode = null;

    private List<ASteinCharacterBase> SpriteList = new List<ASteinCharacterBase>();
	
	private SteinCharacterManager()
	{
		if(SpriteRootNode == null)
		{
			// Reuses an existing SpriteNode object in the scene or creates one.
			GameObject gamgObj = GameObject.Find("SpriteNode");
			if(gamgObj == null)
            {
				gamgObj = new GameObject("SpriteNode");
			}
			SpriteRootNode = gamgObj.transform;
		}
    }
	
	public static SteinCharacterManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new SteinCharacterManager();
		}
		
		return _instance;
	}
	
	public void Startup()
	{
		NetworkManager.GetInstance().AddMessageListener(this);

		SDevidedUpdater.AddUpdateListener(this);
	}
	
	public void Terminate()
	{
		NetworkManager.GetInstance().RemoveMessageListener(this);
		SDevidedUpdater.RemoveUpdateListener(this);
	}
	
    public void Add(ASteinCharacterBase newSprite)
    {
        // A duplicate spriteId is turned away with a warning and the list stays unchanged.
        if (FindSprite(newSprite.spriteId) != null)
        {
            Debug.LogWarning("Try to add a sprite that already added [" + newSprite.spriteId + "]");
            return;
        }

        newSprite.characterView.transform.parent = SpriteRootNode;

		SpriteList.Add(newSprite);
    }

    public void ClearBuff()
    {
        foreach (ASteinCharacterBase target in SpriteList)
        {
            GameHero tempHero = target.characterModel;
            tempHero.ClearBuff();
        }
    }

    public ASteinCharacterBase FindSprite(int id)
    {
        return SpriteList.Find(x => x.spriteId == id);
    }

	public void Remove(ASteinCharacterBase toRemove)
	{
        if (SpriteList.Contains(toRemove))
        {
            // Detaches the view from the root before releasing the character and removing its
            // events.
            toRemove.characterView.transform.parent = null;

            toRemove.Release();
            toRemove.RemoveEvent();

            SpriteList.Remove(toRemove);
        }
        else
        {
            Debug.LogWarning("Trying to remove unmanaged sprite [" + toRemove.spriteId + "]");
        }
    }
	
	public void RemoveAll()
	{
		// Loops over a copy because Remove changes SpriteList.
		List<ASteinCharacterBase> sprites = new List<ASteinCharacterBase>();
        sprites.AddRange(SpriteList);

        foreach (ASteinCharacterBase spriteToRemove in sprites)
		{
			Remove(spriteToRemove);
		}
	}

    public int GetSpriteNumByCamp(CharacterCampType type)
    {
        List<ASteinCharacterBase> entity = SpriteList.FindAll(X => X.campType == type);
        return entity.Count;
    }

    public void RemoveCollider(ASteinCharacterBase target)
    {
        foreach (ASteinCharacterBase temp in SpriteList)
        {
            // Every other character drops the target from its path avoidance, and the target
            // itself is skipped.
            if (temp.spriteId != target.spriteId)
            {
                temp.characterView.pathAvoid.RemoveCollidingCharacter(target);
            }
        }
    }

    public void FrameUpdate(float deltaTime)
    {
        foreach (ASteinCharacterBase sprite in SpriteList)
        {
            sprite.Update(deltaTime);
        }
    }

    public bool OnMessage(MessageBase message)
    {
        // Handles no messages and returns false for each one.
        return false;
    }
}
