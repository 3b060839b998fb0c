namespace Newtonsoft.Json.Converters
{
    /// <summary>
    /// A node of an XML document, as the converter's wrappers see it.
    /// </summary>
    interface IXmlNode
    {
    }
}
