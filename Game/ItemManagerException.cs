/*
 * Exceptions thrown by the item manager, each building its message from a format string and the
 * ids involved.
 */
using System;

public class ItemManagerException : Exception
{
    public ItemManagerException(string message) : base(message)
    {
    }

}

public class NoItemCellException : ItemManagerException
{
    protected const string exceptionFormat = "No Cell match item id [{0}]";

    public NoItemCellException(int itemId) : base(string.Format(exceptionFormat, itemId))
    {
    }
}

public class InsufficientItemException : ItemManagerException 
{
    protected const string exceptionFormat = "No Enough item [{0}] for num[{1}]";
    /// <summary>
    /// The message carries both the item id and the requested count.
    /// </summary>
    public InsufficientItemException(int itemId , int num) : base(string.Format(exceptionFormat, itemId , num))
    { 
    }
}
