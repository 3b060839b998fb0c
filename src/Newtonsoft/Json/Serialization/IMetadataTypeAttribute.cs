using System;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;
#if NETFX_CORE
using Encoding = System.Text.UTF8Encoding;
using TimeoutException = System.TimeoutException;
using IConvertible = System.IConvertible;
#endif

namespace Newtonsoft.Json.Serialization
{
    interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }
}
