/*
 * Chooses whether a data form is not cached in memory, is cached, or is cached and read at
 * startup.
 */
using UnityEngine;

public enum DataFormCacheType : int
{
    NoCache = 0,                    // 不用内存缓存
    Cache = 1,						// 用内存缓存
    LoadOnStartUp = 2,				// 用内存缓存，而且启动读取!
}
