/*
 * Holds one shared, observable interface orientation for the app, starting as Portrait. Instance
 * creation and setting the value go through the same lock, and bound views get a change
 * notification only when the value actually differs.
 */
using MvvmCross;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ApiLib.Models
{
    public sealed class InterfaceOrientationModel : MvxNotifyPropertyChanged
    {
        private InterfaceOrientation _interfaceOrientation;

        private InterfaceOrientationModel()
        { }

        private static readonly object LockObject = new object();

        private static InterfaceOrientationModel _instance;

        public static InterfaceOrientationModel Instance
        {
            get
            {
                // Creating the instance under the lock means concurrent first calls still build
                // only one instance.
                lock (LockObject)
                {
                    if (_instance == null)
                    {
                        // The initializer runs the setter, which takes LockObject again on the
                        // same thread; Monitor locks allow this re-entry.
                        _instance = new InterfaceOrientationModel
                        {
                            InterfaceOrientation =
                                InterfaceOrientation.Portrait
                        };
                    }

                    return _instance;
                }
            }
        }

        public InterfaceOrientation InterfaceOrientation
        {
            get => _interfaceOrientation;
            set
            {
                lock (LockObject)
                {
                    // Setting the same value again raises no PropertyChanged.
                    if (_interfaceOrientation == value)
                        return;

                    _interfaceOrientation = value;
                    RaisePropertyChanged(() => InterfaceOrientation);
                }
            }
        }
    }
}
