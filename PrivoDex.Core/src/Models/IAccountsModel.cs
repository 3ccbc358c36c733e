/*
 * A bindable accounts store contract: it holds the accounts and the selected account, upserts and
 * removes one account or many, and looks up the home account or an account by id. UpsertAccount
 * returns a bool, and UpsertAccounts returns a sequence of accounts.
 */
using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models
{
    public interface IAccountsModel : MvvmCross.ViewModels.IMvxNotifyPropertyChanged
	{
		SynchronizedFilterAndSortCollection<IAccount> Accounts { get; }
		IAccount SelectedAccount { get; set; }

		bool UpsertAccount(IAccount account);
		System.Collections.Generic.IEnumerable<IAccount> UpsertAccounts(System.Collections.Generic.IEnumerable<IAccount> accounts);
		void RemoveAccount(IAccount account);
		void RemoveAccounts(System.Collections.Generic.IEnumerable<IAccount> accounts);

		IAccount GetHomeAccount();
		IAccount GetAccount(System.Guid accountId);
	}
}
