/*
 * Loads one client data table into a row holder and turns its rows into IClientData objects for
 * subclasses. A form is filled either synchronously from an XML file under DataListPath, or
 * asynchronously through a ClientDataResource whose callback, ApplyDataRes, parses the XML.
 * SetDataForm attaches the holder, and subclasses then read columns of the current row through the
 * protected Read helpers. When CacheType is LoadOnStartUp, InitAllData runs once right after
 * loading, and the holder is then released and cleared, so the subclass must keep whatever it
 * needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public abstract class ASteinDataForm
{
	/// <summary>
	/// Row holder: null before loading, and null again after a LoadOnStartUp form has cached its
	/// data.
	/// </summary>
	protected AAlbenorGameDataHolder _internalDataForm;

	protected ClientDataType _type;
	protected ClientDataResource dataRes;										

	/// <summary>
	/// 资源路径
	/// </summary>
	public static readonly string DataListPath = Application.streamingAssetsPath + "/ClientData/";
	/// <summary>
	/// 数据表格
	/// </summary>
	public AAlbenorGameDataHolder DataForm 
	{
		get
		{
			return _internalDataForm;
		}
	}

	/// <summary>
	/// 缓存类型
	/// </summary>
	public virtual DataFormCacheType CacheType
	{
		get
		{
			return DataFormCacheType.LoadOnStartUp;
		}
	}

	/// <summary>
	/// 获取数据类型
	/// </summary>
	public abstract SteinClientDataSource DataSource
	{
		get;
	}

	/// <summary>
	/// KeyName
	/// </summary>
	public abstract string ItemKeyName
	{
		get;
	}

	public event SteinSimpleDele OnDataReady;

	/// <summary>
	/// Any defers to the subclass's DataSource; the XML file is read and parsed before this method
	/// returns.
	/// </summary>
	public virtual void Init(SteinClientDataSource dataSource, string dataFileName)
	{
		SteinClientDataSource source = dataSource;
		if(source == SteinClientDataSource.Any)
		{
			source = DataSource;
		}

		if(source == SteinClientDataSource.XML)
		{
            AlbenorXMLDoc doc = AlbenorXMLDoc.LoadXML(DataListPath, dataFileName);
            XMLDataHolder holder = new XMLDataHolder();
			holder.SetXMLData(doc);
			SetDataForm(holder);
		}
		else if(source == SteinClientDataSource.SQLite)
		{
		}
		//  只会被调用一次，调用此方法可以预加载数据
		if(CacheType == DataFormCacheType.LoadOnStartUp)
		{
			// InitAllData has to read everything it needs here, because the next two lines release
			// the holder and drop it.
			InitAllData();
			_internalDataForm.Release();
			_internalDataForm = null;
		}
	}

	public virtual void Init(SteinClientDataSource dataSource, ClientDataType type)
	{
		_type = type;
		SteinClientDataSource source = dataSource;
		if (source == SteinClientDataSource.Any)
		{
			source = DataSource;
		}

		if (source == SteinClientDataSource.XML)
		{
			// The resource id defaults to the enum's integer value; loading continues in
			// ApplyDataRes when the resource manager invokes that callback.
			dataRes = SteinResourceManager.GetInstance().GetResource(SteinResType.ClientData, GetDataResId(type)) as ClientDataResource;
			dataRes.ApplyResource(ApplyDataRes);
		}
		else if (source == SteinClientDataSource.SQLite)
		{
		}		
	}

	/// <summary>
	/// Subclasses override this to map a table type to a different resource id.
	/// </summary>
	protected virtual int GetDataResId(ClientDataType type)
	{
		return (int)type;
	}

    /// <summary>
    /// A parse failure is only logged; the cache step is skipped, and the release and ready steps still run.
    /// OnDataReady fires once and then drops all subscribers.
    /// </summary>
    protected virtual void ApplyDataRes(SteinResType resType, int resId)
	{
		//  下面装载数据
		try
		{
			AlbenorXMLDoc doc = AlbenorXMLDoc.LoadXML(dataRes.RawFileStream);
			XMLDataHolder holder = new XMLDataHolder();
			holder.SetXMLData(doc);
			SetDataForm(holder);
		}
		catch(Exception e)
		{
			Debug.LogError("AlbenorDataForm load failed [" + resId + "][" + e.ToString() + "]");
		}


		//  只会被调用一次，调用此方法可以预加载数据
		if(CacheType == DataFormCacheType.LoadOnStartUp && _internalDataForm != null)
		{
			InitAllData();
			_internalDataForm.Release();
			_internalDataForm = null;
		}

		// The raw resource is released whether or not parsing succeeded, and before listeners are
		// told the data is ready.
		dataRes.Release();
		if(OnDataReady != null)
		{
			OnDataReady();
			OnDataReady = null;
		}
	}
    
	/// <summary>
	/// Must run before any lookup, since the holder matches rows against the form's ItemKeyName.
	/// </summary>
	public void SetDataForm(AAlbenorGameDataHolder form)
	{
		_internalDataForm = form;
		_internalDataForm.ItemKeyName = ItemKeyName;
	}
	
	public IClientData GetClientData(int mainKey)
	{
		// Looks up by the key column alone, passing the number as decimal text; for mainKey 1001
		// the holder is asked for ItemKeyName = "1001".
		return GetClientData(new string[] {ItemKeyName}, new string[] {mainKey.ToString()});
	}
    
	public IClientData GetClientData(string[] keyNames, string[] keyValues)
	{
		// SetCurData positions the holder on the matching row; when none matches, the result is
		// null and the subclass is not called.
		if(_internalDataForm.SetCurData(keyNames, keyValues))
		{
			return InternalGetClientData(keyNames, keyValues);
		}
		return null;
	}

	public abstract IClientData InternalGetClientData(string[] keyNames, string[] keyValues);

	public List<IClientData> LoadAll()
	{
		List<IClientData> retList = new List<IClientData>();
		// A row whose conversion throws is logged with its key value and left out, so the list can
		// be shorter than the table.
		while(_internalDataForm.MoveNext())
		{
			try
			{
				retList.Add(InternalProcessData());
			}
			catch(Exception e)
			{
				Debug.LogError("[" + _internalDataForm.ReadInt(ItemKeyName) + "]" + e.ToString());
			}
		}
		return retList;
	}

	public abstract IClientData InternalProcessData();

	protected abstract void InitAllData();
	
	public abstract void Unload();


	protected byte ReadByte(string name)
	{
		return _internalDataForm.ReadByte(name);
	}

	protected sbyte ReadSByte(string name)
	{
		return _internalDataForm.ReadSByte(name);
	}

	/// <summary>
	/// ReadInt and ReadFloat log a failed read and return zero, while the other readers let the
	/// exception reach the caller.
	/// </summary>
	protected int ReadInt(string name)
	{
        try
        {
            return _internalDataForm.ReadInt(name);
        }
        catch (Exception e)
        {
            Debug.LogError(ToString() + " ReadInt Failed! " + e.ToString());
            return 0;
        }
	}

	protected long ReadLong(string name)
	{
		return _internalDataForm.ReadLong(name);
	}

	protected float ReadMSTime(string name)
	{
		return _internalDataForm.ReadMSTime(name);
	}

	protected float ReadPercentValue(string name)
	{
		return _internalDataForm.ReadPercentValue(name);
	}

	protected string ReadUTF8(string name)
	{
		return _internalDataForm.ReadUTF8(name);
	}

	protected float ReadFloat(string name)
	{
        try
        {
            return _internalDataForm.ReadFloat(name);
        }
        catch (Exception e)
        {
            Debug.LogError(ToString() + " ReadFloat Failed! " + e.ToString());
            return 0f;
        }
	}

	protected bool ReadBool(string name)
	{
		return _internalDataForm.ReadBool(name);
	}

	protected byte[] ReadBlob(string name)
	{
		return _internalDataForm.ReadBlob(name);
	}

	/// <summary>
	/// The split character defaults to a comma.
	/// </summary>
	public int[] ReadIdList(string name, char splitChar = ',')
	{
		return _internalDataForm.ReadIdList(name, splitChar);
	}

    public float[] ReadFloatArray(string name, char splitChar = ',')
    {
        return _internalDataForm.ReadFloatArray(name, splitChar);
    }
}
