// Replaces NGUI: UILabel, a widget showing text with its size, colours and gradient.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    static readonly Regex mMarkup = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bicsu]|/?su[bp]|/?url(?:=[^\]]*)?)\]");

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] bool mApplyGradient = false;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    bool mPrintedValid;
    Vector2 mPrintedSize;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText != value)
            {
                mText = value;
                MarkAsChanged();
            }
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            if (mFontSize != value)
            {
                mFontSize = value;
                MarkAsChanged();
            }
        }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public bool applyGradient
    {
        get { return mApplyGradient; }
        // The setter only stores the value and does not mark the label changed, whereas NGUI's
        // setter marks the label changed when the value differs.
        set { mApplyGradient = value; }
    }

    public Color gradientTop
    {
        get { return mGradientTop; }
        set { mGradientTop = value; }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; }
    }

    public override void MarkAsChanged()
    {
        mPrintedValid = false;
        base.MarkAsChanged();
    }

    /// <summary>
    /// Size of the printed text without markup: full-width characters advance a whole font size, others half of it;
    /// lines break at new lines and where they would pass the label's width.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            if (!mPrintedValid)
            {
                mPrintedValid = true;
                mPrintedSize = Measure(mMarkup.Replace(mText ?? "", ""));
            }
            return mPrintedSize;
        }
    }

    Vector2 Measure(string s)
    {
        if (s.Length == 0) return Vector2.zero;
        // Lines always wrap at the widget's width here; NGUI wraps only in overflow modes other
        // than ResizeFreely.
        float maxWidth = mWidth;
        float lineWidth = 0f, widest = 0f;
        int lines = 1;
        for (int i = 0; i < s.Length; ++i)
        {
            char c = s[i];
            if (c == '\n')
            {
                widest = Mathf.Max(widest, lineWidth);
                lineWidth = 0f;
                ++lines;
                continue;
            }
            float advance = c >= 0x1100 ? mFontSize : mFontSize * 0.5f;
            if (lineWidth > 0f && lineWidth + advance > maxWidth)
            {
                widest = Mathf.Max(widest, lineWidth);
                lineWidth = 0f;
                ++lines;
            }
            lineWidth += advance;
        }
        widest = Mathf.Max(widest, lineWidth);
        return new Vector2(widest, lines * mFontSize);
    }
}
