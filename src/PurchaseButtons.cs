/*
 * Records which purchasable car a button offers. The pinkLambo button hides itself whenever it is
 * enabled while dynamic rate-us is on.
 */
using UnityEngine;

public class PurchaseButtons : MonoBehaviour {
	/// <summary>
	/// Unity serializes myType as the enum's integer, so reordering these values changes which car
	/// existing buttons refer to.
	/// </summary>
	public enum allPurchasableCars {pinkLambo ,porsche ,miniTruck ,combo ,cadillac  , merc , camero, nissan_gtr, aston_martin_db5, chev_s10 ,hummer , shelby_kr_pro , silvia_s13r , bmw_gt3 , r8 ,
		range_rover , ferrari_458 , mc_laren , agera, Dodge_charger }
	public allPurchasableCars myType ;
	public bool isRateUsButton;

	void OnEnable(){ // if ad of lambo then check for rate us

		if(myType == allPurchasableCars.pinkLambo) {
			print("lambo rate status " + GameConstants.dynamic_rateus);
				if(GameConstants.dynamic_rateus) {
				print("there");
				gameObject.SetActive(false);
			}
		}
	}
	void Update(){
	}
}
