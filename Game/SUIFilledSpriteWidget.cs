/*
 * Exposes the fill amount of a widget's filled UISprite. Init logs an error when the sprite is
 * missing or is not of the Filled type.
 */
using UnityEngine;

public class SUIFilledSpriteWidget : ASteinUIWidgetBase
{
    public UISprite sprite;

    public SUIFilledSpriteWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        sprite = data.widget.GetComponent<UISprite>();

        if (null == sprite)
        {
            Debug.LogError("SUIFilledSpriteWidget Init Failed!! owner["+owner.name+"]widget["+data.widget.name+"]");
            return;
        }

        // A sprite of another type is still kept in the field; only the error is logged.
        if (sprite.type != UIBasicSprite.Type.Filled)
        {
            Debug.LogError("SUIFilledSpriteWidget Init Failed!! UISprite["+data.widget.name+"] is NOT a filled sprite");
            return;
        }
    }

    /// <summary>
    /// Reads and writes the sprite's NGUI fill amount, where 0 is empty and 1 is full.
    /// </summary>
    public float Amount 
    {
        get
        {
            return sprite.fillAmount;
        }

        set
        {
            sprite.fillAmount = value;
        }
    }

    public override void Release()
    {
        //do nothing
    }
}
