/*
 * Base for views that a special offer popup fills with the active offer through InitOfferData.
 */
using UnityEngine;

public abstract class SpecialOfferView : MonoBehaviour
{
    internal abstract void InitOfferData(SpecialOfferPopup popup, OfferData newActiveOffer);
}
