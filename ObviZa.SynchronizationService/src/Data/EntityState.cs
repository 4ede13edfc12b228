/*
 * Flags for an entity's synchronization status; several states can combine with bitwise OR.
 */
using System;

namespace ObviZa.SynchronizationService.Data
{
    [Flags ]
    public enum EntityState
    {
        New = 1,
        Modified = 2,
        Synchronized = 4,
        Deleted = 8
    }
}
