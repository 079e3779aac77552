/*
 * Builds, in code, the object trees the game's scripts expect to find in scenes 0, 1 and 2.
 * Register gives Host one builder per scene index, and Host calls that builder when the scene
 * loads. Each builder creates GameObjects with Obj, Add, Label and Button, and fills the scripts'
 * public fields with them. It also makes prefabs through Host.Prefab for the scripts to
 * instantiate later. The stage and game scenes share BuildPopups and Loading. Button ties a
 * UIButton's onClick to a named method, so a tap sent by Player reaches the same handler a real UI
 * button would.
 */
using UnityEngine;

/// <summary>
/// Does what Unity's scene files do: builds the objects of scenes 0 (intro), 1 (stage map) and 2
/// (game) and the prefabs their scripts instantiate, with only the objects and fields they use.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// The intro scene needs only an IntroManager on a single object.
		Host.RegisterScene((int)GameConfig.Scene.IntroScene, () => new GameObject("Intro").AddComponent<IntroManager>());
		Host.RegisterScene((int)GameConfig.Scene.StageScene, BuildStageScene);
		Host.RegisterScene((int)GameConfig.Scene.GameScene, BuildGameScene);
	}

	private static void BuildStageScene()
	{
		GameObject root = Obj("UI Root");
		StageManager manager = Add<StageManager>("StageManager", root);
		// The out arguments write the four popup panels straight into the manager's fields.
		BuildPopups(root, out manager.behindScrollPopupPanel, out manager.popupPanel, out manager.frontScrollPopupPanel, out manager.commonPopupPanel);
		manager.loadingPopup = Loading(root);
		Button("Language", root, manager, "OnClickLanguage");
		Button("Achievements", root, manager, "OnClickAchievement");

		GameObject map = Obj("Map", root);
		StageController controller = map.AddComponent<StageController>();
		manager.stageController = controller;
		controller.scrollView = map.GetComponent<UIScrollView>();
		// The map clip is 720 by 1280 around the origin, so Player.Visible hides stage icons more
		// than 360 to the side or 640 up or down from the clip centre.
		controller.scrollView.panel.baseClipRegion = new Vector4(0, 0, 720, 1280);
		controller.table = Add<UITable>("Table", map);
		// The dark background is a button that calls HideFriendsProfile; it starts inactive.
		controller.showFriendDarkBgObject = Button("FriendsBack", map, controller, "HideFriendsProfile").gameObject;
		controller.showFriendDarkBgObject.SetActive(false);
		GameObject stageIcon = StageIconPrefab();
		// The first level has 15 stage points and the other 19 entries share one 20-point prefab:
		// 15 + 19 × 20 = 395 points in all.
		controller.levelPrefabArray = new GameObject[20];
		controller.levelPrefabArray[0] = LevelPrefab(15, stageIcon);
		GameObject level = LevelPrefab(20, stageIcon);
		for (int i = 1; i < controller.levelPrefabArray.Length; i++) controller.levelPrefabArray[i] = level;

		manager.movieObject = Obj("Movie", root);
		MovieController movie = manager.movieObject.AddComponent<MovieController>();
		// The skip label is the Skip button's own label, found through LabelOf.
		movie.skipButtonLabel = LabelOf(Button("Skip", manager.movieObject, movie, "OnClickSkip"));
		MaskManager mask = Add<MaskManager>("Pictures", manager.movieObject);
		mask.Targets = new GameObject[4];
		// Four panels, Picture1 to Picture4, become the mask targets.
		for (int i = 0; i < 4; i++) mask.Targets[i] = Add<UIPanel>("Picture" + (i + 1), mask.gameObject).gameObject;
	}

	private static GameObject LevelPrefab(int stageCount, GameObject stageIcon)
	{
		GameObject prefab = Prefab("Level");
		LevelBoard board = prefab.AddComponent<LevelBoard>();
		board.levelWidget = prefab.GetComponent<UIWidget>();
		// The height allows 100 per stage plus 100: 1600 for 15 stages and 2100 for 20.
		board.levelWidget.localSize = new Vector2(720, stageCount * 100 + 100);
		board.levelRoot = Obj("Stages", prefab);
		board.levelRoot.SetActive(false);
		board.stagePointArray = new GameObject[stageCount];
		// Points alternate between x = -150 and 150 and rise 100 each, so point 19 sits at y =
		// 1950, under the 2100 top.
		for (int i = 0; i < stageCount; i++) board.stagePointArray[i] = Obj("Point", board.levelRoot, i % 2 == 0 ? -150 : 150, 50 + i * 100);
		board.stageIconPrefab = stageIcon;
		return prefab;
	}

	private static GameObject StageIconPrefab()
	{
		GameObject prefab = Prefab("StageIcon");
		StageIcon icon = prefab.AddComponent<StageIcon>();
		icon.stageSprite = prefab.AddComponent<UISprite>();
		icon.stageLabel = Label("Number", prefab);
		// Tapping the icon calls OnClickStage through its UIButton.
		prefab.AddComponent<UIButton>().onClick.Add(new EventDelegate(icon, "OnClickStage"));

		// My mini profile sits 60 above the icon and the friend one 80 to its right; both start
		// inactive.
		GameObject mine = Obj("MyProfile", prefab, 0, 60);
		icon.myProfileMiniIcon = mine.AddComponent<MyProfileMiniIcon>();
		icon.myProfileMiniIcon.myProfileTexture = Add<UITexture>("Photo", mine);
		icon.myProfileMiniIcon.frameSprite = Add<UISprite>("Frame", mine);
		icon.myProfileMiniIcon.bgSprite = Add<UISprite>("Back", mine);
		mine.AddComponent<UIButton>().onClick.Add(new EventDelegate(icon.myProfileMiniIcon, "OnClickProfile"));
		mine.SetActive(false);

		GameObject friend = Obj("FriendProfile", prefab, 80, 0);
		FriendProfileMiniIcon friendIcon = friend.AddComponent<FriendProfileMiniIcon>();
		icon.friendProfileMiniIcon = friendIcon;
		friendIcon.friendProfileTexture = Add<UITexture>("Photo", friend);
		friendIcon.frameSprite = Add<UISprite>("Frame", friend);
		friendIcon.otherSprite = Add<UISprite>("Others", friend);
		friendIcon.bgSprite = Add<UISprite>("Back", friend);
		friend.AddComponent<UIButton>().onClick.Add(new EventDelegate(friendIcon, "OnClickProfile"));
		friend.SetActive(false);

		// Big friend icons go into a hidden grid with cells 200 wide.
		icon.friendBigIconGrid = Add<UIGrid>("Friends", prefab);
		icon.friendBigIconGrid.cellWidth = 200;
		icon.friendBigIconGrid.gameObject.SetActive(false);
		GameObject big = Prefab("FriendBig");
		big.AddComponent<FriendProfileBigIcon>().friendProfileTexture = Add<UITexture>("Photo", big);
		icon.friendProfileBigIconPrefab = big;
		return prefab;
	}

	private static void BuildGameScene()
	{
		GameObject root = Obj("UI Root");
		GameManager manager = Add<GameManager>("GameManager", root);
		BuildPopups(root, out manager.behindScrollPopupPanel, out manager.popupPanel, out manager.frontScrollPopupPanel, out manager.commonPopupPanel);
		manager.loadingPopup = Loading(root);
		manager.pausePopupObject = Obj("PausePopup", root);
		// Only while the pause popup is active does Show print this label text.
		LabelOf(Button("Resume", manager.pausePopupObject, manager, "OnClickPausePopup")).text = "Paused: tap Resume";
		manager.pausePopupObject.SetActive(false);

		TransitionEffectCreator transition = Add<TransitionEffectCreator>("TransitionEffect", root);
		transition.fadeOutInPrefab = Prefab("Fade");
		// The fade prefab needs a sprite whose alpha FadeOutIn changes.
		transition.fadeOutInPrefab.AddComponent<FadeOutIn>().fadeSprite = transition.fadeOutInPrefab.AddComponent<UISprite>();

		FindWord findWord = Add<FindWord>("Board", root);
		manager.findWord = findWord;
		findWord.root = Obj("Questions", root, 0, 500);
		findWord.gameCamera = Add<Camera>("Camera", root);
		// The UICamera shares the game camera's object.
		findWord.uiCamera = findWord.gameCamera.gameObject.AddComponent<UICamera>();
		findWord.findWordAnswerBoard = Add<FindWordAnswerBoard>("AnswerBoard", root);
		findWord.findWordAnswerBoard.rootABObject = Obj("Tiles", findWord.findWordAnswerBoard.gameObject);
		// Player.Drag converts tile cells into touch positions through this transform.
		findWord.findWordAnswerBoard.rootABTransform = findWord.findWordAnswerBoard.rootABObject.transform;
		findWord.touchPointObject = Obj("TouchPoint", findWord.findWordAnswerBoard.gameObject);
		findWord.touchPointObject.SetActive(false);
		findWord.touchTrailPool = Add<TouchTrailPool>("TouchTrails", findWord.findWordAnswerBoard.gameObject);
		findWord.touchTrailPool.root = findWord.touchTrailPool.gameObject;
		findWord.touchTrailPool.touchTrailPrefab = Prefab("TouchTrail");
		findWord.touchTrailPool.touchTrailPrefab.AddComponent<TouchTrail>();

		GameObject tile = Prefab("Tile");
		FindWordAnswerChip chip = tile.AddComponent<FindWordAnswerChip>();
		chip.chipSprite = tile.AddComponent<UISprite>();
		chip.letterLabel = Label("Letter", tile);
		chip.letterTransform = chip.letterLabel.transform;
		// Player.Show reads this animator's state name to drop tiles from the board grid.
		chip.animator = tile.AddComponent<Animator>();
		GameObject questionBoard = Prefab("QuestionBoard");
		UIGrid[] lines = new UIGrid[3];
		// Three lines of question chips, 120 apart going down, with cells 100 wide.
		for (int i = 0; i < lines.Length; i++) lines[i] = Add<UIGrid>("Line", questionBoard, 0, -120 * i);
		foreach (UIGrid line in lines) line.cellWidth = 100;
		questionBoard.AddComponent<FindWordQuestionBoard>().chipTable = lines;
		GameObject questionChip = Prefab("QuestionChip");
		FindWordQuestionChip question = questionChip.AddComponent<FindWordQuestionChip>();
		question.chipSprite = questionChip.AddComponent<UISprite>();
		question.letterLabel = Label("Letter", questionChip);
		GameObject emptyChip = Prefab("EmptyChip");
		// All six slots of each array hold the same prefab, so any index FindWord picks builds the
		// same objects.
		findWord.answerChips = new GameObject[] { tile, tile, tile, tile, tile, tile };
		findWord.questionBoards = new GameObject[] { questionBoard, questionBoard, questionBoard, questionBoard, questionBoard, questionBoard };
		findWord.questionChips = new GameObject[] { questionChip, questionChip, questionChip, questionChip, questionChip, questionChip };
		findWord.questionEmptyChips = new GameObject[] { emptyChip, emptyChip, emptyChip, emptyChip, emptyChip, emptyChip };

		findWord.findWordInputBox = Add<FindWordInputBox>("InputBox", root);
		findWord.findWordInputBox.boxObject = Obj("Box", findWord.findWordInputBox.gameObject);
		findWord.findWordInputBox.inputLabel = Label("Input", findWord.findWordInputBox.boxObject);
		// The box starts hidden; Player.Drag reports its text only while it is active.
		findWord.findWordInputBox.boxObject.SetActive(false);

		findWord.effectFSM = Add<PlayMakerFSM>("Effects", root);
		// Each effect event is paired with a time and a method on the board's object,
		// OnFinishStart or OnFinishClear.
		findWord.effectFSM.Fsm.On("runEffectStart", 1f, findWord.gameObject, "OnFinishStart");
		findWord.effectFSM.Fsm.On("runEffectClear", 1.5f, findWord.gameObject, "OnFinishClear");
		findWord.startEffectLabel = Label("Start", findWord.effectFSM.gameObject);
		findWord.clearEffectLabel = Label("Clear", findWord.effectFSM.gameObject);
		findWord.scoreDescLabel = Label("ScoreTitle", findWord.effectFSM.gameObject);
		findWord.plusScoreLabel = Label("PlusScore", findWord.effectFSM.gameObject);
		findWord.allScoreLabel = Label("AllScore", findWord.effectFSM.gameObject);
		findWord.bgAlien = Add<BgAlien>("Alien", root);
		findWord.bgBabyAlienArray = new BgBabyAlien[] { Add<BgBabyAlien>("BabyAlien", root), Add<BgBabyAlien>("BabyAlien", root) };
		findWord.bgStar = Add<BgStar>("Star", root);

		findWord.stageNumberLabel = Label("Stage", root);
		// The hint button's label is kept so FindWord can write the hint count into it.
		findWord.hintCountButtonLabel = LabelOf(Button("Hint", root, findWord, "OnClickUseHint"));
		Button("Retry", root, findWord, "OnClickRetry");
		Button("Exit", root, findWord, "OnClickGameExit");
	}

	private static void BuildPopups(GameObject root, out GameObject behindScroll, out GameObject popup, out GameObject frontScroll, out GameObject common)
	{
		// The four panels are direct children of the root, created in this order.
		behindScroll = Obj("BehindScrollPopupPanel", root);
		popup = Obj("PopupPanel", root);
		frontScroll = Obj("FrontScrollPopupPanel", root);
		common = Obj("CommonPopupPanel", root);

		PopupManager manager = Add<PopupManager>("PopupManager", root);
		GameObject ok = CommonPrefab<CommonPopup>("OK", "OK");
		GameObject yesNo = CommonPrefab<CommonPopup>("YesNo", "Yes", "No");
		// One OK prefab serves the purchase, large and small OK popups, and one Yes/No prefab
		// serves both sizes; Exit and Review get their own subclasses with OK and No buttons.
		manager.popupPurchaseOKPrefab = manager.popupLargeOKPrefab = manager.popupSmallOKPrefab = ok;
		manager.popupLargeYesNoPrefab = manager.popupSmallYesNoPrefab = yesNo;
		manager.popupExitPrefab = CommonPrefab<ExitPopup>("Exit", "OK", "No");
		manager.popupReviewPrefab = CommonPrefab<ReviewPopup>("Review", "OK", "No");

		GameObject prefab = Prefab("Shop");
		ShopPopup shop = prefab.AddComponent<ShopPopup>();
		shop.popupTitleLabel = Label("Title", prefab);
		shop.closeButtonLabel = LabelOf(Button("Close", prefab, shop, "OnClickClose"));
		Button("Restore", prefab, shop, "OnClickRestore");
		shop.scrollView = Add<UIScrollView>("ScrollView", prefab);
		shop.table = Add<UITable>("Table", shop.scrollView.gameObject);
		// The cell prefab order is normal, ad, share, promo, and each matching component is added
		// at the same index.
		shop.stockCellPrefabArray = new GameObject[] { Prefab("NormalCell"), Prefab("AdCell"), Prefab("ShareCell"), Prefab("PromoCell") };
		NormalStockCell normal = shop.stockCellPrefabArray[0].AddComponent<NormalStockCell>();
		normal.stockNameLabel = Label("Name", normal.gameObject);
		normal.stockPriceLabel = LabelOf(Button("Buy", normal.gameObject, normal, "OnClickBuy"));
		// The best marker is a label that reads "Best", and its object is what the cell shows or
		// hides.
		normal.bestLineObject = Label("Best", normal.gameObject, "Best").gameObject;
		AdStockCell ad = shop.stockCellPrefabArray[1].AddComponent<AdStockCell>();
		ad.stockNameLabel = Label("Name", ad.gameObject);
		Button("Watch", ad.gameObject, ad, "OnClickAd");
		FBShareStockCell share = shop.stockCellPrefabArray[2].AddComponent<FBShareStockCell>();
		share.stockNameLabel = Label("Name", share.gameObject);
		share.fbShareStockButton = Button("Share", share.gameObject, share, "OnClickShare");
		PromoStockCell promo = shop.stockCellPrefabArray[3].AddComponent<PromoStockCell>();
		promo.stockNameLabel = Label("Name", promo.gameObject);
		promo.installLabel = Label("Install", promo.gameObject);
		promo.adStockButton = Button("Confirm", promo.gameObject, promo, "OnClickConfirm");
		manager.popupShopPrefab = prefab;

		prefab = Prefab("Language");
		LanguagePopup language = prefab.AddComponent<LanguagePopup>();
		language.popupTitleLabel = Label("Title", prefab);
		language.closeButtonLabel = LabelOf(Button("Close", prefab, language, "OnClickClose"));
		language.table = Add<UITable>("Table", prefab);
		// The three cells show each language in its own script.
		language.languageCellArray = new LanguageCell[] {
			LanguageCellOf(language, GameConfig.SupportLanguage.English, "English"),
			LanguageCellOf(language, GameConfig.SupportLanguage.Korean, "한국어"),
			LanguageCellOf(language, GameConfig.SupportLanguage.Arabic, "العربية") };
		manager.popupLanguagePrefab = prefab;

		prefab = Prefab("LevelClear");
		SingleCompleteLevelPopup levelClear = prefab.AddComponent<SingleCompleteLevelPopup>();
		levelClear.popupTitleLabel = Label("Title", prefab);
		levelClear.scoreTitleLabel = Label("ScoreTitle", prefab);
		levelClear.scoreLabel = Label("Score", prefab);
		levelClear.shareButton = Button("Share", prefab, levelClear, "OnClickShare");
		levelClear.shareButtonLabel = LabelOf(levelClear.shareButton);
		levelClear.continueButtonLabel = LabelOf(Button("Continue", prefab, levelClear, "OnClickContinue"));
		manager.popupSingleCompleteLevelPrefab = prefab;

		manager.popupTutorialPrefab = TutorialPrefab();

		prefab = Prefab("Achievements");
		AchievementPopup achievements = prefab.AddComponent<AchievementPopup>();
		achievements.popupTitleLabel = Label("Title", prefab);
		achievements.closeButtonLabel = LabelOf(Button("Close", prefab, achievements, "OnClickClose"));
		achievements.googlePlayObject = Button("GooglePlay", prefab, achievements, "OnClickGooglePlay").gameObject;
		achievements.scrollView = Add<UIScrollView>("ScrollView", prefab);
		achievements.grid = Add<UIGrid>("Grid", achievements.scrollView.gameObject);
		// Achievement cells stack 100 apart.
		achievements.grid.cellHeight = 100;
		achievements.cellPrefab = Prefab("AchievementCell");
		AchievementCell cell = achievements.cellPrefab.AddComponent<AchievementCell>();
		cell.nameLabel = Label("Name", cell.gameObject);
		cell.stateLabel = Label("State", cell.gameObject);
		manager.popupAchievementPrefab = prefab;
	}

	private static LanguageCell LanguageCellOf(LanguagePopup popup, GameConfig.SupportLanguage supportLanguage, string name)
	{
		// The cell's object is named after the enum value.
		LanguageCell cell = Add<LanguageCell>(supportLanguage.ToString(), popup.table.gameObject);
		cell.supportLanguage = supportLanguage;
		cell.languageLabel = Label("Name", cell.gameObject, name);
		cell.checkObject = Label("Check", cell.gameObject, "(selected)").gameObject;
		// The click passes the cell itself as the argument to OnClickLanguage.
		cell.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(popup, "OnClickLanguage", cell));
		return cell;
	}

	// Four pages side by side in a scroll view as wide as one page, with a dot for each page.
	private static GameObject TutorialPrefab()
	{
		GameObject prefab = Prefab("Tutorial");
		TutorialPopup tutorial = prefab.AddComponent<TutorialPopup>();
		tutorial.tutoDescLabel = Label("Description", prefab);
		tutorial.tutoTitleLabel = Label("Title", prefab);
		tutorial.scrollView = Add<UIScrollView>("ScrollView", prefab);
		// The clip is exactly one 600 by 800 page, so only one page shows at a time.
		tutorial.scrollView.panel.baseClipRegion = new Vector4(0, 0, 600, 800);
		tutorial.grid = Add<UIGrid>("Pages", tutorial.scrollView.gameObject);
		tutorial.grid.cellWidth = 600;
		tutorial.centerOnChild = tutorial.grid.gameObject.AddComponent<UICenterOnChild>();
		GameObject[] pages = new GameObject[4];
		for (int i = 0; i < pages.Length; i++)
		{
			// Pages sit 600 apart on x, so Page4 starts at 1800.
			pages[i] = Obj("Page" + (i + 1), tutorial.grid.gameObject, 600 * i, 0);
			pages[i].AddComponent<UIWidget>().localSize = new Vector2(600, 800);
		}
		tutorial.page1ContentLabel = Label("Text", pages[0], "", 300, 400);
		tutorial.page1Word1Label = Label("Word", pages[0], "", 300, 400);
		tutorial.page1Word2Label = Label("Word", pages[0], "", 300, 400);
		tutorial.page1Word3Label = Label("Word", pages[0], "", 300, 400);
		tutorial.page1Word4Label = Label("Word", pages[0], "", 300, 400);
		tutorial.page2ContentLabel = Label("Text", pages[1], "", 300, 400);
		tutorial.page2Word1Label = Label("Word", pages[1], "", 300, 400);
		tutorial.page2Word2Label = Label("Word", pages[1], "", 300, 400);
		tutorial.page2Word3Label = Label("Word", pages[1], "", 300, 400);
		tutorial.page2Word4Label = Label("Word", pages[1], "", 300, 400);
		tutorial.page2Word5Label = Label("Word", pages[1], "", 300, 400);
		tutorial.page2Word6Label = Label("Word", pages[1], "", 300, 400);
		tutorial.page3ContentLabel = Label("Text", pages[2], "", 300, 400);
		tutorial.page4ContentLabel = Label("Text", pages[3], "", 300, 400);
		tutorial.pagePosSprites = new UISprite[pages.Length];
		// There is one dot per page.
		for (int i = 0; i < pages.Length; i++) tutorial.pagePosSprites[i] = Add<UISprite>("Dot" + (i + 1), prefab);
		tutorial.posOnColor = Color.white;
		tutorial.posOffColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		Button("Close", prefab, tutorial, "OnClickExit");
		return prefab;
	}

	private static GameObject CommonPrefab<T>(string name, params string[] buttons) where T : CommonPopup
	{
		GameObject prefab = Prefab(name);
		T popup = prefab.AddComponent<T>();
		popup.titleLabel = Label("Title", prefab);
		popup.textLabel = Label("Text", prefab);
		// Button names become method names: "OK" calls OnClickOK, and "Yes" and "No" call
		// OnClickYes and OnClickNo.
		foreach (string button in buttons) Button(button, prefab, popup, "OnClick" + button);
		return prefab;
	}

	private static LoadingPopup Loading(GameObject root)
	{
		LoadingPopup loading = Add<LoadingPopup>("LoadingPopup", root);
		loading.loadingLabel = Label("Label", loading.gameObject);
		// The loading popup starts inactive.
		loading.gameObject.SetActive(false);
		return loading;
	}

	private static GameObject Prefab(string name)
	{
		// The new object is handed to Host.Prefab, and its result is what callers keep and fill.
		return Host.Prefab(new GameObject(name));
	}

	private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		// The position is set after parenting, so x and y are relative to the parent.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	private static T Add<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	private static UILabel Label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
	{
		UILabel label = Add<UILabel>(name, parent, x, y);
		// The default text is empty, so Player.Show lists the label only after a script sets its
		// text.
		label.text = text;
		return label;
	}

	// A button with a label that shows its name until a script sets the label's text.
	private static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		UIButton button = Add<UIButton>(name, parent);
		button.onClick.Add(new EventDelegate(target, method));
		// The label must be the button's first child, because LabelOf reads GetChild(0).
		Label("Label", button.gameObject, name);
		return button;
	}

	private static UILabel LabelOf(UIButton button)
	{
		return button.transform.GetChild(0).GetComponent<UILabel>();
	}
}
