/// <summary>
/// Item wrapper exposing its data as FragmentData and the assemble-target text stored there.
/// </summary>
public class Fragment :AItem
{
    #region 构造函数&公开方法

        public Fragment() : base()
    {
    }

    #endregion

    #region 接口方法

        public FragmentData GetData
    {
        get 
        { 
            return _data as FragmentData;
        }
    }

        public string assembleToInfo
    {
        get { return GetData.assembleToInfo; }
    }

    #endregion
}
