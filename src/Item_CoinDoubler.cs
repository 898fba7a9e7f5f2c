/*
 * Publishes a global coin multiplier of 2 once this product is unlocked and 1 otherwise,
 * recomputed on Init and right after a purchase is recorded.
 */
using UnityEngine;

public class Item_CoinDoubler : Item_NonConsumableProduct
{
    private static int s_coinMultiplier = 1;

    public static int CoinMultiplier
    {
        get
        {
            return s_coinMultiplier;
        }
    }

    public override void Init()
    {
        UpdateMultiplier();
    }

    public override void OnPurchase(string transactionId)
    {
        base.OnPurchase(transactionId);
        UpdateMultiplier();
    }

    private void UpdateMultiplier()
    {
        s_coinMultiplier = (Unlocked ? 2 : 1);
    }
}
