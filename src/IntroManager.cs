using GameDataEditor;
using UnityEngine;

/// <summary>
/// The start of scene 0: loads the data file and the saved player, then every table in the selected
/// language, and opens the stage map. A language change reloads this scene, so all of it reloads.
/// </summary>
public class IntroManager : MonoBehaviour
{
	private void Start()
	{
		GameApplication gameApplication = Singleton<GameApplication>.instance;

		GDEDataManager.Init("gde_data");
		Singleton<UserManager>.instance.LoadUserData();

		Singleton<TextDocs>.instance.Initialize();
		Singleton<StageDocs>.instance.Initialize();
		Singleton<ShopDocs>.instance.Initialize();
		Singleton<AdDocs>.instance.Initialize();
		Singleton<AchievementDocs>.instance.Initialize();
		Singleton<SingleManager>.instance.Initialize();

		// The store's prices are copied once its inventory has loaded.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();

		SceneFadeInOut.LoadLevel((int)GameConfig.Scene.StageScene);
	}

	private void OnDestroy()
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
	}

	private void OnRetrieveProductsFinished(bool success)
	{
		if (success)
		{
			Singleton<ShopDocs>.instance.UpdateProduct();
		}
	}
}
