/*
 * Checks the data rules the UI tests lean on: MockDB's sample tree, how users added to a
 * GroupTransport reach its ancestors, how assigning Children merges and wires groups, and how a
 * TreeNode lists its children. A group's Users also hold its descendants' users, which is why
 * OwnUsers subtracts the children's counts.
 */
using System.Collections.Generic;
using System.Linq;
using UserGroups.Database;
using UserGroups.Service;
using UserGroups.Transport;
using Xunit;

namespace UserGroups.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: the sample tree, the users' bubbling and the tree nodes' loading.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Only direct children are subtracted, because each child's count already includes its own
        /// descendants. For example, a group with 7 users whose two children hold 2 and 3 has 2 of
        /// its own.
        /// </summary>
        private static int OwnUsers(GroupTransport g) => g.Users.Count - g.Children.Sum(c => c.Users.Count);

        [Fact]
        public void MockDBHoldsTwelveGroupsParentFirstEachWithOneToFiveOwnUsersAllInGlobal()
        {
            GroupTransport global = MockDB.GetGroupTree();
            List<GroupTransport> groups = global.Unroll();

            Assert.Equal(new[] { "Global", "North America", "Windows Users", "Admins", "Report Writers", "End Users",
                "Apple Users", "Unix Users", "South America", "Europe", "Asia", "Africa" }, groups.Select(g => g.GroupName));
            Assert.All(groups, g => Assert.InRange(OwnUsers(g), 1, 5));
            // The total of the own counts equals Global's count, so no user is aggregated twice on
            // its way up.
            Assert.Equal(groups.Sum(OwnUsers), global.Users.Count);
            Assert.All(groups.SelectMany(g => g.Users), u => Assert.Contains(u, global.Users));
            Assert.All(global.Users, u =>
            {
                // Every sample user's name is its first and last names joined, and its email is
                // that name at the sample domain.
                Assert.Equal(u.FirstName + u.LastName, u.Username);
                Assert.Equal(u.Username + "@mail.example", u.Email);
            });
        }

        [Fact]
        public void UsersBubbleToEveryAncestorButAnEmptyListIsNotPassedOn()
        {
            GroupTransport leaf = new GroupTransport();
            GroupTransport middle = new GroupTransport { Children = new List<GroupTransport> { leaf } };
            GroupTransport top = new GroupTransport { Children = new List<GroupTransport> { middle } };
            List<UserTransport> users = new List<UserTransport> { new UserTransport { Username = "AlexSmith" } };
            leaf.AddUsers(users);
            int passedOn = 0;
            middle.UsersAdded += (s, e) => passedOn++;
            // The empty list is added after the handler is hooked, so a count of zero shows that
            // adding nothing passes nothing on to the middle group.
            leaf.AddUsers(new List<UserTransport>());

            // The one user added at the leaf reaches the leaf, its parent and its grandparent, and
            // only once each.
            Assert.All(new[] { leaf, middle, top }, g => Assert.Equal(users, g.Users));
            Assert.Equal(0, passedOn);
        }

        [Fact]
        public void SettingChildrenAppendsAndWiresTheNewChildren()
        {
            GroupTransport first = new GroupTransport(), second = new GroupTransport();
            GroupTransport parent = new GroupTransport { Children = new List<GroupTransport> { first } };
            parent.Children = new List<GroupTransport> { second };
            second.AddUsers(new List<UserTransport> { new UserTransport() });

            // A second assignment appends to the existing children instead of replacing them. The
            // single user in parent.Users shows that the appended child is wired and its user is
            // not counted twice.
            Assert.Equal(new[] { first, second }, parent.Children);
            Assert.Single(parent.Users);
        }

        [Fact]
        public void AUserNodeNeverAsksTheServiceAndAGroupNodeLoadsItsUsersOnce()
        {
            // The service would throw for a name that is no group.
            Assert.Empty(new TreeNode(new UserTransport { Username = "AlexSmith" }).Children);

            GroupTransport group = MockDB.GetGroupTree().Children[0];
            TreeNode node = new TreeNode(group);
            List<string> names = node.Children.Select(c => c.Name).ToList();

            Assert.Equal(group.Children.Select(g => g.GroupName).Concat(group.Users.Select(u => u.Username).OrderBy(n => n)), names);
            // A second read of Children must give the same names in the same order.
            Assert.Equal(names, node.Children.Select(c => c.Name));
            // Every child after the subgroups is a user node.
            Assert.Equal(names.Count - group.Children.Count, node.Children.Count(c => c.IsUser));
        }
    }
}
