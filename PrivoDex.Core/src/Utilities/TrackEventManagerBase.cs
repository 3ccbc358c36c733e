/*
 * Forms the base of event tracking. Subclasses implement TrackEvent and
 * TrackHandledExceptionEvent. Each virtual helper adds a bracketed category tag before the event
 * name and forwards the result to TrackEvent. For example, TrackUserEvent("Logout") sends "[USER]
 * Logout". Overriding TrackEvent affects every category, while overriding a single helper changes
 * only that category.
 */
using System;
using PrivoDex.Core.ApiLib.Utilities;

namespace PrivoDex.Core.Utilities
{
    public abstract class TrackEventManagerBase : ITrackEventManager
    {
        /// <summary>
        /// This is the single sink that every prefixed helper below forwards to.
        /// </summary>
        public abstract void TrackEvent(string eventName);

        /// <summary>
        /// Exceptions go through their own abstract method and not through TrackEvent, so they get
        /// no category prefix.
        /// </summary>
        public abstract void TrackHandledExceptionEvent(Exception exception);

        public virtual void TrackDebugEvent(string eventName)
        {
            TrackEvent("[DEBUG] " + eventName);
        }

        public virtual void TrackAuthSignUpWizardEvent(string eventName)
        {
            TrackEvent("[AUTH SIGNUP WIZARD] " + eventName);
        }

        public virtual void TrackAuthPasswordResetWizardEvent(string eventName)
        {
            TrackEvent("[AUTH FORGOTTENPASSWORD WIZARD] " + eventName);
        }

        public virtual void TrackAuthSignInEvent(string eventName)
        {
            TrackEvent("[AUTH SIGNIN] " + eventName);
        }

        public virtual void TrackContentEvent(string eventName)
        {
            TrackEvent("[CONTENT] " + eventName);
        }

        public virtual void TrackTabNavigationEvent(string eventName)
        {
            TrackEvent("[TAB NAVIGATION] " + eventName);
        }

        public virtual void TrackUserEvent(string eventName)
        {
            TrackEvent("[USER] " + eventName);
        }

        public virtual void TrackPushNotificationEvent(string eventName)
        {
            TrackEvent("[PUSH NOTIFICATIONS] " + eventName);
        }

        public virtual void TrackPushNotificationActionEvent(string eventName)
        {
            TrackEvent("[PUSH NOTIFICATION ACTION] " + eventName);
        }

        public virtual void TrackSimplePostSocialSharingEvent(string eventName)
        {
            TrackEvent("[SIMPLE POST SOCIAL SHARING] " + eventName);
        }
    }
}
