/*
 * Shows the group hierarchy as a tree with one root node. The tree is filled only after the
 * service's timer-delayed GroupLoaded event arrives, and each change of the tree's selected item
 * is passed on to listeners as a TreeNode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using UserGroups.Transport;
using UserGroups.Service;

namespace UserGroups.Controls
{
    public partial class UserGroups : UserControl
    {
        public event EventHandler<ServiceArgs<TreeNode>> SelectionChanged;

        public UserGroups()
        {
            InitializeComponent();
            UserService us = new UserService();
            us.GroupLoaded += new EventHandler<ServiceArgs<GroupTransport>>(_ServiceGroupLoaded);
            us.GetGroup();
        }

        private void _ServiceGroupLoaded(object sender, ServiceArgs<GroupTransport> e)
        {
            // ItemsSource cannot be set while the Items collection still holds entries, so the
            // collection is cleared first.
            UserGroupsTree.Items.Clear();
            UserGroupsTree.ItemsSource = new List<TreeNode>{new TreeNode(e.Entity)};
            // GetGroup is called once, in the constructor, so this handler is attached once.
            UserGroupsTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(
                _UserGroupsTreeSelectedItemChanged);
        }

        private void _UserGroupsTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new ServiceArgs<TreeNode>((TreeNode)e.NewValue));
        }
    }
}
