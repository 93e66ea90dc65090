/*
 * Shows one purchase page, chosen from a gift bag, the two month cards or a level-up reward, and
 * handles buying and claiming from it. An entry method picks a callback in onAtlasLoaded and calls
 * SetPageVisible(true). The base page is shown only after DynamicAtlasProvider has supplied the
 * atlas and run that callback. For gift and month-card pages, RefreshGiftData then picks the
 * recharge data, recycles and refills the reward item views, formats prices by channel and sets
 * the buttons through RefreshConfirmButton. Button clicks either claim a reward already paid for
 * or start a payment, and the server callbacks update Player state, refresh the buttons and may
 * close the page. Init has to run before RefreshGiftData, because it loads the item prefab and the
 * second month card's data.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using SimpleJson;
using SLGSanGuo.DataClass;
using GOLib.ExtendType;
using UnityEngine;

public class GiftBagUI : BaseUI, IDynamicUIRes {

	/// <summary>
	/// Set by BundleRequestFinished; LoadAtlas checks it so a bundle already received is not
	/// requested again.
	/// </summary>
	public AssetBundle AssetBundle {
		get { return assetBundle; }
		set { assetBundle = value; }
	}
	public GameObject giftBagPage;
	public GameObject monthCardPage;
	public GameObject levelUpRewardPage;
	/// <summary>
	/// Sprites whose atlas SetSpriteAtlas swaps and that SetPageVisible passes to
	/// DynamicAtlasProvider.
	/// </summary>
	public UISprite[] atlasSprites;
    public UISprite[] Sprites
    {
        get { return atlasSprites; }
    }
	public UILabel titleLabel,titleLabelMonthCard,titleLabelMonthCard2;
	public UILabel priceLabel,priceLabelMonthCard,priceLabelMonthCard2;
	public UIGrid itemList,monthCard2ItemList;

	public GameObject buyObj;//购买界面
	public GameObject redButton,grayButton;
	public UILabel buyLabel,gainLabel;
	/// <summary>
	/// Item views now shown in either grid; RemoveAllGiftBagItems moves them to the recycled queue,
	/// and AddGiftItem takes from that queue before it creates new views.
	/// </summary>
	private List<GiftBagItem> giftBagItemList = new List<GiftBagItem>(4);//可重用的
	private Queue<GiftBagItem> recycledGiftBagItemQueue = new Queue<GiftBagItem>(4);

	
	public GameObject buyObjMonthCard;//购买月卡界面
	public GameObject redButtonMonthCard,grayButtonMonthCard;
	public UILabel buyLabelMonthCard,gainLabelMonthCard;
    public UISprite itemSprite;	
    public UISprite buyButton;
    public UISprite getButton;
	
	public GameObject buyObjMonthCard2;//购买月卡界面
	public GameObject redButtonMonthCard2,grayButtonMonthCard2;
	public UILabel buyLabelMonthCard2,gainLabelMonthCard2;
    public UISprite buyButton2;
    public UISprite getButton2;

	public UILabel monthCardDaysLabel,monthCardDaysLabel2;
	
	private int rechargeId;
	public int RechargeId {
		get { return rechargeId; }
		set { rechargeId = value; }
	}
	private RechargeData rechargeData;
	private RechargeData rechargeDataMonthCard2;
	private GiftData giftData;
	private GameObject giftDataItemPrefab;
	
	/// <summary>
	/// The recharge id of the last PayStart request, kept so PayStartFinish can tell whether the
	/// payment was for the second month card or for rechargeData; being static, it is shared by
	/// every instance.
	/// </summary>
	private static int payRechargeId = 0;
	
	/// <summary>
	/// These three values are stored so the atlas callback can later pass the same arguments to
	/// base.SetPageVisible.
	/// </summary>
	bool visible;
	int popStackCount;
	int changeVisibleCount;
	
	
	public UIButtonStateEx levelUpRewardButton;
	public ProFlareBatch flareBatch;
	
	public Transform recycle;
	private AssetBundle assetBundle;
	private UIAtlas activityAtlas;
	/// <summary>
	/// Set by an entry method before SetPageVisible(true); run by the atlas provider to finish
	/// showing the page.
	/// </summary>
	private Action onAtlasLoaded;
	
	// Use this for initialization
	void Start () {
		// Registers this instance with UISystem and keeps the page hidden until an entry method
		// shows it.
		UISystem.Instance.giftBagUI = this;
		this.pageGameObject.SetActive(false);
	}
	
	/// <summary>
	/// Showing is deferred because base.SetPageVisible only runs in the onAtlasLoaded callback.
	/// Hiding calls the base at once and cancels any atlas request still pending for this page.
	/// </summary>
	public override void SetPageVisible( bool visible, int popStackCount = 0, int changeVisibleCount = 0 )
	{
		this.visible = visible;
		this.popStackCount = popStackCount;
		this.changeVisibleCount = changeVisibleCount;	

		if( visible ) {
			DynamicAtlasProvider.Instance.ProvideAtlasForPage( DynamicAtlasEnum.LessUsed, pageGameObject, atlasSprites, onAtlasLoaded );
		} else {
			base.SetPageVisible( visible, popStackCount, changeVisibleCount );
			DynamicAtlasProvider.Instance.CancelProvideAtlasForPage( DynamicAtlasEnum.LessUsed, pageGameObject );
		}		
	}

	public void EnterMeFromMonthCardOrGiftBag()
	{
		// Runs before the page is shown so the month-card or gift-bag sub-page is already active;
		// RechargeId must be set before this.
		CurrentGift();

		onAtlasLoaded = OnAtlasLoadFinishForMonthCardOrGift;
		SetPageVisible( true, 0, 0 );
	}

	public void EnterMeFromLevelUpReward()
	{
		// Skips CurrentGift and RefreshGiftData, so only the reward sub-page is switched on and
		// the prices and items are left as they were.
		onAtlasLoaded = OnAtlasLoadFinishForLevelUpReward;
		SetPageVisible( true, 0, 0 );
	}

	private void OnAtlasLoadFinishForMonthCardOrGift()
	{
		base.SetPageVisible( visible, popStackCount, changeVisibleCount );
		this.RefreshGiftData();
	}

	private void OnAtlasLoadFinishForLevelUpReward()
	{
		base.SetPageVisible( visible, popStackCount, changeVisibleCount );
		monthCardPage.SetActive( false );
		giftBagPage.SetActive( false );
		levelUpRewardPage.SetActive( true );
	}

	private void UpdateLevelUpRewardButton()
	{
		// Pressed only when the reward is not yet gained and the city level has reached
		// NEWB_REWARD_LEVEL; with a threshold of 10, level 9 gives !(9 < 10) = false, so the
		// button is not pressed.
		levelUpRewardButton.Press = !Player.HasGainedLevelUpReward && !( City.CityLevel < Constant.NEWB_REWARD_LEVEL );
	}
	
	/// <summary>
	/// The finish step for the LoadAtlas path; it does the same as
	/// OnAtlasLoadFinishForMonthCardOrGift.
	/// </summary>
	private void AfterLoadAtlas()
	{
		base.SetPageVisible( visible, popStackCount, changeVisibleCount );
		this.RefreshGiftData();
	}
	
	/// <summary>
	/// The null checks mean the prefab and the second month card's data are loaded only once. It
	/// also subscribes the day-count and city-level handlers.
	/// </summary>
	public void Init()
	{
		if( giftDataItemPrefab == null ) {
			giftDataItemPrefab = Resources.Load("Prefab/GiftBagItem") as GameObject;	
		}
		if( rechargeDataMonthCard2 == null ) {
			rechargeDataMonthCard2 = DataManager.GetRechargeData( Constant.MONTH_CARD_RECHARGE_ID2 );
		}
		this.buyLabel.text = LocalizationTool.GetText("buy");	
		buyLabelMonthCard.text = LocalizationTool.GetText("buy");
		buyLabelMonthCard2.text = LocalizationTool.GetText("buy");
		Player.Instance.Event_MonthCardDaysChanged += MonthCardDaysChanged;
		Player.Instance.Event_SuperMonthCardDaysChanged += SuperMonthCardDaysChanged;	
		this.flareBatch.GameCamera = GameSystem.Instance.mainCamera;
		this.flareBatch.FlareCamera = GameSystem.Instance.mainCamera;

		// 升级奖励
		UpdateLevelUpRewardButton();
		City.Instance.Event_LevelChanged += UpdateLevelUpRewardButton;
	}
	
	public void CurrentGift()
	{
		// The cached rechargeData is reused unless RechargeId has changed since it was loaded.
		if( rechargeData == null || rechargeData.ID != this.RechargeId ) {
			rechargeData = DataManager.GetRechargeData( this.RechargeId );	
		}
		this.giftData = DataManager.GetGiftData( rechargeData.Gifts );
					
		// The first month-card id shows the month-card sub-page and any other id shows the
		// gift-bag sub-page; the level-up sub-page is hidden in both cases.
		if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID ) {
			monthCardPage.SetActive(true);
			giftBagPage.SetActive(false);
			levelUpRewardPage.SetActive(false);
		} else {
			monthCardPage.SetActive(false);
			giftBagPage.SetActive(true);
			levelUpRewardPage.SetActive( false );
		}
	}
	
	public void RefreshGiftData()
	{
		this.CurrentGift();
		// Views from the last refresh are recycled first so the grids don't build up old entries.
		this.RemoveAllGiftBagItems();
		
		// Only the exact channel "a-morefun" converts the whole-number price with GetDollarPrice.
		// Other channels that contain "morefun-" show the stored price as dollars with two
		// decimals, so 4.99 becomes "$ 4.99". All remaining channels show the price as a whole
		// number of yuan.
		if( NetworkManager.channel == "a-morefun" ) {
			//美趣平台的价格都是$
			if(rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID) {
				priceLabelMonthCard.text = string.Format("$ {0}",DataManager.GetDollarPrice(Convert.ToInt32(rechargeData.Price)));
				priceLabelMonthCard2.text = string.Format("$ {0}",DataManager.GetDollarPrice(Convert.ToInt32(rechargeDataMonthCard2.Price)));
			} else {
				priceLabel.text = string.Format("$ {0}",DataManager.GetDollarPrice(Convert.ToInt32(rechargeData.Price)));
			}	
		} else if (NetworkManager.channel.Contains("morefun-")) {
			//韩国Morefun平台，礼包价格是美元
			if(rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID) {
				priceLabelMonthCard.text = string.Format("$ {0:0.00}", Convert.ToDouble(rechargeData.Price));
				priceLabelMonthCard2.text = string.Format("$ {0:0.00}", Convert.ToDouble(rechargeDataMonthCard2.Price));
			} else {
				priceLabel.text = string.Format("$ {0:0.00}", Convert.ToDouble(rechargeData.Price));
			}				
		} else {
			//其他平台均为人民币
			if(rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID) {
				priceLabelMonthCard.text = string.Format("￥{0}",Convert.ToInt32 (rechargeData.Price));
				priceLabelMonthCard2.text = string.Format("￥{0}",Convert.ToInt32 (rechargeDataMonthCard2.Price));
			} else {
				priceLabel.text = string.Format("￥{0}",Convert.ToInt32 (rechargeData.Price));
			}
		}
		
		if( giftData != null ) {
			//奖励
			titleLabel.text = giftData.Name;
			// Each reward is a pair whose d1 is cast to ItemType, while d2.d1 and d2.d2 go to the
			// first and third arguments of GiftBagItem.Init.
			foreach( Pair<int,Pair<int,int>> item in giftData.RewardList ) {
				GiftBagItem giftBagItem = this.AddGiftItem(this.itemList);
				giftBagItem.Init( item.d2.d1,(ItemType)item.d1, item.d2.d2);
				this.giftBagItemList.Add(giftBagItem);
			}
			itemList.Reposition();
		}
		
		// The month-card page also fills the second grid with the daily gift of the second card,
		// because both cards are shown on one page.
		if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID ) {
			GiftData monthCard2GiftData = DataManager.GetGiftData( rechargeDataMonthCard2.DailyGiftID );
			foreach( Pair<int,Pair<int,int>> item in monthCard2GiftData.RewardList ) {
				GiftBagItem giftBagItem = this.AddGiftItem(this.monthCard2ItemList);
				giftBagItem.Init( item.d2.d1,(ItemType)item.d1, item.d2.d2);
				this.giftBagItemList.Add(giftBagItem);
			}
			monthCard2ItemList.Reposition();			
		}
		
		// Called after the prices and items are filled, so the buttons match the current Player
		// state.
		RefreshConfirmButton();
		
		if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID ) {
			titleLabelMonthCard.text = LocalizationTool.GetText("month_card");
			titleLabelMonthCard2.text = LocalizationTool.GetText("month_card2");
			monthCardDaysLabel.text = string.Format(LocalizationTool.GetText("month_card_days"),Player.MonthCardDays);
			monthCardDaysLabel2.text = string.Format(LocalizationTool.GetText("month_card_days"),Player.SuperMonthCardDays);
			
		}		
	}
	
	/// <summary>
	/// A recycled view is moved under the grid; otherwise the prefab is instantiated as a child.
	/// The scale is reset because setting transform.parent keeps the world transform, which can
	/// leave the recycled view with a different local scale.
	/// </summary>
	public GiftBagItem AddGiftItem(UIGrid pGrid)
	{
		GiftBagItem giftBagItem;
		if (this.recycledGiftBagItemQueue.Count > 0) {
			giftBagItem = this.recycledGiftBagItemQueue.Dequeue();
			giftBagItem.transform.parent = pGrid.transform;
		}
		else {
			
			GameObject go = NGUITools.AddChild(pGrid.gameObject, this.giftDataItemPrefab);
			giftBagItem = go.GetComponent<GiftBagItem>();
		}
		giftBagItem.transform.localScale = Vector3.one;
		
		return giftBagItem;
	}
	
	/// <summary>
	/// Views are moved under the recycle transform and the list is cleared, so a later call cannot
	/// queue the same view twice.
	/// </summary>
	public void RemoveAllGiftBagItems()
	{
		foreach (GiftBagItem item in this.giftBagItemList) {
			this.recycledGiftBagItemQueue.Enqueue(item);
			item.transform.parent = recycle;
		}
		this.giftBagItemList.Clear();
	}
	
	public void ButtonLevelUpRewardOnClick()
	{
		SoundSystem.Instance.PlayUISFX(sfxClipName.sfx_button_press);
		// The request is sent only when the level is reached and the reward is unclaimed. A low
		// level shows a dialog, and a reward already gained does nothing.
		if( City.CityLevel >= Constant.NEWB_REWARD_LEVEL && !Player.HasGainedLevelUpReward ) {
			NetworkManager.GainLevelUpReward( GainLevelUpRewardCallback );
		} else if( City.CityLevel < Constant.NEWB_REWARD_LEVEL ) {
			UISystem.ShowDialog( LocalizationTool.GetText("newb_reward_level_not_enough"), null, ConfirmStyle.NoButton,
								XiaoChanStyle.naughty, null, null, string.Empty, string.Empty, true);
		}
	}

	/// <summary>
	/// On success, both close callbacks of the reward dialog hide this page, and the gained flag is
	/// set locally before the button is refreshed. Other codes are only logged.
	/// </summary>
	void GainLevelUpRewardCallback( JsonObject data )
	{
		int code = Convert.ToInt32(data["code"]);
		Debug.Log("GainLevelUpRewardCallback --------------- with code:" + code + " data:" + data);
		if(NetworkManager.CODE_OK == code)
		{
			JsonObject reward = data["reward"] as JsonObject;
			UISystem.ShowRewardDialog(LocalizationTool.GetText("receive"),LocalizationTool.GetText("confirm"),
									  ItemHelper.ReceiveItems(reward,false,false,false), false, null,
									  OnLevelUpRewardDialogClose, OnLevelUpRewardDialogClose );
			Player.HasGainedLevelUpReward = true;
			UpdateLevelUpRewardButton();
		}
	}

	void OnLevelUpRewardDialogClose()
	{
		this.SetPageVisible(false, 0, 0);
	}
	
	public void BuyOnClick()
	{
		SoundSystem.Instance.PlayUISFX(sfxClipName.sfx_button_press);
		// PayGiftIds maps recharge id to claimed flag. A key set to false means paid but not
		// claimed, so a claim is requested. A key set to true does nothing. A missing key starts a
		// payment and records its id for PayStartFinish.
		if( Player.PayGiftIds.ContainsKey( this.rechargeData.ID ) ) {
			//是否已购买
			if( !Player.PayGiftIds[this.rechargeData.ID] ) {
				NetworkManager.PayGiftRecv( this.rechargeData.ID, PayGiftRecvFinish );
			}
		} else {		//未购买
			payRechargeId = this.rechargeData.ID;
			NetworkManager.Instance.PayStart( Convert.ToSingle( rechargeData.Price), this.rechargeData.ID, PayStartFinish );
		}
	}
	
	public void BuyMonthCardOnClick()
	{
		
		SoundSystem.Instance.PlayUISFX(sfxClipName.sfx_button_press);
		// A month card with days left can be claimed once; once received, the "has_gain" dialog is
		// shown instead. With no days left, or when rechargeData is not the month card, a payment
		// for rechargeData starts.
		if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID && Player.MonthCardDays > 0 ) {
			//是否已购买
			if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID ) {
				
				if(Player.MonthCardRecv) {
					UISystem.ShowDialog( LocalizationTool.GetText("has_gain"), string.Empty, ConfirmStyle.Yes,
								 XiaoChanStyle.normal, null, null, string.Empty, string.Empty, true);
					
				} else {
					NetworkManager.MonthCardRecv( MonthCardRecvFinish );
					
				}
			}			
		} else {
			payRechargeId = rechargeData.ID;
			NetworkManager.Instance.PayStart( Convert.ToSingle( rechargeData.Price), this.rechargeData.ID, PayStartFinish );		
		}
	}	
	
	public void BuyMonthCard2OnClick()
	{
		
		SoundSystem.Instance.PlayUISFX(sfxClipName.sfx_button_press);
		// The claim still checks that rechargeData is the first month card, since the second card
		// is only shown on that page. A purchase uses rechargeDataMonthCard2.
		if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID && Player.SuperMonthCardDays > 0 ) {
			//是否已购买
			if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID ) {
				
				if(Player.SuperMonthCardRecv) {
					UISystem.ShowDialog( LocalizationTool.GetText("has_gain"), string.Empty, ConfirmStyle.Yes,
								 XiaoChanStyle.normal, null, null, string.Empty, string.Empty, true);
					
				} else {
					NetworkManager.SuperMonthCardRecv( SuperMonthCardRecvFinish );
					
				}
			}			
		} else {
			payRechargeId = rechargeDataMonthCard2.ID;
			NetworkManager.Instance.PayStart( Convert.ToSingle( rechargeDataMonthCard2.Price), rechargeDataMonthCard2.ID, PayStartFinish );		
		}
	}		
	
	//创建订单，付费回调
	void PayStartFinish( JsonObject data ) {
		//成功  code-为0  orderGo为订单号
		int code = Convert.ToInt32(data["code"]);
		Debug.Log("PayStartFinish --------------- with code:" + code + " data:" + data);
		if(NetworkManager.CODE_OK == code)
		{

			// This local hides the field; it is switched to the second card when payRechargeId
			// shows that card was the one bought.
			RechargeData rechargeData = this.rechargeData;
			if(payRechargeId == Constant.MONTH_CARD_RECHARGE_ID2) {
				rechargeData = this.rechargeDataMonthCard2;
			}
			
			// The server's order number and the optional "agame_pay_notify" url, or an empty
			// string, are handed to the SDK payment call.
			string orderGO = data["orderGo"].ToString();
			string callbackUrl = string.Empty;
			if(data.ContainsKey("agame_pay_notify")) {
				callbackUrl = data["agame_pay_notify"].ToString();
			}
            if (NetworkManager.channel.Contains("morefun-"))
            {
                AndroidInterfaces.CallSdkPay(Player.UID.ToString(), rechargeData.Name, rechargeData.Price.ToString(), orderGO, callbackUrl);
            }
			else
			{
				AndroidInterfaces.CallSdkPay(Player.UID.ToString(),rechargeData.Name, rechargeData.Price.ToString(), orderGO, callbackUrl);
			}
			
		}
	}	

	public void PaySuccessFinish( JsonObject data )
	{
		int code = Convert.ToInt32(data["code"]);
		Debug.Log("PaySuccessFinish --------------- with code:" + code + " data:" + data);
		if(NetworkManager.CODE_OK == code)
		{
			JsonObject detail = data["detail"] as JsonObject;
			int payId = Convert.ToInt32(detail["payid"]);
			// A paid gift bag is added as paid but unclaimed (false), so RefreshConfirmButton
			// switches to the gain button; ContainsKey keeps a repeated notice from adding it
			// twice.
			if(Player.IsGiftBagRechargeId(payId) && !Player.PayGiftIds.ContainsKey(payId)) {
				Player.PayGiftIds.Add( payId, false);
			}
			RefreshConfirmButton();
		}
	}
	
	void MonthCardRecvFinish( JsonObject data )
	{
		int code = Convert.ToInt32(data["code"]);
		Debug.Log("MonthCardRecvFinish --------------- with code:" + code + " data:" + data);
		if(NetworkManager.CODE_OK == code)
		{
			// Adds the diamonds from the reply. The page closes and the city dot is hidden only
			// when the second card is already claimed or has no days, so nothing is left to claim.
			Player.YuanBao += Convert.ToInt32(data["diamond"]);
			if(Player.SuperMonthCardRecv || Player.SuperMonthCardDays <= 0) {
				this.SetPageVisible(false, 0, 0);
				UISystem.Instance.cityUI.ShowMonthCardDot(false);
			}
			UISystem.ShowDialog(string.Format(LocalizationTool.GetText("gain_month_card_diamond"),Convert.ToInt32(data["diamond"])),
								string.Empty, ConfirmStyle.Yes,XiaoChanStyle.normal, 
								null, null, string.Empty, string.Empty, true);	
			Player.MonthCardRecv = true;
			RefreshConfirmButton();				
		}
	}
	
	void SuperMonthCardRecvFinish( JsonObject data )
	{
		int code = Convert.ToInt32(data["code"]);
		Debug.Log("SuperMonthCardRecvFinish --------------- with code:" + code + " data:" + data);
		if(NetworkManager.CODE_OK == code)
		{
			// Mirrors MonthCardRecvFinish: the page closes only when the first card is claimed or
			// inactive.
			if(Player.MonthCardRecv || Player.MonthCardDays <= 0) {
				this.SetPageVisible(false, 0, 0);
				UISystem.Instance.cityUI.ShowMonthCardDot(false);	
			}
			
			Player.SuperMonthCardRecv = true;
			JsonObject reward = data["reward"] as JsonObject;
            UISystem.ShowRewardDialog(LocalizationTool.GetText("receive"), LocalizationTool.GetText("confirm"),
									  ItemHelper.ReceiveItems(reward,false,false,false), false, string.Empty, null, null);

			RefreshConfirmButton();
		}
	}
	
	void PayGiftRecvFinish( JsonObject data )
	{
		int code = Convert.ToInt32(data["code"]);
		Debug.Log("PayGiftRecvFinish --------------- with code:" + code + " data:" + data);
		if(NetworkManager.CODE_OK == code)
		{
			// Marks the gift as claimed before showing the optional reward dialog. Its close
			// action shows the converted hero-soul tip, and the page is then hidden.
			Player.PayGiftIds[this.rechargeData.ID] = true;		
			if(data.ContainsKey("reward")) {
				JsonObject reward = data["reward"] as JsonObject;
				RewardDataObject rewardResult = ItemHelper.ReceiveItems(reward,false,false,false);
				UISystem.ShowDialog(LocalizationTool.GetText("receive_gift_success"),string.Empty, 
									ConfirmStyle.NoButton,XiaoChanStyle.auto,null,() => {
					UISystem.Instance.rewardDlg.ShowHeroConvertToHeroSoulTip(rewardResult.convertedHeroSoulList);
				}, string.Empty, string.Empty, true);
															
			}
			
			if(Player.IsGiftBagRechargeId(this.rechargeData.ID)) {
				UISystem.Instance.cityUI.CheckGiftBagButton();
			}
			this.SetPageVisible(false, 0, 0);
		}
	}
	
	
	public void BlackOnClick()
	{
		SoundSystem.Instance.PlayUISFX(sfxClipName.sfx_button_press);
		this.SetPageVisible(false, 0, 0);
	}
	
	/// <summary>
	/// Does nothing until CurrentGift has loaded rechargeData. A paid but unclaimed gift bag shows
	/// the gain button. Any other gift bag, whether unpaid or already claimed, shows buyObj. On the
	/// month-card page each card shows gain while it has days and is grayed once received, or shows
	/// buy when it has no days.
	/// </summary>
	public void RefreshConfirmButton()
	{
		if( rechargeData == null ) {
			return;	
		}
		
		if(Player.PayGiftIds.ContainsKey( this.rechargeData.ID ) && !Player.PayGiftIds[this.rechargeData.ID] && this.rechargeData.ID != Constant.MONTH_CARD_RECHARGE_ID) {
			
			buyObj.SetActive(false);
			redButton.SetActive(true);
			grayButton.SetActive(false);
			this.gainLabel.gameObject.SetActive( true );
			this.gainLabel.text = LocalizationTool.GetText("gain");
		} else {
			// The red buttons are reset to on and the gray ones to off, and the month-card
			// branches below gray out the cards already received.
			redButton.SetActive(true);
			redButtonMonthCard.SetActive(true);
			redButtonMonthCard2.SetActive(true);
			
			grayButton.SetActive(false);
			grayButtonMonthCard.SetActive(false);
			grayButtonMonthCard2.SetActive(false);
			
			if( rechargeData.ID == Constant.MONTH_CARD_RECHARGE_ID ) {
				
				if(Player.MonthCardDays > 0) {
					buyObjMonthCard.SetActive(false);
					this.gainLabelMonthCard.gameObject.SetActive( true );
					this.gainLabelMonthCard.text = LocalizationTool.GetText("gain");
					getButton.gameObject.SetActive(true);
					buyButton.gameObject.SetActive(false);
					
					if(Player.MonthCardRecv) {
						redButtonMonthCard.SetActive(false);
						grayButtonMonthCard.SetActive(true);		
						// Dims the first card's icon to gray (103, 103, 103) once received, and
						// restores white while it can still be claimed.
						itemSprite.color = new Color32(103, 103, 103, 255);	
						if(Player.SuperMonthCardRecv) {
							UISystem.Instance.cityUI.ShowMonthCardDot(false);	
						}
					} else {
						UISystem.Instance.cityUI.ShowMonthCardDot(true);
						itemSprite.color = new Color32(255, 255, 255, 255);
					}			
				} else {
					gainLabelMonthCard.text = LocalizationTool.GetText("buy");
					buyObjMonthCard.SetActive(true);
					this.gainLabelMonthCard.gameObject.SetActive( false );
					getButton.gameObject.SetActive(false);
					buyButton.gameObject.SetActive(true);	
				}
				
				// These city-dot calls run after the first card's, so they take effect last. For
				// example, with the first card claimed and the second active but unclaimed, the
				// dot ends up shown.
				if(Player.SuperMonthCardDays > 0) {
					buyObjMonthCard2.SetActive(false);
					this.gainLabelMonthCard2.gameObject.SetActive( true );
					this.gainLabelMonthCard2.text = LocalizationTool.GetText("gain");
					getButton2.gameObject.SetActive(true);
					buyButton2.gameObject.SetActive(false);					
					if(Player.SuperMonthCardRecv) {
						redButtonMonthCard2.SetActive(false);
						grayButtonMonthCard2.SetActive(true);	
						
						if(Player.MonthCardRecv) {
							UISystem.Instance.cityUI.ShowMonthCardDot(false);	
						}
					} else {
						UISystem.Instance.cityUI.ShowMonthCardDot(true);
					}			
				} else {
					gainLabelMonthCard2.text = LocalizationTool.GetText("buy");
					buyObjMonthCard2.SetActive(true);
					this.gainLabelMonthCard2.gameObject.SetActive( false );
					buyButton2.gameObject.SetActive(true);	
					getButton2.gameObject.SetActive(false);
				}				
				
				
			} else {
				buyObj.SetActive(true);
				this.gainLabel.gameObject.SetActive( false );

			}
		}	
		
	}
	
	/// <summary>
	/// Subscribed in Init; keeps the days label current when Player's count changes.
	/// </summary>
	public void MonthCardDaysChanged()
	{
		monthCardDaysLabel.text = string.Format(LocalizationTool.GetText("month_card_days"), Player.MonthCardDays);
	}
	
	public void SuperMonthCardDaysChanged()
	{
		monthCardDaysLabel2.text = string.Format(LocalizationTool.GetText("month_card_days"), Player.SuperMonthCardDays);
	}
	
	/// <summary>
	/// Releases the atlas bundle when the page leaves the queue.
	/// </summary>
	void HandleThisQuitQueue( BaseUI cityUI )
	{
		UnLoadAtlas();
	}

	/// <summary>
	/// The bundle is requested only if none is cached; otherwise the page finishes showing at once
	/// through AfterLoadAtlas.
	/// </summary>
	public void LoadAtlas( bool justLoad = false )
	{
		if( AssetBundle == null ) {
			ArtResManager.LoadAtlasRes( ArtResManager.LessUsed_Res_Path, BundleRequestFinished );
		} else {
			AfterLoadAtlas();
		}
	}
	
	void BundleRequestFinished( string error, string text, AssetBundle recieveBundle )
	{
		this.AssetBundle = recieveBundle;
		if( recieveBundle == null ) {
			// The page still shows, its sprites without the atlas.
			Debug.Log( error );
			AfterLoadAtlas();
			return;
		}
		// Loads the "LessUsed" prefab from the bundle, takes its UIAtlas and assigns it to every
		// listed sprite before the page is shown.
		this.activityAtlas = (this.assetBundle.Load ("LessUsed", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
		SetSpriteAtlas(this.activityAtlas);
		
		AfterLoadAtlas();
	}
	
	public void UnLoadAtlas()
	{
		// The sprites are cleared first so none still point at the atlas when the bundle is
		// unloaded with the true flag.
		SetSpriteAtlas(null);	
		if( this.AssetBundle != null) {
			ArtResManager.UnloadAtlasRes( ArtResManager.LessUsed_Res_Path, AssetBundle, true );
		}
		if(this.activityAtlas != null) {
			this.activityAtlas = null;	
		}
	}
	
	/// <summary>
	/// Passing null clears the atlas from every listed sprite.
	/// </summary>
	public void SetSpriteAtlas(UIAtlas atlas)
    {
        foreach (UISprite s in this.Sprites)
        {
            s.atlas = atlas;
        }
    }
}
