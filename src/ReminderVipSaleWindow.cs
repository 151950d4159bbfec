/*
 * Sale window variant that takes its price from the nearest purchase package and shows credits
 * both with and without the VIP bonus, plus the player's VIP bonus percentage.
 */
using UnityEngine;

public class ReminderVipSaleWindow : SaleWindow
{
    [SerializeField]
    protected UILabel otherCreditsQuantityLabel;

    [SerializeField]
    protected UILabel descriptionVipCredits;

    protected override void Refresh()
    {
        if (this.currentSale == null)
            return;

        // Without a matching package nothing is updated, and the labels keep their earlier text.
        PurchaseModel salePackage = SalesHandler.GetNearestSalePackage(this.currentSale);

        if (salePackage == null)
            return;

        if (descriptionVipCredits)
        {
            // The fraction becomes a percent and prints with "G7", which trims float noise: a
            // product of 25.0000019 prints as 25.
            float vipPercentBonus = DefaultHandler<VipHandler>.Instance.GetPurchasePercentByLevel(-1) * 100;
            descriptionVipCredits.text = string.Format(Localization.Localize("includes_vip_bonus", "Includes your \n+{0}% VIP Bonus"), vipPercentBonus.ToString("G7"));
        }

        if (this.saleDescriptionLabel)
        {
            this.saleDescriptionLabel.text = "$" + salePackage.SalePrice;
        }

        if (this.creditsQuantityLabel)
        {
            decimal creditsWithBonus = salePackage.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(salePackage.Credits, false);
            // "##,##0" adds group separators and keeps at least one digit: 12345 shows as 12,345
            // and 0 as 0, with the separator taken from the current culture.
            this.creditsQuantityLabel.text = creditsWithBonus.ToString("##,##0");
        }

        if (this.otherCreditsQuantityLabel)
        {
            this.otherCreditsQuantityLabel.text = salePackage.Credits.ToString("##,##0");
        }
    }

    void OnEnable()
    {
        // Repeats the VIP text on enable, so it is current even when Refresh returned early.
        if (descriptionVipCredits)
        {
            float vipPercentBonus = DefaultHandler<VipHandler>.Instance.GetPurchasePercentByLevel(-1) * 100;
            descriptionVipCredits.text = string.Format(Localization.Localize("includes_vip_bonus", "Includes your \n+{0}% VIP Bonus"), vipPercentBonus.ToString("G7"));
        }
    }
}
