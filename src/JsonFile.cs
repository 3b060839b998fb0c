/// <summary>
/// The namespace of the game's JSON files, which Load imports.
/// </summary>
namespace JsonFile
{
}
