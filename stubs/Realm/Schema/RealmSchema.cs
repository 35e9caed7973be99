// Stands in for Realms.Schema.RealmSchema: records the model types the app declares.
using System;
using System.Collections.Generic;

namespace Realms.Schema
{
    public class RealmSchema
    {
        static readonly HashSet<Type> DefaultTypes = new HashSet<Type>();

        public static void AddDefaultTypes(Type[] types)
        {
            lock (DefaultTypes)
                DefaultTypes.UnionWith(types ?? throw new ArgumentNullException(nameof(types)));
        }
    }
}
