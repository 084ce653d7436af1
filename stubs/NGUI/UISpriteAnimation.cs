// Replaces NGUI: UISpriteAnimation, steps its sprite through the atlas sprites whose names start with namePrefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public delegate void AnimComplete(UISpriteAnimation anim);

    /// <summary>Raised each time the last frame has been shown.</summary>
    public event AnimComplete OnAnimComplete;

    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;

    UISprite mSprite;
    List<string> mSpriteNames = new List<string>();
    int mIndex;
    float mDelta;
    bool mActive = true;

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || framesPerSecond <= 0) return;
        mDelta += RealTime.deltaTime;
        float rate = 1f / framesPerSecond;
        // Without frames in the atlas a pass still lasts one frame, so OnAnimComplete comes.
        int count = Mathf.Max(1, mSpriteNames.Count);
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (mIndex + 1 >= count)
            {
                if (loop) mIndex = 0;
                else mActive = false;
                if (OnAnimComplete != null) OnAnimComplete(this);
                if (!loop) return;
            }
            else ++mIndex;
            if (mSprite != null && mIndex < mSpriteNames.Count) mSprite.spriteName = mSpriteNames[mIndex];
        }
    }

    /// <summary>Collects the frames: sprites of the atlas whose names start with namePrefix, by name.</summary>
    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        List<UISpriteData> sprites = mSprite.atlas.spriteList;
        for (int i = 0; i < sprites.Count; ++i)
        {
            UISpriteData sprite = sprites[i];
            if (sprite != null && (string.IsNullOrEmpty(namePrefix) || sprite.name.StartsWith(namePrefix)))
                mSpriteNames.Add(sprite.name);
        }
        mSpriteNames.Sort(string.CompareOrdinal);
    }

    /// <summary>Starts again from the first frame.</summary>
    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSpriteNames.Count == 0) RebuildSpriteList();
        if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[mIndex];
    }
}
