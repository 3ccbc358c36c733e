/*
 * Uses System.Drawing.Color for the primary colour and its contrast colour, and implements
 * INotifyPropertyChanged so listeners can follow edits to the settable properties.
 */
using System.ComponentModel;
using System.Drawing;

namespace PrivoDex.Core.Models.ValueObjects
{
    // A content library account the user can switch to.
    public interface IAccount : IIdentifiableObject, INotifyPropertyChanged
    {
        string SubDomain { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        string IconUrl { get; set; }

        Color PrimaryColor { get; set; }

        Color PrimaryContrastColor { get; set; }

        bool IsHomeAccount { get; set; }
    }
}
