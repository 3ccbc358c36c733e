/*
 * Keeps the account list in a synchronized observable collection and exposes it through a sorted
 * view, along with a selected account that raises change notifications. Upserts match incoming
 * accounts to stored ones by Id. Unknown accounts are added, and known ones are updated in place
 * field by field, so the sorted view and any bindings on the stored instances see the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services.Interfaces.Providers;
using PrivoDex.Core.Settings;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    public class AccountsModel
        : MvxNotifyPropertyChanged,
          IAccountsModel
    {
        /// <summary>
        /// Sorted view over _accounts using AccountComparer; every mutation in this class goes
        /// through _accounts instead.
        /// </summary>
        public SynchronizedFilterAndSortCollection<IAccount> Accounts { get; }

        private IAccount _selectedAccount;

        private readonly SynchronizedObservableCollection<IAccount> _accounts;

        public AccountsModel()
        {
            _accounts = new SynchronizedObservableCollection<IAccount>();

            Accounts = new SynchronizedFilterAndSortCollection<IAccount>(_accounts)
            {
                IsSorted = true,
                Comparer = new AccountComparer()
            };
        }

        public IAccount SelectedAccount
        {
            get => _selectedAccount;
            set
            {
                // Interface-typed == compares references, so assigning the same instance again
                // raises no notification.
                if (_selectedAccount == value)
                    return;

                _selectedAccount = value;
                RaisePropertyChanged(nameof(SelectedAccount));
            }
        }

        /// <summary>
        /// Returns true when the account was added or when at least one copied field differed; a
        /// matched account keeps its stored instance and only receives the new values.
        /// </summary>
        public bool UpsertAccount(IAccount account)
        {
            var existing = _accounts.FirstOrDefault(a => a.Id.Equals(account.Id));
            if (existing != null)
                return UpdateAccount(account, existing);

            _accounts.Add(account);
            return true;
        }

        public IEnumerable<IAccount> UpsertAccounts(IEnumerable<IAccount> accounts)
        {
            // Captured before any update or add, so only accounts absent from the store are
            // queued; the input is enumerated several times, so it must yield the same items each
            // time.
            var toAdd = accounts.Where(account => !_accounts.Contains(account, new IdentifiableObjectComparer<IAccount>())).ToList();
            var anyChanged = UpdateAccounts(accounts).ToList();
            var updatedOrAdded = toAdd.Union(anyChanged, new IdentifiableObjectComparer<IAccount>()).ToList();

            _accounts.AddRange(toAdd);

            // Holds the new accounts plus the existing ones whose fields changed; unchanged
            // matches are left out.
            return updatedOrAdded;
        }

        public void RemoveAccount(IAccount account)
        {
            _accounts.Remove(account);
        }

        public void RemoveAccounts(IEnumerable<IAccount> accounts)
        {
            _accounts.RemoveItems(accounts);
        }

        public IAccount GetHomeAccount()
        {
            // SingleOrDefault returns null when no account is flagged as home and throws if more
            // than one is.
            return _accounts.SingleOrDefault(account => account.IsHomeAccount);
        }

        public IAccount GetAccount(Guid accountId)
        {
            return _accounts.FirstOrDefault(account => account.Id.Equals(accountId));
        }

        private IEnumerable<IAccount> UpdateAccounts(IEnumerable<IAccount> source)
        {
            var target = _accounts;

            // The first ToList materialises the Id join before UpdateAccount mutates targets, and
            // the last one makes the updates run now instead of on later enumeration; a source
            // with duplicate Ids updates the same target once per duplicate.
            return source
               .Join(target,
                     sourceItem => sourceItem.Id,
                     targetItem => targetItem.Id,
                     (sourceItem, targetItem) => new ModelMap<IAccount, IAccount>(sourceItem, targetItem))
               .ToList()
               .Where(item => UpdateAccount(item.Source, item.Target))
               .Select(item => item.Source)
               .ToList();
        }

        /// <summary>
        /// Copies six display fields where they differ and reports whether anything changed; Id and
        /// the home flag are left alone.
        /// </summary>
        private bool UpdateAccount(IAccount source, IAccount target)
        {
            var anyChanged = false;

            if (source.Name != target.Name)
            {
                target.Name = source.Name;
                anyChanged = true;
            }

            if (source.Description != target.Description)
            {
                target.Description = source.Description;
                anyChanged = true;
            }

            if (source.IconUrl != target.IconUrl)
            {
                target.IconUrl = source.IconUrl;
                anyChanged = true;
            }

            if (!source.PrimaryColor.Equals(target.PrimaryColor))
            {
                target.PrimaryColor = source.PrimaryColor;
                anyChanged = true;
            }

            if (!source.PrimaryContrastColor.Equals(target.PrimaryContrastColor))
            {
                target.PrimaryContrastColor = source.PrimaryContrastColor;
                anyChanged = true;
            }

            if (!source.SubDomain.Equals(target.SubDomain))
            {
                target.SubDomain = source.SubDomain;
                anyChanged = true;
            }

            return anyChanged;
        }
    }
}
