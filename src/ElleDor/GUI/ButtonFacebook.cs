/*
 * On click, opens a profile page in the browser, built by appending facebookprofile to a fixed
 * address.
 */
using UnityEngine;

namespace ElleDor.GUI
{
    public class ButtonFacebook : MonoBehaviour
    {
        public string facebookprofile = "exampleprofile";

        public void OnFacebookClicked()
        {
            Application.OpenURL("https://www.facebook.com/n/?" + facebookprofile);
        }

    }
}
