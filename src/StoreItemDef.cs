/*
 * Describes one store entry and carries out what buying it does. Availability is read from the
 * server shop's disabled list, and sale status from the server sales list. GetModifiedValue starts
 * from the stored value or a StoreItemData conversion rate, then adds the sale bonus. Use spends
 * gems through GameManager where the type needs them, then grants resources, boosts, a chest popup
 * or a franchise level. Every call to Use ends by reporting a StoreTransaction metric with the
 * item id.
 */
using System;
using UnityEngine;

[Serializable]
public class StoreItemDef
{
	public int id;
	public string bundleID;
	public eStoreItemTypes itemType;
	public string name;
	public string desc;
	public float cost;
	public float value;
	public float subValue;
	public bool consumable;
	public eStoreItemCategory category;
	public bool disabled;
	public eStoreItemFlags flag;
	public int purchaseLimit;

	/// <summary>
	/// purchaseLimit and flag are not parameters; each new definition starts with -1 and None.
	/// </summary>
	public StoreItemDef(int _id, string _bundleID, eStoreItemCategory _category, eStoreItemTypes _itemType, string _name, string _desc, float _cost, float _value, float _subValue = 0, bool _consumable = false)
	{
		id = _id;
		bundleID = _bundleID;
		category = _category;
		itemType = _itemType;
		name = _name;
		desc = _desc;
		cost = _cost;
		value = _value;
		subValue = _subValue;
		consumable = _consumable;
		purchaseLimit = -1;
		flag = eStoreItemFlags.None;
	}

	/// <summary>
	/// These are the three types that Use pays for with gems and turns into gold, iron or a boost.
	/// </summary>
	public bool IsPerk { get { return (itemType == eStoreItemTypes.ConvertToGold || itemType == eStoreItemTypes.ConvertToIron || itemType == eStoreItemTypes.Boost); } }

	public bool IsAvailable()
	{
		var shop = ServerManager.Settings.Shop;
		// A result of -1 from FindValue counts as not found, so the item is available unless its
		// id is in DisabledItems.
		return TinyUtils.FindValue(shop.DisabledItems, id) == -1;
	}

	public bool IsOnSale()
	{
		bool onSale = false;

		// With no active sale the sales list is never read and the result is false.
		if (ServerManager.IsSalesActive())
		{
			var sales = ServerManager.Settings.Sales;

			foreach (var itemId in sales.ItemIds)
			{
				if (itemId == id)
				{
					onSale = true;
					break;
				}
			}
		}

		return onSale;
	}

	/// <summary>
	/// Lets an int id be used where a definition is expected; the lookup result is returned
	/// unchanged.
	/// </summary>
	public static implicit operator StoreItemDef(int id)
	{
		StoreItemDef item = StoreItemData.GetDefByID(id);
		return item;
	}

	public float GetModifiedValue()
	{
		float _value = value;

		switch (itemType)
		{
			case eStoreItemTypes.ConvertToGold:
				_value = StoreItemData.GetGemConvertToGold();
				break;
			case eStoreItemTypes.ConvertToIron:
				_value = StoreItemData.GetGemConvertToIron();
				break;
			case eStoreItemTypes.Gems:
				_value = this.value;
				break;
			case eStoreItemTypes.WatchAdForGold:
				_value = StoreItemData.GetGemConvertToGold();
				break;
		}

		// The sale amount is added as a fraction: a value of 100 with a sale amount of 0.25
		// becomes 125.
		if (IsOnSale())
		{
			_value = _value + (_value * ServerManager.GetSalesAmount());
		}

		return _value;
	}

	public float GetCost()
	{
		float _cost = cost;
		return _cost;
	}

	public void Use()
	{
		// Only the Gems and WatchAdForGold cases set a message, so other types show no popup
		// below.
		string s = string.Empty;

		switch (itemType)
		{
			case eStoreItemTypes.ConvertToGold:
				// When gems are short nothing is spent or granted, but the metric at the end is
				// still reported.
				if (GameManager.Instance.HasResources(eResources.Gems, (int)GetCost()))
				{
					// Casting to int truncates, so a cost of 4.9 spends 4 gems.
					GameManager.Instance.ModifyResources(eResources.Gems, -(int)GetCost(), true);
					GameManager.Instance.ModifyResources(eResources.Gold, (int)GetModifiedValue(), true);
				}
				break;
			case eStoreItemTypes.ConvertToIron:
				if (GameManager.Instance.HasResources(eResources.Gems, (int)GetCost()))
				{
					GameManager.Instance.ModifyResources(eResources.Gems, -(int)GetCost(), true);
					GameManager.Instance.ModifyResources(eResources.Iron, (int)GetModifiedValue(), true);
				}
				break;
			case eStoreItemTypes.Gems:
				GameManager.Instance.ModifyResources(eResources.Gems, (int)GetModifiedValue(), true);
				// This reports the cost, and the final report sends the id, so a gem purchase
				// reports StoreTransaction twice.
				ServerManager.ReportMetric(eMetrics.StoreTransaction, cost);
				SaveManager.SetStat(eStats.TotalGemsBought, (int)GetModifiedValue(), true);

				s = "Purchase successful! [value] Gems have been added!";
				break;
			case eStoreItemTypes.WatchAdForGold:
				GameManager.Instance.ModifyResources(eResources.Gold, (int)GetModifiedValue(), true);
				s = "Thanks for watching! [value] Gold has been added!";
				break;
			case eStoreItemTypes.Boost:
				if (GameManager.Instance.HasResources(eResources.Gems, (int)GetCost()))
				{
					GameManager.Instance.ModifyResources(eResources.Gems, -(int)GetCost(), true);
					// subValue selects the boost through an int conversion, and value is passed as
					// the amount.
					GameManager.Instance.ModifyBoosts((BoostDef)(int)this.subValue, false, (int)this.value);
				}
				break;
			case eStoreItemTypes.BlueprintCrate:
			case eStoreItemTypes.SquireChest:
			case eStoreItemTypes.KingChest:
				if (GameManager.Instance.HasResources(eResources.Gems, (int)GetCost()))
				{
					GameManager.Instance.ModifyResources(eResources.Gems, -(int)GetCost(), true);
					UIManager.Instance.SetPopup(ePopups.OpenChest, new object[] { itemType });
				}
				break;
			case eStoreItemTypes.StarterPackage:
				// Unlike chests, the starter package checks no gems.
				UIManager.Instance.SetPopup(ePopups.OpenChest, new object[] { eStoreItemTypes.StarterPackage }, true);
				SaveManager.SetStat(eStats.hStarterPackages, 1, true);
				break;
			case eStoreItemTypes.Franchise:
				// At the cap the level stays the same, but the popup, sound, confetti and stat
				// still run; level 2 shows "3x".
				if (SaveManager.ActivePlayer.franchiseLevel < C.Settings.MaxFranchises)
				{
					SaveManager.ActivePlayer.franchiseLevel++;
					SaveManager.ActivePlayer.franchiseDay = SaveManager.ActivePlayer.day + C.Settings.FranchiseDayIncrease;
				}

				UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Heya boss! Congrats on the new franchise! You'll now earn " + (SaveManager.ActivePlayer.franchiseLevel + 1) + "x the Gold!" }, true);
				SoundManager.Instance.Play2DSound(eSFX.Achievement);
				UIManager.Instance.SetCmp(eGameCmps.Confetti);
				SaveManager.SetStat(eStats.FranchiseLevel, SaveManager.ActivePlayer.franchiseLevel);
				break;
		}

		if (string.IsNullOrEmpty(s) == false)
		{
			// The placeholder gets the truncated modified value, so any sale bonus shows in the
			// message.
			s = s.Replace("[value]", ((int)GetModifiedValue()).ToString());
			UIManager.Instance.SetPopup(ePopups.Squire, new object[] { s }, true);
		}

		ServerManager.ReportMetric(eMetrics.StoreTransaction, id);
	}
}
