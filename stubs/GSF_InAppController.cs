// Stand-in for the in-app purchase controller (billing): every purchase is answered unpaid unless a
// test's own call to AnswerPaid says otherwise; a paid answer is handed back to the menu, as the
// real controller hands a purchase back.
using UnityEngine;

public class GSF_InAppController : MonoBehaviour
{
    public static GSF_InAppController Instance;
    bool paid;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>For tests only: the store answers the next purchases as paid.</summary>
    public void AnswerPaid() => paid = true;

    public void BuyInAppProduct(int productId)
    {
        if (!paid)
        {
            Debug.Log("GSF_InAppController: product " + productId + " not paid, nothing bought");
            return;
        }
        if (productId == 0) MMHelperMethodsScript.Instance.m_RemoveAdsPurchased();
        else if (productId == 1) MMHelperMethodsScript.Instance.m_UnlockAllLevelPurchased();
    }
}
