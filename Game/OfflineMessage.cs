/*
 * Offline-mode message whose only addition is rewinding _bufferIndex to zero before a peer reads
 * it.
 */
using UnityEngine;

/// <summary>
/// The message of the offline mode
/// </summary>
public class OfflineMessage : MessageBase
{
	public OfflineMessage ()
	{
	}
	
	/// <summary>
	/// 重置读取包中的数据
	/// </summary>
	public void ResetBufferIndex()
	{
		_bufferIndex = 0;
	}
}
