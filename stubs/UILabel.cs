// Stand-in for NGUI's UILabel, an outside UI package: only the text that the scripts set.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}
