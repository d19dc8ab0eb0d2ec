/*
 * Posts text, images or links to Twitter and Facebook on Android through the Prime31 plugins and
 * logs each step to an on-screen label. A post that cannot go out at once is kept in a waiting
 * field; this happens when the user is not logged in or Twitter is not initialised. Plugin events
 * for Twitter initialisation, Twitter login and Facebook session opening then call the matching
 * send method again with it. All state is static and is set up by the static constructor on first
 * use of the class.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using Prime31;

public static class ICSocialManager
{
    private static string TWCustomerKey;
    private static string TWCustomerSecret; 
    private static TWPost twWaitingPost;
    private static bool twInit;
    private static FBPost fbWaitingPost;
    private static UILabel logLabel;
    
    /// <summary>
    /// Finds the label named LogLabel on first use; if that object is absent, nothing is logged.
    /// </summary>
    static ICSocialManager()
    {
        TWCustomerKey = "YOUR_TWITTER_CONSUMER_KEY";
        TWCustomerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
        // Handlers are attached before FacebookAndroid.init runs, and only once because a static
        // constructor runs once, so Facebook events raised afterwards reach them without
        // duplicates.
        TwitterAndroidManager.loginDidSucceedEvent += loginDidSucceedEvent;
        TwitterAndroidManager.loginDidFailEvent += loginDidFailEvent;
        TwitterAndroidManager.requestSucceededEvent += requestSucceededEvent;
        TwitterAndroidManager.requestFailedEvent += requestFailedEvent;
        TwitterAndroidManager.twitterInitializedEvent += twitterInitializedEvent;
        FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
        FacebookManager.loginFailedEvent += loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedEvent;
        FacebookManager.dialogFailedEvent += dialogFailedEvent;
        FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
        FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
        FacebookManager.restRequestCompletedEvent += restRequestCompletedEvent;
        FacebookManager.restRequestFailedEvent += restRequestFailedEvent;
        FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;
        FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
        GameObject logObject = GameObject.Find("LogLabel");
        if (logObject != null)
        {
            logLabel = logObject.GetComponent<UILabel>();
        }
        FacebookAndroid.init();
    }
    
    public static void TWLoginIfNot()
    {
        // Twitter needs init before login. On the first call, or after TWLogout, only init is
        // called and no dialog is shown. twitterInitializedEvent then sets twInit and resends any
        // waiting post, which calls this method again and reaches the login check.
        if (twInit)
        {
            log("TW Login Status -> " + TwitterAndroid.isLoggedIn());
            if (!TwitterAndroid.isLoggedIn())
            {
                log("TW Not Logged, call login");
                TwitterAndroid.showLoginDialog();
            }
            else
            {
                log("TW Already logged");
            }
        }
        else
        {
            TwitterAndroid.init(TWCustomerKey,
                                TWCustomerSecret);

        }
    }
    
    /// <summary>
    /// Stores the post as waiting before trying to log in. If the user is already logged in, it
    /// posts at once, clears the waiting post and returns true. Otherwise it returns false and the
    /// post stays waiting, to be retried by twitterInitializedEvent or loginDidSucceedEvent.
    /// </summary>
    public static Boolean TWSendPost(TWPost waitingPost)
    {
        twWaitingPost = waitingPost;
        TWLoginIfNot();
        log("TW Start post");
        log("TW Login Status -> " + TwitterAndroid.isLoggedIn());
        if (TwitterAndroid.isLoggedIn())
        {
            log("TW Already logged, post message -> " + twWaitingPost.Text);
            // A post built with the text-only constructor has no ImageName.
            if (waitingPost.PostType == TWPostTypes.with_image)
            {
                // The whole file named by ImageName is read into memory. If File.ReadAllBytes
                // throws, the exception leaves the method before twWaitingPost is cleared.
                byte[] fileContent = File.ReadAllBytes(waitingPost.ImageName);
                TwitterAndroid.postUpdateWithImage(twWaitingPost.Text, fileContent);
            }
            else
            {
                TwitterAndroid.postUpdate(twWaitingPost.Text);
            }
            twWaitingPost = null;
            return true;
        }
        else
        {
            log("TW Error, user not Logged");
            return false;
        }
    }
    
    public static void TWLogout()
    {
        log("TW Start Logout");
        log("TW Login Status -> " + TwitterAndroid.isLoggedIn());
        TwitterAndroid.logout();
        // Resetting twInit makes the next TWLoginIfNot call init again instead of opening the
        // login dialog.
        twInit = false;
        log("TW Performed Logout");
        log("TW Login Status -> " + TwitterAndroid.isLoggedIn());
    }
    
    public static void FBLoginIfNot()
    {
        LogFacebookStatus();
        if (!FBSessionValid())
        {
            log("FB User not logged");
            // Login asks only for publish_actions. When the session opens, sessionOpenedEvent
            // resends any waiting post.
            FacebookAndroid.loginWithPublishPermissions(new string[] { "publish_actions" });
        }
        else
        {
            log("FB User already logged");
        }
        LogFacebookStatus();
    }

    public static void FBLoginToWrite()
    {
    }

    public static void FBLogout()
    {
        LogFacebookStatus();
        log("FB Start Logout");
        FacebookAndroid.logout();
        LogFacebookStatus();
    }
    
    /// <summary>
    /// Uses the same waiting-post pattern as TWSendPost: the post stays in fbWaitingPost until a
    /// post call is issued. The PostType switch picks the plugin call, and any type other than
    /// with_image or with_link posts the text alone. Results arrive later in completionHandler, so
    /// true only means a post call was made.
    /// </summary>
    public static Boolean FBSendPost(FBPost waitingPost)
    {
        log("FB Start post");
        fbWaitingPost = waitingPost;
        FBLoginIfNot();
        if (FBSessionValid())
        {
            log("FB Already logged, post message -> " + fbWaitingPost.Text);
            switch (waitingPost.PostType)
            {
                case FBPostTypes.with_image:
                    byte[] fileContent = File.ReadAllBytes(waitingPost.ImageName);
                    Facebook.instance.postImage(fileContent, waitingPost.Text, completionHandler);
                    break;
                case FBPostTypes.with_link:
                    Facebook.instance.postMessageWithLinkAndLinkToImage(waitingPost.Text, waitingPost.Link, waitingPost.Title, waitingPost.PictureLink, waitingPost.Caption, completionHandler);
                    break;
                default:
                    Facebook.instance.postMessage(waitingPost.Text, completionHandler);
                    break;
            }
            fbWaitingPost = null;
            return true;
        }
        else
        {
            log("Error, user not Logged");
            return false;
        }
    }

    public static Boolean FBSessionValid()
    {
        Boolean session = FacebookAndroid.isSessionValid();
        log("FB section is valid? " + session);
        return session;
    }

    public static Boolean HaveReadPermission()
    {
        Boolean session = FacebookAndroid.isSessionValid();
        log("FB section is valid? " + session);
        return session;
    }

    public static void LogFacebookStatus()
    {
        log("-------STATUS-------");

        // session bits
        Boolean hasSessionInfo = FacebookAndroid.isSessionValid();
        log("Is session valid?: " + hasSessionInfo);

        string accessToken = FacebookAndroid.getAccessToken();
        // Only the token length is tested, so the token text itself is never written to the label.
        if (accessToken.Length > 10)
        {
            log("session token: ...");
        }
        else
        {
            log("session token: NULL");
        }

        // permissions
        List <object> permissions = FacebookAndroid.getSessionPermissions();
        log("granted permissions: " + permissions.Count + ":");
        foreach (object perm in permissions)
        {
            log("- " + perm);
        }

        log("--------------------");
    }

    /// <summary>
    /// Receives the outcome of each Facebook post call. A non-null error is logged; otherwise the
    /// result's text is logged.
    /// </summary>
    private static void completionHandler(string error, object result)
    {
        log("CompletionHandler: ");
        if (error != null)
        {
            log(error);
        }
        else
        {
            log(result.ToString());
        }
    }
    
    #region Facebook Custom delegates

    private static void sessionOpenedEvent()
    {
        log("Successfully logged in to Facebook");
        // FBSendPost now finds a valid session, so it posts and clears the waiting post.
        if (fbWaitingPost != null)
        {
            FBSendPost(fbWaitingPost);
        }
    }

    private static void loginFailedEvent(string error)
    {
        log("Facebook login failed: " + error);
    }

    private static void dialogCompletedEvent(string url)
    {
        log("dialogCompletedEvent: " + url);
    }

    private static void dialogFailedEvent(string error)
    {
        log("dialogFailedEvent: " + error);
    }

    private static void facebokDialogCompleted()
    {
        log("facebokDialogCompleted");
    }

    private static void graphRequestCompletedEvent(object obj)
    {
        log("graphRequestCompletedEvent");
        log(obj.ToString());
    }

    private static void facebookCustomRequestFailed(string error)
    {
        log("facebookCustomRequestFailed failed: " + error);
    }



    private static void restRequestCompletedEvent(object obj)
    {
        log("restRequestCompletedEvent");
        log(obj.ToString());
    }

    private static void restRequestFailedEvent(string error)
    {
        log("restRequestFailedEvent failed: " + error);
    }

    private static void facebookComposerCompletedEvent(bool didSucceed)
    {
        log("facebookComposerCompletedEvent did succeed: " + didSucceed);
    }

    private static void reauthorizationSucceededEvent()
    {
        log("reauthorizationSucceededEvent");
    }

    private static void reauthorizationFailedEvent(string error)
    {
        log("reauthorizationFailedEvent: " + error);
    }
    #endregion
    
    #region Twitter
    private static void loginDidSucceedEvent(string username)
    {
        log("TW loginDidSucceedEvent.  username: " + username);
        if (twWaitingPost != null)
        {
            TWSendPost(twWaitingPost);
        }
    }

    
    private static void loginDidFailEvent(string error)
    {
        log("TW loginDidFailEvent. error: " + error);
    }

    
    private static void requestSucceededEvent(object response)
    {
        log("TW requestSucceededEvent");
        Prime31.Utils.logObject(response);
    }

    
    private static void requestFailedEvent(string error)
    {
        log("TW requestFailedEvent. error: " + error);
    }

    
    private static void twitterInitializedEvent()
    {
        log("TW twitterInitializedEvent");
        // Marks Twitter as ready before resending, so TWSendPost's call to TWLoginIfNot goes to
        // the login check instead of calling init again.
        twInit = true;
        if (twWaitingPost != null)
        {
            TWSendPost(twWaitingPost);
        }
    }
    #endregion

    public static void log(string log)
    {
        if (logLabel != null)
        {
            // Each message becomes a new line prefixed with the local time, and all earlier lines
            // stay in the label.
            logLabel.text = logLabel.text + Environment.NewLine + DateTime.Now + ": " + log;
        }
    }

}


/// <summary>
/// Holds one tweet. TWSendPost always reads Text and reads ImageName only when PostType is
/// with_image, which only the two-argument constructor sets.
/// </summary>
public class TWPost
{
    public String Text;
    public String ImageName;
    public TWPostTypes PostType;
    
    public TWPost(String text)
    {
        Text = text;
        PostType = TWPostTypes.nomal;
    }

    public TWPost(String text, String imageName)
    {
        Text = text;
        ImageName = imageName;
        PostType = TWPostTypes.with_image;
    }
}

/// <summary>
/// A Facebook post; PostType records which constructor built it.
/// </summary>
public class FBPost
{
    public String Text;
    public String Title;
    public String Link;
    public String Caption;
    public String PictureLink;
    public String ImageName;
    public FBPostTypes PostType;
    
    public FBPost(String text)
    {
        Text = text;
        PostType = FBPostTypes.nomal;
    }
    /// <summary>
    /// Fills the fields read by the link post call and leaves ImageName null.
    /// </summary>
    public FBPost(String text, String title, String link, String caption, String pictureLink)
    {
        Text = text;
        Title = title;
        Link = link;
        Caption = caption;
        PictureLink = pictureLink;
        PostType = FBPostTypes.with_link;
    }
    public FBPost(String text, String imageName)
    {
        Text = text;
        ImageName = imageName;
        PostType = FBPostTypes.with_image;
    }
}
