/*
 * Creates every popup from a prefab under one of four panels, which must be assigned through the
 * setters before any Show method is called. Each shown popup goes onto a back stack that the back
 * key pops through BackProcess. Common popups and the exit popup also join a queue, so only one of
 * them is visible at a time. Hide destroys a popup, removes it from both lists and activates the
 * next queued popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : Singleton<PopupManager>
{
    // 모니터 스케일 계산할 패널
    private GameObject _behindScrollPopupPanel = null;
    // Popup
    private GameObject _popupPanel = null;
    // Scroll Popup, Common Popup
    private GameObject _frontScrollPopupPanel = null;
    // Common Popup
    private GameObject _commonPopupPanel = null;

    // Scroll Popup ( 144 x 256 )
    public GameObject popupPurchaseOKPrefab;
    public GameObject popupShopPrefab;
    public GameObject popupLanguagePrefab;
    // Popup ( 236 x 300 )
    public GameObject popupSingleCompleteLevelPrefab;
    public GameObject popupReviewPrefab;
    public GameObject popupTutorialPrefab;
    public GameObject popupAchievementPrefab;
    // Common Popup
    public GameObject popupExitPrefab;
    public GameObject popupLargeOKPrefab;
    public GameObject popupLargeYesNoPrefab;
    public GameObject popupSmallOKPrefab;
    public GameObject popupSmallYesNoPrefab;

    private BasePopup _currPopup;
    /// <summary>
    /// Popups in the order they were shown. The last entry is the one the back key acts on.
    /// </summary>
    private List<BasePopup> _backProcessStack = new List<BasePopup>();
    /// <summary>
    /// Popups waiting to be shown. Only the entry held in _currPopup is active, and the others stay
    /// inactive until it is hidden.
    /// </summary>
    private List<BasePopup> _popupQueue = new List<BasePopup>();

    public GameObject behindScrollPopupPanel { set { _behindScrollPopupPanel = value; } }

    public GameObject popupPanel { set { _popupPanel = value; } }

    public GameObject frontScrollPopupPanel { set { _frontScrollPopupPanel = value; } }

    public GameObject commonPopupPanel { set { _commonPopupPanel = value; } }

    /// <summary>
    /// Each common popup is registered on the back stack and also queued. If another queued popup
    /// is already current, this one is created but deactivated until that one is hidden.
    /// </summary>
    public CommonPopup ShowLargeOK(string title, string text, CommonPopup.OKDelegate onOK, BasePopup.CancelDelegate onCancel)
    {
        CommonPopup popup = CommonPopup.Show(_commonPopupPanel, popupLargeOKPrefab, title, text, onOK, null, null, onCancel);
        AddBackProcessStack(popup);
        AddPopupQueue(popup);
        return popup;
    }

    public CommonPopup ShowLargeYesNo(string title, string text, CommonPopup.YesDelegate onYes, CommonPopup.NoDelegate onNo, BasePopup.CancelDelegate onCancel)
    {
        CommonPopup popup = CommonPopup.Show(_commonPopupPanel, popupLargeYesNoPrefab, title, text, null, onYes, onNo, onCancel);
        AddBackProcessStack(popup);
        AddPopupQueue(popup);
        return popup;
    }

    public CommonPopup ShowSmallOK(string title, string text, CommonPopup.OKDelegate onOK, BasePopup.CancelDelegate onCancel)
    {
        CommonPopup popup = CommonPopup.Show(_commonPopupPanel, popupSmallOKPrefab, title, text, onOK, null, null, onCancel);
        AddBackProcessStack(popup);
        AddPopupQueue(popup);
        return popup;
    }

    public CommonPopup ShowSmallYesNo(string title, string text, CommonPopup.YesDelegate onYes, CommonPopup.NoDelegate onNo, BasePopup.CancelDelegate onCancel)
    {
        CommonPopup popup = CommonPopup.Show(_commonPopupPanel, popupSmallYesNoPrefab, title, text, null, onYes, onNo, onCancel);
        AddBackProcessStack(popup);
        AddPopupQueue(popup);
        return popup;
    }

    public CommonPopup ShowPurchaseOK(string title, string text, CommonPopup.OKDelegate onOK, BasePopup.CancelDelegate onCancel)
    {
        CommonPopup popup = CommonPopup.Show(_commonPopupPanel, popupPurchaseOKPrefab, title, text, onOK, null, null, onCancel);
        AddBackProcessStack(popup);
        AddPopupQueue(popup);
        return popup;
    }
    
    /// <summary>
    /// Shop, language, tutorial, achievement, level-complete and review popups skip the queue, so
    /// they appear at once even while a queued popup is showing.
    /// </summary>
    public ShopPopup ShowShopPopup()
    {
        ShopPopup popup = ShopPopup.Show(_behindScrollPopupPanel, popupShopPrefab);
        AddBackProcessStack(popup);
        return popup;
    }

    public LanguagePopup ShowLanguagePopup()
    {
        LanguagePopup popup = LanguagePopup.Show(_behindScrollPopupPanel, popupLanguagePrefab);
        AddBackProcessStack(popup);
        return popup;
    }
    
    public SingleCompleteLevelPopup ShowSingleCompleteLevelPopup(FindWord findWord, int allScore, string curLevelName, bool isAlreadyClearLevel, bool allClear)
    {
        SingleCompleteLevelPopup popup = SingleCompleteLevelPopup.Show(_popupPanel, popupSingleCompleteLevelPrefab, findWord, allScore, curLevelName, isAlreadyClearLevel, allClear);
        AddBackProcessStack(popup);
        return popup;
    }

    public ReviewPopup ShowReviewPopup(FindWord findWord)
    {
        ReviewPopup popup = ReviewPopup.Show(_popupPanel, popupReviewPrefab, findWord);
        AddBackProcessStack(popup);
        return popup;
    }
    
    public TutorialPopup ShowTutorialPopup(int showPage)
    {
        TutorialPopup popup = TutorialPopup.Show(_behindScrollPopupPanel, popupTutorialPrefab, showPage);
        AddBackProcessStack(popup);
        return popup;
    }

    public AchievementPopup ShowAchievementPopup()
    {
        AchievementPopup popup = AchievementPopup.Show(_behindScrollPopupPanel, popupAchievementPrefab);
        AddBackProcessStack(popup);
        return popup;
    }

    public ExitPopup ShowExitPopup()
    {
        ExitPopup popup = ExitPopup.Show(_commonPopupPanel, popupExitPrefab);
        AddBackProcessStack(popup);
        AddPopupQueue(popup);
        return popup;
    }

    /// <summary>
    /// Returns true whenever the top popup still exists, even if it is not cancelable, so the
    /// caller treats the back press as consumed. It returns false when the stack is empty or the
    /// top entry has been destroyed.
    /// </summary>
    public bool BackProcess()
    {
        if (_backProcessStack.Count > 0)
        {
            BasePopup popup = _backProcessStack[_backProcessStack.Count - 1];
            // Unity's bool conversion on an Object is false once it is destroyed, so a destroyed
            // popup left on the stack is caught here.
            if (popup)
            {
                if (popup.cancelable)
                {
                    if (popup.OnCancel != null)     popup.OnCancel();
                    popup.Hide();
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public void AddBackProcessStack(BasePopup popup)
    {
        _backProcessStack.Add(popup);
    }

    /// <summary>
    /// The first popup queued while none is current becomes current and stays visible. For example,
    /// ShowSmallOK followed by ShowExitPopup leaves the exit popup inactive until the OK popup is
    /// hidden.
    /// </summary>
    public void AddPopupQueue(BasePopup popup)
    {
        _popupQueue.Add(popup);
        if (_currPopup != null)
        {
            NGUITools.SetActive(popup.gameObject, false);
        }
        else
        {
            _currPopup = popup;
        }
    }

    /// <summary>
    /// Destroys the popup and removes it from both lists. If it was queued, the oldest remaining
    /// queued popup becomes current and is activated.
    /// </summary>
    public void Hide(BasePopup popup)
    {
        if (popup != null)
        {
            NGUITools.Destroy(popup.gameObject);
        }

        // _backProcessStack 리스트에 popup 있으면 제거
        int index = _backProcessStack.FindIndex(x => x == popup);
        if(index != -1)
        {
            _backProcessStack.RemoveAt(index);
        }
        // _popupQueue 리스트에 popup 있으면
        int queueIndex = _popupQueue.FindIndex(x => x == popup);
        if (queueIndex != -1)
        {
            // Clearing the current popup lets the next AddPopupQueue make its popup current when
            // the queue has emptied.
            if (popup == _currPopup)
            {
                _currPopup = null;
            }
            _popupQueue.RemoveAt(queueIndex);
            if (_popupQueue.Count > 0)
            {
                // Index 0 is the oldest popup still queued, so queued popups appear first in,
                // first out.
                _currPopup = _popupQueue[0];
                NGUITools.SetActive(_currPopup.gameObject, true);
            }
        }
    }
}
