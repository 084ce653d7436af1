/*
 * Drives resource version loading and updating through phases, each entered by ChangeUpdatePhase.
 * StartUp creates the readers and registers for frame updates. FrameUpdate must then run every
 * frame, because it polls the single pending WWW load and reports download progress. The local
 * version is taken as the newer of the update-store and in-package version files, the static
 * raw-resource lookup is built, and OnLocalVersionReady is raised. BeginResUpdate downloads one
 * package per version. When all succeed, each package's files are written to the update store,
 * merged into the local version and saved, and OnUpdateComplete is raised.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

using UnityEngine;

public class SteinResVersionManager : IProgressObject, IUpdateListener, IHFUpdateListener
{
    public event SteinSimpleDele OnUpdateComplete;
    public event SteinSimpleDele OnLocalVersionReady;
    public event ProgressChangeDele OnProgressChange;

    private const string VERSION_FILE = "version.txt";

    private static SteinResVersionManager _instance;

    protected AVersionReader _packageResVersion; // res in package res...
    protected AVersionReader _localResVersion; // local res in sdcard..
    protected AVersionReader _remoteResVersion; // version to update

    //update versions
    protected string[] _needUpdateVersions;
    /// <summary>
    /// Maps type to id to 1 (use the raw resource) or 0. It is static so IsRawRes can be called
    /// without the instance, and it stays null until the local version is ready.
    /// </summary>
    protected static Dictionary<SteinResType, Dictionary<int, byte>> _rawResMap;

    /// <summary>
    /// The current phase is not stored; ChangeUpdatePhase only runs the entry work of the phase it
    /// is given.
    /// </summary>
    protected enum UpdatePhase
    {
        LoadingLocalVersion,
        WaitUpdateAction,
        LoadingRemotePackages,
        UpdatingResources,
        UpdateLocalVersionData,
        Complete,
    }

    public static SteinResVersionManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SteinResVersionManager();
        }

        return _instance;
    }

    /// <summary>
    /// Must be called before the other members, because the handlers and Terminate use the objects
    /// created here. Local version loading starts at once and finishes over later frames through
    /// FrameUpdate.
    /// </summary>
    public void StartUp()
    {
        _packageResVersion = new TextVersionFileReader();
        _localResVersion = new TextVersionFileReader();
        _remoteResVersion = new TextVersionFileReader();
        _packageRequests = new List<PackageRequest>();
        SDevidedUpdater.AddUpdateListener(this);
        InitLocalVersion();
    }

    public void Terminate()
    {
        SDevidedUpdater.RemoveUpdateListener(this);

        _packageResVersion.Release();
        _packageResVersion = null;

        _localResVersion.Release();
        _localResVersion = null;

        _remoteResVersion.Release();
        _remoteResVersion = null;

        foreach (var pr in _packageRequests)
        {
            pr.Release();
        }
        _packageRequests.Clear();
        _packageRequests = null;

        if (_wwwObj != null)
        {
            _wwwObj.Dispose();
            _wwwObj = null;
        }
    }

    public void FrameUpdate(float delta)
    {
        UpdateLoading();
        UpdateProgress();
    }

    /// <summary>
    /// An empty list skips downloading and goes straight to Complete, which still pushes the local
    /// version to the game config and calls onComplete. Assigning the event replaces any earlier
    /// handlers rather than adding to them.
    /// </summary>
    public void BeginResUpdate(string[] needUpdateVersions, SteinSimpleDele onComplete)
    {
        if (needUpdateVersions.Length <= 0)
        {
            OnUpdateComplete = onComplete;
            ChangeUpdatePhase(UpdatePhase.Complete);
            return;
        }

        _needUpdateVersions = needUpdateVersions;
        OnUpdateComplete = onComplete;
        ChangeUpdatePhase(UpdatePhase.LoadingRemotePackages);
    }

    public void InitLocalVersion()
    {
        ChangeUpdatePhase(UpdatePhase.LoadingLocalVersion);
    }

    protected void ChangeUpdatePhase(UpdatePhase phase)
    {
        switch (phase)
        {
            case UpdatePhase.LoadingLocalVersion:
                LoadLocalVersion();
                break;
            case UpdatePhase.WaitUpdateAction:
                // Pushes the chosen local version to the game configuration before
                // OnLocalVersionReady is raised.
                SteinGameConfiger.GetInstance().UpdateVersion(_localResVersion.VersionNumArray);
                InitRawResMap();
                if (OnLocalVersionReady != null)
                {
                    OnLocalVersionReady();
                }
                break;
            case UpdatePhase.LoadingRemotePackages:
                LoadVersionPackages(_needUpdateVersions);
                break;
            case UpdatePhase.UpdatingResources:
                UpdatePackages();
                break;
            // Version data is already merged and written per package in GetVersionData, so this
            // phase passes straight on to Complete.
            case UpdatePhase.UpdateLocalVersionData:
                ChangeUpdatePhase(UpdatePhase.Complete);
                break;
            case UpdatePhase.Complete:
                SteinGameConfiger.GetInstance().UpdateVersion(_localResVersion.VersionNumArray);
                if (OnUpdateComplete != null)
                {
                    OnUpdateComplete();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilt from scratch from the local version on each call. Ids are unique within a type in
    /// the source map, so Add cannot meet a duplicate here.
    /// </summary>
    public void InitRawResMap()
    {
        Debug.LogWarning("InitRawResMap");
        _rawResMap = new Dictionary<SteinResType, Dictionary<int, byte>>();

        foreach (KeyValuePair<SteinResType, Dictionary<int, ResVersion>> item in _localResVersion)
        {
            if (!_rawResMap.ContainsKey(item.Key))
            {
                _rawResMap.Add(item.Key, new Dictionary<int, byte>());
            }

            foreach (KeyValuePair<int, ResVersion> pair in item.Value)
            {
                if (pair.Value.useRaw)
                {
                    _rawResMap[item.Key].Add(pair.Key, 1);
                }
                else
                {
                    _rawResMap[item.Key].Add(pair.Key, 0);
                }
            }
        }
    }

    /// <summary>
    /// Defaults to raw whenever nothing is known: before the map is built, for an unknown type, or
    /// for an unknown id. Only an entry recorded with useRaw false returns false.
    /// </summary>
    public static bool IsRawRes(SteinResType resType, int id)
    {
        if (_rawResMap == null)
        {
            Debug.LogWarning("Early res request [" + resType + "][" + id + "]\t");
            return true;
        }

        if (!_rawResMap.ContainsKey(resType))
        {
            return true;
        }

        if (!_rawResMap[resType].ContainsKey(id))
        {
            return true;
        }

        return _rawResMap[resType][id] == 1;
    }

    protected void LoadLocalVersion()
    {
        Debug.Log("LoadUpdateResVersion");
        BeginLoadVersionFile("file://" + SteinResUrlUtils.UpdateResStorePathRoot + VERSION_FILE, OnLocalVersionLoadEvent);
    }

    /// <summary>
    /// Both outcomes go on to the in-package version file. On error, ParsVersionWWW(null) leaves
    /// the fresh local reader empty with its version array at zeros, so the package version wins
    /// the comparison.
    /// </summary>
    private void OnLocalVersionLoadEvent(AlbenorLoaderEventType eventType, object param)
    {
        switch (eventType)
        {
            case AlbenorLoaderEventType.Complete:
                _localResVersion.ParsVersionWWW(param as WWW);
                Debug.Log("LoadInpackageVersion");
                BeginLoadVersionFile(SteinResUrlUtils.InpackagePathRoot + VERSION_FILE, OnRawVersionLoadEvent);
                break;
            case AlbenorLoaderEventType.Error:
                _localResVersion.ParsVersionWWW(null);
                Debug.Log("LoadInpackageVersion");
                BeginLoadVersionFile(SteinResUrlUtils.InpackagePathRoot + VERSION_FILE, OnRawVersionLoadEvent);
                break;
            default:
                break;
        }
    }

    private void OnRawVersionLoadEvent(AlbenorLoaderEventType eventType, object param)
    {
        switch (eventType)
        {
            case AlbenorLoaderEventType.Complete:
                _packageResVersion.ParsVersionWWW(param as WWW);
                break;
            case AlbenorLoaderEventType.Error:
                _packageResVersion.ParsVersionWWW(null);
                break;
            default:
                break;
        }


        // The local version is kept only when the package version is strictly older; on a tie the
        // package wins. For example, package 1.2.0.3.7 against local 1.2.1.0.0 gives -1, so local
        // is kept.
        if (_packageResVersion.CompareVersionNum(_localResVersion) < 0)
        {
            Debug.Log("Use local version");
        }
        else
        {
            Debug.Log("Use package version");
            // From here both fields refer to one reader, so later merges into the local version
            // also show in _packageResVersion. Terminate then releases that reader twice, and
            // Release handles the second call.
            _localResVersion = _packageResVersion;
        }

        ChangeUpdatePhase(UpdatePhase.WaitUpdateAction);
    }

    /// <summary>
    /// Requests for the current update, in the order their versions were passed; failed requests
    /// are removed.
    /// </summary>
    private List<PackageRequest> _packageRequests;
    protected int requestCount;
    /// <summary>
    /// Set by any failed request. Once every request has finished, it sends the update to Complete
    /// without writing any files.
    /// </summary>
    private bool _packageLoadFailed;

    /// <summary>
    /// Starts one download per version string; for example, "1.2.0.3.8" is fetched from
    /// UpdatePackagePath + "1.2.0.3.8.file". The counter and failure flag are reset first because
    /// the completion handlers rely on them.
    /// </summary>
    protected void LoadVersionPackages(string[] versions)
    {
        requestCount = versions.Length;
        _packageLoadFailed = false;
        foreach (string ver in versions)
        {
            PackageRequest request = new PackageRequest();
            _packageRequests.Add(request);
            request.OnLoadComplete += HandleOnLoadComplete;
            request.OnLoadError += HandleOnLoadError;
            request.BeginLoad(ver);
        }
    }

    protected void UpdateProgress()
    {
        if (_packageRequests == null)
        {
            return;
        }

        if (OnProgressChange != null)
        {
            OnProgressChange(Progress);
        }
    }

    public void ResetProgress()
    {
    }

    /// <summary>
    /// Averages the remaining requests; for example, two at 0.5 and 1.0 give 0.75, and an empty
    /// list gives 0. Failed requests are removed, so they drop out of the average.
    /// </summary>
    public float Progress
    {
        get
        {
            float progress = 0f;
            foreach (PackageRequest request in _packageRequests)
            {
                progress += request.Progress;
            }
            if (_packageRequests.Count == 0)
            {
                return 0f;
            }
            return progress / _packageRequests.Count;
        }
    }

    /// <summary>
    /// Releases and removes the failed request so UpdatePackages never reads its buffer. If it was
    /// the last outstanding request, it ends the download stage.
    /// </summary>
    private void HandleOnLoadError(PackageRequest request)
    {
        requestCount--;
        _packageLoadFailed = true;
        Debug.LogError("Update package load failed");
        request.Release();
        _packageRequests.Remove(request);
        if (requestCount == 0)
        {
            ChangeUpdatePhase(_packageLoadFailed ? UpdatePhase.Complete : UpdatePhase.UpdatingResources);
        }
    }

    private void HandleOnLoadComplete(PackageRequest request)
    {
        requestCount--;

        if (requestCount == 0)
        {
            ChangeUpdatePhase(_packageLoadFailed ? UpdatePhase.Complete : UpdatePhase.UpdatingResources);
        }
    }

    /// <summary>
    /// Applies packages in request order. A later version therefore overwrites files and entries
    /// from an earlier one, and the last package's version string becomes the local version.
    /// </summary>
    protected void UpdatePackages()
    {
        foreach (PackageRequest request in _packageRequests)
        {
            UpdatePackage(request);
        }
        ChangeUpdatePhase(UpdatePhase.UpdateLocalVersionData);
    }

    /// <summary>
    /// Reads the downloaded bytes as an in-memory package archive and hands it to GetVersionData.
    /// </summary>
    protected void UpdatePackage(PackageRequest package)
    {
        using (MemoryStream ms = new MemoryStream(package.Buffer))
        {
            using (AlbenorFilePackage pkg = new AlbenorFilePackage())
            {
                pkg.ReadPackage(ms);
                GetVersionData(pkg);
                pkg.Dispose();
            }
            ms.Dispose();
            ms.Close();
        }
    }

    /// <summary>
    /// Each package carries its own version.txt listing the resources it contains. The remote
    /// reader is cleared first so only this package's entries are copied.
    /// </summary>
    protected void GetVersionData(AlbenorFilePackage pkg)
    {
        _remoteResVersion.Clear();
        _remoteResVersion.ParsVersionBuffer(pkg.GetPart(VERSION_FILE).GetBuffer());

        foreach (var type in _remoteResVersion.VersionMap.Values)
        {
            foreach (ResVersion resV in type.Values)
            {
                Stream part = pkg.GetPart(SteinResUrlUtils.GetResRelativePath(resV.type, resV.id)).GetStream();
                part.Position = 0;
                string destPath = SteinResUrlUtils.GetUpdateResStorePath(resV.type, resV.id);

                // Creates the type's directory if needed; FileMode.Create then overwrites any
                // existing file at the destination.
                SteinFileUtils.EnsurePath(SteinResUrlUtils.GetUpdateResStoreTypePath(resV.type));

                using (FileStream fs = new FileStream(destPath, FileMode.Create))
                {
                    SteinFileUtils.CopyStream(part, fs);
                    fs.Flush();
                    fs.Close();
                }
            }
        }
        // The merged version file is rewritten after each package's files are copied.
        UpdateLoaclVersion();
        WriteLocalVersion();
    }

    /// <summary>
    /// Inserts or replaces each remote entry in the local version and keeps local entries absent
    /// from the package. The version string is set through the property, so the number array is
    /// re-parsed as well.
    /// </summary>
    protected void UpdateLoaclVersion()
    {
        foreach (Dictionary<int, ResVersion> versionMap in _remoteResVersion.VersionMap.Values)
        {
            foreach (ResVersion ver in versionMap.Values)
            {
                if (!_localResVersion.ContainsKey(ver.type))
                {
                    _localResVersion.VersionMap.Add(ver.type, new Dictionary<int, ResVersion>());
                }

                if (!_localResVersion.VersionMap[ver.type].ContainsKey(ver.id))
                {
                    _localResVersion.VersionMap[ver.type].Add(ver.id, ver);
                }
                else
                {
                    _localResVersion.VersionMap[ver.type][ver.id] = ver;
                }

            }
        }

        _localResVersion.VersionNumStr = _remoteResVersion.VersionNumStr;
    }

    /// <summary>
    /// Writes the text version file to the update-store path that LoadLocalVersion reads at the
    /// next start.
    /// </summary>
    protected void WriteLocalVersion()
    {
        Debug.Log("WriteUpdatedVersion[" + _localResVersion.VersionNumStr + "]");
        AVersionFileWriter writer = new TextVersionFileWriter();
        writer.WriteVersionFile(SteinResUrlUtils.UpdateResStorePathRoot + VERSION_FILE, _localResVersion.VersionNumStr, _localResVersion);
    }
    #region private
    private WWW _wwwObj;
    private bool _loading;

    /// <summary>
    /// Only one WWW load is tracked at a time, and a new call replaces the pending object and
    /// handler. The local and in-package files are therefore loaded one after the other.
    /// </summary>
    private void BeginLoadVersionFile(string url, SteinResLoaderEventDelegate onLoadEvent)
    {
        _wwwObj = new WWW(url);
        _onLoadEvent = onLoadEvent;
        _loading = true;
    }

    /// <summary>
    /// Checks the error before isDone. Both Error and Complete clear _loading, so each load reports
    /// its end once. While the load is running, Progress is reported with the WWW object as the
    /// parameter.
    /// </summary>
    public void UpdateLoading()
    {
        if (!_loading)
        {
            return;
        }

        if (_wwwObj == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(_wwwObj.error))
        {
            Debug.LogError("_wwwObj.error [" + _wwwObj.error + "]");
            _loading = false;
            OnResLoaderEvent(AlbenorLoaderEventType.Error, _wwwObj);
            return;
        }

        if (_wwwObj.isDone)
        {
            _loading = false;

            OnResLoaderEvent(AlbenorLoaderEventType.Complete, _wwwObj);
        }
        else
        {
            OnResLoaderEvent(AlbenorLoaderEventType.Progress, _wwwObj);
        }
    }

    private SteinResLoaderEventDelegate _onLoadEvent;

    private void OnResLoaderEvent(AlbenorLoaderEventType eventType, WWW param)
    {
        _onLoadEvent(eventType, param);
    }
    #endregion

    #region private
    /// <summary>
    /// One package download: wraps a SteinWWWResLoader queued on the resource loader manager, keeps
    /// the received bytes, and reports completion, error and progress through its own events.
    /// </summary>
    protected class PackageRequest
    {
        private ASteinResLoaderBase _updateLoader;

        private string _version;

        protected byte[] _buffer;

        public PackageRequest()
        {
            _updateLoader = new SteinWWWResLoader();
            _updateLoader.AddOnLoaderEvent(OnResLoaderEvent);
        }

        public byte[] Buffer
        {
            get { return _buffer; }
        }

        public float Progress
        {
            get { return _progress; }
        }

        private float _progress;

        public event UpdateRequestCompleteDele OnLoadComplete;
        public event UpdateRequestCompleteDele OnLoadError;
        public event ProgressChangeDele OnLoadProgress;

        /// <summary>
        /// Queues the loader with Asap priority; the result arrives later through OnResLoaderEvent.
        /// </summary>
        public void BeginLoad(string version)
        {
            Debug.Log("BeginLoad [" + version + "]");
            _version = version;

            _updateLoader.Setup(SteinResUrlUtils.UpdatePackagePath + version + ".file", SteinResLoadPriority.Asap);
            SteinResourceLoaderManager.GetInstance().PushLoader(_updateLoader);
        }

        protected void OnResLoaderEvent(AlbenorLoaderEventType eventType, object param)
        {
            switch (eventType)
            {
                case AlbenorLoaderEventType.Complete:
                    // The buffer is stored before OnLoadComplete fires, so handlers can already
                    // read Buffer. The loader is removed from the manager only after handlers are
                    // notified.
                    _buffer = (param as WWW).bytes;
                    if (OnLoadComplete != null)
                    {
                        OnLoadComplete(this);
                    }
                    SteinResourceLoaderManager.GetInstance().RemoveLoader(_updateLoader);
                    break;
                case AlbenorLoaderEventType.Error:
                    if (OnLoadError != null)
                    {
                        OnLoadError(this);
                    }
                    SteinResourceLoaderManager.GetInstance().RemoveLoader(_updateLoader);
                    break;
                case AlbenorLoaderEventType.Progress:
                    // For this loader the progress parameter is a boxed float, unlike the WWW
                    // passed by the manager's own version-file loads.
                    _progress = (float)param;
                    if (OnLoadProgress != null)
                    {
                        OnLoadProgress(_progress);
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unhooks and releases the loader, then drops the buffer and completion subscribers; a
        /// second call finds the loader already null.
        /// </summary>
        public void Release()
        {
            if (_updateLoader != null)
            {
                _updateLoader.RemoveOnLoaderEvent(OnResLoaderEvent);
                _updateLoader.Release();
                _updateLoader = null;
            }

            _buffer = null;

            if (OnLoadComplete != null)
            {
                OnLoadComplete = null;
            }

            if (OnLoadError != null)
            {
                OnLoadError = null;
            }
        }

        public delegate void UpdateRequestCompleteDele(PackageRequest request);
    }
    #endregion 
}
