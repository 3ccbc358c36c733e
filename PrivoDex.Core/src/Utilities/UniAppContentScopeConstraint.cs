/*
 * Ties the content scope to the account currently selected in the accounts model. ContentLibraryId
 * and ContentLibraryName mirror the selected account's Id and Name, and ContentScopeChanged fires
 * every time they are refreshed.
 */
using System;
using PrivoDex.Core.Models;

namespace PrivoDex.Core.Utilities
{
    public class UniAppContentScopeConstraint : IAppContentScopeConstraint
    {
        private readonly IAccountsModel _accountsModel;

        public UniAppContentScopeConstraint(IAccountsModel accountsModel)
        {
            _accountsModel = accountsModel;
            // The handler is subscribed before the first refresh. That refresh fires
            // ContentScopeChanged before anyone can subscribe, which the null-conditional invoke
            // allows.
            _accountsModel.PropertyChanged += AccountsModel_PropertyChanged;

            UpdateContentScope();
        }

        public Guid ContentLibraryId { get; private set; }

        public string ContentLibraryName { get; private set; }

        public event EventHandler ContentScopeChanged;

        private void AccountsModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of SelectedAccount refreshes the scope. Every other property change is
            // ignored.
            if (e.PropertyName.Equals(nameof(IAccountsModel.SelectedAccount)))
            {
                UpdateContentScope();

                return;
            }
        }

        private void UpdateContentScope()
        {
            // When no account is selected, the id falls back to Guid.Empty and the name to null.
            ContentLibraryId = _accountsModel.SelectedAccount?.Id ?? default;
            ContentLibraryName = _accountsModel.SelectedAccount?.Name;

            // The event is raised on every refresh, even if the id and name have not changed.
            ContentScopeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
