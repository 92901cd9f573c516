/*
 * Hooks up the Button on the same GameObject so that a click plays a rewarded video for the "free"
 * placement. On success the player gains one diamond, and the store's free count and purchase
 * buttons are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeDollarsForStore : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<Button>().onClick.AddListener(delegate
		{
			this.FreeCoinsClick();
		});
	}

	private void FreeCoinsClick()
	{
		// A click does nothing unless a "free" video is ready, and the failure callback is empty.
		if (LorroFenAdManager.Instance.HasVideo("free"))
		{
			AdManager.instance.PlayLorroFenVideo(1, "free", delegate(int succ)
			{
				PlayerData.instance.diamond++;
				GameDataManager.RefreshFreeDollarsCountForStore();
				IapInfos.instance.CheckForButton();
			}, delegate(int fail)
			{
			});
		}
	}
}
