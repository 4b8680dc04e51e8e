using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The shop pop-up; whoever opened it is told through shopDestoryCall when it goes away.
/// </summary>
public class ShopController : MonoBehaviour
{
    public UnityAction shopDestoryCall;

    public void OnCloseClicked()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (shopDestoryCall != null)
        {
            shopDestoryCall();
        }
    }
}
