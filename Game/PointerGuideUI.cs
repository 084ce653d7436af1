/*
 * Bare guide UI on the Close layer with a thickness of 10; it binds no widgets and runs no setup
 * of its own.
 */
using UnityEngine;

public class PointerGuideUI : AStein2DUIBase
{
    #region Members
    #endregion

    #region Override Methods

    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
    }

    #endregion

    #region Override Attributes

    /// <summary>
    /// 所属的ui层级
    /// </summary>
    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.Close;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10f;
        }
    }

    #endregion
}
