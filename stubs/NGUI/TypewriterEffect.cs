// Replaces NGUI: TypewriterEffect, reveals the text of its label a few characters per second.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    UILabel mLabel;
    string mFullText;
    string mShown;
    int mOffset;
    float mNextChar;

    /// <summary>True while part of the label's text is still hidden.</summary>
    public bool IsWriting
    {
        get { return mFullText != null && mOffset < mFullText.Length; }
    }

    /// <summary>Shows the whole text at once.</summary>
    public void ShowAll()
    {
        if (mFullText == null) return;
        mOffset = mFullText.Length;
        Write();
    }

    void Write()
    {
        mShown = mFullText.Substring(0, mOffset);
        mLabel.text = mShown;
    }

    void Update()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            if (mLabel == null) return;
        }

        // A text set on the label from outside starts a new reveal.
        if (mFullText == null || mLabel.text != mShown)
        {
            mFullText = mLabel.text;
            mOffset = 0;
            mNextChar = 0f;
            Write();
        }

        if (mOffset >= mFullText.Length) return;
        mNextChar -= RealTime.deltaTime;
        while (mNextChar <= 0f && mOffset < mFullText.Length)
        {
            mOffset = NextOffset(mFullText, mOffset);
            mNextChar += 1f / Mathf.Max(1, charsPerSecond);
        }
        Write();
    }

    /// <summary>Offset after the next shown character; colour and style markup such as [ff0000] or [-] is passed over whole.</summary>
    static int NextOffset(string text, int offset)
    {
        while (offset < text.Length && text[offset] == '[')
        {
            int close = text.IndexOf(']', offset);
            if (close < 0 || close - offset > 9) break;
            offset = close + 1;
        }
        return Mathf.Min(offset + 1, text.Length);
    }
}
