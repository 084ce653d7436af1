/*
 * Loads a MessageBase from a hex string and writes its filled bytes back out as uppercase hex.
 */
using System.Text;
using System.Collections.Generic;


/*
    messageId:*
    length:*
    signType:1 byte
    signature:* 
    content:*
 */
public class HexStrMessage :  MessageBase
{
    public HexStrMessage()
        : base()
    {
    }

    /// <summary>
    /// Each pair of characters becomes one byte, high digit first; for example, "1Af0" gives 0x1A,
    /// 0xF0. The string must have an even length.
    /// </summary>
    public void SetData(string hexStr)
    {
        List<byte> byteList = new List<byte>();
        for (int i = 0; i < hexStr.Length; )
        {
            int hi = HexCharToInt(hexStr[i]);
            i += 1;
            int lo = HexCharToInt(hexStr[i]);
            i += 1;
            int outChar = hi * 16 + lo;
            byteList.Add((byte)outChar);
        }
        setData(byteList.ToArray());
    }


    /// <summary>
    /// Digits and A–F are converted directly; any other character is treated as a lowercase letter.
    /// </summary>
    private int HexCharToInt(char hexChar)
    {
        int hexInt;
        if (hexChar >= '0' && hexChar <= '9')
        {
            hexInt = hexChar - '0';
        }
        else if(hexChar >= 'A' && hexChar <='F')
        {
            hexInt = hexChar - 'A' + 10;
        }
        else
        {
            hexInt = hexChar - 'a' + 10;
        }
        return hexInt;
    }

    public string ToHexString()
    {
        StringBuilder re = new StringBuilder();
        // Writes two uppercase digits per byte up to _bufferIndex; for example, 0x1A, 0x05 gives
        // "1A05".
        for (int i = 0; i < _bufferIndex; i++)
        {
            re.Append(IOBuffer[i].ToString("X2"));
        }
        return re.ToString();
    }
}
