/*
 * Holds the preview controller, analytics controller and message broker once and builds a
 * DocummentTappedCommand for each feed item. The command's constructor is internal, so code in
 * other assemblies obtains commands through Create.
 */
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Commands
{
    public sealed class DocummentTappedCommandFactory
    {
        private readonly IDocumentPreviewController _documentPreviewController;
        private readonly IAnalyticsController _analyticsController;
        private readonly IMessageBroker _messageBroker;

        public DocummentTappedCommandFactory(
            IDocumentPreviewController documentPreviewController,
            IAnalyticsController analyticsController,
            IMessageBroker messageBroker)
        {
            _documentPreviewController = documentPreviewController;
            _analyticsController = analyticsController;
            _messageBroker = messageBroker;
        }
        /// <summary>
        /// Every command created here shares the same three dependencies; only the feed item
        /// differs from one command to the next.
        /// </summary>
        public DocummentTappedCommand Create(ChannelFeedItem feedItem)
        {
            return new DocummentTappedCommand(
                feedItem, 
                _documentPreviewController, 
                _analyticsController,
                _messageBroker);
        }
    }
}
