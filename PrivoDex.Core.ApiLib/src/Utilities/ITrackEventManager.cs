/*
 * Records analytics events by name, with a separate call for each area of the app: sign-in,
 * sign-up, password reset, content, tabs, users, push notifications and social sharing, plus a
 * debug event and a call that records a handled exception.
 */
using System;

namespace PrivoDex.Core.ApiLib.Utilities
{
    public interface ITrackEventManager
    {
        void TrackEvent(string eventName);

        void TrackDebugEvent(string eventName);

        void TrackAuthSignUpWizardEvent(string eventName);

        void TrackAuthPasswordResetWizardEvent(string eventName);

        void TrackAuthSignInEvent(string eventName);

        void TrackContentEvent(string eventName);

        void TrackTabNavigationEvent(string eventName);

        void TrackUserEvent(string eventName);

        void TrackPushNotificationEvent(string eventName);

        void TrackPushNotificationActionEvent(string eventName);

        void TrackSimplePostSocialSharingEvent(string eventName);


        void TrackHandledExceptionEvent(Exception exception);
    }
}
