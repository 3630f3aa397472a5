/*
 * View model for one tree item that wraps either a group or a user. A group node builds nodes for
 * its subgroups right away. It adds its user nodes only the first time Children is read, by asking
 * UserService for the users of the group whose name matches.
 */
using System.Collections.ObjectModel;
using UserGroups.Transport;
using System.Collections.Generic;
using UserGroups.Service;
using System;

namespace UserGroups.Service
{
    public class TreeNode
    {
        private ObservableCollection<TreeNode> _children = new ObservableCollection<TreeNode>();
        public ObservableCollection<TreeNode> Children
        {
            get
            {
                // The flag is set before the service call, so a second read, or a re-entrant read,
                // never loads the users again.
                if (!_usersLoaded)
                {
                    _usersLoaded = true;
                    UserService us = new UserService();
                    us.UserLoaded += new EventHandler<ServiceArgs<List<UserTransport>>>(_ServiceUserLoaded);
                    // UserLoaded is raised synchronously inside this call, which is why the
                    // handler is attached first. The user nodes are already added before the
                    // getter returns, after the subgroup nodes.
                    us.GetUsersForGroup(Name);
                }

                return _children;
            }
            set{_children = value;}
        }

        private bool _usersLoaded;

        public object DataContext { get; set; }

        public string Name { get; set; }

        public bool IsUser { get; set; }

        public TreeNode(GroupTransport group)
        {
            DataContext = group;
            // Name is also the key used to look the group up in UserService, so group names must
            // be unique.
            Name = group.GroupName;
            _usersLoaded = false;
            IsUser = false;

            foreach (GroupTransport gt in group.Children)
                _children.Add(new TreeNode(gt));
        }

        public TreeNode(UserTransport user)
        {
            DataContext = user;
            Name = user.Username;
            // User nodes have no children, so marking them as already loaded keeps Children from
            // querying the service.
            _usersLoaded = true;
            IsUser = true;
        }

        private void _ServiceUserLoaded(object sender, ServiceArgs<List<UserTransport>> e)
        {
            // This sorts, in place, the group's own Users list from the shared sample tree,
            // ordering it by username.
            e.Entity.Sort((u1,u2) => u1.Username.CompareTo(u2.Username));
            foreach (UserTransport user in e.Entity)
                _children.Add(new TreeNode(user));
        }
    }
}
