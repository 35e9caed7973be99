// Stands in for Realm (Realms namespace): objects kept in memory per configuration path for the life of the process.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Realms
{
    public class RealmConfiguration
    {
        public RealmConfiguration(string databasePath) =>
            DatabasePath = databasePath ?? throw new ArgumentNullException(nameof(databasePath));

        public string DatabasePath { get; }
    }

    public class Realm : IDisposable
    {
        static readonly ConcurrentDictionary<string, Store> Stores = new ConcurrentDictionary<string, Store>();

        readonly Store store;
        Transaction transaction;

        Realm(Store store) => this.store = store;

        public static Realm GetInstance(RealmConfiguration config) =>
            new Realm(Stores.GetOrAdd(config.DatabasePath, _ => new Store()));

        public static void DeleteRealm(RealmConfiguration config) => Stores.TryRemove(config.DatabasePath, out _);

        // Live: each query reads the objects stored at the time it runs.
        public IQueryable<T> All<T>() where T : RealmObject => new Live<T>(store).AsQueryable();

        public Transaction BeginWrite()
        {
            if (transaction != null) throw new InvalidOperationException("The Realm is already in a write transaction.");
            return transaction = new Transaction(this);
        }

        public void Write(Action action)
        {
            using var t = BeginWrite();
            action();
            t.Commit();
        }

        // Without update, an object whose primary key is already stored is an error.
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            var undo = InWrite();
            lock (store)
            {
                if (store.Objects.Contains(obj)) return obj;
                var key = PrimaryKey(obj.GetType());
                var index = key == null ? -1 : store.Objects.FindIndex(o =>
                    o.GetType() == obj.GetType() && Equals(key.GetValue(o), key.GetValue(obj)));
                if (index < 0)
                {
                    store.Objects.Add(obj);
                    undo.Add(() => store.Objects.Remove(obj));
                    return obj;
                }
                if (!update)
                    throw new InvalidOperationException($"An object of type {obj.GetType().Name} with primary key {key.GetValue(obj)} already exists.");
                var old = store.Objects[index];
                store.Objects[index] = obj;
                undo.Add(() => store.Objects[store.Objects.IndexOf(obj)] = old);
                return obj;
            }
        }

        public void Remove(RealmObject obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            var undo = InWrite();
            lock (store)
            {
                var index = store.Objects.IndexOf(obj);
                if (index < 0) throw new ArgumentException("The object is not stored in this Realm.", nameof(obj));
                store.Objects.RemoveAt(index);
                undo.Add(() => store.Objects.Insert(Math.Min(index, store.Objects.Count), obj));
            }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            var undo = InWrite();
            lock (store)
            {
                var removed = store.Objects.OfType<T>().Cast<RealmObject>().ToList();
                store.Objects.RemoveAll(o => o is T);
                undo.Add(() => store.Objects.AddRange(removed));
            }
        }

        public void Dispose() => transaction?.Dispose();

        internal void EndWrite(bool commit)
        {
            if (!commit)
                lock (store)
                    for (var i = transaction.Undo.Count - 1; i >= 0; i--) transaction.Undo[i]();
            transaction = null;
        }

        List<Action> InWrite() =>
            transaction?.Undo ?? throw new InvalidOperationException("Cannot modify a Realm outside of a write transaction.");

        static PropertyInfo PrimaryKey(Type type) =>
            type.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);

        class Store
        {
            public readonly List<RealmObject> Objects = new List<RealmObject>();
        }

        class Live<T> : IEnumerable<T>
        {
            readonly Store store;

            public Live(Store store) => this.store = store;

            public IEnumerator<T> GetEnumerator()
            {
                List<T> snapshot;
                lock (store) snapshot = store.Objects.OfType<T>().ToList();
                return snapshot.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    // Disposing without Commit rolls the changes of the transaction back.
    public class Transaction : IDisposable
    {
        readonly Realm realm;
        bool done;

        internal Transaction(Realm realm) => this.realm = realm;

        internal List<Action> Undo { get; } = new List<Action>();

        public void Commit() => End(true);

        public void Dispose() => End(false);

        void End(bool commit)
        {
            if (done) return;
            done = true;
            realm.EndWrite(commit);
        }
    }
}
