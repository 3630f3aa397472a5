/*
 * Builds an in-memory sample hierarchy of user groups, fills it with random users, and returns
 * that one tree for the whole run. Users added to a group also flow up into the Users list of each
 * ancestor, because every parent listens to its children's UsersAdded events. As a result, Global
 * ends up holding every generated user.
 */
using System;
using System.Collections.Generic;
using UserGroups.Transport;

namespace UserGroups.Database
{
    public static class MockDB
    {
        /// <summary>
        /// This field must stay above _sampleData, because static field initializers run in textual
        /// order and _BuildGroupTree needs the Random instance already created.
        /// </summary>
        private static readonly Random _random = new Random();
        /// <summary>
        /// Built once, when the class is first used, so the random users stay fixed for the rest of
        /// the run.
        /// </summary>
        private static readonly GroupTransport _sampleData = _BuildGroupTree();

        /// <summary>
        /// Returns the same shared instance on every call, so any change a caller makes to its
        /// lists, such as sorting Users, is seen by all later callers.
        /// </summary>
        public static GroupTransport GetGroupTree()
        {
            return _sampleData;
        }

        /// <summary>
        /// The tree is Global with five regions. North America holds Windows Users, Apple Users and
        /// Unix Users, and Windows Users holds Admins, Report Writers and End Users. That makes
        /// twelve groups in all. The nested objects are built before each outer Children setter
        /// runs, so every parent is subscribed to its children before any users are added.
        /// </summary>
        private static GroupTransport _BuildGroupTree()
        {
            // This whole thing is one single statement.
            GroupTransport global = new GroupTransport
                                        {
                                            GroupName = "Global",
                                            Children = new List<GroupTransport>
                                                          {
                                                              new GroupTransport
                                                                  {
                                                                      GroupName = "North America",
                                                                      Children = new List<GroupTransport>
                                                                                    {
                                                                                        new GroupTransport
                                                                                            {
                                                                                                GroupName =
                                                                                                    "Windows Users",
                                                                                                Children =
                                                                                                    new List
                                                                                                        <GroupTransport>
                                                                                                        {
                                                                                                            new
                                                                                                                GroupTransport
                                                                                                                {GroupName =
                                                                                                                     "Admins"},
                                                                                                            new
                                                                                                                GroupTransport
                                                                                                                {
                                                                                                                    GroupName
                                                                                                                        =
                                                                                                                        "Report Writers"
                                                                                                                },
                                                                                                            new
                                                                                                                GroupTransport
                                                                                                                {
                                                                                                                    GroupName
                                                                                                                        =
                                                                                                                        "End Users"
                                                                                                                }
                                                                                                        }
                                                                                            },
                                                                                        new GroupTransport
                                                                                            {GroupName = "Apple Users"
                                                                                                 },
                                                                                        new GroupTransport
                                                                                            {GroupName = "Unix Users"}
                                                                                    }
                                                                  },
                                                              new GroupTransport {GroupName = "South America"},
                                                              new GroupTransport {GroupName = "Europe"},
                                                              new GroupTransport {GroupName = "Asia"},
                                                              new GroupTransport {GroupName = "Africa"}
                                                          }
                                        };

            // Users are added only after the whole tree exists and every subscription is in place;
            // otherwise the upward copying of users would skip ancestors.
            _UsersAdd(global);

            return global;
        }

        private static void _UsersAdd(GroupTransport group)
        {
            // _random.Next(5) yields 0 to 4, so each group gets 1 to 5 users of its own. A parent
            // adds its own users before its children add theirs, so ancestors list their own users
            // first and descendants' users after them.
            group.AddUsers(_MakeUsers(_random.Next(5) + 1));

            // Recurses depth-first into every subgroup. Each child's AddUsers call raises
            // UsersAdded, which appends the same users to the parent and then to every ancestor up
            // to Global.
            foreach (GroupTransport gt in group.Children)
                _UsersAdd(gt);
        }

        private static List<UserTransport> _MakeUsers(int number)
        {
            string[] fNames = new string[] 
            {
                "Alex", "Bob", "Chris", "David", "Evan", "Frank", "Gina", "Horton", "India", 
                "Jade", "Kim", "Larry", "Mat", "Nancy", "Ollie", "Pat", "Ron", "Sally", "Tim", "Vina", "Wilma"
                };

            string[] lNames = new string[] 
            {
                "Smith", "Brown", "Wang", "Li", "Sato", "Lee", "Santos", "Lim", "Chen", "Nguyen", 
                "Patel", "Hadad", "Cohen", "Smirnov", "Gruber", "Novak", "Jensen", "Ivanov", "Johansson", "Martin",
                "Muller", "Murphy", "Rossi", "Garcia"
                };

            List<UserTransport> result = new List<UserTransport>();
            // The post-decrement runs the body exactly number times: for 3, the checks are 3>0,
            // 2>0, 1>0 and then 0>0, which ends the loop. A number of 0 or less yields an empty
            // list.
            while (number-- > 0)
            {
                // Names are drawn with replacement from 21 first names and 24 last names, so two
                // users can share the same name.
                UserTransport ut = new UserTransport
                {
                    FirstName = fNames[_random.Next(fNames.Length)],
                    LastName = lNames[_random.Next(lNames.Length)],
                };
                ut.Username = string.Format("{0}{1}", ut.FirstName, ut.LastName);
                ut.Email = string.Format("{0}@mail.example", ut.Username);

                result.Add(ut);
            }

            return result;
        }
    }
}
