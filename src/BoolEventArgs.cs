/*
 * Event payload that hands a single true or false value to subscribers.
 */
using System;

public class BoolEventArgs : EventArgs
{
    public bool myBool;

    public BoolEventArgs(bool myBool)
    {
        this.myBool = myBool;
    }
}
