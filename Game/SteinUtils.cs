/*
 * Holds game-wide helpers: Transform hierarchy searches, getting or adding components, parsing of
 * resource names and delimited lists, countdown timers, display-string formatting, a shared binary
 * file reader and writer, and two stream packers. SteinTimer counts down while it is among
 * SDevidedUpdater's listeners and reports start, ticks, interval marks, stop and time-up through
 * one event. SteinRealTimeTimer feeds it real elapsed time instead. NoCompressionPacker copies
 * bytes unchanged, SteinGZip compresses with GZipStream, and the package reader and writer use
 * NoCompressionPacker.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;

public static class SteinGeneralUtils
{
    /// <summary>
    /// Searches depth-first: each child's name is checked before that child's own children are
    /// searched, and the first match in that order wins. The root itself is never compared.
    /// </summary>
    public static Transform FindTransform(Transform root, string name)
    {
        Transform foundTransform = null;
        foreach (Transform t in root)
        {
            if (t.name == name)
            {
                foundTransform = t;
            }
            else
            {
                foundTransform = FindTransform(t, name);
            }
            if (foundTransform != null) { break; }
        }
        return foundTransform;
    }

    /// <summary>
    /// Uses the same search order as FindTransform but returns the GameObject, and a null start
    /// returns null instead of throwing.
    /// </summary>
    public static GameObject GetGameObjectInChildren(string targetObjectName, Transform t)
    {
        if (t == null)
        {
            return null;
        }
        foreach (Transform child in t)
        {
            if (child.name == targetObjectName)
            {
                return child.gameObject;
            }
            GameObject targetGo = GetGameObjectInChildren(targetObjectName, child);
            if (targetGo != null)
            {
                return targetGo;
            }
        }
        return null;
    }

    /// <summary>
    /// Extension method that returns the first existing T on go, adding one only when none is
    /// found.
    /// </summary>
    public static T EnsureComponent<T>(this GameObject go) where T : UnityEngine.Component
    {

        Component component = go.GetComponent<T>() as Component;
        if (component == null)
        {
            component = go.AddComponent<T>() as Component;
        }
        return component as T;
    }

    /// <summary>
    /// Returns null for a type not derived from Component. IsSubclassOf is false for Component
    /// itself, so that type also gets null.
    /// </summary>
    public static Component EnsureComponent(GameObject go, System.Type type)
    {
        if (!type.IsSubclassOf(typeof(Component)))
        {
            return null;
        }
        Component component = go.GetComponent(type);
        if (component == null)
        {
            component = go.AddComponent(type);
        }
        return component;
    }

    /// <summary>
    /// Asks Unity to unload unreferenced assets, runs several full garbage collections, then blocks
    /// until pending finalizers have run.
    /// </summary>
    public static void SteinFreeMem()
    {
        Resources.UnloadUnusedAssets();
        for (int i = 0; i < 8; ++i)
        {
            System.GC.Collect();
        }
        System.GC.WaitForPendingFinalizers();
    }

    static string ResNameSeperaterPatten = @"\d+";
    static Regex _resName = new Regex(ResNameSeperaterPatten);

    /// <summary>
    /// Parses the first run of digits: "Mesh_0123abc45" gives "0123" and then 123. A name without
    /// digits makes Match.Value empty and int.Parse throw, so the warning path returns 0; a run too
    /// long for int also returns 0.
    /// </summary>
    public static int ResNameToID(string resName)
    {
        try
        {
            return int.Parse(_resName.Match(resName).Value);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.ToString());
            return 0;
        }
    }

    static string ResRelativePathPatten = @"\w+\W\d+";
    static string ResTypePatten = @"\w+";
    static Regex _resRelativePath = new Regex(ResRelativePathPatten);
    static Regex _resType = new Regex(ResTypePatten);
    /// <summary>
    /// Takes the first run of word characters followed by one separator and digits, then that
    /// match's leading word. In "Res/Texture/1001.png", "Res/" is not followed by a digit, so the
    /// match is "Texture/1001" and the type is Texture. "UIRes" maps to UI; any other word, or no
    /// match at all, logs a warning and gives None.
    /// </summary>
    public static SteinResType ResPathToResType(string path)
    {
        SteinResType resType = SteinResType.None;
        string relativePath = _resRelativePath.Match(path).Value;
        string resTypeStr = _resType.Match(relativePath).Value;
        switch (resTypeStr)
        {
            case "ClientData":
                resType = SteinResType.ClientData;
                break;
            case "Doodad":
                resType = SteinResType.Doodad;
                break;
            case "Mesh":
                resType = SteinResType.Mesh;
                break;
            case "Prefab":
                resType = SteinResType.Prefab;
                break;
            case "Scene":
                resType = SteinResType.Scene;
                break;
            case "Sound":
                resType = SteinResType.Sound;
                break;
            case "System":
                resType = SteinResType.System;
                break;
            case "Texture":
                resType = SteinResType.Texture;
                break;
            case "Effect":
                resType = SteinResType.Effect;
                break;
            case "EffectElement":
                resType = SteinResType.EffectElement;
                break;
            case "UIRes":
                resType = SteinResType.UI;
                break;
            default:
                Debug.LogWarning("[" + path + "][" + relativePath + "]");
                break;
        }
        return resType;
    }

    /// <summary>
    /// The result keeps the leading slash, so "a/b/c.png" gives "/c.png". A path without "/" makes
    /// LastIndexOf return -1, and Substring throws.
    /// </summary>
    public static string PathToFileName(string path)
    {
        string fileName = string.Empty;
        fileName = path.Substring(path.LastIndexOf("/"));
        return fileName;
    }

    public static void PrintMem()
    {
        StringBuilder memNote = new StringBuilder();
        // Each profiler figure is divided by 1024 before logging.
        memNote.AppendFormat(" Allocated：{0} Reserve {1}Unused Reserve{2}", Profiler.GetTotalAllocatedMemory() / 1024, Profiler.GetTotalReservedMemory() / 1024, Profiler.GetTotalUnusedReservedMemory() / 1024);
        Debug.Log(memNote.ToString());
    }

    /// <summary>
    /// Measures target's byte length when serialized with BinaryFormatter. A type not marked
    /// serializable makes Serialize throw.
    /// </summary>
    public static void LogSerializedSize(object target)
    {
        MemoryStream buffer = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(buffer, target);
        buffer.Position = 0;

        Debug.Log("[" + target + "] memsize = [" + buffer.Length + "]");
        buffer.Dispose();
        buffer.Close();
        buffer = null;
    }

    /// <summary>
    /// Null or empty input gives null, not an empty array. "3,5,8" gives {3, 5, 8}, while an empty
    /// entry, as in "3,,8" or after a trailing comma, makes int.Parse throw.
    /// </summary>
    public static int[] ParseIdList(string str, char splitChar = ',')
    {
        if (str == null || str.Equals(string.Empty)) { return null; }
        var array = str.Split(splitChar);
        int[] ids = new int[array.Length];
        for (int i = 0; i < array.Length; ++i)
        {
            ids[i] = int.Parse(array[i]);
        }
        return ids;
    }

    /// <summary>
    /// Unlike ParsePosList, this keeps empty entries, so "a,,b" gives three strings.
    /// </summary>
    public static string[] SpliteString(string str, char seperater = ',')
    {
        if (str == null || str.Equals(string.Empty)) { return null; }
        var array = str.Split(seperater);
        return array;
    }

    /// <summary>
    /// Empty position entries are dropped, but each kept entry must hold integers. With ';' and
    /// ',', "10,20;30,40" gives (10,-20,0) and (30,-40,0): y is negated, and z stays 0 unless Is3D
    /// is set, which then requires a third number.
    /// </summary>
    public static Vector3[] ParsePosList(string str, char splitV3, char splitXYZ, bool Is3D = false)
    {
        if (str == null || str.Equals(string.Empty)) { return null; }
        var array = str.Split(new char[] { splitV3 }, System.StringSplitOptions.RemoveEmptyEntries);
        Vector3[] ids = new Vector3[array.Length];
        for (int i = 0; i < array.Length; ++i)
        {
            ids[i] = Vector3.zero;
            string[] posXYZ = array[i].Split(splitXYZ);
            ids[i].x = int.Parse(posXYZ[0]);
            ids[i].y = -int.Parse(posXYZ[1]);
            if (Is3D)
            {
                ids[i].z = int.Parse(posXYZ[2]);
            }
        }
        return ids;
    }

    /// <summary>
    /// With synWH, the sprite takes the atlas entry's width and height. A name not found in the
    /// atlas leaves the size unchanged.
    /// </summary>
    public static void InitPic(UISprite sprite, UIAtlas atlas, string picName, bool synWH = true)
    {
        sprite.atlas = atlas;
        sprite.spriteName = picName;
        if (synWH)
        {
            UISpriteData spriteData = atlas.GetSprite(picName);
            if (spriteData != null)
            {
                sprite.width = spriteData.width;
                sprite.height = spriteData.height;
            }
        }
    }


}

/// <summary>
/// Counts _leftTime down by the time passed to FrameUpdate and reports through OnSteinTimerEvent.
/// StartTimer adds the timer to SDevidedUpdater's listeners, and OnTimeUp and StopTimer remove it.
/// </summary>
public class SteinTimer : IUpdateListener, IHFUpdateListener
{
    public event TimerEvent OnSteinTimerEvent;

    public SteinTimer()
    {
        _type = SteinTimerType.Normal;
    }

    public SteinTimer(SteinTimerType type)
    {
        _type = type;
    }

    /// <summary>
    /// TimeUp and Stopped pass an empty array, and the other events pass the time left as the only
    /// element.
    /// </summary>
    protected void InvokeEvent(SteinTimerEvent eventType, params float[] paramArray)
    {
        if (OnSteinTimerEvent != null) { OnSteinTimerEvent(eventType, paramArray); }
    }

    public float leftTime { get { return _leftTime; } }

    /// <summary>
    /// Restarts from scratch: it clears the pause, sets the interval mark to the full duration, and
    /// fires TimeStart before registering. An interval of 0 or less turns interval events off.
    /// </summary>
    public virtual void StartTimer(float duration, float interval = 0)
    {
        _leftTime = duration;
        paused = false;
        _interval = interval;
        counting = true;
        _curIntervalTime = duration;
        InvokeEvent(SteinTimerEvent.TimeStart, new float[] { _leftTime });
        SDevidedUpdater.AddUpdateListener(this);
    }

    public void OnTimeUp()
    {
        counting = false;
        SDevidedUpdater.RemoveUpdateListener(this);
        InvokeEvent(SteinTimerEvent.TimeUp);
    }

    public void StopTimer()
    {
        counting = false;
        SDevidedUpdater.RemoveUpdateListener(this);
        InvokeEvent(SteinTimerEvent.Stopped);
    }

    public bool IsCounting { get { return counting; } }
    public bool IsPaused { get { return paused; } }

    /// <summary>
    /// While paused, FrameUpdate returns at once, so the timer stays registered but no time is
    /// taken off.
    /// </summary>
    public void TogglePause()
    {
        paused = !paused;
    }

    /// <summary>
    /// Takes effect at the next FrameUpdate without moving the interval mark, and a negative value
    /// shortens the time left.
    /// </summary>
    public void ExtendTime(float extention)
    {
        _leftTime += extention;
    }

    public virtual void FrameUpdate(float deltaTime)
    {
        if (paused || !counting) { return; }
        float curLeftTime = _leftTime;
        _leftTime -= deltaTime;
        // When the time reaches zero or below, only TimeUp fires in that frame, with no TimeUpdate
        // or interval event.
        if (_leftTime <= 0)
        {
            OnTimeUp();
            return;
        }
        InvokeEvent(SteinTimerEvent.TimeUpdate, new float[] { _leftTime });
        if (_interval > 0)
        {
            if (_type == SteinTimerType.Normal)
            {
                // A Normal timer fires when the time left crosses a multiple of the interval. With
                // interval 5 and a step from 10.2 to 9.8, Floor(2.04) - Floor(1.96) = 1, so it
                // fires. A frame that crosses two multiples still fires only once.
                if ((Mathf.Floor(curLeftTime / _interval) - Mathf.Floor(_leftTime / _interval)) > 0)
                {
                    InvokeEvent(SteinTimerEvent.TimeInterval, new float[] { _leftTime });
                }
                return;
            }
            // Compares in tenths of a second. The interval fires when the time left has dropped
            // at least one interval below the last mark, e.g. mark 10.0 with interval 2 fires when
            // left reaches 8.09 or less.
            if (Mathf.Floor(_curIntervalTime * 10f) >= Mathf.Floor(_interval * 10f) + Mathf.Floor(_leftTime * 10f))
            {
                // Moving the mark to the current time left makes the next interval count from
                // here, so a mark of 8.05 with interval 2 fires next once the time left is below
                // 6.1.
                _curIntervalTime = _leftTime;
                InvokeEvent(SteinTimerEvent.TimeInterval, new float[] { _leftTime });
                return;
            }
        }
    }

    float _leftTime;
    float _interval;
    /// <summary>
    /// Mark from which a non-Normal timer measures its next interval; Normal timers do not use it.
    /// </summary>
    float _curIntervalTime;
    SteinTimerType _type;
    bool counting;
    bool paused;
}

/// <summary>
/// Ignores the deltaTime it is given and uses time elapsed on Time.realtimeSinceStartup, which
/// Time.timeScale does not affect.
/// </summary>
public class SteinRealTimeTimer : SteinTimer
{
    public SteinRealTimeTimer()
    {
    }

    /// <summary>
    /// Reading this moves _lastRealTime forward, so each read returns the time since the previous
    /// read, and it must be read once per update.
    /// </summary>
    float RealDeltaTime
    {
        get
        {
            float result = Time.realtimeSinceStartup - _lastRealTime;
            _lastRealTime = Time.realtimeSinceStartup;
            return result;
        }
    }

    public override void StartTimer(float duration, float interval)
    {
        // Resetting the reference first makes the first update measure from this start rather than
        // from an earlier run or from zero.
        _lastRealTime = Time.realtimeSinceStartup;
        base.StartTimer(duration, interval);
    }

    public override void FrameUpdate(float deltaTime)
    {
        // RealDeltaTime is read before the base checks for pause, so time that passes while paused
        // is discarded rather than counted later.
        base.FrameUpdate(RealDeltaTime);
    }

    float _lastRealTime;
}

public class StringUtils
{
    protected const string PROGRESS_STR_FORMAT = "{0}/{1}";

    /// <summary>
    /// For example, 3 and 10 give "3/10".
    /// </summary>
    public static string GetProgressStr(int cur, int max)
    {
        return string.Format(PROGRESS_STR_FORMAT, cur, max);
    }

    public static string GetProgressStr_Color(int cur, int max)
    {
        // Once cur reaches max, the number is wrapped in an NGUI color tag taken from ColorUtils
        // and closed with "[-]".
        string curStr = cur < max ? cur.ToString() : "[" + ColorUtils.UIColorStr_MAP[UIColor.GreenYellow] + "]" + cur + "[-]";
        return string.Format(PROGRESS_STR_FORMAT, curStr, max);
    }

    public static string GetCurEnergyStr_Color(int cur, int max)
    {
        string curStr = cur < max ? cur.ToString() : "[" + ColorUtils.UIColorStr_MAP[UIColor.GreenYellow] + "]" + cur + "[-]";
        return curStr;
    }

    /// <summary>
    /// Groups digits by thousands recursively: 1234567 splits into 1234 and 567, 1234 gives
    /// "1,234", and the result is "1,234,567". "D3" pads inner groups, so 1005 gives "1,005".
    /// Negative numbers fall below 1000 and come out without separators.
    /// </summary>
    public static string GetWestenNumStr(int num)
    {
        if (num >= 1000)
        {
            int first = num % 1000;
            int second = num / 1000;
            return GetWestenNumStr(second) + "," + first.ToString("D3");
        }
        else
        {
            return num.ToString();
        }
    }

    public static string GetTimeStr(float time, bool isShowDay = true, bool isShowHour = true, bool isShowMimute = true, bool isShowSencond = true)
    {
        int day = -1;
        int hour = -1;
        int minute = -1;
        int sencond = -1;

        string dayPercent = string.Empty;
        string hourPercent = string.Empty;
        string minutePercent = string.Empty;
        string sencondPercent = string.Empty;

        // Rounds up to whole seconds, so 59.2 counts as 60.
        int timeValue = Mathf.CeilToInt(time);
        day = timeValue / (24 * 3600);
        // Each unit is taken within the next larger unit only when that larger unit is shown;
        // otherwise it absorbs that unit. For 90061, all units shown give "01:01:01:01" and hiding
        // days gives "25:01:01". For 3725 with days and hours hidden, minutes are 62 and seconds
        // 5, giving "62:05".
        hour = isShowDay ? (timeValue % (24 * 3600)) / 3600 : timeValue / 3600;
        minute = isShowHour ? (timeValue % (24 * 3600)) % 3600 / 60 : timeValue / 60;
        sencond = isShowMimute ? (timeValue % (24 * 3600)) % 3600 % 60 : timeValue;

        // Values below 10 get one leading zero, and larger values are shown in full, so 125 hours
        // shows as "125".
        dayPercent = (day < 10 ? "0" + day.ToString() : day.ToString());
        hourPercent = (hour < 10 ? "0" + hour.ToString() : hour.ToString());
        minutePercent += (minute < 10 ? "0" + minute.ToString() : minute.ToString());
        sencondPercent += (sencond < 10 ? "0" + sencond.ToString() : sencond.ToString());
        StringBuilder timeStr = new StringBuilder();
        if (isShowDay)
        {
            timeStr.Append(dayPercent);
        }
        if (isShowHour)
        {
            if (timeStr.Length > 0) { timeStr.Append(":"); }
            timeStr.Append(hourPercent);
        }

        if (isShowMimute)
        {
            if (timeStr.Length > 0) { timeStr.Append(":"); }
            timeStr.Append(minutePercent);
        }
        if (isShowSencond)
        {
            if (timeStr.Length > 0) { timeStr.Append(":"); }
            timeStr.Append(sencondPercent);
        }
        return timeStr.ToString();
    }
}

/// <summary>
/// A single shared instance holds at most one open file at a time. GetWriter and GetReader each
/// close the stream opened by the previous call, so a reader or writer handed out earlier stops
/// working.
/// </summary>
public class BinaryFileHelper
{
    private BinaryFileHelper() { }

    private FileStream currentFileStream;
    private BinaryWriter writer;

    static BinaryFileHelper _instance;
    public static BinaryFileHelper GetInstance()
    {
        if (_instance == null) { _instance = new BinaryFileHelper(); }
        return _instance;
    }

    void BeginWrite(string fileName)
    {
        if (currentFileStream != null) { EndFileAcess(); }
        // Create truncates an existing file, so no old trailing bytes remain.
        currentFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
        writer = new BinaryWriter(currentFileStream);
    }

    public BinaryWriter GetWriter(string fileName)
    {
        BeginWrite(fileName);
        return writer;
    }

    void EndWrite()
    {
        writer.Close();
        writer = null;
        EndFileAcess();
    }

    /// <summary>
    /// Requires an open stream; with none it throws.
    /// </summary>
    void EndFileAcess()
    {
        currentFileStream.Dispose();
        currentFileStream.Close();
        currentFileStream = null;
    }

    private BinaryReader reader;
    void BeginRead(string fileName)
    {
        if (currentFileStream != null) { EndFileAcess(); }
        currentFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        reader = new BinaryReader(currentFileStream);
    }

    public BinaryReader GetReader(string fileName)
    {
        BeginRead(fileName);
        return reader;
    }

    void EndRead()
    {
        reader.Close();
        reader = null;
        EndFileAcess();
    }
}

public class NoCompressionPacker
{
    /// <summary>
    /// Reads inStream.Length bytes from the current position in one call, so the input must be
    /// positioned at its start, as WritePackage ensures.
    /// </summary>
    public static void Compress(Stream inStream, Stream outStream)
    {
        byte[] data = new byte[inStream.Length];
        inStream.Read(data, 0, data.Length);
        outStream.Write(data, 0, data.Length);
        data = null;
    }

    public static void Decompress(Stream inStream, Stream outStream)
    {
        SteinFileUtils.CopyStream(inStream, outStream);
        // Rewinds the output so the caller can read it from the start, which ReadPackage relies
        // on.
        outStream.Position = 0;
    }
}

/// <summary>
/// The GZip stream is closed before the buffer is read, so the output holds its final
/// compressed block.
/// </summary>
public class SteinGZip
{
    public static void Compress(Stream inStream, Stream outStream)
    {
        MemoryStream bufferStream = new MemoryStream();
        byte[] uncompressedBuffer = new byte[inStream.Length]; ;
        inStream.Read(uncompressedBuffer, 0, uncompressedBuffer.Length);
        // Passing true leaves bufferStream open when zipStream closes, so its bytes can still be
        // read back.
        GZipStream zipStream = new GZipStream(bufferStream, CompressionMode.Compress, true);
        zipStream.Write(uncompressedBuffer, 0, uncompressedBuffer.Length);
        zipStream.Close();
        bufferStream.Position = 0;
        byte[] compressedBuffer = new byte[bufferStream.Length];
        bufferStream.Read(compressedBuffer, 0, compressedBuffer.Length);


        // For example, 2500 compressed bytes go out as 1024, 1024 and a final 452, and exactly
        // 2048 go out as 1024 and a final 1024.
        int writeSize = 1024;
        int i = 0;
        for (; i < compressedBuffer.Length - writeSize; i += writeSize)
        {
            outStream.Write(compressedBuffer, i, writeSize);
        }
        outStream.Write(compressedBuffer, i, compressedBuffer.Length - i);

        Debug.Log("compressedBuffer [" + compressedBuffer.Length + "][" + compressedBuffer[0] + "][" + compressedBuffer[1] + "][" + compressedBuffer[compressedBuffer.Length - 2] + "][" + compressedBuffer[compressedBuffer.Length - 1] + "]");
    }

    public static void Decompress(Stream inStream, Stream outStream)
    {
        // Reads the whole input from its current position in 1024-byte requests while a full
        // request fits, then reads the rest, so 2500 bytes are requested as 1024, 1024 and 452.
        byte[] compressedBuffer = new byte[inStream.Length];
        int writeSize = 1024;
        int i = 0;
        while (i + writeSize <= inStream.Length)
        {
            int readSize = inStream.Read(compressedBuffer, i, writeSize);
            i += readSize;
        }
        inStream.Read(compressedBuffer, i, (int)(inStream.Length - i));

        // The log reads the first two and last two bytes, so input shorter than two bytes throws
        // here.
        Debug.Log("compressedBuffer [" + compressedBuffer.Length + "][" + compressedBuffer[0] + "][" + compressedBuffer[1] + "][" + compressedBuffer[compressedBuffer.Length - 2] + "][" + compressedBuffer[compressedBuffer.Length - 1] + "]");
        Debug.Log("Decompress [" + compressedBuffer.Length + "][" + inStream.Length + "]");
        MemoryStream memoryStream = new MemoryStream(compressedBuffer);
        GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Decompress);
        memoryStream.Position = 0;

        // This read consumes the zip stream only to count its decompressed length; a fresh zip
        // stream is then opened for the actual read.
        var size = ReadAllBytesFromStream(zipStream);
        byte[] decompessedBuffer = new byte[size];

        Debug.Log("Decompress [" + decompessedBuffer.Length + "]");
        memoryStream.Position = 0;
        zipStream = new GZipStream(memoryStream, CompressionMode.Decompress);
        int offset = 0;
        // Reads until the counted size is filled or the stream ends.
        while (offset < decompessedBuffer.Length)
        {
            int readSize = zipStream.Read(decompessedBuffer, offset, decompessedBuffer.Length - offset);
            if (readSize == 0) { break; }
            offset += readSize;
        }
        outStream.Write(decompessedBuffer, 0, decompessedBuffer.Length);
    }

    /// <summary>
    /// Counts bytes by reading 100 at a time until Read returns 0, discarding the data and leaving
    /// the stream at its end.
    /// </summary>
    public static int ReadAllBytesFromStream(Stream stream)
    {
        int totalCount = 0;
        byte[] buffer = new byte[100];
        while (true)
        {
            int read = stream.Read(buffer, 0, 100);
            if (read == 0)
            {
                break;
            }
            totalCount += read;
        }
        return totalCount;
    }
}
