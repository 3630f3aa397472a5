/*
 * Switches the page between a list of users and a single user's details, based on what kind of
 * object backs the tree node selected in the groups control.
 */
using System.Windows.Controls;
using UserGroups.Service;
using UserGroups.Transport;
using System;
using System.Windows;

namespace UserGroups
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            UserTree.SelectionChanged += new EventHandler<ServiceArgs<TreeNode>>(_UserTreeSelectionChanged);
        }

        private void _UserTreeSelectionChanged(object sender, ServiceArgs<TreeNode> e)
        {
            // Any DataContext that is not a user is cast to GroupTransport. The group's Users list
            // also holds the users of all its subgroups, so selecting a region lists everyone
            // under it.
            if (e.Entity.DataContext is UserTransport)
            {
                UserList.Visibility = Visibility.Collapsed;
                UserInfo.DataContext = e.Entity.DataContext;
                UserInfo.Visibility = Visibility.Visible;
            }
            else
            {
                UserList.Visibility = Visibility.Visible;
                UserList.ItemsSource = ((GroupTransport)e.Entity.DataContext).Users;
                UserInfo.Visibility = Visibility.Collapsed;
            }
        }
    }
}
