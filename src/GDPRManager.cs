using UnityEngine;

/// <summary>
/// Holds the player's answer to the GDPR consent popup. The saved answer is read back when the
/// manager is created.
/// </summary>
public class GDPRManager : SingeltonClass<GDPRManager>
{
	private const string consentKey = "GDPRUserConsent";

	public bool userConsentResponse;

	public GDPRManager()
	{
		userConsentResponse = PlayerPrefs.GetInt(consentKey, 0) == 1;
	}

	public void SaveInPlayerPrefs()
	{
		PlayerPrefs.SetInt(consentKey, userConsentResponse ? 1 : 0);
		PlayerPrefs.Save();
	}
}
