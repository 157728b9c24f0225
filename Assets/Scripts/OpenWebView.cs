/*
 * Opens the imprint web page through cGlobals.showWebPage when OpenImprint is called.
 */
using UnityEngine;

public class OpenWebView : MonoBehaviour {

    public OpenWebView()
    {
    }


    public void OpenImprint()
    {
        cGlobals.showWebPage("http://www.company.example/imprint/de/imprints.php");
    }
}
