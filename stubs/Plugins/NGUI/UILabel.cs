// Stand-in for NGUI's UILabel (own code, written from the game's calls).
using UnityEngine;

/// <summary>A text label; here it only holds its text.</summary>
public class UILabel : MonoBehaviour
{
    public string text;
}
