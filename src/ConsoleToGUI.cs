using TMPro;
using UnityEngine;

/// <summary>
/// On-screen log lines for testing on a device.
/// </summary>
public class ConsoleToGUI : MonoBehaviour
{
    public TextMeshProUGUI _tekst2;
    public TextMeshProUGUI _tekst3;
}
