/*
 * A non-generic list view that also exposes the list it wraps.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedList : IList, ICollection, IEnumerable
  {
    object UnderlyingList { get; }
  }
}
