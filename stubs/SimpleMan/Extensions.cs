// Stand-in for SimpleMan.Extensions: src imports the namespace and uses none of its members.
namespace SimpleMan.Extensions
{
    internal static class ExtensionsNamespace { }
}
