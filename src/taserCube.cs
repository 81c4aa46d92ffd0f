using UnityEngine;

[System.Serializable]
public class taserCube : MonoBehaviour
{
	public GameObject specialEffect;
	
	/// <summary>
	/// Ignores helper triggers, finish and death zones and the boss blocker so only real contacts
	/// start the effect.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name != "Trigger" &&other.gameObject.name != "TriggerReach" && other.gameObject.tag !="Finish" && other.gameObject.tag != "death"&& other.gameObject.name != "bossBlockerCollider")
		{
			specialEffect.SetActive(true);
			specialEffect.GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Takes no collider, so leaving any collider, including the excluded ones, switches the effect
	/// off.
	/// </summary>
	void OnTriggerExit()
	{
		specialEffect.SetActive(false);
		specialEffect.GetComponent<AudioSource>().Pause();
	}
	
	/// <summary>
	/// Re-enables the effect each frame while a valid collider remains, covering the case where
	/// another collider's exit switched it off; its sound plays again then.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.name != "Trigger" &&other.gameObject.name != "TriggerReach" && other.gameObject.tag !="Finish" && other.gameObject.tag != "death"&& other.gameObject.name != "bossBlockerCollider")
		{
			if(!specialEffect.activeSelf)
				specialEffect.GetComponent<AudioSource>().Play();
			specialEffect.SetActive(true);
		}
	}
}
