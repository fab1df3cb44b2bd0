/*
 * Runs a missile shop and a mission launch screen. The three pack buttons compare a price from
 * missilePackList with Constants.GetTotalCash and put a PopUp under parent: a confirm popup with
 * the pack's action key, or an insufficient-cash popup with the key "ok". Back and Play both go
 * through waitforSound, which either fades to the vehicle selection panel through uiHandler or
 * loads GamePlay asynchronously. Update shows the load progress. Start must run before Back,
 * because uiHandler is set there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Missile shop and mission launch screen.
/// </summary>
public class MissileScreenUI : MonoBehaviour
{
		public GameObject loadingUI;
		UIHandler uiHandler;

		public GameObject popUp;
		public GameObject parent;

		/// <summary>
		/// MissilePack, MissilePack2 and MissilePack3 read indices 0, 1 and 2, so the array needs
		/// at least three prices.
		/// </summary>
		public int[] missilePackList;

		public Scrollbar progressSlider;

		/// <summary>
		/// This is null until Play starts the load. After that it is never cleared, so Update keeps
		/// copying its progress every frame.
		/// </summary>
		AsyncOperation ap;

		void Start ()
		{
				uiHandler = FindObjectOfType<UIHandler> ();
				show_select ();
		}

		public void BackBtn ()
		{
		StartCoroutine(waitforSound(1));       
				
		}

		public void PlayBtn ()
		{
		StartCoroutine(waitforSound(2));
        }
		public void MissilePack()
		{		
		if (Singleton<GameController>.Instance.soundController != null)
						Singleton<GameController>.Instance.soundController.ButtonClick ();
		
		// The cost must be at or under the cash balance, otherwise an insufficient-cash popup
		// appears. The last setPopUp argument is the action key.
		if(missilePackList[0]<=Constants.GetTotalCash())
		{
		GameObject popup = Instantiate(popUp);
		popup.GetComponent<PopUp>().setPopUp("提示","是否确定购买？","确定","MissilePack0");
		// Passing false keeps the prefab's local layout under parent instead of preserving its
		// world position.
		popup.transform.SetParent(parent.transform,false);
		}
		else
		{
			GameObject popup = Instantiate(popUp);
			popup.GetComponent<PopUp>().setPopUp("钞票不足" , "钞票不足！你可以在游戏中获取更多钞票","确定","ok");
			popup.transform.SetParent(parent.transform,false);
		}
		}
		public void MissilePack2()
		{
			if (Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick ();
			
			// The second button reads index 1 and sends the key MissilePack1, so the keys follow
			// the array index and not the method name.
			if(missilePackList[1]<=Constants.GetTotalCash())
			{
				GameObject popup = Instantiate(popUp);
				popup.GetComponent<PopUp>().setPopUp("提示","是否确定购买？","确定","MissilePack1");
                popup.transform.SetParent(parent.transform,false);
			}
			else
			{
				GameObject popup = Instantiate(popUp);
                popup.GetComponent<PopUp>().setPopUp("钞票不足", "钞票不足，你可以在游戏中获取更多钞票","确定", "ok");
                popup.transform.SetParent(parent.transform,false);
			}
		}
		public void MissilePack3()
		{
			if (Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick ();
			
			if(missilePackList[2]<=Constants.GetTotalCash())
			{
				GameObject popup = Instantiate(popUp);
				popup.GetComponent<PopUp>().setPopUp("提示","是否确定购买？","确定","MissilePack2");
                popup.transform.SetParent(parent.transform,false);
			}else
			{
				GameObject popup = Instantiate(popUp);
				popup.GetComponent<PopUp>().setPopUp("钞票不足","没有足够的钞票！你可以在游戏中获取更多！","确定","ok");
				popup.transform.SetParent(parent.transform,false);
			}

		}

		void Update ()
		{
				if (ap != null) {
						// AsyncOperation.progress rises from 0 toward 1, so it maps directly onto
						// the scrollbar size.
						progressSlider.size = ap.progress;
				}
		}
		/// <summary>
		/// Waits 0.05 s so the click sound plays. Id 1 fades back to vehicle selection and id 2
		/// loads the GamePlay scene.
		/// </summary>
		IEnumerator waitforSound(int id)
		{
		
		if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		
		yield return new WaitForSeconds (0.05f);

		switch (id) {
		case 1:	
			// Alpha is set to 0 so the fade-out starts from transparent.
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha=0;
			float fadeTime =Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
			// Waits fadeSpeed seconds. The panels switch after that.
			yield return new WaitForSeconds(fadeTime);
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled =false;
			
			// uiHandler is the UIHandler found in Start, so Back pressed before Start has run
			// fails here.
			uiHandler.missileScreenUI.SetActive(false);
			uiHandler.vehicleSelectionPanel.SetActive(true);
			uiHandler.backMissileScreenBtn.SetActive(false);
			uiHandler.backVehicleScreenBtn.SetActive(true);
			Resources.UnloadUnusedAssets();

			break;
		case 2:
			if (Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.StopMusic();
				loadingUI.SetActive (true);
				// Update reads ap to drive the progress bar.
				ap=SceneManager.LoadSceneAsync ("GamePlay");
				// The interstitial and banner calls run after the load has begun, while loadingUI
				// is already showing.
				IntegrationManager.Instance.ShowAdmobInterstetials ();
				IntegrationManager.Instance.HideBanner();
			Resources.UnloadUnusedAssets();
			break;

			}
		}
	public void show_select(){
		// Each call creates a new AndroidJavaObject. It then calls the static method s_a with the
		// single string argument "select".
		AndroidJavaObject javaClass = new AndroidJavaObject ("com.unity3d.player.y");
		javaClass.CallStatic("s_a", new object[] {"select"});
	}
	
}
