/*
 * Builds a message from a hex string, decoding each character pair into one byte, high digit
 * first. It then reads a short from the data as _commandId.
 */
using System.Collections.Generic;


/*
	messageId:*
	length:*
	signType:1 byte
	signature:* byte
	content:*
 */
public class IosMessage : MessageBase
{
    public IosMessage(string hexStr) : base()
    {
        List<byte> byteList = new List<byte>();
        // Expects an even-length string; for example, "0a6f" becomes the bytes 10 and 111.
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
        _commandId = readShort();
    }

    private int HexCharToInt(char hexChar)
    {
        int hexInt;
        if (hexChar >= '0' && hexChar <= '9')
        {
            hexInt = hexChar - '0';
        }
        else if (hexChar >= 'A' && hexChar <= 'F')
        {
            hexInt = hexChar - 'A' + 10;
        }
        else
        {
            hexInt = hexChar - 'a' + 10;
        }
        return hexInt;
    }
}
