using System;

namespace Newtonsoft.Json.ObservableSupport {
    /// <summary>
    /// Data for the PropertyChanging event.
    /// </summary>
    public class PropertyChangingEventArgs : EventArgs {
    }

    /// <summary>
    /// Data for the AddingNew event.
    /// </summary>
    public class AddingNewEventArgs : EventArgs {
    }

    /// <summary>
    /// Data for the CollectionChanged event.
    /// </summary>
    public class NotifyCollectionChangedEventArgs : EventArgs {
    }
}
