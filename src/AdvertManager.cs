using UnityEngine;
using UnityEngine.Advertisements;

[System.Serializable]
public class AdvertManager : MonoBehaviour
{
	private int adCount;

	// Callers pass 5 when an advert is due at once.
	public virtual void adUp(int amount)
	{
		adCount = adCount + amount;
		if(adCount >= 5)
		{
			// The count starts again after each advert.
			adCount = 0;
			Advertisement.Show();
		}
	}
}
