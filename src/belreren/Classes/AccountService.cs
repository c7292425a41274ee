using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using belreren.Config;
using libmpv.Json;

namespace belreren.Classes
{
    /// <summary>
    /// The stored accounts: a JSON list in the settings folder. The name is the key.
    /// </summary>
    public static class AccountService
    {
        private static readonly object fileLock = new object();

        private static string FilePath => Path.Combine(new SettingsMng().RoamingDir, "accounts.json");

        /// <summary>
        /// The stored accounts; an empty list when none were saved yet.
        /// </summary>
        public static Task<List<Account>> GetAccountsAsync()
        {
            return Task.Run(Load);
        }

        /// <summary>
        /// Gives the stored account of that name the dialog's values; a value the dialog did not
        /// carry (null) keeps the stored one.
        /// </summary>
        public static Task UpdateAccountAsync(Account account, SessionInfo info)
        {
            return Task.Run(() =>
            {
                lock (fileLock)
                {
                    var accounts = Load();
                    var stored = accounts.Find(x => x.Name == account.Name);
                    if (stored != null)
                    {
                        stored.Name = info.GetName() ?? stored.Name;
                        stored.Address = info.GetAddress() ?? stored.Address;
                        stored.Mac = info.GetMac() ?? stored.Mac;
                        stored.Username = info.GetUsername() ?? stored.Username;
                        stored.Password = info.GetPassword() ?? stored.Password;
                        Save(accounts);
                    }
                }
            });
        }

        public static Task RemoveAccountAsync(Account account)
        {
            return Task.Run(() =>
            {
                lock (fileLock)
                {
                    var accounts = Load();
                    accounts.RemoveAll(x => x.Name == account.Name);
                    Save(accounts);
                }
            });
        }

        /// <summary>
        /// Adds the accounts to the stored ones, or replaces those when append is false.
        /// </summary>
        internal static void Store(List<Account> accounts, bool append)
        {
            lock (fileLock)
            {
                var stored = append ? Load() : new List<Account>();
                stored.AddRange(accounts);
                Save(stored);
            }
        }

        private static List<Account> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                return new List<Account>();
            }
            return JsonParser.FromJson<List<Account>>(File.ReadAllText(path, TextHelper.Utf8NoBom)) ?? new List<Account>();
        }

        private static void Save(List<Account> accounts)
        {
            File.WriteAllText(FilePath, JsonWriter.ToJson(accounts), TextHelper.Utf8NoBom);
        }
    }
}
