// Stand-in for the asset-store 2D light Light2D: it keeps its sweep and draws nothing.
using UnityEngine;

public class Light2D : MonoBehaviour
{
    public float sweepStart;
    public int sweepSize;
}
