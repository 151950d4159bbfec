/*
 * Shows a ticket pack's price and amount and, when clicked, passes the stored purchase id to
 * PurchaseProxy.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour
{
    #region Inspector
    [SerializeField] UILabel ticketAmountLabel;
    [SerializeField] UILabel price;
    #endregion

    #region Private Variables
    private string purchaseID;
    private PurchaseModel pModel;
    #endregion

    #region Public Methods
    public void SetupButton(string _price, string _ticketAmount, string _purchaseID)
    {
        // A dollar sign is put in front, so the price should arrive without one.
        this.price.text = "$" + _price;
        ticketAmountLabel.text = _ticketAmount;
        purchaseID = _purchaseID;
    }
    #endregion

    #region Private Methods
    private void PurchasePackage()
    {
        PurchaseProxy.Purchase(purchaseID);
    }
    #endregion

    #region Button Method
    /// <summary>
    /// SetupButton must run first; otherwise the id passed is null.
    /// </summary>
    private void OnClick()
    {
        PurchasePackage();
    }
    #endregion
}
