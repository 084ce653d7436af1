/// <summary>
/// 固定类型的资源加载器(A类), 非特别说明你都是获取一样类型的东西: 
/// prefab, mesh, image, texture, 字符串(不解码), xml等
/// </summary>
public interface IResourceHolder
{
    /// <summary>
    /// 加载后的主资源
    /// </summary>
    object MainRes { get; }

    /// <summary>
    /// 根据名字加载资源
    /// </summary>    
    object Load(string resName);

    /// <summary>
    /// Typed overload of the name lookup; the result is still object and must be cast by the
    /// caller.
    /// </summary>
    object Load(string resName, System.Type resType);

    /// <summary>
    /// 可能是一个集合
    /// </summary>
    object[] LoadAll();


    object[] LoadAll(System.Type resType);

    void Release();

    void SetResource(object resource);

    void Unload();

}
