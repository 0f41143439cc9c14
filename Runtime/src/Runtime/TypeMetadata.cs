/*
 * Maps each owner type to its metadata items and its listeners. When an item reports a change,
 * every listener of every owner whose list holds that item is called. Items are found by type, so
 * a lookup for a base type returns the first item derived from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Registry of metadata items per owner type, with listeners told of their changes.
    /// </summary>
    public static class TypeMetadata
    {
        static Dictionary<Type, List<TypeMetadataItem>> metadata = new Dictionary<Type, List<TypeMetadataItem>>();
        static Dictionary<Type, List<ITypeMetadataChangedListener>> listeners = new Dictionary<Type, List<ITypeMetadataChangedListener>>();

        public static void RegisterMetadata(Type ownerType, TypeMetadataItem metadataItem)
        {
            if (!metadata.ContainsKey(ownerType))
            {
                metadata[ownerType] = new List<TypeMetadataItem>();
            }
            // Duplicates are kept, and the same item may also be listed under several owners.
            metadata[ownerType].Add(metadataItem);
        }

        public static TypeMetadataItem GetMetadata(Type ownerType, Type metadataType)
        {
            List<TypeMetadataItem> items;
            if (!metadata.TryGetValue(ownerType, out items))
            {
                return null;
            }
            // Returns null when the owner has no items or none match; when several match, the
            // first one registered wins.
            return items.FirstOrDefault(i => metadataType.IsInstanceOfType(i));
        }

        public static T GetMetadata<T>(Type ownerType) where T : TypeMetadataItem
        {
            return (T)GetMetadata(ownerType, typeof(T));
        }

        public static IEnumerable<T> GetMetadataByType<T>() where T : TypeMetadataItem
        {
            // An item registered under two owners is listed twice.
            return metadata.Values.SelectMany(i => i).OfType<T>();
        }

        public static void RegisterListenerForType(Type ownerType, ITypeMetadataChangedListener listener)
        {
            if (!listeners.ContainsKey(ownerType))
            {
                listeners[ownerType] = new List<ITypeMetadataChangedListener>();
            }
            listeners[ownerType].Add(listener);
            // Registered runs right after the add. Adding the same listener twice makes it hear
            // each change twice.
            listener.Registered();
        }

        public static void UnregisterListenerForType(Type ownerType, ITypeMetadataChangedListener listener)
        {
            if (listeners.ContainsKey(ownerType))
            {
                // Removes only the first occurrence.
                listeners[ownerType].Remove(listener);
            }
        }

        internal static void NotifyChanged(TypeMetadataItem item, string propertyName)
        {
            foreach (var pair in metadata.Where(p => p.Value.Contains(item)).ToList())
            {
                List<ITypeMetadataChangedListener> registered;
                if (listeners.TryGetValue(pair.Key, out registered))
                {
                    // The snapshots let a listener register or unregister inside Changed without
                    // breaking the loop.
                    foreach (var listener in registered.ToList())
                    {
                        listener.Changed(item, propertyName);
                    }
                }
            }
        }
    }
}
