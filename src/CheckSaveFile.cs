/*
 * Returns the given pair of flags as it was passed in, with no check applied.
 */
using System.Collections.Generic;

public static class CheckSaveFile
{



    public static KeyValuePair<bool, bool> FractureSick(KeyValuePair<bool, bool> toCheck)
    {
        return toCheck;
    }
}
