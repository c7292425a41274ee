/*
 * Holds one account's Name, Address, Mac, Username and Password as settable strings.
 */
namespace belreren.Classes
{
    public class Account
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Mac { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
