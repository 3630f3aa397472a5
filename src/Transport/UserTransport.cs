/*
 * Plain data holder for a user's login name, email address and first and last names.
 */
namespace UserGroups.Transport
{
    public class UserTransport
    {
        public string Username { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
