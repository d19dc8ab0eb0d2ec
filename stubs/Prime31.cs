// Stand-in for Prime31's Facebook and Twitter plug-ins for Android (sign-in and posting services),
// which are not available here. No network: a login or init asked for is granted on a later frame,
// when its event fires; a post is kept in SocialPost.Sent with its text, link and image bytes, and
// its completion is reported.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class SocialPost
    {
        public static readonly List<SocialPost> Sent = new List<SocialPost>();

        public string Network;
        public string Text;
        public string Link;
        public byte[] Image = new byte[0];
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(obj);
        }
    }

    public static class FacebookManager
    {
        public static event Action sessionOpenedEvent;
        public static event Action<string> loginFailedEvent;
        public static event Action<string> dialogCompletedWithUrlEvent;
        public static event Action<string> dialogFailedEvent;
        public static event Action<object> graphRequestCompletedEvent;
        public static event Action<string> graphRequestFailedEvent;
        public static event Action<object> restRequestCompletedEvent;
        public static event Action<string> restRequestFailedEvent;
        public static event Action<bool> facebookComposerCompletedEvent;
        public static event Action<string> reauthorizationFailedEvent;
        public static event Action reauthorizationSucceededEvent;

        internal static void sessionOpened()
        {
            if (sessionOpenedEvent != null) sessionOpenedEvent();
        }
    }

    public static class FacebookAndroid
    {
        private static bool sessionValid;

        public static void init()
        {
        }

        public static void loginWithPublishPermissions(string[] permissions)
        {
            EngineHost.OnNextFrame(() =>
            {
                sessionValid = true;
                FacebookManager.sessionOpened();
            });
        }

        public static bool isSessionValid()
        {
            return sessionValid;
        }

        public static void logout()
        {
            sessionValid = false;
        }

        /// <summary>
        /// While a session is valid this gives a fixed string, where the plug-in returns the access
        /// token that the Facebook SDK issued at login.
        /// </summary>
        public static string getAccessToken()
        {
            return sessionValid ? "stand-in-access-token" : string.Empty;
        }

        public static List<object> getSessionPermissions()
        {
            return sessionValid ? new List<object> { "publish_actions" } : new List<object>();
        }
    }

    public class Facebook
    {
        public static readonly Facebook instance = new Facebook();

        public void postImage(byte[] image, string message, Action<string, object> completionHandler)
        {
            SocialPost.Sent.Add(new SocialPost { Network = "Facebook", Text = message, Image = image });
            // The handler runs before this method returns, with no error and a fixed result, where
            // the plug-in calls it only once the network request has finished.
            completionHandler(null, "posted");
        }

        public void postMessage(string message, Action<string, object> completionHandler)
        {
            SocialPost.Sent.Add(new SocialPost { Network = "Facebook", Text = message });
            completionHandler(null, "posted");
        }

        public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
        {
            SocialPost.Sent.Add(new SocialPost { Network = "Facebook", Text = message, Link = link });
            completionHandler(null, "posted");
        }
    }

    public static class TwitterAndroidManager
    {
        public static event Action<string> loginDidSucceedEvent;
        public static event Action<string> loginDidFailEvent;
        public static event Action<object> requestSucceededEvent;
        public static event Action<string> requestFailedEvent;
        public static event Action twitterInitializedEvent;

        internal static void initialized() { if (twitterInitializedEvent != null) twitterInitializedEvent(); }
        internal static void loggedIn(string user) { if (loginDidSucceedEvent != null) loginDidSucceedEvent(user); }
        internal static void requestSucceeded(object response) { if (requestSucceededEvent != null) requestSucceededEvent(response); }
    }

    public static class TwitterAndroid
    {
        private static bool loggedIn;

        public static void init(string consumerKey, string consumerSecret)
        {
            EngineHost.OnNextFrame(TwitterAndroidManager.initialized);
        }

        public static bool isLoggedIn()
        {
            return loggedIn;
        }

        public static void showLoginDialog()
        {
            EngineHost.OnNextFrame(() =>
            {
                loggedIn = true;
                TwitterAndroidManager.loggedIn("player");
            });
        }

        public static void logout()
        {
            loggedIn = false;
        }

        public static void postUpdateWithImage(string status, byte[] image)
        {
            SocialPost.Sent.Add(new SocialPost { Network = "Twitter", Text = status, Image = image });
            // Success is reported a frame later whatever the text or image, where the plug-in
            // reports the outcome of the actual request to Twitter.
            EngineHost.OnNextFrame(() => TwitterAndroidManager.requestSucceeded("posted"));
        }

        public static void postUpdate(string status)
        {
            SocialPost.Sent.Add(new SocialPost { Network = "Twitter", Text = status });
            EngineHost.OnNextFrame(() => TwitterAndroidManager.requestSucceeded("posted"));
        }
    }
}
