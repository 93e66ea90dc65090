/*
 * Shop panel tests: each one builds a fresh scene, opens GiftBagUI through UISystem for a gift
 * pack or the month-card page, and checks labels, rows and button states against the game's data.
 * Payments are driven by handing PaySuccessFinish a server-style reply built by Paid, because the
 * PaySdk stub never pays. Player statics such as YuanBao, PayGiftIds and the card day counts carry
 * state between calls within a test. Scene.Log holds the console output that the log assertions
 * read.
 */
using System.Linq;
using SimpleJson;
using UnityEngine;
using Xunit;

public class ShopTests {
	GiftBagUI shop;
	UISystem ui;

	/// <summary>
	/// xUnit makes a new instance for each test, so Scene.Start resets every static before each
	/// one. The UI references must be read after it, since the scene is rebuilt.
	/// </summary>
	public ShopTests() {
		Scene.Start();
		ui = UISystem.Instance;
		shop = ui.giftBagUI;
	}

	/// <summary>
	/// RechargeId has to be set before entering, because the page shown depends on it. The tests
	/// use 2 and 3 for gift packs and Constant.MONTH_CARD_RECHARGE_ID for the card page.
	/// </summary>
	void Open( int rechargeId ) {
		shop.RechargeId = rechargeId;
		shop.EnterMeFromMonthCardOrGiftBag();
	}

	/// <summary>
	/// Each grid child's GiftBagItem gives one row of name and count, for example "Diamond x120".
	/// The rows come in the order the children were parented.
	/// </summary>
	static string[] Rows( UIGrid grid ) {
		return Enumerable.Range( 0, grid.transform.childCount ).Select( i => grid.transform.GetChild( i ).GetComponent<GiftBagItem>() )
			.Select( item => item.nameLabel.text + " " + item.countLabel.text ).ToArray();
	}

	// A reply of the form the server sends when a payment has gone through.
	static JsonObject Paid( int payId, int code = NetworkManager.CODE_OK ) {
		// The code defaults to CODE_OK. Passing another code, as AReplyThatIsNotOkChangesNothing
		// does, builds a reply the shop must ignore.
		return new JsonObject { { "code", code }, { "detail", new JsonObject { { "payid", payId } } } };
	}

	[Fact]
	public void GiftPackPageShowsPriceRewardsAndBuyButton() {
		Open( 2 );
		// The second open checks that reopening rebuilds the rows: the row assertion still expects
		// exactly two entries.
		Open( 2 );
		Assert.True( shop.pageGameObject.activeSelf );
		Assert.True( shop.giftBagPage.activeSelf );
		Assert.False( shop.monthCardPage.activeSelf );
		Assert.Equal( "Starter Pack", shop.titleLabel.text );
		Assert.Equal( "￥6", shop.priceLabel.text );
		Assert.Equal( new[] { "Diamond x120", "Wandering Swordsman x1" }, Rows( shop.itemList ) );
		Assert.True( shop.buyObj.activeSelf );
		Assert.False( shop.gainLabel.gameObject.activeSelf );
	}

	[Theory]
	[InlineData( "a-morefun", "$ 0.99" )]
	[InlineData( "morefun-kr", "$ 6.00" )]
	public void PriceFollowsTheChannelsFormat( string channel, string price ) {
		// The channel static is set before opening, because the price text is formatted when the
		// page opens. The same pack shows as "$ 0.99" or "$ 6.00" depending on the channel.
		NetworkManager.channel = channel;
		Open( 2 );
		Assert.Equal( price, shop.priceLabel.text );
	}

	[Fact]
	public void MonthCardPageShowsBothCards() {
		Open( Constant.MONTH_CARD_RECHARGE_ID );
		Assert.True( shop.monthCardPage.activeSelf );
		Assert.False( shop.giftBagPage.activeSelf );
		Assert.Equal( "￥30", shop.priceLabelMonthCard.text );
		Assert.Equal( "￥98", shop.priceLabelMonthCard2.text );
		Assert.Equal( new[] { "Diamond x200", "Village Archer x1" }, Rows( shop.monthCard2ItemList ) );
		Assert.Equal( "Monthly Card", shop.titleLabelMonthCard.text );
		Assert.Equal( "Super Monthly Card", shop.titleLabelMonthCard2.text );
		Assert.Equal( "0 days left", shop.monthCardDaysLabel.text );
		Assert.True( shop.buyObjMonthCard.activeSelf );
		Assert.True( shop.buyButton.gameObject.activeSelf );
		Assert.False( shop.getButton.gameObject.activeSelf );
		Assert.True( shop.buyObjMonthCard2.activeSelf );
	}

	[Fact]
	public void CardButtonsAndCityDotFollowOwnershipAndClaims() {
		// Both cards are owned and not yet claimed today, so both show claim buttons and the
		// city's month-card dot is lit.
		Player.MonthCardDays = 30;
		Player.SuperMonthCardDays = 30;
		Open( Constant.MONTH_CARD_RECHARGE_ID );
		Assert.True( shop.getButton.gameObject.activeSelf );
		Assert.False( shop.buyObjMonthCard.activeSelf );
		Assert.Equal( "Claim", shop.gainLabelMonthCard.text );
		Assert.True( shop.redButtonMonthCard2.activeSelf );
		Assert.True( ui.cityUI.monthCardDot.activeSelf );

		Player.MonthCardRecv = true;
		Player.SuperMonthCardRecv = true;
		// The page is not reopened here; RefreshConfirmButton alone must gray both buttons, tint
		// itemSprite to red 103 and clear the city dot.
		shop.RefreshConfirmButton();
		Assert.True( shop.grayButtonMonthCard.activeSelf );
		Assert.True( shop.grayButtonMonthCard2.activeSelf );
		Assert.Equal( 103, shop.itemSprite.color.r );
		Assert.False( ui.cityUI.monthCardDot.activeSelf );
	}

	[Fact]
	public void BuyingOrdersFromTheServerAndThePaymentSdkAnswersUnpaid() {
		Open( 2 );
		shop.BuyOnClick();
		Open( Constant.MONTH_CARD_RECHARGE_ID );
		shop.BuyMonthCard2OnClick();
		// These lines are the PaySdk stub's log format: order id, product name, price, player id.
		// Since it never pays, no pack is recorded and no card days are added.
		Assert.Contains( "PaySdk: order 2-1 for Starter Pack (6) by player 10001: not paid", Scene.Log.ToString() );
		Assert.Contains( "PaySdk: order 8-2 for Super Monthly Card (98) by player 10001: not paid", Scene.Log.ToString() );
		Assert.Empty( Player.PayGiftIds );
		Assert.Equal( 0, Player.SuperMonthCardDays );
	}

	[Fact]
	public void PaymentSuccessTurnsAPackToClaim() {
		Open( 2 );
		// A reply for the month-card id while a gift pack is open must not add it, so only 2
		// becomes a key. Its false value means paid but not claimed; ClaimingPaidPacks shows it
		// turning true.
		shop.PaySuccessFinish( Paid( Constant.MONTH_CARD_RECHARGE_ID ) );
		shop.PaySuccessFinish( Paid( 2 ) );
		Assert.Equal( new[] { 2 }, Player.PayGiftIds.Keys );
		Assert.False( Player.PayGiftIds[2] );
		Assert.False( shop.buyObj.activeSelf );
		Assert.True( shop.redButton.activeSelf );
		Assert.Equal( "Claim", shop.gainLabel.text );
	}

	[Fact]
	public void AReplyThatIsNotOkChangesNothing() {
		Open( 2 );
		shop.PaySuccessFinish( Paid( 2, GameServer.CODE_NO_SUCH_DATA ) );
		Assert.Empty( Player.PayGiftIds );
		Assert.True( shop.buyObj.activeSelf );
	}

	[Fact]
	public void ClaimingPaidPacksGivesTheirRewardsAndClosesThePanel() {
		// For each pack the test pays, then claims with BuyOnClick. The city's gift-bag button
		// stays only after claiming 2, because 3 is still unclaimed at that point.
		foreach( int id in new[] { 2, 3 } ) {
			Open( id );
			shop.PaySuccessFinish( Paid( id ) );
			shop.BuyOnClick();
			Assert.True( Player.PayGiftIds[id] );
			Assert.False( shop.pageGameObject.activeSelf );
			Assert.Equal( "Gift pack claimed!", ui.messageLabel.text );
			Assert.Equal( id == 2, ui.cityUI.giftBagButton.activeSelf );
		}
		// Clicking buy again on a claimed pack must give nothing more: 120 + 300 is each pack's
		// diamonds counted once.
		Open( 3 );
		shop.BuyOnClick();
		Assert.Equal( 120 + 300, Player.YuanBao );
		Assert.True( GameSystem.Heros[(HeroId)92055].Gained );
		ui.DialogOnClick();
		Assert.False( ui.messageDialog.activeSelf );
		Assert.Equal( "Already in your army, received as hero souls: Militia Captain", ui.rewardDlg.heroSoulTipLabel.text );
	}

	[Fact]
	public void MonthCardDiamondsAreClaimedOnceADay() {
		Player.MonthCardDays = 30;
		Open( Constant.MONTH_CARD_RECHARGE_ID );
		shop.BuyMonthCardOnClick();
		Assert.Equal( 100, Player.YuanBao );
		Assert.Equal( "You received 100 diamonds.", ui.messageLabel.text );
		Assert.False( shop.pageGameObject.activeSelf );
		Assert.False( ui.cityUI.monthCardDot.activeSelf );
		Assert.True( shop.grayButtonMonthCard.activeSelf );

		// The message is dismissed before reopening. The second claim on the same day only shows
		// the notice and leaves YuanBao at 100.
		ui.DialogOnClick();
		Open( Constant.MONTH_CARD_RECHARGE_ID );
		shop.BuyMonthCardOnClick();
		Assert.Equal( "You have already claimed today's reward.", ui.messageLabel.text );
		Assert.Equal( 100, Player.YuanBao );
	}

	[Fact]
	public void TheSecondCardsRewardIsClaimed() {
		Player.SuperMonthCardDays = 30;
		Open( Constant.MONTH_CARD_RECHARGE_ID );
		shop.BuyMonthCard2OnClick();
		Assert.True( Player.SuperMonthCardRecv );
		Assert.Equal( 200, Player.YuanBao );
		Assert.True( ui.rewardDialog.activeSelf );
		Assert.Equal( "Diamond x200\nVillage Archer x1", ui.rewardLabel.text );
		Assert.True( shop.grayButtonMonthCard2.activeSelf );
		Assert.False( shop.pageGameObject.activeSelf );
	}

	[Fact]
	public void LevelUpRewardIsClaimedFromItsLevelOn() {
		shop.EnterMeFromLevelUpReward();
		Assert.True( shop.levelUpRewardPage.activeSelf );
		Assert.False( shop.giftBagPage.activeSelf );
		Assert.False( shop.levelUpRewardButton.pressedState.activeSelf );
		shop.ButtonLevelUpRewardOnClick();
		Assert.Equal( "Reach city level 10 to claim this reward.", ui.messageLabel.text );
		Assert.False( Player.HasGainedLevelUpReward );

		// Raising the city level alone, without reopening, must light the button's pressed state.
		City.CityLevel = Constant.NEWB_REWARD_LEVEL;
		Assert.True( shop.levelUpRewardButton.pressedState.activeSelf );
		shop.ButtonLevelUpRewardOnClick();
		Assert.True( Player.HasGainedLevelUpReward );
		Assert.Equal( 500, Player.YuanBao );
		Assert.False( shop.levelUpRewardButton.pressedState.activeSelf );
		Assert.True( shop.pageGameObject.activeSelf );
		// The panel stays open after the claim until the reward dialog is dismissed.
		ui.RewardDialogOnClick();
		Assert.False( shop.pageGameObject.activeSelf );
	}

	[Fact]
	public void DayCountersFollowTheirChanges() {
		// The labels follow the day counts without the page being opened.
		Player.MonthCardDays = 29;
		Player.SuperMonthCardDays = 5;
		Assert.Equal( "29 days left", shop.monthCardDaysLabel.text );
		Assert.Equal( "5 days left", shop.monthCardDaysLabel2.text );
	}

	[Fact]
	public void ClosingThePanelReleasesTheAtlas() {
		Open( 2 );
		Assert.All( shop.atlasSprites, sprite => Assert.NotNull( sprite.atlas ) );
		shop.BlackOnClick();
		Assert.False( shop.pageGameObject.activeSelf );
		Assert.All( shop.atlasSprites, sprite => Assert.Null( sprite.atlas ) );
	}

	[Fact]
	public void TheAtlasStaysWhileAnotherPageUsesIt() {
		// Another page holding the LessUsed atlas keeps the same atlas instance through the shop's
		// close and reopen. Once that page lets go, the next open gets a new atlas.
		UISprite other = new GameObject( "other" ).AddComponent<UISprite>();
		DynamicAtlasProvider.Instance.ProvideAtlasForPage( DynamicAtlasEnum.LessUsed, other.gameObject, new[] { other }, null );
		Open( 2 );
		UIAtlas atlas = other.atlas;
		Assert.Same( atlas, shop.atlasSprites[0].atlas );
		shop.BlackOnClick();
		Open( 2 );
		Assert.Same( atlas, shop.atlasSprites[0].atlas );

		DynamicAtlasProvider.Instance.CancelProvideAtlasForPage( DynamicAtlasEnum.LessUsed, other.gameObject );
		shop.BlackOnClick();
		Open( 2 );
		Assert.NotSame( atlas, shop.atlasSprites[0].atlas );
	}

	[Fact]
	public void LoadAtlasAndUnLoadAtlasSetAndClearTheSpritesAtlas() {
		// LoadAtlas is called without entering: the sprites get the atlas object named "LessUsed",
		// and the price label is filled as well.
		shop.RechargeId = 2;
		shop.LoadAtlas();
		Assert.All( shop.atlasSprites, sprite => Assert.Equal( "LessUsed", sprite.atlas.gameObject.name ) );
		Assert.Equal( "￥6", shop.priceLabel.text );
		shop.UnLoadAtlas();
		Assert.All( shop.atlasSprites, sprite => Assert.Null( sprite.atlas ) );
		shop.LoadAtlas();
		Assert.All( shop.atlasSprites, sprite => Assert.NotNull( sprite.atlas ) );
	}
}
