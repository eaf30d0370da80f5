// Plays Unity's part for the shop scene: wires an InappController as the scene does, starts it,
// prints its price labels and presses one button per further argument.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class ShopScene
{
	public static InappController Load(RuntimePlatform platform, int tutorial)
	{
		Application.platform = platform;
		GameManager.Tutorial = tutorial;
		var shop = new InappController
		{
			_systemSetController = new SystemSetController(),
			_systemVip = new SystemVIP(),
			_systemPet = new SystemPet(),
			txtPrice = Enumerable.Range(0, 17).Select(i => new tk2dTextMesh()).ToArray(),
		};
		typeof(InappController).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shop, null);
		return shop;
	}

	public static void Main(string[] args)
	{
		InappController shop = Load(Enum.Parse<RuntimePlatform>(args[0]), int.Parse(args[1]));
		foreach (tk2dTextMesh label in shop.txtPrice)
			Console.WriteLine("price: " + label.text);
		foreach (string button in args.Skip(2))
		{
			if (button == "restore") InappController.RestorePurchases();
			else InappController.BuyProductID(button);
		}
	}
}
