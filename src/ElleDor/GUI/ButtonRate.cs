/*
 * On click, builds the app's Google Play store address from googlePlayID and opens it through
 * Application.OpenURL.
 */
using UnityEngine;

namespace ElleDor.GUI
{
    public class ButtonRate : MonoBehaviour
    {
        public string itunesID;
        public string googlePlayID = "com.example.app";
        private string storeURL;

        public void OnRatingClicked()
        {
            // Rebuilt on every click, so a changed googlePlayID takes effect at once.
            storeURL = "https://play.google.com/store/apps/details?id=" + googlePlayID;

            Application.OpenURL(storeURL);
        }
    }
}
