#if !(NETFX_CORE || PORTABLE40 || UNITY_ANDROID || UNITY_IOS || PORTABLE || UNITY_WSA)
#endif
using System;
using System.Xml.Serialization;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Converters
{
    /// <summary>
    /// Specifies how date and time values are handled during serialization.
    /// </summary>
    public enum JsonDateTimeSerializationMode
    {
        Local,
        Utc,
        Unspecified,
        RoundtripKind
    }

    interface IXmlDeclaration : IXmlNode
    {
        string Version { get; }
        string Encoding { get; set; }
        string Standalone { get; set; }
    }
    interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);
        string GetPrefixOfNamespace(string namespaceURI);
    }
}
