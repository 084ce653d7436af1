/*
 * Declares the delegate signatures used between Lua and C#, the Lua thread status codes, and the
 * ReaderInfo struct that a chunk reader updates by reference.
 */
using System;

namespace LuaInterface
{
	public interface ILuaGeneratedType
	{
		LuaTable __luaInterface_getLuaTable();
	}
	public delegate int LuaCSFunction (IntPtr luaState);
	public delegate string LuaChunkReader (IntPtr luaState, ref ReaderInfo data, ref uint size);
	public delegate int LuaFunctionCallback(IntPtr luaState);

	public enum LuaThreadStatus
	{
		/// <summary>
		/// The numbering follows the Lua C API, where 0 means success and has no member here.
		/// </summary>
		LUA_YIELD = 1,
		LUA_ERRRUN = 2,
		LUA_ERRSYNTAX = 3,
		LUA_ERRMEM = 4,
		LUA_ERRERR = 5
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public struct ReaderInfo
	{
		public string chunkData;
		public bool finished;
	}
}

public delegate void OnAudioEventDele(AAudioPlayer player);
