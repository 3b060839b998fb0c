/*
 * Marks an example object as either the base class kind or the subclass kind.
 */
namespace RenleRa.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass = 0,
        SubClass = 1
    }
}
