using System;
using System.Runtime.CompilerServices;
using Realms;
using Realms.Schema;
using GalraVo.Models.Notification;

/// <summary>
/// Used by Realm's Fody weaver to initialize the schema for all the Realm objects in this assembly.
/// </summary>
internal class RealmModuleInitializer
{
    /// <summary>
    /// Informs Realm about all the Realm classes in your project and sets up the AssemblyReader.
    /// It will be called automatically.
    /// </summary>
    [Preserve]
    public static void Initialize()
    {
        // Registers the Realm object types of this assembly with the default schema.
        RealmSchema.AddDefaultTypes(new Type[]
        {
            typeof(NotiModelExtension)
        });
    }
}
