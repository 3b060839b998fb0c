/*
 * Declares two parameterless delegates and one that calls a target with an argument array.
 */
using System.Linq.Expressions;

namespace Newtonsoft.Json.Utilities
{ 
    internal delegate T Creator<T>();

    public delegate object D1();
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
