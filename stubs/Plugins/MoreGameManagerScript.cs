// Stand-in for the native plugin SDK's more-games page: says what it was asked to show.
using UnityEngine;

public class MoreGameManagerScript
{
    public void show(int type)
    {
        Debug.Log("MoreGameManagerScript: show more games (" + type + ")");
    }
}
