using System;
using System.Windows.Input;
using Android.Views;

namespace PrivoDex.Droid.Framework
{
    /// <summary>
    /// Turns taps on a view into executions of Command with CommandParameter; a tap does nothing
    /// while the command is missing or cannot execute. Both properties are binding targets.
    /// </summary>
    public class ViewClickBehaviour
    {
        public ViewClickBehaviour(View view)
        {
            view.Click += View_Click;
        }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        private void View_Click(object sender, EventArgs e)
        {
            var command = Command;
            if (command == null || !command.CanExecute(CommandParameter))
            {
                return;
            }

            command.Execute(CommandParameter);
        }
    }
}
