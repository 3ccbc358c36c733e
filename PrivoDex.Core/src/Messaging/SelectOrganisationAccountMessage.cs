namespace PrivoDex.Core.Messaging
{
    public class SelectOrganisationAccountMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SelectOrganisationAccountMessage" />.
        /// </summary>
        public SelectOrganisationAccountMessage()
        {
        }
    }
}
