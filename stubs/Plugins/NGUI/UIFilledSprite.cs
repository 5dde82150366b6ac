// Stand-in for NGUI's UIFilledSprite (own code, written from the game's calls).
using UnityEngine;

/// <summary>A sprite drawn filled to fillAmount in color; here it only holds its values.</summary>
public class UIFilledSprite : MonoBehaviour
{
    public float fillAmount = 1f;
    public Color color = Color.white;
}
