/*
 * Opens the link stored at index nr of Url in the browser.
 */
using UnityEngine;

public class URLopener:MonoBehaviour{

public string[]Url;

public void Open(int nr)
{
Application.OpenURL(Url[nr]);
}
}
