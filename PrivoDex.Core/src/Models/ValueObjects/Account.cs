/*
 * Holds an account's identity, names, icon and brand colours as a bindable object. Id is fixed at
 * construction. Each other property raises a change notification only when the new value differs
 * from the stored one, so assigning the same values again causes no UI refresh.
 */
using System;
using System.Drawing;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class Account : MvxNotifyPropertyChanged, IAccount
    {
        private string _subDomain;
        private string _name;
        private string _description;
        private string _iconUrl;
        private Color _primaryColor;
        private Color _primaryContrastColor;
        private bool _isHomeAccount;

        public Account(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public string SubDomain
        {
            get => _subDomain;
            set
            {
                // String == compares ordinally and is case-sensitive, so a change of case alone
                // counts as a change; null to null does not.
                if (_subDomain == value)
                {
                    return;
                }

                _subDomain = value;
                // The parameterless RaisePropertyChanged takes the calling member's name, here
                // SubDomain.
                RaisePropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (_description == value)
                {
                    return;
                }

                _description = value;
                RaisePropertyChanged();
            }
        }

        public string IconUrl
        {
            get => _iconUrl;
            set
            {
                if (_iconUrl == value)
                {
                    return;
                }

                _iconUrl = value;
                RaisePropertyChanged();
            }
        }

        public Color PrimaryColor
        {
            get => _primaryColor;
            set
            {
                // Color equality also compares how the colour was made, so a named colour and the
                // same ARGB value built with FromArgb are unequal and raise a notification.
                if (_primaryColor == value)
                {
                    return;
                }

                _primaryColor = value;
                RaisePropertyChanged();
            }
        }

        public Color PrimaryContrastColor
        {
            get => _primaryContrastColor;
            set
            {
                if (_primaryContrastColor == value)
                {
                    return;
                }

                _primaryContrastColor = value;
                RaisePropertyChanged();
            }
        }

        // The account the app was installed for.
        public bool IsHomeAccount
        {
            get => _isHomeAccount;
            set
            {
                // Only this account's flag is stored; nothing here clears the flag on other
                // accounts.
                if (_isHomeAccount == value)
                {
                    return;
                }

                _isHomeAccount = value;
                RaisePropertyChanged();
            }
        }
    }
}
