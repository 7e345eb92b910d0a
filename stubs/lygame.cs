// Stand-in for the lygame SDK (lygame): ads print "ad: ID" and a rewarded one is watched to its
// end; toasts print "toast: TEXT"; the WeChat sign-in answers with a numeric openId. No ad network,
// toast view or account service is reached.
using UnityEngine;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSuccess);
    public delegate void OnAdCloseCallback(bool isReward);
    public delegate void OnLoginSuccessListener(LoginInfo info);
    public delegate void OnLoginFailListener(string error);

    public class LoginInfo
    {
        public string openId;
    }

    public static class LyAds
    {
        /// <summary>
        /// Only tests set this: no ad can be shown.
        /// </summary>
        public static bool m_unavailable;

        public static bool isAdReady(string adId) => !m_unavailable;

        public static void openAd(string adId)
        {
            __OpenAd(adId, null, null);
        }
        public static void openAd(string adId, OpenAdResultCallback onResult, OnAdCloseCallback onClose)
        {
            __OpenAd(adId, onResult, onClose);
        }

        /// <summary>
        /// A rewarded ad (with callbacks) is watched to its end.
        /// </summary>
        private static void __OpenAd(string adId, OpenAdResultCallback onResult, OnAdCloseCallback onClose)
        {
            onResult?.Invoke(!m_unavailable);
            if (!m_unavailable)
            {
                Debug.Log("ad: " + adId);
                onClose?.Invoke(true);
            }
        }
    }

    public static class LyGames
    {
        public static void showToast(string text)
        {
            Debug.Log("toast: " + text);
        }
    }

    public static class LyAccount
    {
        public static bool isSupportLogin(string platform) => platform == "wx";

        public static void login(string platform, OnLoginSuccessListener onSuccess, OnLoginFailListener onFail)
        {
            onSuccess(new LoginInfo { openId = "100001" });
        }
    }
}
