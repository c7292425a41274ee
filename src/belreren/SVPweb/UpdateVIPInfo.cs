using System.Collections.Generic;
using belreren.Classes;

namespace belreren.SVPweb
{
    public static class UpdateVIPInfo
    {
        /// <summary>
        /// Adds the accounts to the stored ones when append is true; false replaces them.
        /// </summary>
        public static void UpdateAllAccounts(List<Account> accounts, bool append)
        {
            AccountService.Store(accounts, append);
        }
    }
}
