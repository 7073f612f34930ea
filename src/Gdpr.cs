/*
 * Decides, once per component instance while online and with no stored choice, whether to show a
 * consent panel by querying a remote endpoint, and keeps the choice in the "gdpr" PlayerPrefs key.
 * LateUpdate starts the request, and the coroutine shows the panel when the reply contains "true".
 * Otherwise, unless gdprResult.isSpecial, it hides both controls and stores 88.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This is the main Gdpr class.
/// </summary>
public class Gdpr : MonoBehaviour {
    public Toggle personalizedToggle;
    public GameObject privacyButton;
    public GameObject panelForGdpr;

    LocalGdpr.GdprCountry gdprResult;
    public bool panelFromUpdatedDone = false;

    private void Start() {
    }

    public void onShowToggle() {
        // A stored 1 means the toggle was off, and any other value, including an absent key (read
        // as 0), shows it on.
        if (PlayerPrefs.GetInt("gdpr") == 1) {
            personalizedToggle.isOn = false;
        } else {
            personalizedToggle.isOn = true;
        }
    }


    public void onSubmit() {
        if (personalizedToggle.isOn) {
            PlayerPrefs.SetInt("gdpr", 0);
        } else {
            PlayerPrefs.SetInt("gdpr", 1);
        }
    }

    void LateUpdate() {

        if (Application.internetReachability != NetworkReachability.NotReachable) {
            
            // The default of 100 marks "no choice stored yet", so a stored 0, 1 or 88 stops
            // further requests.
            if (PlayerPrefs.GetInt("gdpr", 100) == 100) {


                if (panelFromUpdatedDone == false) {

                    // Set before the request so later frames don't start duplicate requests while
                    // it is pending.
                    panelFromUpdatedDone = true;

                    personalizedToggle.isOn = true;

                    string url = "http://adservice.google.com/getconfig/pubvendors";
                    WWW www = new WWW(url);
                    StartCoroutine(WaitForRequest(www));
                }

            }
        }
    }

    IEnumerator WaitForRequest(WWW www) {
        yield return www;
        if (www.error == null) {

            Debug.Log("WWW Ok!: " + www.text);
            Debug.Log(www.text.Contains("true"));

            // This is a substring test, so "true" anywhere in the body counts.
            if (www.text.Contains("true")) {



                privacyButton.SetActive(false);
                panelForGdpr.SetActive(true);



            } else {

                if (!gdprResult.isSpecial) {


                    privacyButton.SetActive(false);
                    panelForGdpr.SetActive(false);


                    PlayerPrefs.SetInt("gdpr", 88);

                }
            }


        } else {
            Debug.Log("WWW Error: " + www.error);

        }
        www.Dispose();
 

    }

	
}
