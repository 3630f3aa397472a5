/*
 * Event arguments that carry a single reference-type payload in Entity.
 */
using System;

namespace UserGroups.Service
{
    public class ServiceArgs<T> : EventArgs
        where T : class
    {
        public T Entity { get; set; }

        public ServiceArgs(T entity)
        {
            Entity = entity;
        }
    }
}
