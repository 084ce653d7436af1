/*
 * Singleton that loads two first-load resources, the UI resource EmptyUI and the System resource
 * SystemRes, before anything else. BeginFirstLoad requests each from SteinResourceManager with
 * FirstLoadResReady as the callback and counts them. Each callback calls LoadAll on its resource
 * and lowers the count. At zero, all shaders are warmed up and OnBasicResReady fires. Once ready,
 * later BeginFirstLoad calls raise the event at once without loading again.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Stein basic res loader.
/// 获取两个依赖资源包
/// System 系统资源包 字体 compileshader
/// UI 界面资源包 UI显示不应该有其他资源需求
/// </summary>
public class SteinBasicResLoader
{
    #region Fields

    static SteinBasicResLoader _instance;
    int _loadingCount;

    /// <summary>
    /// True while BeginFirstLoad is still issuing requests, so a callback arriving during the loop
    /// cannot finish the first load before every request has been counted.
    /// </summary>
    bool _initingDepRes;

    bool _resReady;

    protected List<FirstLoadResData> FirstLoadResDataList;
    List<ASteinResourceBase> depResList;
    #endregion

    #region Ctor

    /// <summary>
    /// Prevents a default instance of the <see cref="SteinBasicResLoader"/> class from being created.
    /// </summary>
    SteinBasicResLoader()
    {
        depResList = new List<ASteinResourceBase>();

        var list = new List<FirstLoadResData>();
        list.Add(new FirstLoadResData(SteinResType.UI, SteinResId.EmptyUI));
        list.Add(new FirstLoadResData(SteinResType.System, SteinResId.SystemRes));
        FirstLoadResDataList = list;

    }

    #endregion

    #region Events

    public event SteinSimpleDele OnBasicResReady;

    #endregion

    #region Methods

    public static SteinBasicResLoader GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SteinBasicResLoader();
        }

        return _instance;
    }

    /// <summary>
    /// Invokes the on basic res ready.
    /// </summary>
    protected void InvokeOnBasicResReady()
    {
        if (OnBasicResReady != null)
        {
            OnBasicResReady();
        }
    }

    public void BeginFirstLoad()
    {
        if (_resReady)
        {
            InvokeOnBasicResReady();
            return;
        }

        UnityEngine.Debug.Log("BeginFirstLoad");
        try
        {
            _initingDepRes = true;
            foreach (var resData in FirstLoadResDataList)
            {
                ASteinResourceBase tmpRes = SteinResourceManager.GetInstance().GetResource(resData.resType, resData.resId);
                if (tmpRes == null)
                {
                    UnityEngine.Debug.LogError("BeginFirstLoad _tmpRes[" + resData.resType + "][" + resData.resId + "] is NULL");
                }
                // Counted before ApplyResource, so a callback from that call finds the count
                // already including this resource.
                _loadingCount++;
                tmpRes.ApplyResource(FirstLoadResReady);

                depResList.Add(tmpRes);
            }
            _initingDepRes = false;
            // Covers the case where every callback arrived during the loop: the count is already
            // 0, and this call completes the load.
            TrySetResReady();
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(ex.ToString());
        }
    }

    public void FirstLoadResReady(SteinResType resType, int id)
    {
        _loadingCount--;
        // The resource is fetched again by type and id rather than kept from BeginFirstLoad.
        ASteinResourceBase tmpRes = SteinResourceManager.GetInstance().GetResource(resType, id);
        tmpRes.LoadAll();
        TrySetResReady();
    }

    /// <summary>
    /// Tries the set res ready.
    /// </summary>
    protected void TrySetResReady()
    {
        if (_initingDepRes)
        {
            return;
        }
        if (_loadingCount <= 0)
        {
            // Runs once both resources are loaded, before the ready event.
            UnityEngine.Shader.WarmupAllShaders();

            OnFirstLoadingComplete();

        }
    }

    void OnFirstLoadingComplete()
    {
        _resReady = true;
        InvokeOnBasicResReady();
    }

    #endregion

    /// <summary>
    /// Type and id pair of a resource to load first.
    /// </summary>
    protected class FirstLoadResData
    {
        #region Fields

        public SteinResType resType;
        public int resId;

        #endregion

        public FirstLoadResData(SteinResType resType, int resId)
        {
            this.resType = resType;
            this.resId = resId;
        }
    }
}
