// Stand-in for the TouchPad of Unity's Standard Assets: only enabled, which GyroChecker sets.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class TouchPad : MonoBehaviour
    {
    }
}
