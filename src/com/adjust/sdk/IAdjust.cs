/*
 * Declares what an Adjust implementation must offer: enabled state, id and attribution queries,
 * pause/resume hooks, enable and offline switches, device token, startup from a config, event
 * tracking and advertising-id lookups.
 */
namespace com.adjust.sdk
{
    using System;

    public interface IAdjust
    {
        // application events

        bool isEnabled();

        string getAdid();

        AdjustAttribution getAttribution();

        // life cycle methods

        void onPause();

        void onResume();

        void sendFirstPackages();

        // app state

        void setEnabled(bool enabled);

        void setOfflineMode(bool enabled);

        // device info

        void setDeviceToken(string deviceToken);

        // sdk initialization

        void start(AdjustConfig adjustConfig);

        // events

        void trackEvent(AdjustEvent adjustEvent);

        // util

        string getIdfa();

        void setReferrer(string referrer);

        /// <summary>
        /// The id is not returned; it is handed to the callback once read.
        /// </summary>
        void getGoogleAdId(Action<string> onDeviceIdsRead);
      }
}
