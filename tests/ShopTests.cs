/*
 * Drives InappController through ShopScene.Load against the stub store and checks what each
 * purchase path leaves behind. It covers the price labels taken from store-catalog.txt, and gems,
 * items and VIP and pet flags granted only once Store.Paid is set. It also covers the
 * PlayerPrefs.txt lines a save writes, and that declined, unknown or forged purchases grant and
 * save nothing. Restore is checked for an Apple and a non-Apple platform. Because the store, game
 * and save state are all static, tests run one at a time and the constructor resets that state
 * before each.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ShopTests
{
	/// <summary>
	/// Console output is captured here so tests can look for the messages the shop and the stub
	/// dialog print.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	// The store, the game and the save are static: each test starts from a new game and no store.
	public ShopTests()
	{
		InappController.m_StoreController = null;
		InappController.m_StoreExtensionProvider = null;
		Store.Paid = false;
		GameManager.totalGem = 0;
		SystemSetController.listItem.Clear();
		SystemVIP.isVip = SystemPet.hasPet2 = false;
		Application.systemLanguage = SystemLanguage.English;
		// Only PlayerPrefs.Save writes this file, so deleting it lets a test prove that nothing
		// was saved.
		File.Delete("PlayerPrefs.txt");
		Console.SetOut(output);
	}

	static string[] Saved()
	{
		return File.ReadAllLines("PlayerPrefs.txt");
	}

	[Fact]
	public void StartSetsUpTheStoreFromTutorialStepFourAndShowsTheCataloguePrices()
	{
		// At tutorial step 3 the store is not set up, so no label gets a price.
		InappController early = ShopScene.Load(RuntimePlatform.LinuxPlayer, 3);
		Assert.False(InappController.IsInitialized());
		Assert.All(early.txtPrice, label => Assert.Null(label.text));

		InappController shop = ShopScene.Load(RuntimePlatform.LinuxPlayer, 4);
		// Each listing line is "id price". The test expects the listing's line order to match the
		// order of the 17 labels.
		string[] prices = File.ReadLines("store-catalog.txt").Select(line => line.Split(' ')[1]).ToArray();
		Assert.Equal(17, prices.Length);
		Assert.Equal(prices, shop.txtPrice.Select(label => label.text));
	}

	[Fact]
	public void PaidGemPackAddsItsGemsAndSavesTheTotal()
	{
		ShopScene.Load(RuntimePlatform.LinuxPlayer, 4);
		Store.Paid = true;
		GameManager.totalGem = 5;
		InappController.BuyProductID(InappController._70gem);
		// The 70-gem pack adds 70 to the preset 5, giving 75.
		Assert.Equal(75, GameManager.totalGem);
		Assert.Contains("totalGem=75", Saved());
	}

	[Fact]
	public void PaidSetAddsItsSixItemsAndRecountsTheSlots()
	{
		ShopScene.Load(RuntimePlatform.LinuxPlayer, 4);
		Store.Paid = true;
		InappController.BuyProductID(InappController._set2);
		Assert.Equal(new[] { "0,3,4", "1,8,4", "2,8,4", "3,8,4", "4,8,4", "5,0,4" }, SystemSetController.listItem.Select(item => string.Join(",", item)));
		// Each of the six items sits in its own slot from 0 to 5, so TinhItem counts one item per
		// slot.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, SystemSetController.countItem);
		Assert.Contains("listItem=0,3,4;1,8,4;2,8,4;3,8,4;4,8,4;5,0,4", Saved());
	}

	[Fact]
	public void PaidVipAndPetSetTheirFlagsAndAreSaved()
	{
		ShopScene.Load(RuntimePlatform.LinuxPlayer, 4);
		Store.Paid = true;
		InappController.BuyNonConsumable(InappController._vip);
		InappController.BuyNonConsumable(InappController._pet);
		Assert.True(SystemVIP.isVip);
		Assert.True(SystemPet.hasPet2);
		Assert.Contains("isVip=1", Saved());
		Assert.Contains("hasPet2=1", Saved());
	}

	[Fact]
	public void DeclinedOrUnknownPurchasesGrantAndSaveNothing()
	{
		ShopScene.Load(RuntimePlatform.LinuxPlayer, 4);
		InappController.BuyProductID(InappController._70gem);
		// With Paid still false the stub declines, and the failure reason is expected on the
		// console.
		Assert.Contains("PurchaseFailureReason: PaymentDeclined", output.ToString());

		Store.Paid = true;
		InappController.BuyProductID("no.such.product");
		Assert.Contains("not found or is not available", output.ToString());
		Assert.Equal(0, GameManager.totalGem);
		Assert.False(File.Exists("PlayerPrefs.txt"));
	}

	[Theory]
	[InlineData(SystemLanguage.English, "Error: Payment failed!")]
	[InlineData(SystemLanguage.Vietnamese, "Không thành công!: Có vẻ bạn đang cố gắng thanh toán")]
	public void ReceiptTheStoreNeverIssuedGrantsNothing(SystemLanguage language, string message)
	{
		InappController shop = ShopScene.Load(RuntimePlatform.LinuxPlayer, 4);
		Application.systemLanguage = language;
		Product pack = InappController.m_StoreController.products.WithID(InappController._5000gem);
		// The receipt has the issued format but the store never issued it, so the validator
		// rejects it.
		pack.receipt = Application.bundleIdentifier + "|" + pack.definition.id + "|forged|" + DateTime.UtcNow.ToString("o");
		// Even a rejected receipt is answered Complete. The failure dialog's text is checked for
		// each language.
		Assert.Equal(PurchaseProcessingResult.Complete, shop.ProcessPurchase(new PurchaseEventArgs(pack)));
		Assert.Contains(message, output.ToString());
		Assert.Equal(0, GameManager.totalGem);
		Assert.False(File.Exists("PlayerPrefs.txt"));
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, true)]
	[InlineData(RuntimePlatform.LinuxPlayer, false)]
	public void RestoreDeliversOwnedVipAgainOnlyOnApplePlatforms(RuntimePlatform platform, bool delivered)
	{
		ShopScene.Load(platform, 4);
		Store.Paid = true;
		InappController.BuyProductID(InappController._vip);
		// Clearing the flag and the save after buying means any later value can only come from the
		// restore.
		SystemVIP.isVip = false;
		File.Delete("PlayerPrefs.txt");

		// On a non-Apple platform the restore must neither grant, save nor report success.
		InappController.RestorePurchases();
		Assert.Equal(delivered, SystemVIP.isVip);
		Assert.Equal(delivered, File.Exists("PlayerPrefs.txt"));
		Assert.Equal(delivered, output.ToString().Contains("Successful: Your in-app purchases restore completed!"));
	}
}
