/*
 * Per-parameter data for calling a C# method from Lua: a position, a delegate that reads an object
 * from the Lua stack, and params-array details.
 */
using System;


namespace LuaInterface
{
	internal delegate object ExtractValue(IntPtr luaState, int stackPos);

	/// <summary>
	/// 帮助lua获取正确的方法
	/// </summary>
	internal struct MethodArgs
	{
		public int index;
		public ExtractValue extractValue;
		// 参数数量是变长的，这是最后一个参数类型
		public bool isParamsArray;
		// 如果isParamsArray == true，这个成员相当于参数类型，否则无意义
		public Type paramsArrayType;            
	}

	/// <summary>
	/// 一个类的信息
	/// </summary>
	internal struct LuaClassType
	{
		public System.Type klass;
		public System.Type[][] returnTypes;
	}
}
