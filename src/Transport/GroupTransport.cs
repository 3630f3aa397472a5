/*
 * Data model for a group that holds subgroups and users. Each parent subscribes to its children's
 * UsersAdded events, so users added anywhere are appended to that group and then copied up to
 * every ancestor's Users list.
 */
using System;
using System.Collections.Generic;

namespace UserGroups.Transport
{
    public class GroupTransport
    {
        private readonly List<GroupTransport> _groups = new List<GroupTransport>();
        public List<GroupTransport> Children
        {
            get {return _groups;}
            // Assigning Children appends the given groups to the existing list instead of
            // replacing it, and subscribes this group to each new child.
            set
            {
                _groups.AddRange(value);
                foreach (GroupTransport gt in value)
                    gt.UsersAdded += new EventHandler<GroupUserAddedEventArgs>(_GroupUsersAdded);
            }
        }

        private readonly List<UserTransport> _users = new List<UserTransport>();
        public List<UserTransport> Users {get{return _users;}}

        public string GroupName { get; set; }

        public class GroupUserAddedEventArgs : EventArgs
        {
            public List<UserTransport> Users { get; set; }
            public GroupUserAddedEventArgs(List<UserTransport> users)
            {
                Users = users;
            }
        }

        public event EventHandler<GroupUserAddedEventArgs> UsersAdded;

        /// <summary>
        /// Depth-first, parent before its children; for Global with five regions and their
        /// subgroups this yields twelve groups.
        /// </summary>
        public List<GroupTransport> Unroll()
        {
            List<GroupTransport> unrolled = new List<GroupTransport> { this };
            foreach (GroupTransport gt in Children)
                unrolled.AddRange(gt.Unroll());
            return unrolled;
        }

        /// <summary>
        /// Handles a child's UsersAdded event. It copies the child's added users into this group
        /// and re-raises the event so the copy continues one level higher; an empty batch stops the
        /// chain.
        /// </summary>
        private void _GroupUsersAdded(object sender, GroupUserAddedEventArgs e)
        {
            if(e != null && e.Users.Count > 0)
            {
                _users.AddRange(e.Users);
                if (UsersAdded != null)
                    UsersAdded(this, e);
            }
        }

        /// <summary>
        /// Raises UsersAdded even for an empty list. The parent handler ignores an empty batch, so
        /// nothing moves upward in that case.
        /// </summary>
        public void AddUsers(List<UserTransport> users)
        {
            _users.AddRange(users);
            if (UsersAdded != null)
                UsersAdded(this, new GroupUserAddedEventArgs(users));
        }
    }
}
