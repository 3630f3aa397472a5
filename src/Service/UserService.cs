/*
 * Mock data service that hands out the sample tree through events. The whole group tree arrives
 * once after a random timer delay, while a group's users are looked up and reported synchronously
 * after a short blocking sleep.
 */
using System;
using UserGroups.Database;
using UserGroups.Transport;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using System.Diagnostics;
using System.Linq;

namespace UserGroups.Service
{
    public class UserService
    {
        public event EventHandler<ServiceArgs<GroupTransport>> GroupLoaded;
        public event EventHandler<ServiceArgs<List<UserTransport>>> UserLoaded;


        public void GetGroup()
        {
            Debug.WriteLine("GetGroup() invoked.");

            // Next(1500) gives 0 to 1499, so the delay ranges from 500 to 1999 milliseconds.
            DispatcherTimer timer = new DispatcherTimer
                                        {
                                            Interval = TimeSpan.FromMilliseconds(new Random().Next(1500) + 500)
                                        };
            timer.Tick += new EventHandler(_TimerTick);
            timer.Start();
        }

        /// <summary>
        /// The timer is stopped on its first tick so GroupLoaded fires once per GetGroup call, on
        /// the dispatcher thread.
        /// </summary>
        private void _TimerTick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();

            if (GroupLoaded != null)
                GroupLoaded(this, new ServiceArgs<GroupTransport>(MockDB.GetGroupTree()));
        }

        public void GetUsersForGroup(string groupName)
        {
            Debug.WriteLine(string.Format("GetUsersForGroup() invoked for {0}.", groupName));

            // Wait for a little bit...
            Thread.Sleep(new Random().Next(50) + 10);

            // SingleOrDefault throws if two groups in the tree share the name.
            GroupTransport group = 
                MockDB.GetGroupTree().Unroll().Where(gt => gt.GroupName == groupName).SingleOrDefault();

            if (UserLoaded != null)
                UserLoaded(this, new ServiceArgs<List<UserTransport>>(group.Users));
        }
    }
}
