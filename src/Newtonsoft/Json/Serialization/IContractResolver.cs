using Newtonsoft.Json.Converters;

namespace Newtonsoft.Json.Serialization
{
    /// <summary>
    /// Used to resolve references when serializing and deserializing JSON by the <see cref="JsonSerializer"/>.
    /// </summary>
    public interface IContractResolver
    {
        /// <summary>
        /// Resolves the contract for a given type.
        /// </summary>
        /// <param name="type">The type to resolve a contract for.</param>
        /// <returns>The contract for a given type.</returns>
        JsonContract ResolveContract(System.Type type);
    }
}
