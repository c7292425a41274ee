namespace belreren.Classes
{
    /// <summary>
    /// How an account dialog was closed. Save and Submit are the one success value 0; callers
    /// abandon on any other.
    /// </summary>
    public enum AccountAction
    {
        Save = 0,
        Submit = 0,
        Cancel = 1,
        Back = 2,
        Dismiss = 3
    }

    /// <summary>
    /// What an account dialog returns: how it was closed and the values it carried (null where
    /// the dialog has no such box).
    /// </summary>
    public class SessionInfo
    {
        private readonly AccountAction action;
        private readonly string name;
        private readonly string address;
        private readonly string mac;
        private readonly string username;
        private readonly string password;

        public SessionInfo(AccountAction action, string name, string address, string mac, string username, string password)
        {
            this.action = action;
            this.name = name;
            this.address = address;
            this.mac = mac;
            this.username = username;
            this.password = password;
        }

        public AccountAction GetAction() => action;

        public string GetName() => name;

        public string GetAddress() => address;

        public string GetMac() => mac;

        public string GetUsername() => username;

        public string GetPassword() => password;
    }
}
