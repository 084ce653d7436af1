/*
 * Fills one Unity LightmapData with up to two textures, far and near, and raises one completion
 * event once both are assigned or skipped. An id above zero requests a texture resource, and that
 * resource's callback writes into targetLightmapData. An id of zero or less marks that half ready
 * at once. SetupLoader checks for completion at its end, so it can raise the event itself: a
 * subscriber has to be attached before SetupLoader is called.
 */
using UnityEngine;

public delegate void LightmapLoadCompleteDele();

public class LightmapLoader
{
    private SteinLightmapData _steinLightmapData;
    public LightmapData targetLightmapData;
    private TextureResource _farlightmapRes;
    private TextureResource _nearlightmapRes;

    /// <summary>
    /// Set either for a skipped id or by the matching texture callback.
    /// </summary>
    protected bool _farReady;
    protected bool _nearReady;
    /// <summary>
    /// Keeps the event to a single firing, although both callbacks and the end of SetupLoader all
    /// try to raise it.
    /// </summary>
    protected bool _completeEventInvoked;

    public event LightmapLoadCompleteDele OnLightmapLoadComplete;

    protected bool Ready
    {
        get
        {
            return _farReady && _nearReady;
        }
    }

    public void SetupLoader(LightmapData owner, SteinLightmapData data)
    {
        targetLightmapData = owner;
        _steinLightmapData = data;

        // Example: farLightmapId 0 and nearLightmapId 12 mark far ready now, and completion then
        // waits only on texture 12.
        if (_steinLightmapData.farLightmapId > 0)
        {
            _farlightmapRes = SteinResourceManager.GetInstance().GetResource(SteinResType.Texture, data.farLightmapId) as TextureResource;
            _farlightmapRes.ApplyResource(HandleFarLightmapReady);
        }
        else
        {
            _farReady = true;
        }

        if (_steinLightmapData.nearLightmapId > 0)
        {
            _nearlightmapRes = SteinResourceManager.GetInstance().GetResource(SteinResType.Texture, data.nearLightmapId) as TextureResource;
            _nearlightmapRes.ApplyResource(HandleNearLightmapReady);
        }
        else
        {
            _nearReady = true;
        }

        TryInvokeCompleteEvent();
    }

    protected void HandleFarLightmapReady(SteinResType resType, int id)
    {
        targetLightmapData.lightmapFar = _farlightmapRes.MainRes as Texture2D;
        _farReady = true;

        TryInvokeCompleteEvent();
    }

    protected void HandleNearLightmapReady(SteinResType resType, int id)
    {
        targetLightmapData.lightmapNear = _nearlightmapRes.MainRes as Texture2D;
        _nearReady = true;

        TryInvokeCompleteEvent();
    }

    protected void TryInvokeCompleteEvent()
    {
        // If no subscriber is attached when both halves are ready, the flag stays false and
        // nothing fires.
        if (Ready && OnLightmapLoadComplete != null && !_completeEventInvoked)
        {
            OnLightmapLoadComplete();
            _completeEventInvoked = true;
        }
    }

    #region IReleasable implementation
    /// <summary>
    /// Drops the data references and releases both texture resources. The ready flags and the fired
    /// flag are left as they are.
    /// </summary>
    public void Release()
    {
        _steinLightmapData = null;
        targetLightmapData = null;

        if (_farlightmapRes != null)
        {
            _farlightmapRes.Release();
        }

        if (_nearlightmapRes != null)
        {
            _nearlightmapRes.Release();
        }
    }
    #endregion    
}
