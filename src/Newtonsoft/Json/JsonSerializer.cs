using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json
{
    /// <summary>
    /// Specifies the reference loop handling used when serializing JSON.
    /// </summary>
    public enum ReferenceLoopHandling
    {
        /// <summary>
        /// Throw a <see cref="JsonSerializationException"/> when a loop is encountered.
        /// </summary>
        Error,
        /// <summary>
        /// Ignore loop references and do not serialize.
        /// </summary>
        Ignore,
        /// <summary>
        /// Serialize loop references.
        /// </summary>
        Serialize
    }

    /// <summary>
    /// Specifies missing member handling used when deserializing JSON.
    /// </summary>
    public enum MissingMemberHandling
    {
        /// <summary>
        /// Ignore a missing member and do not attempt to deserialize it.
        /// </summary>
        Ignore,
        /// <summary>
        /// Throw a <see cref="JsonSerializationException"/> when a missing member is encountered.
        /// </summary>
        Error
    }

    /// <summary>
    /// Specifies null value handling used when deserializing JSON.
    /// </summary>
    public enum NullValueHandling
    {
        /// <summary>
        /// Include null values.
        /// </summary>
        Include,

        /// <summary>
        /// Ignore null values.
        /// </summary>
        Ignore
    }

    /// <summary>
    /// Specifies default value handling used when serializing JSON.
    /// </summary>
    [Flags]
    public enum DefaultValueHandling
    {
        /// <summary>
        /// Include members where the member value is the same as the member's default value when serializing objects.
        /// </summary>
        Include = 0,

        /// <summary>
        /// Ignore members where the member value is the same as the member's default value when serializing objects
        /// so that is is not written to JSON.
        /// This option will ignore all default values (e.g. <c>null</c> for objects and nullable types; <c>0</c> for integers,
        /// decimals and floating point numbers; and <c>false</c> for booleans). The default value ignored can be changed by
        /// <see cref="System.ComponentModel.DefaultValueAttribute"/>.
        /// </summary>
        Ignore = 1,

        /// <summary>
        /// Members with a default value but no JSON will be set to their default value when deserializing.
        /// </summary>
        Populate = 2,

        /// <summary>
        /// Ignore members where the member value is the same as the member's default value when serializing objects
        /// and sets members to their default value when deserializing.
        /// </summary>
        IgnoreAndPopulate = Ignore | Populate
    }

    /// <summary>
    /// Specifies object creation handling used when deserializing JSON.
    /// </summary>
    public enum ObjectCreationHandling
    {
        /// <summary>
        /// Reuse existing objects, create new objects when needed.
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Only reuse existing objects.
        /// </summary>
        Reuse = 1,
        /// <summary>
        /// Always create new objects.
        /// </summary>
        Replace = 2
    }

    /// <summary>
    /// Specifies reference handling used when deserializing JSON.
    /// </summary>
    [Flags]
    public enum PreserveReferencesHandling
    {
        /// <summary>
        /// Do not preserve references when serializing types.
        /// </summary>
        None = 0,
        /// <summary>
        /// Preserve references when serializing into a JSON object structure.
        /// </summary>
        Objects = 1,
        /// <summary>
        /// Preserve references when serializing into a JSON array structure.
        /// </summary>
        Arrays = 2,
        /// <summary>
        /// Preserve references when serializing.
        /// </summary>
        All = Objects | Arrays
    }

    /// <summary>
    /// Specifies type name handling options for the <see cref="JsonSerializer"/>.
    /// </summary>
    /// <remarks>
    /// <see cref="TypeNameHandling"/> should be used with caution when your application deserializes JSON from an external source.
    /// Incoming types should be validated with a custom <see cref="SerializationBinder"/>
    /// when deserializing with a value other than <see cref="TypeNameHandling.None"/>.
    /// </remarks>
    [Flags]
    public enum TypeNameHandling
    {
        /// <summary>
        /// Do not include the .NET type name when serializing types.
        /// </summary>
        None  = 0,
        /// <summary>
        /// Include the .NET type name when serializing into a JSON object structure.
        /// </summary>
        Objects   = 1,
        /// <summary>
        /// Include the .NET type name when serializing into a JSON array structure.
        /// </summary>
        Arrays  = 2,
        /// <summary>
        /// Always include the .NET type name when serializing.
        /// </summary>
        All = Objects | Arrays,
        /// <summary> 
        /// Include the .NET type name when the type of the object being serialized is not the same as its declared type.
        /// </summary>
        Auto = 4
    }

    /// <summary>
    /// Specifies how object creation is handled by the <see cref="JsonSerializer"/>.
    /// </summary>
    public enum ConstructorHandling
    {
        /// <summary>
        /// Require a default constructor when deserializing objects. 
        /// </summary>
        Default = 0,
        /// <summary>
        /// Attempt to use a non public default constructor before falling back to a parameterized constructor.
        /// </summary>
        AllowNonPublicDefaultConstructor = 1
    }

    /// <summary>
    /// Specifies the member serialization options for the <see cref="JsonSerializer"/>.
    /// </summary>
    public enum MemberSerialization
    {
        /// <summary>
        /// All public members are serialized by default. Members can be excluded using <see cref="JsonIgnoreAttribute"/> or <see cref="NonSerializedAttribute"/>.
        /// This is the default member serialization mode.
        /// </summary>
        OptOut = 0,
        /// <summary>
        /// Only members marked with <see cref="JsonPropertyAttribute"/> or <see cref="DataMemberAttribute"/> are serialized.
        /// This member serialization mode can also be set by marking the class with <see cref="DataContractAttribute"/>.
        /// </summary>
        OptIn = 1
    }

    /// <summary>
    /// Specifies formatting options for JSON text.
    /// </summary>
    public enum Formatting
    {
        /// <summary>
        /// No special formatting is applied.
        /// </summary>
        None = 0,
        /// <summary>
        /// Child objects are indented.
        /// </summary>
        Indented = 1
    }

    /// <summary>
    /// Indicating whether a property is required.
    /// </summary>
    public enum Required
    {
        /// <summary>
        /// The property is not required.
        /// </summary>
        Default = 0,
        /// <summary>
        /// The property must be defined in JSON but can be a null value.
        /// </summary>
        AllowNull = 1,
        /// <summary>
        /// The property must be defined in JSON and cannot be a null value.
        /// </summary>
        Always = 2
    }

    /// <summary>
    /// Provides an interface to enable a class to return line and position information.
    /// </summary>
    public interface IJsonLineInfo
    {
        /// <summary>
        /// Gets a value indicating whether the class can return line information.
        /// </summary>
        /// <returns><c>true</c> if line information can be provided; otherwise, <c>false</c>.</returns>
        bool HasLineInfo();

        /// <summary>
        /// Gets the current line number.
        /// </summary>
        /// <value>The current line number.</value>
        int LineNumber { get; }

        /// <summary>
        /// Gets the current line position.
        /// </summary>
        /// <value>The current line position.</value>
        int LinePosition { get; }
    }
}
