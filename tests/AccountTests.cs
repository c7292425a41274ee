using System.Collections.Generic;
using System.Threading.Tasks;
using belreren.Classes;
using belreren.SVPweb;
using Xunit;

public class AccountTests
{
    private static readonly Account Portal = new Account { Name = "Portal", Address = "http://portal.test/c/", Mac = "00:1A:79:00:00:01", Username = "", Password = "" };

    private static readonly Account Server = new Account { Name = "Server", Address = "http://server.test:8080", Mac = "", Username = "user", Password = "pass" };

    [Fact]
    public async Task FirstStartHasNoAccounts()
    {
        // After UseFresh no accounts are read back, as FirstStartHasNoAccounts checks, so counts
        // here never include accounts from other tests.
        TestHome.UseFresh();

        Assert.Empty(await AccountService.GetAccountsAsync());
    }

    [Fact]
    public async Task AddedAccountsAreReadBack()
    {
        TestHome.UseFresh();
        // Two calls with true must leave both accounts in call order; the second must not replace
        // the first.
        UpdateVIPInfo.UpdateAllAccounts(new List<Account> { Portal }, true);
        UpdateVIPInfo.UpdateAllAccounts(new List<Account> { Server }, true);

        var accounts = await AccountService.GetAccountsAsync();

        Assert.Equal(2, accounts.Count);
        Assert.Equal(("Portal", "http://portal.test/c/", "00:1A:79:00:00:01"), (accounts[0].Name, accounts[0].Address, accounts[0].Mac));
        Assert.Equal(("Server", "user", "pass"), (accounts[1].Name, accounts[1].Username, accounts[1].Password));
    }

    [Fact]
    public async Task EditGivesTheStoredAccountTheDialogValues()
    {
        TestHome.UseFresh();
        UpdateVIPInfo.UpdateAllAccounts(new List<Account> { Portal, Server }, true);

        // The dialog passes a null MAC; the stored account must read back an empty MAC, not null.
        await AccountService.UpdateAccountAsync(Server, new SessionInfo(AccountAction.Save, "Server", "http://moved.test", null, "user2", "pass2"));

        var edited = (await AccountService.GetAccountsAsync())[1];
        Assert.Equal(("http://moved.test", "", "user2", "pass2"), (edited.Address, edited.Mac, edited.Username, edited.Password));
    }

    [Fact]
    public async Task RemoveDeletesTheAccount()
    {
        TestHome.UseFresh();
        UpdateVIPInfo.UpdateAllAccounts(new List<Account> { Portal, Server }, true);

        await AccountService.RemoveAccountAsync(Portal);

        Assert.Equal("Server", Assert.Single(await AccountService.GetAccountsAsync()).Name);
    }
}
