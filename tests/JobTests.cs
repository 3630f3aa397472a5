using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Silverlight;
using UserGroups.Database;
using UserGroups.Service;
using UserGroups.Transport;
using Xunit;

// The stand-in's dispatcher is shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UserGroups.Tests
{
    /// <summary>
    /// Each job through App on the stand-in, joined the way the plug-in host joins it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Application's constructor overwrites Current, so this reads the root of the App that was
        /// created most recently.
        /// </summary>
        private static MainPage Page => (MainPage)Application.Current.RootVisual;

        /// <summary>
        /// Trimming strips the indent, the two-space mark of an unselected item and any '\r' left
        /// by a Windows newline, so "  groups.png Global" reads as "groups.png Global". A selected
        /// item keeps its leading "* ".
        /// </summary>
        private static string[] Lines(PluginHost host) =>
            host.Page().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();

        [Fact]
        public void StartShowsTheGlobalRootOnceTheGroupIsLoaded()
        {
            Stopwatch clock = Stopwatch.StartNew();
            PluginHost host = new PluginHost(new App());

            // The constructor returns only once the dispatcher is idle, after sleeping out any
            // started timer. The lower bound checks that startup waited on a delay rather than
            // finishing at once.
            Assert.InRange(clock.ElapsedMilliseconds, 500, 5000);
            Assert.Equal(new[] { "groups.png Global" }, Lines(host));
        }

        [Fact]
        public void ExpandingAGroupShowsItsSubgroupsThenItsUsersSortedAndAUserShowsNothing()
        {
            PluginHost host = new PluginHost(new App());
            host.Command("expand Global");
            GroupTransport global = MockDB.GetGroupTree();

            // Dropping the icon word leaves the name. The split stops at two parts because names
            // such as "North America" contain spaces.
            string[] names = Lines(host).Select(l => l.Split(' ', 2)[1]).ToArray();
            Assert.Equal(new[] { "Global" }.Concat(global.Children.Select(g => g.GroupName))
                .Concat(global.Users.Select(u => u.Username).OrderBy(n => n)), names);

            // The last name is a user, since users follow the groups. Expanding it must add no
            // lines.
            host.Command("expand " + names.Last());
            Assert.Equal(names.Length, Lines(host).Length);
        }

        [Fact]
        public void SelectingAGroupShowsItsUsersInTheGridAndHidesTheDetails()
        {
            PluginHost host = new PluginHost(new App());
            host.Command("expand Global");
            // North America is the sample tree's first subgroup, hence Children[0] below.
            // Assert.Same passes only if GetGroupTree hands back the same lists that the App is
            // showing.
            host.Command("select North America");

            DataGrid grid = (DataGrid)Page.FindName("UserList");
            Assert.Equal(Visibility.Visible, grid.Visibility);
            Assert.Same(MockDB.GetGroupTree().Children[0].Users, grid.ItemsSource);
            Assert.Equal(Visibility.Collapsed, ((UIElement)Page.FindName("UserInfo")).Visibility);
            // The grid's header lists the public properties of the items' type, joined with " | ".
            Assert.Contains("Username | Email | FirstName | LastName", Lines(host));
        }

        [Fact]
        public void SelectingAUserShowsItsDetailsAndHidesTheGrid()
        {
            PluginHost host = new PluginHost(new App());
            host.Command("expand Global");
            // Selecting Global first makes the grid visible, so the check below sees a grid that
            // selecting the user hid, not one that was never shown.
            host.Command("select Global");
            UserTransport user = MockDB.GetGroupTree().Users[0];
            host.Command("select " + user.Username);

            Assert.Equal(Visibility.Collapsed, ((DataGrid)Page.FindName("UserList")).Visibility);
            Assert.Equal(new[] { "Username: " + user.Username, "First Name: " + user.FirstName,
                "Last Name: " + user.LastName, "Email: " + user.Email }, Lines(host).TakeLast(4));
        }

        [Fact]
        public void GroupsShowTheGroupsIconAndUsersTheUserIcon()
        {
            PluginHost host = new PluginHost(new App());
            host.Command("expand Global");
            int groups = 1 + MockDB.GetGroupTree().Children.Count;

            string[] lines = Lines(host);
            Assert.All(lines.Take(groups), l => Assert.StartsWith("groups.png ", l));
            Assert.All(lines.Skip(groups), l => Assert.StartsWith("user.png ", l));
        }

        [Fact]
        public void AnErrorThatEscapesAHandlerGoesToThePageOnOneLine()
        {
            PluginHost host = new PluginHost(new App());
            ((Controls.UserGroups)Page.FindName("UserTree")).SelectionChanged +=
                (s, e) => throw new InvalidOperationException("bad \"name\"\nhere");
            TextWriter error = Console.Error;
            StringWriter page = new StringWriter();
            Console.SetError(page);
            try
            {
                host.Command("select Global");
            }
            finally
            {
                Console.SetError(error);
            }

            // Double quotes must come out as single quotes and the newline as the two characters
            // \n, keeping the whole message one script statement on one line. If the App left the
            // error unhandled, the dispatcher would rethrow it out of Command instead.
            string script = page.ToString().TrimEnd('\n');
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application bad 'name'\\nhere", script);
            Assert.EndsWith("\");", script);
            Assert.DoesNotContain("\n", script);
        }

        [Fact]
        public void GetGroupRaisesGroupLoadedOnce()
        {
            int raised = 0;
            // The work runs on a background thread so that a loop which never goes idle fails the
            // test at Join's ten-second limit instead of hanging the run.
            Thread loop = new Thread(() =>
            {
                PluginHost host = new PluginHost(new App());
                UserService service = new UserService();
                service.GroupLoaded += (s, e) => raised++;
                service.GetGroup();
                // Running the dispatcher until idle lets any work or timer that GetGroup queued
                // run before the count is checked.
                host.Command("expand Global");
            }) { IsBackground = true };
            loop.Start();

            Assert.True(loop.Join(10000));
            Assert.Equal(1, raised);
        }
    }
}
