/*
 * Enums for assertion conditions, collection access, and implicit-use kinds and targets; the
 * [Flags] ones are combined with bitwise OR.
 */
using System;

namespace GalraVo
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }

    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// Equals 2 | 4 = 6, so it also carries the ModifyExistingContent bit.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Equals 1 | 2 | 4 = 7, even though it is declared before the members it combines.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
