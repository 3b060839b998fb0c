// Stand-in for SimpleFileBrowser: src imports the namespace and uses none of its members.
namespace SimpleFileBrowser
{
    internal static class FileBrowser { }
}
