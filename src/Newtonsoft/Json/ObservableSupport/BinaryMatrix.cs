using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.ObservableSupport {
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
    public delegate void AddingNewEventHandler(object sender,AddingNewEventArgs e);

    /// <summary>
    /// These are declared in this namespace, so they are distinct types from the framework's
    /// System.ComponentModel and System.Collections.Specialized ones, even with matching names.
    /// </summary>
    public enum NotifyCollectionChangedAction {
        /// <summary>One or more items were added to the collection.</summary>
        Add,
        /// <summary>One or more items were removed from the collection.</summary>
        Remove,
        /// <summary>One or more items were replaced in the collection.</summary>
        Replace,
        /// <summary>One or more items were moved within the collection.</summary>
        Move,
        /// <summary>The content of the collection changed significantly. This may be a result of clearing the collection or sorting the collection.</summary>
        Reset,
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    public interface INotifyPropertyChanging {
        /// <summary>
        /// Event fired when changing some property of the object.
        /// </summary>

        event PropertyChangingEventHandler PropertyChanging;
    }

    public interface INotifyCollectionChanged {
        /// <summary>
        /// Event fired when an item is added or removed to the collection.
        /// </summary>

        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
