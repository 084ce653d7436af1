/*
 * Tracks which footprint types a user has completed, loaded from a count-prefixed list of shorts
 * in a message. SetFootprint records a type once, notifies OnFootprintUpdate subscribers and
 * reports it to the server. A type that is already recorded causes no event and no message.
 */
using System.Collections.Generic;

public class UserFootprint 
{
    public string userUID;
    public List<short> stateArray;
    public UserFootprint(string uid)
    {
        this.userUID = uid;
        this.stateArray = new List<short>();
    }

    public UserFootprint(string uid, MessageBase message)
    {
        this.userUID = uid;
        this.stateArray = new List<short>();
        this.InitFootprint(message);
    }

    public event SteinSimpleDele OnFootprintUpdate;

    public void InitFootprint(MessageBase message)
    {
        // The message holds an int count followed by that many shorts; entries are appended, so
        // loading twice keeps both sets.
        int count = message.readInt();
        for (int i = 0; i < count; i++)
        {
            short type = message.readShort();
            this.stateArray.Add(type);
        }
    }

    public void SetFootprint(UserFootprintType footprintType)
    {
        // The enum value itself is the stored ID.
        short footprintIndex = (short) footprintType;
        if(IsComplete(footprintIndex))
        {
            // already mark
            return;
        }
        else
        {
            // mark
            this.stateArray.Add(footprintIndex);
        }

        // tell ui to refresh
        if (this.OnFootprintUpdate != null)
        {
            this.OnFootprintUpdate.Invoke();
        }

        // send message
        SendFootPrintUpdateMessage(footprintType);

    }

    protected void SendFootPrintUpdateMessage(UserFootprintType footprintType)
    {
        // Message 79 carries only the footprint type, written as a short.
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)79);
        message.writeShort((short)footprintType);
        NetworkManager.GetInstance().SendMessage(message);
    }

    public bool IsComplete(short index)
    {
        // A linear search of the list; duplicates loaded from a message do not change the result.
        return this.stateArray.Contains(index);
    }
}
