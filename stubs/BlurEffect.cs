// Stand-in for the asset-store image effect BlurEffect: it keeps its iterations and draws nothing.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
    public int iterations;
}
