/*
 * Stores the IAPFrom value given through SetFrom for derived shop items.
 */
using UnityEngine;

public class BaseShopItem : MonoBehaviour
{
    protected IAPFrom iAPFrom;

    public void SetFrom(IAPFrom iAPFrom)
    {
        this.iAPFrom = iAPFrom;
    }
}
